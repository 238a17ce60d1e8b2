using System;
using System.Drawing;
using System.Windows.Forms;
using OpenGLForm;

/// <summary>
/// Hosts a COpenGL on a form, loads the HDV (and PPY) files named on the command line, builds the
/// elastic network, and animates its lowest mode.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        Form form = new Form();
        form.Text = "Elastic network";
        form.ClientSize = new Size(640, 520);
        ProgressBar bar = new ProgressBar();
        bar.SetBounds(0, 480, 320, 40);
        Label label = new Label();
        label.SetBounds(330, 480, 310, 40);
        form.Controls.Add(bar);
        form.Controls.Add(label);
        COpenGL view = new COpenGL(form, 640, 480);
        if (view.recieveELNFileNames(args))
        {
            view.parseLabelELN(label);
            if (view.getELN_loadMode() == 1)
            {
                // The modes come from the PPY file.
                view.calcMaxPossibleModesStandardFile(bar);
                view.setupArraysForElNemoInput();
                view.setupSelectedELNemoModes();
                view.finalizeEigenValues(view.getMaxModes());
            }
            else
            {
                view.calcMaxPossibleModes(bar);
            }
            view.setupElasticNetwork(bar);
            view.calculateForceScaler();
            view.setELNRenderingDataUp();
            view.setRenderingSpheresElN(true);
            view.setElasticNetworkModeState(0);
            view.startDemo();
        }
        Timer timer = new Timer();
        timer.Interval = 40;
        timer.Tick += delegate
        {
            view.setLastFrameTime(40);
            view.Idle();
            view.Render();
            view.SwapOpenGLBuffers();
        };
        // Typed characters go to the view: § (167) toggles the wireframe.
        form.KeyPress += delegate(object sender, KeyPressEventArgs e) { view.keyboardDown(e.KeyChar); };
        form.FormClosed += delegate { timer.Stop(); view.Dispose(); };
        timer.Start();
        Application.Run(form);
    }
}
