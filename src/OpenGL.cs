/*
 * Binds the gl and glu calls that the rest of Module1 makes to the system libraries through
 * platform invoke. Quadrics are the one exception. The public gluNewQuadric creates the GLU
 * object, stores its pointer in a list, and returns its position counted from 1. The other public
 * quadric calls turn that number back into the pointer before calling GLU. Every list access takes
 * a lock on the list, and nothing here removes entries, so a number keeps pointing at the same
 * quadric.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>The gl and glu entry points, on the system's libGL and libGLU.</summary>
internal partial class Module1
{
	/// <summary>
	/// The loader resolves these names at the first call, so a missing library shows up then as a
	/// DllNotFoundException.
	/// </summary>
	private const string GL = "libGL.so.1";
	private const string GLU = "libGLU.so.1";

	[DllImport(GL)] internal static extern void glBegin(uint mode);
	[DllImport(GL)] internal static extern void glCallList(uint list);
	[DllImport(GL)] internal static extern void glClear(uint mask);
	[DllImport(GL)] internal static extern void glColor3f(float red, float green, float blue);
	[DllImport(GL)] internal static extern void glDrawBuffer(uint mode);
	[DllImport(GL)] internal static extern void glEnable(uint cap);
	[DllImport(GL)] internal static extern void glEnd();
	[DllImport(GL)] internal static extern void glEndList();
	[DllImport(GL)] internal static extern uint glGenLists(int range);
	/// <summary>
	/// data must point to room for every byte that pname returns.
	/// </summary>
	[DllImport(GL)] internal static extern unsafe void glGetBooleanv(uint pname, byte* data);
	[DllImport(GL)] internal static extern void glLoadIdentity();
	[DllImport(GL)] internal static extern void glMatrixMode(uint mode);
	/// <summary>
	/// m must point at 16 floats, such as a Matrix4fT.
	/// </summary>
	[DllImport(GL)] internal static extern unsafe void glMultMatrixf(float* m);
	[DllImport(GL)] internal static extern void glNewList(uint list, uint mode);
	[DllImport(GL)] internal static extern void glPolygonMode(uint face, uint mode);
	[DllImport(GL)] internal static extern void glPopMatrix();
	[DllImport(GL)] internal static extern void glPushMatrix();
	[DllImport(GL)] internal static extern void glScalef(float x, float y, float z);
	[DllImport(GL)] internal static extern void glTranslatef(float x, float y, float z);
	[DllImport(GL)] internal static extern void glUseProgram(uint program);
	[DllImport(GL)] internal static extern void glVertex3f(float x, float y, float z);
	[DllImport(GL)] internal static extern void glViewport(int x, int y, int width, int height);
	[DllImport(GLU)] internal static extern void gluLookAt(double eyeX, double eyeY, double eyeZ, double centerX, double centerY, double centerZ, double upX, double upY, double upZ);
	[DllImport(GLU)] internal static extern void gluPerspective(double fovy, double aspect, double zNear, double zFar);

	/// <summary>
	/// EntryPoint keeps the real GLU names here, so the int-taking wrappers below can use the plain
	/// names.
	/// </summary>
	[DllImport(GLU, EntryPoint = "gluNewQuadric")] private static extern IntPtr glu_NewQuadric();
	[DllImport(GLU, EntryPoint = "gluQuadricDrawStyle")] private static extern void glu_QuadricDrawStyle(IntPtr quad, uint draw);
	[DllImport(GLU, EntryPoint = "gluCylinder")] private static extern void glu_Cylinder(IntPtr quad, double baseRadius, double top, double height, int slices, int stacks);
	[DllImport(GLU, EntryPoint = "gluSphere")] private static extern void glu_Sphere(IntPtr quad, double radius, int slices, int stacks);

	/// <summary>
	/// The code keeps quadrics in 32-bit ints, so it is handed a position in this table, counted
	/// from 1, in place of the GLU pointer.
	/// </summary>
	private static readonly List<IntPtr> quadrics = new List<IntPtr>();

	/// <summary>
	/// Count is read after the Add, so numbering starts at 1 and 0 is never handed out; the third
	/// call returns 3, which quadric maps back to index 2.
	/// </summary>
	internal static int gluNewQuadric()
	{
		lock (quadrics)
		{
			quadrics.Add(glu_NewQuadric());
			return quadrics.Count;
		}
	}

	/// <summary>
	/// A 0, or a number never handed out, makes the List indexer throw ArgumentOutOfRangeException.
	/// </summary>
	private static IntPtr quadric(int quad)
	{
		lock (quadrics)
		{
			return quadrics[quad - 1];
		}
	}

	internal static void gluQuadricDrawStyle(int quad, uint draw)
	{
		glu_QuadricDrawStyle(quadric(quad), draw);
	}

	internal static void gluCylinder(int quad, double baseRadius, double top, double height, int slices, int stacks)
	{
		glu_Cylinder(quadric(quad), baseRadius, top, height, slices, stacks);
	}

	internal static void gluSphere(int quad, double radius, int slices, int stacks)
	{
		glu_Sphere(quadric(quad), radius, slices, stacks);
	}
}
