using System;
using System.Runtime.InteropServices;

/// <summary>The state that the view shares with the native-style code, and the small own members it calls.</summary>
internal partial class Module1
{
	internal static int ScreenWidth;
	internal static int ScreenHeight;
	internal static float sphereRadiusX;
	internal static float sphereRadiusY;
	internal static float sphereRadiusZ;
	internal static bool runningELN;
	/// <summary>The model that a simulation thread reads; 0 tells it to stop.</summary>
	internal static int globalPointerForELNAccessedBySimThread;

	/// <summary>The arcball's rotation, applied to the geometry each frame; resetALL puts back the identity.</summary>
	internal static Matrix4fT Transform = Matrix4fT_Identity();
	internal static Matrix3fT LastRot = Matrix3fT_Identity();
	internal static Matrix3fT ThisRot = Matrix3fT_Identity();
	internal static readonly Matrix4fT initialTransform = Matrix4fT_Identity();
	internal static readonly Matrix3fT initialLastRot = Matrix3fT_Identity();
	internal static readonly Matrix3fT initialThisRot = Matrix3fT_Identity();

	/// <summary>Display list ids: the atom sphere, then the cylinders from coarse (1) to fine (7).</summary>
	internal static uint atomSphereList;
	internal static uint cylinderList1;
	internal static uint cylinderList2;
	internal static uint cylinderList3;
	internal static uint cylinderList4;
	internal static uint cylinderList5;
	internal static uint cylinderList6;
	internal static uint cylinderList7;

	private static unsafe Matrix4fT Matrix4fT_Identity()
	{
		Matrix4fT m;
		for (int i = 0; i < 16; i++)
		{
			*((float*)&m + i) = i % 5 == 0 ? 1f : 0f;
		}
		return m;
	}

	private static unsafe Matrix3fT Matrix3fT_Identity()
	{
		Matrix3fT m;
		for (int i = 0; i < 9; i++)
		{
			*((float*)&m + i) = i % 4 == 0 ? 1f : 0f;
		}
		return m;
	}

	/// <summary>The destructor of a string handed in by the caller.</summary>
	internal static unsafe void destroyString(std.basic_string* s)
	{
		String_Destruct(s);
	}

	internal static unsafe void GLShader_enable(GLSL.GLShader* a)
	{
		glUseProgram(*(uint*)a);
	}

	internal static unsafe void GLShader_disable(GLSL.GLShader* a)
	{
		glUseProgram(0u);
	}

	/// <summary>True when the point lies within the atom's radius (12) of its position (0).</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Atom_Contains(Atom* a, Vector3d toBeTested)
	{
		float* p = (float*)&toBeTested;
		float dx = p[0] - *(float*)a;
		float dy = p[1] - *(float*)((byte*)a + 4);
		float dz = p[2] - *(float*)((byte*)a + 8);
		float radius = *(float*)((byte*)a + 12);
		return dx * dx + dy * dy + dz * dz <= radius * radius;
	}

	/// <summary>Draws the atom: the sphere list at its position, scaled to its radius, in its colour (16).</summary>
	internal static unsafe void Atom_Draw(Atom* a)
	{
		float radius = *(float*)((byte*)a + 12);
		glPushMatrix();
		glColor3f(*(float*)((byte*)a + 16), *(float*)((byte*)a + 20), *(float*)((byte*)a + 24));
		glTranslatef(*(float*)a, *(float*)((byte*)a + 4), *(float*)((byte*)a + 8));
		glScalef(radius, radius, radius);
		glCallList(atomSphereList);
		glPopMatrix();
	}

	/// <summary>
	/// True when the point lies in the cone from apex to the base centre, whose base radius is the
	/// distance from the base centre to the rim point at 64.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Cone_ContainsPoint(Cone* a, Vector3d apex, Vector3d baseCentre, Vector3d point)
	{
		float* t = (float*)&apex;
		float* b = (float*)&baseCentre;
		float* p = (float*)&point;
		float* rim = (float*)((byte*)a + 64);
		double ax = b[0] - t[0], ay = b[1] - t[1], az = b[2] - t[2];
		double height = Math.Sqrt(ax * ax + ay * ay + az * az);
		double rx = rim[0] - b[0], ry = rim[1] - b[1], rz = rim[2] - b[2];
		double radius = Math.Sqrt(rx * rx + ry * ry + rz * rz);
		if (height == 0.0)
		{
			return false;
		}
		double px = p[0] - t[0], py = p[1] - t[1], pz = p[2] - t[2];
		// Distance along the axis from the apex, then from the axis.
		double along = (px * ax + py * ay + pz * az) / height;
		if (along < 0.0 || along > height)
		{
			return false;
		}
		double side = px * px + py * py + pz * pz - along * along;
		double allowed = radius * along / height;
		return side <= allowed * allowed;
	}

	/// <summary>
	/// Signed distance of the haptic point, scaled into model units, past the edge plane through
	/// the point's position (0) with the given normal; negative is inside.
	/// </summary>
	internal static unsafe float IntersectionPoint_EdgeDistance(IntersectionPoint* a, Vector3d edge, Vector3d HIP, float scale)
	{
		float* n = (float*)&edge;
		float* h = (float*)&HIP;
		float* p = (float*)a;
		return (h[0] * scale - p[0]) * n[0] + (h[1] * scale - p[1]) * n[1] + (h[2] * scale - p[2]) * n[2];
	}

	/// <summary>Copy constructor of a backbone link: the two bead indices.</summary>
	internal static unsafe void ELNBackboneData_CopyConstruct(ELNBackboneData* ptr, ELNBackboneData* val)
	{
		*(int*)ptr = *(int*)val;
		*(int*)((byte*)ptr + 4) = *(int*)((byte*)val + 4);
	}
}
