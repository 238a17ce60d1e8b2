/*
 * Hosts an OpenGL context in a child window of a form and draws an elastic network model as beads,
 * backbone links and springs, either mono or in quad-buffered stereo. The constructor makes the
 * window, its pixel format and context and the first projection, and every drawing call assumes
 * that context is current on the calling thread. Most other members read or write fields of a
 * native ElasticNetworkModel at fixed byte offsets or forward to ElasticNetworkModel functions, so
 * recieveELNFileNames must build the model first; until then my_ELN_Model is null. A frame takes
 * Idle to ease the camera toward its zoom target, Render to draw into the back buffer and
 * SwapOpenGLBuffers to show it. Screen size and the arcball rotation live in static fields of the
 * native module, which resetALL and the projection methods read and write.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using DORNEMEX;
using GLSL;
using NativeMethods = Module1;


namespace OpenGLForm
{
public partial class COpenGL : NativeWindow, IDisposable
{
    private bool savingForces;

    private bool render3DMode;
    private unsafe HDC__* m_hDC;
    private unsafe HGLRC__* m_hglrc;
    private float rtri;
    private float rquad;

    private bool showingSelected;
    private bool hapticsTransformations;
    /// <summary>
    /// Points at 96 zeroed bytes from the constructor; the byte at offset 9 is the test that
    /// getProteinState, proteinStatus, hasCompletedInitialScale, scaleHapticRadius and
    /// RenderTraceBackbone all make.
    /// </summary>
    private unsafe Protein* protein;

    private float slabAmount;

    private bool amRenderingSprings;

    /// <summary>
    /// X offset of the camera for each stereo eye: the left eye sits at minus this value, the right
    /// eye at plus it, so a negative value swaps the two views.
    /// </summary>
    private float eyeSeperation;
    private float newScaleY;

    private float currentMag;
    private bool inDemoMode;
    private double forceScale;
    private readonly SlowHapticErrorBox hapticSlowError;
    private readonly HapticsForceErrorForm forceError;
    private readonly HapticsVelErrorForm velError;
    private readonly HapticsSpherePenetrationErrorForm spherePenError;
    private unsafe Grid* grid;
    private unsafe void* handleToFFThread;
    private unsafe void* handleToSimThread;
    private unsafe ArcBall_t* ArcBall;
    private unsafe ArcBall_t* AFArcBall;
    private double nearDist;
    private double farDist;
    private double aspect;
    private float oldScaleY;
    private float oldMolXtrans;
    private float oldMolYtrans;
    private float oldMolZtrans;
    /// <summary>
    /// The value handed to setLastFrameTime; Idle divides 80 by it to size each zoom step.
    /// </summary>
    private int lastFrameRate;
    private bool hydrogens;
    private bool waters;
    private bool waitingForUser;
    /// <summary>
    /// Ease parameter of the camera zoom: updateZoom adds zoomT_INC to it each call and snaps once
    /// it reaches 1, and the no-argument scroll methods reset it to 0.
    /// </summary>
    private float zoomT;
    private bool needsToFire;
    private uint warningSign;
    private unsafe Haptics* haptics;
    private float zoomT_INC;
    /// <summary>
    /// Distance the lookAt calls actually use; newCamZ is the target that updateZoom eases it
    /// toward.
    /// </summary>
    private float currentCamZ;
    private float newCamZ;

    private readonly ShaderHandler shader_handler;
    private unsafe GLShader* shader;
    private unsafe GLShader* lineShader;
    private readonly ShaderHandler phong_shader_handler;
    private unsafe GLShader* phong_shader;
    private readonly GLChecks glInfo;
    private uint SH_scalefactor_LOC;

    private uint SHEL_scalefactor_LOC;

    private uint SH_shadows_LOC;
    private uint SH_scaleShadows_LOC;
    private bool shaderYESNO;
    private CreateParams cp;
    private ProgressBar my_pBar;
    private int ScaleFactor;
    private int amountOfAtoms;
    private bool shadows;
    private bool showGrid;
    private bool wireframe;
    private bool multiview;
    private bool loadingProtein;
    private bool slabMode;
    private bool usingHaptics;
    private bool showWorkspace;
    private float myComponentWidth;
    private float myComponentHeight;
    private int toggleCheck;

    private float initialZoom;
    private uint crosshairsTexture;

    private float initialHapticRadi;
    private bool renderingBackbone;
    private bool stereoSupport;
    /// <summary>
    /// Null until recieveELNFileNames builds a model; every member except drawBackbone dereferences
    /// it without a check.
    /// </summary>
    private unsafe ElasticNetworkModel* my_ELN_Model;

    /// <summary>
    /// Throws InvalidOperationException when choosing the pixel format, setting it, creating the
    /// context or making it current fails.
    /// </summary>
    public unsafe COpenGL(Form parentForm, int iWidth, int iHeight)
    {
        hapticSlowError = new SlowHapticErrorBox();
        forceError = new HapticsForceErrorForm();
        velError = new HapticsVelErrorForm();
        spherePenError = new HapticsSpherePenetrationErrorForm();
        shader_handler = new ShaderHandler();
        phong_shader_handler = new ShaderHandler();
        glInfo = new GLChecks();
        cp = new CreateParams();
        cp.X = 0;
        cp.Y = 0;
        cp.Width = iWidth;
        cp.Height = iHeight;
        cp.Parent = parentForm.Handle;
        cp.Caption = "";
        // WS_CHILD | WS_CLIPSIBLINGS | WS_CLIPCHILDREN without WS_VISIBLE: GetDC maps the window.
        cp.Style = 0x46000000;
        // The handle has to exist before GetDC, which needs it.
        CreateHandle(cp);
        m_hDC = NativeMethods.GetDC(Handle);
        // Double buffered and stereo where the display has it, 24-bit colour and a 16-bit depth buffer.
        tagPIXELFORMATDESCRIPTOR pfd = default(tagPIXELFORMATDESCRIPTOR);
        *(short*)&pfd = 40;
        *(short*)((byte*)&pfd + 2) = 1;
        *(uint*)((byte*)&pfd + 4) = 39u;
        *((byte*)&pfd + 9) = 24;
        *((byte*)&pfd + 23) = 16;
        int format = NativeMethods.ChoosePixelFormat(m_hDC, &pfd);
        // The conditions short-circuit in order, so m_hglrc is only assigned once SetPixelFormat
        // has succeeded.
        if (format == 0 || NativeMethods.SetPixelFormat(m_hDC, format, &pfd) == 0 || (m_hglrc = NativeMethods.wglCreateContext(m_hDC)) == null || NativeMethods.wglMakeCurrent(m_hDC, m_hglrc) == 0)
        {
            throw new InvalidOperationException("No OpenGL context could be made for the window.");
        }
        // The projection methods read these module-wide values for the aspect ratio; a height of
        // zero gives an infinite aspect.
        NativeMethods.ScreenWidth = iWidth;
        NativeMethods.ScreenHeight = iHeight;
        NativeMethods.glViewport(0, 0, iWidth, iHeight);
        // Sets the first projection and an identity modelview before any frame is drawn.
        releaseSlabMode();
        NativeMethods.glEnable(2929u);
        resetALL();
        byte stereo;
        // GL_STEREO reports whether the chosen format really got left and right buffers;
        // getStereoSupport hands this on.
        NativeMethods.glGetBooleanv(3123u, &stereo);
        stereoSupport = stereo != 0;
        // Allocated and zeroed byte by byte, so every flag read from it starts at zero and the
        // protein tests all return false.
        protein = (Protein*)NativeMethods.@new(96u);
        for (int i = 0; i < 96; i++)
        {
            *((byte*)protein + i) = 0;
        }
    }
    /// <summary>
    /// Draws one frame into the back buffer: through the slab projection when slab mode is on,
    /// else the standard one, in stereo when 3D mode is on.
    /// </summary>
    public void Render()
    {
        if (slabMode)
        {
            // setupSlabMode leaves the camera on the modelview, so the geometry follows directly.
            setupSlabMode();
            // Clears colour and depth so the slab frame starts empty.
            NativeMethods.glClear(16640u);
            drawGeom();
            return;
        }
        // Restores the plain projection and loads an identity modelview, which draw2D and the eye
        // methods build their camera onto.
        releaseSlabMode();
        NativeMethods.glClear(16640u);
        if (render3DMode)
        {
            // Each eye clears its own buffer again after selecting it, since this clear only
            // reaches the buffers currently selected for drawing.
            draw3D();
        }
        else
        {
            draw2D();
        }
    }
    /// <summary>
    /// The context is unbound before it is deleted and the DC released before the window goes; the
    /// handle is read before ReleaseHandle, which detaches it from this NativeWindow.
    /// </summary>
    private unsafe void destroyGLWindow()
    {
        NativeMethods.wglMakeCurrent(null, null);
        NativeMethods.wglDeleteContext(m_hglrc);
        NativeMethods.ReleaseDC(Handle, m_hDC);
        IntPtr handle = Handle;
        ReleaseHandle();
        NativeMethods.DestroyWindow(handle);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool Idle()
	{
        // Applies the polygon mode to both faces: outlines when wireframe is on, filled otherwise.
        if (wireframe)
        {
            NativeMethods.glPolygonMode(1032u, 6913u);
        }
        else
        {
            NativeMethods.glPolygonMode(1032u, 6914u);
        }

        // The step size grows as the value from setLastFrameTime falls: at 40 it is 80/40*0.03 =
        // 0.06, so a zoom takes about 17 calls; at 0 the division gives infinity and the zoom
        // finishes on the second call.
        zoomT_INC = (float)(Math.Abs(80.0 / lastFrameRate) * 0.03f);
        updateZoom();
        return true;
    }
    public unsafe void SwapOpenGLBuffers()
    {
        NativeMethods.SwapBuffers(m_hDC);
    }
    public void keyboardUp(int key)
    {
    }
    public void keyboardDown(int key)
    {
        // The only key handled here; it does the same as toggleWireframe.
        if (key == 167)
        {
            wireframe = !wireframe;
        }
    }
    public unsafe void mouseDown(std.basic_string* button, int x, int y)
    {
        // The string belongs to this method once passed: it is destroyed here, so the caller must
        // neither use nor free it afterwards.
        NativeMethods.destroyString(button);
    }
    public unsafe void mouseUp(std.basic_string* button, int x, int y)
    {
        NativeMethods.destroyString(button);
    }
    public void mouseDownTranslate(int newX, int newY)
    {
        // Press positions are divided by 10 and release positions by 50, so x = 100 stores 10 here
        // and 2 in mouseUpTranslate.
        oldMolXtrans = newX / 10f;
        oldMolYtrans = newY / 10f;
    }
    public void resetSim()
    {
    }
    public void mouseUpTranslate(int newX, int newY)
    {
        oldMolXtrans = newX / 50f;
        oldMolYtrans = newY / 50f;
    }
    public unsafe void setRenderingSpheresElN([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((byte*)my_ELN_Model + 1332) = newState;
    }
    public void scrollUpView(float amount)
    {
        // Moves currentCamZ straight away, skipping the ease; because newCamZ stays as it was, the
        // next updateZoom draws the camera back toward newCamZ.
        if (currentCamZ - 20.1f > 0f)
        {
            currentCamZ -= amount;
        }
    }
    public void scrollUpView()
    {
        // Steps the target by 20.1 only while the result stays positive: 30 becomes 9.9, and 9.9
        // is then left alone, so the target never reaches zero or below.
        if (newCamZ - 20.1f > 0f)
        {
            newCamZ -= 20.1f;
        }
        // Restarting the ease parameter makes the new target be approached from where the camera
        // is now.
        zoomT = 0f;
    }
    public void scrollDownView(float amount)
    {
        if (currentCamZ > 0f)
        {
            currentCamZ += amount;
        }
    }
    public void scrollDownView()
    {
        // Only a positive target moves away; since scrollUpView keeps the target positive, this
        // test normally passes.
        if (newCamZ > 0f)
        {
            newCamZ += 20.1f;
        }
        zoomT = 0f;
    }
    public void motion(int x, int y)
    {
    }
    public void setupSlabMode()
    {
        // 1/tan(pi/8) is about 2.414, the distance at which a 45 degree field of view spans two
        // units vertically.
        double baseNear = 1.0 / Math.Tan(Math.PI / 8.0);
        // Pushing the near plane back cuts away everything closer to the camera: slabAmount 100
        // gives near 102.414 and far 18102.414.
        double slabNear = baseNear + slabAmount;
        double aspectRatio = (double)NativeMethods.ScreenWidth / NativeMethods.ScreenHeight;
        NativeMethods.glMatrixMode(5889u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluPerspective(45.0, aspectRatio, slabNear, slabNear + 18000.0);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        // Unlike releaseSlabMode this also places the camera, 40 units beyond currentCamZ, so
        // Render can draw the geometry right after.
        NativeMethods.gluLookAt(0.0, 0.0, currentCamZ + 40.0, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
    }
    public void releaseSlabMode()
    {
        double aspectRatio = (double)NativeMethods.ScreenWidth / NativeMethods.ScreenHeight;
        double near = 1.0 / Math.Tan(Math.PI / 8.0);
        NativeMethods.glMatrixMode(5889u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluPerspective(45.0, aspectRatio, near, near + 18000.0);
        NativeMethods.glMatrixMode(5888u);
        // The modelview is left at identity; the caller adds its own camera.
        NativeMethods.glLoadIdentity();
    }
    
    public unsafe void useAllModes([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((byte*)my_ELN_Model + 1004) = newState;
    }
    public unsafe int calcMaxPossibleModes(ProgressBar ELNcalcProgBar)
    {
        // Fills in the mode count at offset 304 and reports progress through the bar; runningELN
        // is set only after that returns.
        NativeMethods.ElasticNetworkModel_calcMaxPossibleModes(my_ELN_Model, ELNcalcProgBar);
        NativeMethods.runningELN = true;
        // Offset 304 is the same count that getMaxModes returns.
        return *(int*)((byte*)my_ELN_Model + 304);
    }

    public unsafe void stopThreads()
    {
        // The global model pointer is zeroed before the join, so the thread no longer finds the
        // model through it while this thread waits for it to end.
        NativeMethods.globalPointerForELNAccessedBySimThread = 0;
        terminateSimThread();
    }

    /// <summary>Ends the simulation thread, held as a GCHandle to its Thread, when one runs; this code starts none.</summary>
    private unsafe void terminateSimThread()
    {
        if (handleToSimThread != null)
        {
            // Join blocks until that thread ends; the handle is freed only afterwards and set to
            // null, so a second call does nothing.
            GCHandle gchandle = (GCHandle)new IntPtr(handleToSimThread);
            ((Thread)gchandle.Target).Join();
            gchandle.Free();
            handleToSimThread = null;
        }
    }
    public unsafe void setRenderForces([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(bool*)((byte*)my_ELN_Model + 940) = newState;
    }
    public void setDiffuseLight(float newValue)
    {
        // The float is truncated toward zero: 2.9 becomes 2.
        ScaleFactor = (int)newValue;
    }
    public void toggleShadows([MarshalAs(UnmanagedType.U1)] bool newShadows)
    {
        shadows = newShadows;
    }
    public void scaleProtein(float scale, float darklight)
    {
    }
    public void setReconfigureMolecule(int f)
    {
    }
    public void toggleWireframe()
    {
        wireframe = !wireframe;
    }
    public void toggleGrid()
    {
        showGrid = !showGrid;
    }
    public void toggleDualViewport()
    {
        multiview = !multiview;
    }
    public void setHatpicState([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool showPBar()
    {
        if (protein != null && *((byte*)protein + 9) != 0)
        {
            return false;
        }
        return false;
    }
    public void scaleForce(double amount)
    {
        forceScale = amount;
    }
    public unsafe int getELN_loadMode()
    {
        // Reads the load mode the native model keeps at offset 192.
        return *(int*)((byte*)my_ELN_Model + 192);
    }
    
    public unsafe void addEntireChain(std.basic_string* cID, Vector3d colour)
    {
        NativeMethods.destroyString(cID);
    }
    public void renderSprings([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        amRenderingSprings = newState;
    }
    public unsafe int getAmountOfAtoms()
    {
        // The bead count, offset 120; drawELNBackbone loops over the same count.
        return *(int*)((byte*)my_ELN_Model + 120);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool recieveELNFileNames(string[] theFiles)
    {
        // 1368 bytes are allocated and the model constructed in place; if the constructor throws,
        // the memory is freed and the exception passes on.
        void* memory = NativeMethods.@new(1368u);
        ElasticNetworkModel* model;
        try
        {
            if (memory != null)
            {
                model = NativeMethods.ElasticNetworkModel_ctor((ElasticNetworkModel*)memory);
            }
            else
            {
                model = null;
            }
        }
        catch
        {
            NativeMethods.delete(memory);
            throw;
        }
        // Each call builds a fresh model and points my_ELN_Model at it before any file is read, so
        // even a failed load leaves the new model in place.
        my_ELN_Model = model;
        NativeMethods.ElasticNetworkModel_initialise(model);
        bool hdvLoaded = false;
        for (int i = 0; i < theFiles.Length; i++)
        {
            // Matching is a case-sensitive substring test in array order: "a.HDV" matches neither,
            // and a name holding both ".hdv" and ".ppy" is loaded only as HDV.
            if (theFiles[i].Contains(".hdv"))
            {
                NativeMethods.ElasticNetworkModel_loadHDVFile(my_ELN_Model, theFiles[i]);
                hdvLoaded = true;
            }
            else if (theFiles[i].Contains(".ppy"))
            {
                NativeMethods.ElasticNetworkModel_loadPPYFile(my_ELN_Model, theFiles[i]);
            }
        }
        if (!hdvLoaded)
        {
            MessageBox.Show("File Input Error, the HDV file is missing.", "Elastic Network Setup Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }
        return true;
    }
    public unsafe void setUnselect(int atomNumber)
    {
        // The atom is unselected in the model and then taken off its selected list, which is what
        // shrinks the count undoLastSelection reads.
        NativeMethods.ElasticNetworkModel_unselectAtom(my_ELN_Model, atomNumber);
        NativeMethods.ElasticNetworkModel_removeSelectedAtom(my_ELN_Model, atomNumber);
    }
    public unsafe void insertTransformationData(float* hapticsTransformToRead, float* hapticsLastRotToRead, float* hapticsThisRotToRead, float* tVec)
    {
    }
    public void sliderChange(int modeSelected, int atomSelected)
    {
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool getProteinState()
    {
        if (protein != null && *((byte*)protein + 9) != 0)
        {
            return true;
        }
        return false;
    }
    public void setNewSphereSize(float newHapticRadius)
    {
        // The radius is scaled by 10 and applied to all three axes: 1.5 gives 15 on X, Y and Z.
        float radius = newHapticRadius * 10f;
        NativeMethods.sphereRadiusZ = radius;
        NativeMethods.sphereRadiusY = radius;
        NativeMethods.sphereRadiusX = radius;
    }
    public void hydroAction([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        hydrogens = newState;
    }
    public void waterAction([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        waters = newState;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool getThreadActive()
    {
        // Reads byte 0 of the protein block with no null test; the constructor sets the pointer,
        // so it is never null here.
        return *(byte*)protein != 0;
    }
    public float getHapticRate()
    {
        return 0f;
    }
    public unsafe void printELN_DATA_(std.basic_ofstream* fout)
    {
        NativeMethods.ElasticNetworkModel_printData(my_ELN_Model, fout);
    }
    public int getReconfigureMolecule()
    {
        return 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool hasCompletedInitialScale()
    {
        if (protein != null && *((byte*)protein + 9) != 0)
        {
            // Offset 92 is only read once the flag at offset 9 is set.
            return *((byte*)protein + 92) != 0;
        }
        return false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool getHaptics()
    {
        return haptics != null;
    }
    public void toggleWorkspace([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        showWorkspace = newState;
    }
    public void toggleWorkspace()
    {
        showWorkspace = !showWorkspace;
    }
    public unsafe void scaleHapticRadius(float newScale)
    {
        // The scaled value is stored only on the Y axis and only when the protein flag at offset 9
        // is set; X and Z keep their values.
        newScale *= 10f;
        if (protein != null && *((byte*)protein + 9) != 0)
        {
            NativeMethods.sphereRadiusY = newScale;
        }
    }
    public void setHapticsTranslate([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool pollHapticFirstEntry()
    {
        return false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool getTranslates()
    {
        return false;
    }
    public void setTranslateVariable([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        hapticsTransformations = newState;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    public bool checkToggle()
    {
        return false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool proteinStatus()
    {
        if (protein != null && *((byte*)protein + 9) != 0)
        {
            return true;
        }
        return false;
    }
    public void toggleHapticsMarker([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    public void updateZoom()
    {
        // The camera eases from where it is now toward newCamZ, so the steps shrink: from 400
        // toward 420 with steps of 0.06, zoomT 0 leaves 400, then 0.06 gives 401.2, and so on
        // until zoomT passes 1 and the camera snaps to 420.
        if (currentCamZ != newCamZ)
        {
            if (zoomT < 1f)
            {
                currentCamZ = (float)(((double)newCamZ - currentCamZ) * zoomT + currentCamZ);
                zoomT += zoomT_INC;
                return;
            }
            currentCamZ = newCamZ;
            zoomT = 0f;
        }
    }
    public void setHapticTranslateAmount(float newAmount)
    {
    }
    public void resetALL()
    {
        // Puts the camera and its target back at 400 with nothing left to ease, then restores the
        // arcball matrices from their stored initial values.
        initialZoom = 400f;
        newCamZ = 400f;
        currentCamZ = 400f;
        NativeMethods.Transform = NativeMethods.initialTransform;
        NativeMethods.LastRot = NativeMethods.initialLastRot;
        NativeMethods.ThisRot = NativeMethods.initialThisRot;
    }
    public void addEqForce(float newForce)
    {
    }
    public void setLastFrameTime(int newTime)
    {
        lastFrameRate = newTime;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool lookForSpaceFillTarget(int x, int y, int* atomNumber)
    {
        return false;
    }
    public void standardScale(float scale, float darklight)
    {
    }
    public void setBackbone([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        renderingBackbone = newState;
    }
    public void toggleBackbone()
    {
        renderingBackbone = !renderingBackbone;
    }
    public unsafe void RenderTraceBackbone()
    {
        // Clears and resets the modelview itself, so it does not rely on Render; it never
        // multiplies in the arcball Transform, so the view is not rotated.
        NativeMethods.glClear(16640u);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        if (protein != null && *((byte*)protein + 9) != 0)
        {
            // The camera is placed only when the protein flag at offset 9 is set; in 3D mode each
            // eye reloads its own camera and this one is discarded.
            NativeMethods.gluLookAt(0.0, 0.0, currentCamZ + 40.0, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
            if (render3DMode)
            {
                draw3DBackbone();
            }
            else
            {
                drawBackbone();
            }
            if (usingHaptics)
            {
                // The shader is disabled around the projection reset and enabled again afterwards,
                // but only when shaderYESNO is set.
                if (shaderYESNO)
                {
                    NativeMethods.GLShader_disable(shader);
                }
                nearDist = 1.0 / Math.Tan(Math.PI / 8.0);
                farDist = nearDist + 18000.0;
                aspect = (double)NativeMethods.ScreenWidth / NativeMethods.ScreenHeight;
                NativeMethods.glMatrixMode(5889u);
                NativeMethods.glLoadIdentity();
                NativeMethods.gluPerspective(45.0, aspect, nearDist, farDist);
                if (shaderYESNO)
                {
                    NativeMethods.GLShader_enable(shader);
                }
            }
        }
    }
    public void draw3DELNBackbone()
    {
        drawLeftELNBackbone();
        drawRightELNBackbone();
        // Drawing goes back to both back buffers so later mono drawing is not left on the right
        // buffer alone.
        NativeMethods.glDrawBuffer(1029u);
    }
    public void drawLeftELNBackbone()
    {
        // GL_BACK_LEFT takes the left eye's image; the right eye uses GL_BACK_RIGHT.
        NativeMethods.glDrawBuffer(1026u);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluLookAt(-eyeSeperation, 0.0, currentCamZ, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        NativeMethods.glClear(16640u);
        drawELNBackbone();
    }
    public void drawRightELNBackbone()
    {
        NativeMethods.glDrawBuffer(1027u);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluLookAt(eyeSeperation, 0.0, currentCamZ, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        NativeMethods.glClear(16640u);
        drawELNBackbone();
    }
    public unsafe void startDemo()
    {
        NativeMethods.ElasticNetworkModel_startDemo(my_ELN_Model);
        inDemoMode = true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool checkELNDemoMode()
    {
        // The same byte drawELNBackbone tests to advance the demo each frame.
        return *((byte*)my_ELN_Model + 728) != 0;
    }

    public void setSlabMode([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        slabMode = newState;
    }
    public void setSlabAmount(float newAmount)
    {
        slabAmount = newAmount;
    }
    public unsafe void toggleBackboneColours()
    {
        // Flips the byte between 0 and 1; any nonzero value becomes 0.
        byte* backboneColours = (byte*)protein + 1;
        *backboneColours = (byte)(*backboneColours == 0 ? 1 : 0);
    }
    public void set3DMode([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        render3DMode = newState;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool getStereoSupport()
    {
        return stereoSupport;
    }
    public void draw3DBackbone()
    {
        drawLeftBackbone();
        drawRightBackbone();
        NativeMethods.glDrawBuffer(1029u);
    }
    public void drawLeftBackbone()
    {
        NativeMethods.glDrawBuffer(1026u);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluLookAt(-eyeSeperation, 0.0, currentCamZ, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        NativeMethods.glClear(16640u);
        drawBackbone();
    }
    public void drawRightBackbone()
    {
        NativeMethods.glDrawBuffer(1027u);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluLookAt(eyeSeperation, 0.0, currentCamZ, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        NativeMethods.glClear(16640u);
        drawBackbone();
    }
    public void addElasticNetworkHaptics()
    {
    }
    public void switchElasticMode([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    public void setSelectionHaptics([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    public void setAddMode([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    public void setDeleteMode([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    public void showSelectedAtoms([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        showingSelected = newState;
    }
    public unsafe void setupElasticNetwork(ProgressBar ELNcalcProgBar)
    {
        // The network must be set up before its modes are calculated; forces are then scaled by 1
        // with false as the last argument, which calculateForceScaler passes as true.
        NativeMethods.ElasticNetworkModel_setupNetwork(my_ELN_Model, ELNcalcProgBar);
        NativeMethods.ElasticNetworkModel_calculateModes(my_ELN_Model, ELNcalcProgBar);
        NativeMethods.ElasticNetworkModel_scaleForces(my_ELN_Model, 1f, false);
        NativeMethods.runningELN = true;
    }
    public unsafe void setMaxModes([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        *(sbyte*)((byte*)my_ELN_Model + 300) = (sbyte)(newState ? 1 : 0);
    }
    public void setSimulateMode([MarshalAs(UnmanagedType.U1)] bool newState)
    {
    }
    public void deselectAll()
    {
        // The loop ends only when undoLastSelection finds the count at offset 160 at zero, which
        // relies on setUnselect removing one entry each time.
        while (undoLastSelection())
        {
        }
    }
    /// <summary>Unselects the bead selected last; false when nothing is selected.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool undoLastSelection()
    {
        // The array pointer at offset 152 is read as a 32-bit int, so this layout holds only in a
        // 32-bit process; with a count of 3 and entries 12, 40, 7, index 2 is read and bead 7
        // unselected.
        int count = *(int*)((byte*)my_ELN_Model + 160);
        if (count == 0)
        {
            return false;
        }
        setUnselect(*(int*)(*(int*)((byte*)my_ELN_Model + 152) + (count - 1) * 4));
        return true;
    }
    public void toggleEyeSeperation()
    {
        // Negating swaps which eye gets which offset without changing the distance.
        eyeSeperation = -eyeSeperation;
    }
    public void setEyeSeperation(float newSep)
    {
        eyeSeperation = newSep;
    }
    public void printC_Alpha()
    {
    }
    public unsafe int getTotalModes()
    {
        return *(int*)((byte*)my_ELN_Model + 1012);
    }
    public unsafe void parseLabelELN(Label newCurrentELNContactInfo)
    {
        // The model holds a GCHandle value at offset 936; retargeting it points the model's handle
        // at the new label, and a zero value there makes the conversion throw
        // InvalidOperationException.
        IntPtr value = new IntPtr(*(int*)((byte*)my_ELN_Model + 936));
        GCHandle gchandle = (GCHandle)value;
        gchandle.Target = newCurrentELNContactInfo;
    }
    public unsafe void setupArraysForElNemoInput()
    {
        *((byte*)my_ELN_Model + 157) = 1;
        NativeMethods.ElasticNetworkModel_setupArraysForElNemoInput(my_ELN_Model);
    }
    public unsafe void setupSelectedELNemoModes()
    {
        NativeMethods.ElasticNetworkModel_setupSelectedELNemoModes(my_ELN_Model);
    }
    public unsafe int getMaxModes()
    {
        return *(int*)((byte*)my_ELN_Model + 304);
    }
    public unsafe void finalizeEigenValues(int amountRead)
    {
        NativeMethods.ElasticNetworkModel_finalizeEigenValues(my_ELN_Model, amountRead);
    }
    public void setSaveForces([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        savingForces = newState;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool newForceAdded()
    {
        // Read and clear: the flag is reset on reading, so each added force is reported once.
        byte* forceAdded = (byte*)my_ELN_Model + 828;
        if (*forceAdded != 0)
        {
            *forceAdded = 0;
            return true;
        }
        return false;
    }
    public unsafe double getRTotal()
    {
        return NativeMethods.ElasticNetworkModel_getRTotal(my_ELN_Model);
    }
    public unsafe void createSpreadSheetDiagnostics()
    {
        NativeMethods.ElasticNetworkModel_createSpreadSheetDiagnostics(my_ELN_Model);
    }
    public unsafe void setElasticNetworkModeState(int newState)
    {
        NativeMethods.ElasticNetworkModel_setModeState(my_ELN_Model, newState);
    }
    public unsafe double getS()
    {
        return *(double*)((byte*)my_ELN_Model + 1144);
    }
    public unsafe void removeAllSelected()
    {
        NativeMethods.ElasticNetworkModel_removeAllSelected(my_ELN_Model);
    }
    public unsafe void calculateForceScaler()
    {
        NativeMethods.ElasticNetworkModel_scaleForces(my_ELN_Model, 1f, true);
    }
    public unsafe int calcMaxPossibleModesStandardFile(ProgressBar ELNcalcProgBar)
    {
        *(sbyte*)((byte*)my_ELN_Model + 157) = 1;
        NativeMethods.ElasticNetworkModel_calcMaxPossibleModesStandardFile(my_ELN_Model, ELNcalcProgBar);
        NativeMethods.runningELN = true;
        return *(int*)((byte*)my_ELN_Model + 304);
    }
    public unsafe void setELNRenderingDataUp()
    {
        // Resets the camera to 400 like resetALL but leaves the arcball matrices alone, then runs
        // the five setup steps in their numbered order.
        initialZoom = 400f;
        newCamZ = 400f;
        currentCamZ = 400f;
        NativeMethods.ElasticNetworkModel_renderingSetupStep1(my_ELN_Model);
        NativeMethods.ElasticNetworkModel_renderingSetupStep2(my_ELN_Model);
        NativeMethods.ElasticNetworkModel_renderingSetupStep3(my_ELN_Model);
        NativeMethods.ElasticNetworkModel_renderingSetupStep4(my_ELN_Model);
        NativeMethods.ElasticNetworkModel_renderingSetupStep5(my_ELN_Model);
    }
    public unsafe float getRc()
    {
        // Rc is stored in model units, angstrom x 10, and handed out in angstrom.
        return *(float*)((byte*)my_ELN_Model + 676) / 10f;
    }
    public unsafe void setRc(float Rc)
    {
        *(float*)((byte*)my_ELN_Model + 676) = Rc * 10f;
    }
    public unsafe void setInit()
    {
        *(sbyte*)((byte*)my_ELN_Model + 156) = 1;
    }
    public unsafe void colourELNChains()
    {
        NativeMethods.ElasticNetworkModel_colourChains(my_ELN_Model);
    }
    public unsafe void colourELNGroups()
    {
        NativeMethods.ElasticNetworkModel_colourGroups(my_ELN_Model);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool setChangingSimMode([MarshalAs(UnmanagedType.U1)] bool newState)
    {
        // The change is refused, returning false and leaving offset 68 untouched, while the byte
        // at offset 69 is set.
        if (*((byte*)my_ELN_Model + 69) != 0)
        {
            return false;
        }
        *((byte*)my_ELN_Model + 68) = (byte)(newState ? 1 : 0);
        return true;
    }
    private void drawLeft()
    {
        // Same as drawLeftBackbone but through drawGeom, so the arcball rotation is applied to
        // this eye too.
        NativeMethods.glDrawBuffer(1026u);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluLookAt(-eyeSeperation, 0.0, currentCamZ, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        NativeMethods.glClear(16640u);
        drawGeom();
    }
    
    private void drawRight()
    {
        NativeMethods.glDrawBuffer(1027u);
        NativeMethods.glMatrixMode(5888u);
        NativeMethods.glLoadIdentity();
        NativeMethods.gluLookAt(eyeSeperation, 0.0, currentCamZ, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        NativeMethods.glClear(16640u);
        drawGeom();
    }
    private unsafe void drawGeom()
    {
        // The arcball rotation turns the molecule in front of the camera.
        fixed (Matrix4fT* transform = &NativeMethods.Transform)
        {
            // fixed pins the static field so its address can be passed; the matrix is multiplied
            // after the camera, so the molecule turns about its own origin.
            NativeMethods.glMultMatrixf((float*)transform);
        }
        renderProtein();
    }
    /// <summary>Nothing in this code loads a protein, so what is drawn is the backbone of the ELN model.</summary>
    private void renderProtein()
    {
        drawBackbone();
    }
    private unsafe void drawBackbone()
    {
        // The only null test on the model in this code; without a model nothing is drawn.
        if (my_ELN_Model != null)
        {
            drawELNBackbone();
        }
    }
    /// <summary>
    /// The beads as spheres when asked for, the backbone links of each chain in the beads'
    /// colours and the springs when asked for; while the demo runs, each frame moves the beads on.
    /// </summary>
    private unsafe void drawELNBackbone()
    {
        ElasticNetworkModel* model = my_ELN_Model;
        // Nothing is drawn until the byte at offset 200 is set.
        if (*((byte*)model + 200) == 0)
        {
            return;
        }
        if (*((byte*)model + 728) != 0)
        {
            NativeMethods.ElasticNetworkModel_advanceDemo(model);
        }
        // Positions and colours are flat arrays of three floats per bead, their pointers read as
        // 32-bit ints: bead 5 uses entries 15, 16 and 17.
        float* position = (float*)*(int*)((byte*)model + 128);
        float* colour = (float*)*(int*)((byte*)model + 132);
        if (*(bool*)((byte*)model + 1332))
        {
            for (int i = 0; i < *(int*)((byte*)model + 120); i++)
            {
                // Each sphere gets its own push and pop, so one bead's translation does not carry
                // into the next.
                NativeMethods.glPushMatrix();
                NativeMethods.glColor3f(colour[i * 3], colour[i * 3 + 1], colour[i * 3 + 2]);
                NativeMethods.glTranslatef(position[i * 3], position[i * 3 + 1], position[i * 3 + 2]);
                NativeMethods.glCallList(*(uint*)((byte*)model + 12));
                NativeMethods.glPopMatrix();
            }
        }
        // GL_LINES joins each consecutive pair of vertices; the backbone links and the springs
        // share this one begin/end block.
        NativeMethods.glBegin(1u);
        int* link = (int*)*(int*)((byte*)model + 172);
        // The count at offset 176 is the number of links, each two bead indices: with 2 links and
        // indices 0, 1, 1, 2 the lines are 0 to 1 and 1 to 2.
        for (int i = 0; i < *(int*)((byte*)model + 176) * 2; i++)
        {
            int bead = link[i] * 3;
            NativeMethods.glColor3f(colour[bead], colour[bead + 1], colour[bead + 2]);
            NativeMethods.glVertex3f(position[bead], position[bead + 1], position[bead + 2]);
        }
        if (amRenderingSprings)
        {
            byte* spring = (byte*)*(int*)((byte*)model + 164);
            // Set once; every spring vertex after it takes this grey.
            NativeMethods.glColor3f(0.6f, 0.6f, 0.6f);
            // Spring records are 28 bytes apart, with the two bead indices at bytes 20 and 24 of
            // each.
            for (int s = 0; s < *(int*)((byte*)model + 168); s++, spring += 28)
            {
                int start = *(int*)(spring + 20) * 3;
                int end = *(int*)(spring + 24) * 3;
                NativeMethods.glVertex3f(position[start], position[start + 1], position[start + 2]);
                NativeMethods.glVertex3f(position[end], position[end + 1], position[end + 2]);
            }
        }
        NativeMethods.glEnd();
    }
    private unsafe void draw2D()
    {
        if (haptics != null && usingHaptics)
        {
            // With haptics the camera sits at currentCamZ; otherwise 40 units farther out, as
            // setupSlabMode and RenderTraceBackbone place it.
            NativeMethods.gluLookAt(0.0, 0.0, currentCamZ, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        }
        else
        {
            NativeMethods.gluLookAt(0.0, 0.0, currentCamZ + 40.0, 0.0, 0.0, 1.0, 0.0, 1.0, 0.0);
        }
        drawGeom();
    }
    private void draw3D()
    {
        drawLeft();
        drawRight();
        // Both back buffers are selected again, so later mono drawing reaches both eyes.
        NativeMethods.glDrawBuffer(1029u);
    }
    /// <summary>
    /// Only the disposing path releases anything; each nested finally makes the next release run
    /// even when an earlier one throws, starting with the GL window and context.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            try
            {
                destroyGLWindow();
            }
            finally
            {
                try
                {
                    phong_shader_handler.Dispose();
                }
                finally
                {
                    try
                    {
                        shader_handler.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            spherePenError.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                velError.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    forceError.Dispose();
                                }
                                finally
                                {
                                    hapticSlowError.Dispose();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    public void Dispose()
    {
        Dispose(true);
        // Nothing is left for a finalizer once Dispose(true) has run.
        GC.SuppressFinalize(this);
    }
}
}
