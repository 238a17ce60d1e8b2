// Stand-in for the Windows window-to-OpenGL API (GetDC, ChoosePixelFormat, SetPixelFormat,
// wglCreateContext, wglMakeCurrent, wglDeleteContext, ReleaseDC, SwapBuffers, DestroyWindow), done over GLX on
// the X window that Mono's System.Windows.Forms makes for a NativeWindow: there the window
// handle is the X window id.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>A device context: X display at 0, X window at 8, chosen XVisualInfo at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct HDC__ { }
/// <summary>A rendering context: the GLXContext at 0, the display it was made on at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct HGLRC__ { }
/// <summary>PIXELFORMATDESCRIPTOR: flags at 4, colour bits at 9, depth bits at 23.</summary>
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct tagPIXELFORMATDESCRIPTOR { }

internal partial class Module1
{
	[DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
	[DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
	[DllImport("libX11.so.6")] private static extern int XDefaultScreen(IntPtr display);
	[DllImport("libX11.so.6")] private static extern int XMapWindow(IntPtr display, IntPtr window);
	[DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
	[DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);
	[DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
	[DllImport("libGL.so.1")] private static extern unsafe IntPtr glXChooseVisual(IntPtr display, int screen, int* attributes);
	[DllImport("libGL.so.1")] private static extern IntPtr glXCreateContext(IntPtr display, IntPtr visual, IntPtr share, bool direct);
	[DllImport("libGL.so.1")] private static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);
	[DllImport("libGL.so.1")] private static extern void glXDestroyContext(IntPtr display, IntPtr context);
	[DllImport("libGL.so.1")] private static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);
	[DllImport("libGL.so.1")] private static extern IntPtr glXGetCurrentDisplay();

	/// <summary>
	/// Opens a display connection of its own for the window. The window was made without
	/// WS_VISIBLE, so it and every ancestor up to the root are mapped here.
	/// </summary>
	internal static unsafe HDC__* GetDC(IntPtr hWnd)
	{
		IntPtr display = XOpenDisplay(IntPtr.Zero);
		HDC__* hdc = (HDC__*)Marshal.AllocHGlobal(24);
		*(IntPtr*)hdc = display;
		*(IntPtr*)((byte*)hdc + 8) = hWnd;
		*(IntPtr*)((byte*)hdc + 16) = IntPtr.Zero;
		IntPtr window = hWnd;
		while (window != IntPtr.Zero)
		{
			XMapWindow(display, window);
			XQueryTree(display, window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
			if (children != IntPtr.Zero)
			{
				XFree(children);
			}
			window = parent == root ? IntPtr.Zero : parent;
		}
		XSync(display, false);
		return hdc;
	}

	/// <summary>
	/// Picks an RGBA GLX visual with the descriptor's double buffering, stereo and depth bits; as
	/// on Windows, the closest match is taken when stereo is not to be had. Returns the visual id.
	/// </summary>
	internal static unsafe int ChoosePixelFormat(HDC__* hdc, tagPIXELFORMATDESCRIPTOR* ppfd)
	{
		IntPtr display = *(IntPtr*)hdc;
		uint flags = *(uint*)((byte*)ppfd + 4);
		int* attributes = stackalloc int[8];
		int n = 0;
		attributes[n++] = 4;
		attributes[n++] = 12;
		attributes[n++] = *((byte*)ppfd + 23);
		if ((flags & 1u) != 0u)
		{
			attributes[n++] = 5;
		}
		int stereo = n;
		if ((flags & 2u) != 0u)
		{
			attributes[n++] = 6;
		}
		attributes[n] = 0;
		IntPtr visual = glXChooseVisual(display, XDefaultScreen(display), attributes);
		if (visual == IntPtr.Zero && n > stereo)
		{
			attributes[stereo] = 0;
			visual = glXChooseVisual(display, XDefaultScreen(display), attributes);
		}
		if (visual == IntPtr.Zero)
		{
			return 0;
		}
		*(IntPtr*)((byte*)hdc + 16) = visual;
		return (int)*(long*)((byte*)visual + 8);
	}

	internal static unsafe int SetPixelFormat(HDC__* hdc, int format, tagPIXELFORMATDESCRIPTOR* ppfd)
	{
		IntPtr visual = *(IntPtr*)((byte*)hdc + 16);
		return (visual != IntPtr.Zero && (int)*(long*)((byte*)visual + 8) == format) ? 1 : 0;
	}

	internal static unsafe HGLRC__* wglCreateContext(HDC__* hdc)
	{
		IntPtr context = glXCreateContext(*(IntPtr*)hdc, *(IntPtr*)((byte*)hdc + 16), IntPtr.Zero, true);
		if (context == IntPtr.Zero)
		{
			return null;
		}
		HGLRC__* hglrc = (HGLRC__*)Marshal.AllocHGlobal(16);
		*(IntPtr*)hglrc = context;
		*(IntPtr*)((byte*)hglrc + 8) = *(IntPtr*)hdc;
		return hglrc;
	}

	/// <summary>A null context releases the current one.</summary>
	internal static unsafe int wglMakeCurrent(HDC__* hdc, HGLRC__* hglrc)
	{
		if (hglrc == null)
		{
			IntPtr current = glXGetCurrentDisplay();
			return current == IntPtr.Zero || glXMakeCurrent(current, IntPtr.Zero, IntPtr.Zero) ? 1 : 0;
		}
		return glXMakeCurrent(*(IntPtr*)hdc, *(IntPtr*)((byte*)hdc + 8), *(IntPtr*)hglrc) ? 1 : 0;
	}

	internal static unsafe int wglDeleteContext(HGLRC__* hglrc)
	{
		glXDestroyContext(*(IntPtr*)((byte*)hglrc + 8), *(IntPtr*)hglrc);
		Marshal.FreeHGlobal((IntPtr)hglrc);
		return 1;
	}

	internal static unsafe int ReleaseDC(IntPtr hWnd, HDC__* hdc)
	{
		IntPtr visual = *(IntPtr*)((byte*)hdc + 16);
		if (visual != IntPtr.Zero)
		{
			XFree(visual);
		}
		XCloseDisplay(*(IntPtr*)hdc);
		Marshal.FreeHGlobal((IntPtr)hdc);
		return 1;
	}

	internal static unsafe int SwapBuffers(HDC__* hdc)
	{
		glXSwapBuffers(*(IntPtr*)hdc, *(IntPtr*)((byte*)hdc + 8));
		return 1;
	}

	/// <summary>
	/// Destroys a window whose NativeWindow has let go of it (Mono's DestroyHandle fails on a
	/// NativeWindow that is not a Control), through the window system driver.
	/// </summary>
	internal static int DestroyWindow(IntPtr hWnd)
	{
		typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("DestroyWindow", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, new object[] { hWnd });
		return 1;
	}
}
