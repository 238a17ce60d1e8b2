/*
 * Checks the COpenGL view's drawing, camera, input, slab and stereo settings against the live GL
 * context it creates on a host form. Most tests render or idle the view and then read GL state
 * back: the viewport, the modelview translation at index 14, the near plane of the projection, the
 * polygon mode, the draw buffer, or the number of lit back-buffer pixels. Zoom steps and key
 * presses take effect on later Idle calls, while slab and stereo settings take effect through
 * their setup calls or Render. Tests that need beads build the network from sample.hdv first.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>The view on a form, its frames, camera, switches, slab mode, stereo and state.</summary>
public class ViewTests
{
    /// <summary>
    /// Queried after Dispose to show that no GL context is left current.
    /// </summary>
    [DllImport("libGL.so.1")] private static extern IntPtr glXGetCurrentContext();

    [Fact]
    public void Create_makes_a_current_context_sized_to_the_view_and_Dispose_releases_it()
    {
        ViewHost host = new ViewHost(64, 48);
        int[] viewport = new int[4];
        ViewHost.glGetIntegerv(0x0BA2u, viewport);
        Assert.Equal(new[] { 0, 0, 64, 48 }, viewport);
        // Stereo support must match the stereo flag that the context reports.
        Assert.Equal(ViewHost.Integer(0x0C33u) != 0, host.View.getStereoSupport());
        // With no slab the near plane is about 2.414.
        Assert.Equal(2.414f, ViewHost.NearPlane(), 3);
        host.View.SwapOpenGLBuffers();
        host.Dispose();
        Assert.Equal(IntPtr.Zero, glXGetCurrentContext());
        Assert.Equal(IntPtr.Zero, host.View.Handle);
    }

    [Fact]
    public void Render_draws_the_network_and_RenderTraceBackbone_draws_no_protein()
    {
        using (ViewHost host = ViewHost.Network("sample.hdv"))
        {
            host.View.setELNRenderingDataUp();
            host.View.Render();
            int lines = host.LitPixels(64, 48);
            host.View.setRenderingSpheresElN(true);
            host.View.Render();
            int spheres = host.LitPixels(64, 48);
            // Lines alone light some pixels and spheres light more; adding springs lights more
            // still.
            Assert.InRange(lines, 1, spheres - 1);
            host.View.renderSprings(true);
            host.View.Render();
            Assert.True(host.LitPixels(64, 48) > spheres);
            // With no protein loaded, the backbone trace leaves no lit pixel in the back buffer.
            host.View.RenderTraceBackbone();
            Assert.Equal(0, host.LitPixels(64, 48));
        }
    }

    [Fact]
    public void Zoom_eases_to_the_target_and_resetALL_puts_the_camera_back()
    {
        using (ViewHost host = new ViewHost())
        {
            host.View.Render();
            // The camera starts 440 units back along z.
            Assert.Equal(-440f, ViewHost.Matrix(0x0BA6u)[14], 3);
            // A fixed last-frame time makes each easing step the same from run to run.
            host.View.setLastFrameTime(40);
            host.View.scrollUpView();
            host.View.Idle();
            host.View.Idle();
            host.View.Render();
            // After two Idle calls the camera has covered only part of the 20.1 units to its
            // target of -419.9.
            float eased = ViewHost.Matrix(0x0BA6u)[14];
            Assert.InRange(eased, -439.9f, -420f);
            for (int i = 0; i < 20; i++)
            {
                host.View.Idle();
            }
            host.View.Render();
            Assert.Equal(-419.9f, ViewHost.Matrix(0x0BA6u)[14], 3);
            // An explicit amount moves the camera straight back with no easing: -419.9 - 100 =
            // -519.9.
            host.View.scrollDownView(100f);
            host.View.Render();
            Assert.Equal(-519.9f, ViewHost.Matrix(0x0BA6u)[14], 3);
            host.View.resetALL();
            host.View.Render();
            Assert.Equal(-440f, ViewHost.Matrix(0x0BA6u)[14], 3);
        }
    }

    [Fact]
    public void Zooming_in_stops_before_the_camera_passes_the_model()
    {
        using (ViewHost host = new ViewHost())
        {
            // Thirty steps are asked for, but the limit in the next comment decides how many are
            // applied.
            for (int i = 0; i < 30; i++)
            {
                host.View.scrollUpView();
            }
            host.View.Idle();
            host.View.Idle();
            host.View.Render();
            // 400 less 19 steps of 20.1 leaves 18.1; one more step would go below zero.
            Assert.Equal(-58.1f, ViewHost.Matrix(0x0BA6u)[14], 3);
        }
    }

    [Fact]
    public void Wireframe_key_takes_effect_on_the_next_Idle()
    {
        using (ViewHost host = new ViewHost())
        {
            // Neither key 167 nor key 32 changes the polygon mode; only toggleWireframe does, and
            // it applies on the next Idle.
            host.View.keyboardDown(167);
            host.View.Idle();
            Assert.Equal(0x1B01, ViewHost.Integer(0x0B40u));
            host.View.keyboardDown(32);
            host.View.Idle();
            Assert.Equal(0x1B01, ViewHost.Integer(0x0B40u));
            host.View.toggleWireframe();
            host.View.Idle();
            Assert.Equal(0x1B02, ViewHost.Integer(0x0B40u));
        }
    }

    [Fact]
    public void Slab_mode_pushes_the_near_plane_back_by_the_slab_amount()
    {
        using (ViewHost host = new ViewHost())
        {
            host.View.setSlabAmount(100f);
            // The near plane moves back by the slab amount, 2.414 + 100, and the camera does not
            // move.
            host.View.setupSlabMode();
            Assert.Equal(102.414f, ViewHost.NearPlane(), 2);
            Assert.Equal(-440f, ViewHost.Matrix(0x0BA6u)[14], 3);
            host.View.releaseSlabMode();
            Assert.Equal(2.414f, ViewHost.NearPlane(), 3);
            // With slab mode on, Render does the same setup by itself; with it off, the next
            // Render brings back the default near plane.
            host.View.setSlabMode(true);
            host.View.Render();
            Assert.Equal(102.414f, ViewHost.NearPlane(), 2);
            host.View.setSlabMode(false);
            host.View.Render();
            Assert.Equal(2.414f, ViewHost.NearPlane(), 3);
        }
    }

    [Fact]
    public void Stereo_draws_each_eye_apart_and_ends_on_the_back_buffer()
    {
        using (ViewHost host = ViewHost.Network("sample.hdv"))
        {
            host.View.setEyeSeperation(5f);
            host.View.set3DMode(true);
            host.View.Render();
            // The right eye is drawn last, from plus the separation, turned in toward the model.
            float turn = (float)(5.0 / Math.Sqrt(5.0 * 5.0 + 399.0 * 399.0));
            // Index 8 of the modelview holds the inward turn, 5 over sqrt(5² + 399²), here with
            // its sign negative.
            Assert.Equal(-turn, ViewHost.Matrix(0x0BA6u)[8], 5);
            // Every stereo draw must leave the back buffer selected.
            Assert.Equal((int)ViewHost.GL_BACK, ViewHost.Integer(0x0C01u));
            // Toggling the separation swaps the side of the last eye drawn, so the turn changes
            // sign.
            host.View.toggleEyeSeperation();
            host.View.draw3DELNBackbone();
            Assert.Equal(turn, ViewHost.Matrix(0x0BA6u)[8], 5);
            Assert.Equal((int)ViewHost.GL_BACK, ViewHost.Integer(0x0C01u));
            host.View.draw3DBackbone();
            Assert.Equal((int)ViewHost.GL_BACK, ViewHost.Integer(0x0C01u));
        }
    }

    [Fact]
    public void With_no_protein_loaded_the_protein_and_haptic_state_reads_empty()
    {
        using (ViewHost host = new ViewHost())
        {
            // These setters run without a protein and must not make any protein, progress, thread
            // or haptic flag read true.
            host.View.toggleBackboneColours();
            host.View.setNewSphereSize(1.5f);
            host.View.scaleHapticRadius(3f);
            Assert.False(host.View.getProteinState());
            Assert.False(host.View.proteinStatus());
            Assert.False(host.View.showPBar());
            Assert.False(host.View.hasCompletedInitialScale());
            Assert.False(host.View.getThreadActive());
            Assert.False(host.View.getHaptics());
        }
    }
}
