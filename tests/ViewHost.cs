using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenGLForm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A real COpenGL on a form, as a program hosts it, and the GL state read back from it.</summary>
public sealed class ViewHost : IDisposable
{
    public readonly Form Form = new Form();
    public readonly COpenGL View;
    public readonly ProgressBar Bar = new ProgressBar();

    public ViewHost(int width = 64, int height = 48)
    {
        View = new COpenGL(Form, width, height);
    }

    /// <summary>Loads the files and runs the pipeline of the example on them.</summary>
    public static ViewHost Network(params string[] files)
    {
        ViewHost host = new ViewHost();
        Assert.True(host.View.recieveELNFileNames(files));
        host.View.calcMaxPossibleModes(host.Bar);
        host.View.setupElasticNetwork(host.Bar);
        return host;
    }

    /// <summary>The model the view holds, to read back what no public member returns.</summary>
    public unsafe byte* Model
    {
        get
        {
            // Mono's Pointer.Unbox does not give the field's value back, so it is read by IL.
            DynamicMethod read = new DynamicMethod("model", typeof(IntPtr), new[] { typeof(COpenGL) }, typeof(COpenGL), true);
            ILGenerator il = read.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, typeof(COpenGL).GetField("my_ELN_Model", BindingFlags.NonPublic | BindingFlags.Instance));
            il.Emit(OpCodes.Ret);
            return (byte*)(IntPtr)read.Invoke(null, new object[] { View });
        }
    }

    public unsafe float[] Floats(int offset, int count)
    {
        float[] values = new float[count];
        Marshal.Copy(new IntPtr(*(int*)(Model + offset)), values, 0, count);
        return values;
    }

    public unsafe double[] Doubles(int offset, int count)
    {
        double[] values = new double[count];
        Marshal.Copy(new IntPtr(*(int*)(Model + offset)), values, 0, count);
        return values;
    }

    public const uint GL_BACK = 1029u;

    [DllImport("libGL.so.1")] public static extern void glGetFloatv(uint pname, float[] data);
    [DllImport("libGL.so.1")] public static extern void glGetIntegerv(uint pname, int[] data);
    [DllImport("libGL.so.1")] public static extern void glReadBuffer(uint mode);
    [DllImport("libGL.so.1")] public static extern void glReadPixels(int x, int y, int width, int height, uint format, uint type, byte[] data);

    public static float[] Matrix(uint pname)
    {
        float[] m = new float[16];
        glGetFloatv(pname, m);
        return m;
    }

    public static int Integer(uint pname)
    {
        int[] value = new int[4];
        glGetIntegerv(pname, value);
        return value[0];
    }

    /// <summary>Pixels of the back buffer that are not the black background.</summary>
    public int LitPixels(int width, int height)
    {
        byte[] rgb = new byte[width * height * 3];
        glReadBuffer(GL_BACK);
        glReadPixels(0, 0, width, height, 0x1907u, 0x1401u, rgb);
        int lit = 0;
        for (int i = 0; i < rgb.Length; i += 3)
        {
            if (rgb[i] + rgb[i + 1] + rgb[i + 2] != 0)
            {
                lit++;
            }
        }
        return lit;
    }

    /// <summary>The near plane of the current projection.</summary>
    public static float NearPlane()
    {
        float[] p = Matrix(0x0BA7u);
        return p[14] / (p[10] - 1f);
    }

    public void Dispose()
    {
        View.Dispose();
        Form.Dispose();
    }
}
