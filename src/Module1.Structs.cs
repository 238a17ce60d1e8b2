/*
 * Implements, as static functions over raw pointers and fixed byte offsets, the members of several
 * native-layout types: vector and camera helpers, a GC handle holder, a stream position, a cone,
 * triangle-based intersection points, the node and iterator plumbing of an ordered int-keyed map,
 * masses and springs, atom accessors, and elastic-network rendering setup. Every type is a block
 * of memory whose fields are reached by offset, so a constructor function must run before the
 * matching accessors, and each destructor or free function must run once. Map iterators carry the
 * owning container's proxy pointer at offset 0 and a node pointer at offset 4. The proxy is a
 * four-byte block allocated by the construct functions and released by the FreeContainerProxy
 * functions. Rendering code shares static display-list handles with the rest of the class, and all
 * OpenGL calls here need a current context.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Selects the draw buffer and resets the current matrix, then places the eye at x = -0.25,
	/// looking toward (0, 0, 100) with +y as up.
	/// </summary>
	internal static void displayStereoLeft(int tx, int tw, int ty, int th)
	{
		glDrawBuffer(1026u);
		glMatrixMode(5888u);
		glLoadIdentity();
		gluLookAt(-0.25, 0.0, 0.0, 0.0, 0.0, 100.0, 0.0, 1.0, 0.0);
	}

	/// <summary>
	/// Scales the three doubles at offsets 0, 8 and 16 in place to unit length; for example, (3, 0,
	/// 4) has length 5 and becomes (0.6, 0, 0.8).
	/// </summary>
	internal static unsafe void Normalise(XYZ* p)
	{
		double y = *(double*)((byte*)p + 8);
		double x = *(double*)p;
		double z = *(double*)((byte*)p + 16);
		double length = Math.Sqrt(x * x + y * y + z * z);
		// A zero-length vector is written back as (0, 0, 0) instead of being divided by zero.
		if (length != 0.0)
		{
			*(double*)p = *(double*)p / length;
			*(double*)((byte*)p + 8) = *(double*)((byte*)p + 8) / length;
			*(double*)((byte*)p + 16) = *(double*)((byte*)p + 16) / length;
		}
		else
		{
			*(double*)p = 0.0;
			*(double*)((byte*)p + 8) = 0.0;
			*(double*)((byte*)p + 16) = 0.0;
		}
	}

	/// <summary>
	/// Stores the input type, output type and output vertex count at offsets 8, 12 and 16, then
	/// sets the byte at offset 4 to 1.
	/// </summary>
	internal static unsafe void GLShader_SetGeometry(GLSL.GLShader* a, int GLGeometryInputType, int GLGeometryOutputType, int nOutputVerts)
	{
		*(int*)((byte*)a + 8) = GLGeometryInputType;
		*(int*)((byte*)a + 12) = GLGeometryOutputType;
		*(int*)((byte*)a + 16) = nOutputVerts;
		*(sbyte*)((byte*)a + 4) = 1;
	}

	internal static unsafe void ShaderObject_Destruct(GLSL.ShaderObject* a)
	{
	}

	/// <summary>
	/// Allocates a GCHandle with a null target and stores it as a 32-bit int in the first four
	/// bytes of the holder. GcRoot_Assign and GcRoot_Destruct read the handle back from there, so
	/// this must run first.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe gcroot* GcRoot_Construct(gcroot* a)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)a = (int)handle;
		return a;
	}

	[DebuggerStepThrough]
	internal static unsafe void GcRoot_Destruct(gcroot* a)
	{
		// Rebuilds the handle from the stored int and frees it, then zeroes the slot; calling this
		// twice would try to free the same handle again.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Free();
		*(int*)a = 0;
	}

	[DebuggerStepThrough]
	internal static unsafe gcroot* GcRoot_Assign(gcroot* a, GLChecks value)
	{
		// Only replaces the handle's target. The handle itself stays the one allocated in
		// GcRoot_Construct.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)a);
		handle.Target = value;
		return a;
	}

	/// <summary>
	/// The offset goes in the int at 0; the long at 8 and the int at 16 start at zero.
	/// </summary>
	internal static unsafe std.fpos* StreamPos_Construct(std.fpos* a, int _Off)
	{
		*(int*)a = _Off;
		*(long*)((byte*)a + 8) = 0L;
		*(int*)((byte*)a + 16) = 0;
		return a;
	}

	internal static unsafe int StreamPos_ToOffset(std.fpos* a)
	{
		// The position is the long at 8, truncated to int, plus the int offset; a position built
		// with an offset of 10 yields 10.
		return (int)(*(long*)((byte*)a + 8)) + *(int*)a;
	}

	internal static unsafe void CirclePlane_Destruct(CirclePlane* a)
	{
	}

	/// <summary>
	/// Zeroes six float triples at offsets 8, 20, 40, 52, 64 and 76; bytes 0–7 and 32–39 are not
	/// written.
	/// </summary>
	internal static unsafe Cone* Cone_Construct(Cone* a)
	{
		*(float*)((byte*)a + 8) = 0f;
		*(float*)((byte*)a + 8 + 4) = 0f;
		*(float*)((byte*)a + 8 + 8) = 0f;
		*(float*)((byte*)a + 20) = 0f;
		*(float*)((byte*)a + 20 + 4) = 0f;
		*(float*)((byte*)a + 20 + 8) = 0f;
		*(float*)((byte*)a + 40) = 0f;
		*(float*)((byte*)a + 40 + 4) = 0f;
		*(float*)((byte*)a + 40 + 8) = 0f;
		*(float*)((byte*)a + 52) = 0f;
		*(float*)((byte*)a + 52 + 4) = 0f;
		*(float*)((byte*)a + 52 + 8) = 0f;
		*(float*)((byte*)a + 64) = 0f;
		*(float*)((byte*)a + 64 + 4) = 0f;
		*(float*)((byte*)a + 64 + 8) = 0f;
		*(float*)((byte*)a + 76) = 0f;
		*(float*)((byte*)a + 76 + 4) = 0f;
		*(float*)((byte*)a + 76 + 8) = 0f;
		return a;
	}

	internal static unsafe void Cone_Destruct(Cone* a)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Cone_IsInside(Cone* a, Vector3d pointToCheck)
	{
		// Delegates to Cone_ContainsPoint, passing the vectors stored at offsets 40 and 52 as the
		// cone's two defining vectors.
		return Cone_ContainsPoint(a, *(Vector3d*)((byte*)a + 40), *(Vector3d*)((byte*)a + 52), pointToCheck);
	}

	internal static unsafe void Cone_Draw(Cone* a)
	{
		glPushMatrix();
		// Moves to the float triple at offset 76, the last triple zeroed by Cone_Construct.
		glTranslatef(*(float*)((byte*)a + 76), *(float*)((byte*)a + 80), *(float*)((byte*)a + 84));
		glColor3f(1f, 0f, 0f);
		glPopMatrix();
	}

	internal static unsafe void* CirclePlane_Delete(CirclePlane* a, uint flags)
	{
		// Bit 0 of flags decides whether the memory is freed; the pointer is returned either way.
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IntersectionPoint_Matches(IntersectionPoint* a, IntersectionPoint* toTest)
	{
		// Reads the candidate's three corner indices once, so that this point and each child are
		// tested against the same triple.
		int first = *(int*)((byte*)toTest + 104);
		int second = *(int*)((byte*)toTest + 108);
		int third = *(int*)((byte*)toTest + 112);
		if (IntersectionPoint_HasSameCorners(a, first, second, third))
		{
			return true;
		}
		// The child count is at offset 672, and the child pointers start at offset 272 as 32-bit
		// entries, which is why the cursor advances by 4.
		int childCount = *(int*)((byte*)a + 672);
		if (childCount > 0)
		{
			int index = 0;
			byte* intersectionPoint = (byte*)a + 272;
			do
			{
				if (IntersectionPoint_HasSameCorners((IntersectionPoint*)*(int*)intersectionPoint, first, second, third))
				{
					return true;
				}
				index++;
				intersectionPoint += 4;
			}
			while (index < childCount);
		}
		return false;
	}

	internal static unsafe void IntersectionPoint_GetIndices(IntersectionPoint* a, int* firstIndex, int* secondIndex, int* thirdIndex)
	{
		*firstIndex = *(int*)((byte*)a + 104);
		*secondIndex = *(int*)((byte*)a + 108);
		*thirdIndex = *(int*)((byte*)a + 112);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IntersectionPoint_ContainsWithChildren(IntersectionPoint* a, Vector3d HIP, float scale)
	{
		float secondEdge = IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 248), HIP, scale);
		float thirdEdge = IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 260), HIP, scale);
		bool inside = false;
		// This point's own triangle counts as containing HIP only when all three edge distances
		// are strictly negative.
		if (IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 236), HIP, scale) < 0f && secondEdge < 0f && thirdEdge < 0f)
		{
			inside = true;
		}
		// Unlike Matches, the loop does not stop at the first hit; it rereads the count each pass
		// and only sets inside.
		if (*(int*)((byte*)a + 672) > 0)
		{
			int index = 0;
			byte* intersectionPoint = (byte*)a + 272;
			do
			{
				if (IntersectionPoint_Contains((IntersectionPoint*)*(int*)intersectionPoint, HIP, scale))
				{
					inside = true;
				}
				index++;
				intersectionPoint += 4;
			}
			while (index < *(int*)((byte*)a + 672));
		}
		return inside;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IntersectionPoint_Contains(IntersectionPoint* a, Vector3d HIP, float scale)
	{
		float secondEdge = IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 248), HIP, scale);
		float thirdEdge = IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 260), HIP, scale);
		// All three tests are strict, so a point exactly on an edge, with distance 0, is reported
		// as outside.
		return IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 236), HIP, scale) < 0f && secondEdge < 0f && thirdEdge < 0f;
	}

	/// <summary>
	/// Returns the largest of the three edge distances and reports that edge's corner indices
	/// through secondID and newID. The first edge pairs the corners at 104 and 108, the second
	/// pairs 112 and 108, and the third pairs 104 and 112.
	/// </summary>
	internal static unsafe float IntersectionPoint_GetNearestEdge(IntersectionPoint* a, Vector3d HIP, int* secondID, float scale, int* newID)
	{
		float firstEdge = IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 236), HIP, scale);
		float secondEdge = IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 248), HIP, scale);
		float thirdEdge = IntersectionPoint_EdgeDistance(a, *(Vector3d*)((byte*)a + 260), HIP, scale);
		*newID = -2;
		*secondID = -1;
		// Starts at int.MinValue so a caller can tell when no branch below chose an edge, which
		// happens on ties between the largest values.
		float result = int.MinValue;
		if (firstEdge < 0f && secondEdge < 0f && thirdEdge < 0f)
		{
			*newID = -2;
			return 0f;
		}
		// With distances (3, 1, 2), the first edge wins because it exceeds both others, and the
		// result is 3.
		if (firstEdge > secondEdge && firstEdge > thirdEdge)
		{
			*secondID = *(int*)((byte*)a + 104);
			*newID = *(int*)((byte*)a + 108);
			result = firstEdge;
		}
		else if (secondEdge > firstEdge && secondEdge > thirdEdge)
		{
			*secondID = *(int*)((byte*)a + 112);
			*newID = *(int*)((byte*)a + 108);
			result = secondEdge;
		}
		else if (thirdEdge > secondEdge)
		{
			*secondID = *(int*)((byte*)a + 104);
			*newID = *(int*)((byte*)a + 112);
			result = thirdEdge;
		}
		return result;
	}

	internal static unsafe int IntersectionPoint_GetId(IntersectionPoint* a)
	{
		return *(int*)((byte*)a + 48);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IntersectionPoint_HasSameCorners(IntersectionPoint* a, int first, int second, int third)
	{
		// Each stored corner must appear among the three given values, but not the reverse.
		// Corners (5, 7, 9) match (9, 5, 7), and stored corners (5, 5, 5) also match (5, 7, 9).
		int firstCorner = *(int*)((byte*)a + 104);
		if (firstCorner != first && firstCorner != second && firstCorner != third)
		{
			return false;
		}
		int secondCorner = *(int*)((byte*)a + 108);
		if (secondCorner != first && secondCorner != second && secondCorner != third)
		{
			return false;
		}
		int thirdCorner = *(int*)((byte*)a + 112);
		if (thirdCorner != first && thirdCorner != second && thirdCorner != third)
		{
			return false;
		}
		return true;
	}

	internal static unsafe void IntersectionPoint_Draw(IntersectionPoint* a)
	{
		// Drawing happens for any child count of zero or more; only a negative count at offset 672
		// skips it.
		if (*(int*)((byte*)a + 672) >= 0)
		{
			glPushMatrix();
			glTranslatef(*(float*)a, *(float*)((byte*)a + 4), *(float*)((byte*)a + 8));
			// The sphere's scale is the product of the floats at offsets 52 and 44, applied
			// equally on all axes.
			float size = *(float*)((byte*)a + 52) * *(float*)((byte*)a + 44);
			glScalef(size, size, size);
			glCallList(atomSphereList);
			glPopMatrix();
			// Emits three segments, each from the position at offset 0, colored black, to the
			// position plus one edge vector at 236, 248 or 260, colored red.
			glBegin(1u);
			glColor3f(0f, 0f, 0f);
			glVertex3f(*(float*)a, *(float*)((byte*)a + 4), *(float*)((byte*)a + 8));
			glColor3f(1f, 0f, 0f);
			glVertex3f(*(float*)((byte*)a + 236) + *(float*)a, *(float*)((byte*)a + 240) + *(float*)((byte*)a + 4), *(float*)((byte*)a + 244) + *(float*)((byte*)a + 8));
			glColor3f(0f, 0f, 0f);
			glVertex3f(*(float*)a, *(float*)((byte*)a + 4), *(float*)((byte*)a + 8));
			glColor3f(1f, 0f, 0f);
			glVertex3f(*(float*)((byte*)a + 248) + *(float*)a, *(float*)((byte*)a + 252) + *(float*)((byte*)a + 4), *(float*)((byte*)a + 256) + *(float*)((byte*)a + 8));
			glColor3f(0f, 0f, 0f);
			glVertex3f(*(float*)a, *(float*)((byte*)a + 4), *(float*)((byte*)a + 8));
			glColor3f(1f, 0f, 0f);
			glVertex3f(*(float*)((byte*)a + 260) + *(float*)a, *(float*)((byte*)a + 264) + *(float*)((byte*)a + 4), *(float*)((byte*)a + 268) + *(float*)((byte*)a + 8));
			glEnd();
		}
	}

	internal static unsafe void FreeContainerProxy1(std.xv* a)
	{
		// Frees the four-byte proxy block whose address is held in the first slot. The proxy was
		// created by the matching construct function.
		delete((void*)*(int*)a);
	}

	internal static unsafe void FreeContainerProxy2(std.xw* a)
	{
		delete((void*)*(int*)a);
	}

	internal static unsafe void FreeContainerProxy3(std.tree_val* a)
	{
		delete((void*)*(int*)a);
	}

	internal static unsafe void FreeContainerProxy4(std.tree_comp* a)
	{
		delete((void*)*(int*)a);
	}

	internal static unsafe int* TreeNode_Key(std.tree_val._Node* _Pnode)
	{
		// A node's key, like its whole value, begins at offset 12, after the left, parent and
		// right links at 0, 4 and 8.
		return (int*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// The end iterator is the map's proxy paired with the head node stored at offset 24 of the
	/// map.
	/// </summary>
	internal static unsafe std.map.iterator* Tree_End(std.map* a, std.map.iterator* _Pnode)
	{
		*(int*)((byte*)_Pnode + 4) = *(int*)((byte*)a + 24);
		*(int*)_Pnode = *(int*)a;
		return _Pnode;
	}

	internal static unsafe std.map.iterator* Tree_Find(std.map* a, std.map.iterator* _Pnode, int* _Keyval)
	{
		// The iterator is filled with the node returned by Tree_LowerBound for the key, and with
		// the map's proxy as its container.
		std.tree_val._Node* node = Tree_LowerBound(a, _Keyval);
		*(int*)_Pnode = 0;
		*(int*)((byte*)_Pnode + 4) = (int)node;
		if (a == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Pnode = *(int*)a;
		return _Pnode;
	}

	internal static unsafe void FreeContainerProxy5(std.tree_alloc* a)
	{
		delete((void*)*(int*)a);
	}

	internal static unsafe std.allocator* Allocator_Construct(std.allocator* a)
	{
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Less_Invoke(std.less* a, int* _Left, int* _Right)
	{
		return *_Left < *_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TreeConstIterator_Equals(std.map.const_iterator* a, std.map.const_iterator* _Right)
	{
		// Both iterators must have the same nonzero container; otherwise the invalid-parameter
		// handler is called before the node pointers are compared.
		int container = *(int*)a;
		if (container == 0 || container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)a + 4) == *(int*)((byte*)_Right + 4);
	}

	internal static unsafe std.tree_val._Node* TreeConstIterator_Node(std.map.const_iterator* a)
	{
		return (std.tree_val._Node*)*(int*)((byte*)a + 4);
	}

	/// <summary>
	/// Byte 29 of a node is its nil marker and byte 28 its color; the head node and sentinel leaves
	/// have a nonzero nil byte.
	/// </summary>
	internal static unsafe sbyte* TreeNode_IsNil(std.tree_val._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 29);
	}

	internal static unsafe std.tree_val._Node** TreeNode_Left(std.tree_val._Node* _Pnode)
	{
		return (std.tree_val._Node**)_Pnode;
	}

	internal static unsafe std.tree_val._Node** TreeNode_Parent(std.tree_val._Node* _Pnode)
	{
		return (std.tree_val._Node**)((byte*)_Pnode + 4);
	}

	internal static unsafe std.tree_val._Node** TreeNode_Right(std.tree_val._Node* _Pnode)
	{
		return (std.tree_val._Node**)((byte*)_Pnode + 8);
	}

	internal static unsafe std.pair* TreeNode_Value(std.tree_val._Node* _Pnode)
	{
		return (std.pair*)((byte*)_Pnode + 12);
	}

	internal static unsafe uint Tree_Size(std.map* a)
	{
		return (uint)(*(int*)((byte*)a + 28));
	}

	/// <summary>
	/// The head node stores the leftmost node in its left link, the root in its parent link and the
	/// rightmost node in its right link. Tree_Lmost, Tree_Root and Tree_Rmost return the addresses
	/// of those slots.
	/// </summary>
	internal static unsafe std.tree_val._Node** Tree_Rmost(std.map* a)
	{
		return (std.tree_val._Node**)(*(int*)((byte*)a + 24) + 8);
	}

	internal static unsafe int* Pair_Key(std.pair* _Val)
	{
		return (int*)_Val;
	}

	internal static unsafe std.allocator* Allocator_Construct(std.allocator* a, std.allocator* b)
	{
		return a;
	}

	internal static unsafe void NodeAllocator_Deallocate(std.node_allocator* a, std.tree_val._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe void NodePtrAllocator_Destroy(std.node_pointer_allocator* a, std.tree_val._Node** _Ptr)
	{
	}

	internal static unsafe std.map.iterator* TreeIterator_Construct(std.map.iterator* a, std.tree_val._Node* _Pnode, std.map* _Plist)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = (int)_Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)a = *(int*)_Plist;
		return a;
	}

	internal static unsafe std.map.const_iterator* TreeConstIterator_Construct(std.map.const_iterator* _Pnode)
	{
		*(int*)_Pnode = 0;
		*(int*)((byte*)_Pnode + 4) = 0;
		return _Pnode;
	}

	internal static unsafe std.map.const_iterator* TreeConstIterator_Decrement(std.map.const_iterator* a)
	{
		TreeConstIterator_Dec(a);
		return a;
	}

	internal static unsafe std.map.const_iterator* TreeConstIterator_Increment(std.map.const_iterator* a)
	{
		TreeConstIterator_Inc(a);
		return a;
	}

	internal static unsafe std.yl* ProxyHolderA_Construct(std.yl* a)
	{
		*(int*)a = 0;
		return a;
	}

	internal static unsafe std.ym* ProxyHolderB_Construct(std.ym* a)
	{
		*(int*)a = 0;
		return a;
	}

	internal static unsafe sbyte* TreeNode_Color(std.tree_val._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 28);
	}

	internal static unsafe uint Tree_MaxSize(std.map* a)
	{
		// A fixed cap, the same value that Allocator_MaxSize returns.
		return 268435455u;
	}

	internal static unsafe std.tree_val._Node** Tree_Lmost(std.map* a)
	{
		return (std.tree_val._Node**)*(int*)((byte*)a + 24);
	}

	internal static unsafe std.tree_val._Node** Tree_Root(std.map* a)
	{
		return (std.tree_val._Node**)(*(int*)((byte*)a + 24) + 4);
	}

	internal static unsafe std.map.iterator* TreeIterator_Increment(std.map.iterator* a)
	{
		TreeConstIterator_Inc((std.map.const_iterator*)a);
		return a;
	}

	internal static unsafe std.map.const_iterator* TreeConstIterator_Construct(std.map.const_iterator* a, std.tree_val._Node* _Pnode, std.map* _Plist)
	{
		*(int*)a = 0;
		*(int*)((byte*)a + 4) = (int)_Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)a = *(int*)_Plist;
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TreeConstIterator_NotEquals(std.map.const_iterator* a, std.map.const_iterator* _Right)
	{
		int container = *(int*)a;
		if (container == 0 || container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)a + 4) != *(int*)((byte*)_Right + 4);
	}

	internal static unsafe void Tree_Erase(std.map* a, std.tree_val._Node* _Rootnode)
	{
		std.tree_val._Node* node = _Rootnode;
		// Frees a subtree by recursing into each right child and then looping down the left spine.
		// Each node is deleted only after its left link has been read, and the loop stops at the
		// first nil node.
		if (*(sbyte*)((byte*)_Rootnode + 29) == 0)
		{
			do
			{
				Tree_Erase(a, (std.tree_val._Node*)*(int*)((byte*)node + 8));
				node = (std.tree_val._Node*)*(int*)node;
				delete((void*)_Rootnode);
				_Rootnode = node;
			}
			while (*(sbyte*)((byte*)node + 29) == 0);
		}
	}

	internal static unsafe std.tree_val* TreeVal_Construct(std.tree_val* a, std.less* _Parg, std.allocator* _Al)
	{
		// Allocates a four-byte proxy that points back to this object and stores its address in
		// the object's first slot. If the allocation returns null, a null proxy is stored.
		void* @object = @new(4u);
		std._Aux_cont* proxy;
		bool constructed = false;
		try
		{
			if (@object != null)
			{
				*(int*)@object = (int)a;
				proxy = (std._Aux_cont*)@object;
			}
			else
			{
				proxy = null;
			}
			constructed = true;
		}
		finally
		{
			// The flag is set only after the proxy is wired up, so the block is released only if
			// an exception escapes the try.
			if (!constructed)
			{
				delete(@object, @object);
			}
		}
		*(int*)a = (int)proxy;
		return a;
	}

	internal static unsafe uint Allocator_MaxSize(std.allocator* a)
	{
		return 268435455u;
	}

	internal static unsafe void NodeAllocator_Destroy(std.node_allocator* a, std.tree_val._Node* _Ptr)
	{
	}

	internal static unsafe void NodePtrAllocator_Construct(std.node_pointer_allocator* a, std.tree_val._Node** _Ptr, std.tree_val._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static unsafe std.tree_comp* TreeComp_Construct(std.tree_comp* a, std.less _Parg, std.allocator* _Al)
	{
		void* @object = @new(4u);
		std._Aux_cont* proxy;
		bool constructed = false;
		try
		{
			if (@object != null)
			{
				*(int*)@object = (int)a;
				proxy = (std._Aux_cont*)@object;
			}
			else
			{
				proxy = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(@object, @object);
			}
		}
		*(int*)a = (int)proxy;
		return a;
	}

	internal static unsafe std.tree_alloc* TreeAlloc_Construct(std.tree_alloc* a, std.allocator* _Al)
	{
		void* @object = @new(4u);
		std._Aux_cont* proxy;
		bool constructed = false;
		try
		{
			if (@object != null)
			{
				*(int*)@object = (int)a;
				proxy = (std._Aux_cont*)@object;
			}
			else
			{
				proxy = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(@object, @object);
			}
		}
		*(int*)a = (int)proxy;
		return a;
	}

	internal static unsafe void DestroyNodePtr(std.tree_val._Node** _Ptr)
	{
	}

	internal static unsafe std.node_pointer_allocator* NodePtrAllocator_Convert(std.node_pointer_allocator* a, std.allocator* b)
	{
		return a;
	}

	internal static unsafe std.node_allocator* NodeAllocator_Convert(std.node_allocator* a, std.allocator* b)
	{
		return a;
	}

	internal static unsafe void DestroyNode(std.tree_val._Node* _Ptr)
	{
	}

	internal static unsafe void ConstructNodePtr(std.tree_val._Node** _Ptr, std.tree_val._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static unsafe std.other_allocator* OtherAllocator_Convert(std.other_allocator* a, std.allocator* b)
	{
		return a;
	}

	internal static unsafe void Mass_Destruct(Mass* a)
	{
		deleteArray(*(int*)((byte*)a + 4));
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 8) = 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Mass_IsMoving(Mass* a)
	{
		// Has a side effect: when all three floats at 48, 52 and 56 are below 0.001 in magnitude,
		// they are snapped to zero. For example, (0.0005, -0.0002, 0) becomes zero and the result
		// is false, while (0.002, 0, 0) is left as is and the result is true.
		if (Math.Abs(*(float*)((byte*)a + 48)) < 0.001 && Math.Abs(*(float*)((byte*)a + 52)) < 0.001 && Math.Abs(*(float*)((byte*)a + 56)) < 0.001)
		{
			*(float*)((byte*)a + 48) = 0f;
			*(float*)((byte*)a + 52) = 0f;
			*(float*)((byte*)a + 56) = 0f;
			return false;
		}
		return true;
	}

	internal static unsafe void Mass_ResetForce(Mass* a)
	{
		*(float*)((byte*)a + 68) = 0f;
		*(float*)((byte*)a + 64) = 0f;
		*(float*)((byte*)a + 60) = 0f;
	}

	/// <summary>
	/// Sets the float at offset 8 to 5 and the float at 0 to 0; the float at offset 4, which the
	/// length constructors set, is not written here.
	/// </summary>
	internal static unsafe SpringDirect* SpringDirect_Construct(SpringDirect* a)
	{
		*(int*)((byte*)a + 12) = 0;
		*(int*)((byte*)a + 16) = 0;
		*(float*)((byte*)a + 8) = 5f;
		*(float*)a = 0f;
		return a;
	}

	internal static unsafe SpringDirect* SpringDirect_Construct(SpringDirect* a, Mass* start, Mass* end)
	{
		*(int*)((byte*)a + 12) = (int)start;
		*(int*)((byte*)a + 16) = (int)end;
		*(float*)((byte*)a + 8) = 5f;
		*(float*)a = 0f;
		return a;
	}

	internal static unsafe SpringDirect* SpringDirect_Construct(SpringDirect* a, Mass* start, Mass* end, float length)
	{
		*(int*)((byte*)a + 12) = (int)start;
		*(int*)((byte*)a + 16) = (int)end;
		*(float*)((byte*)a + 8) = 5f;
		*(float*)a = 0f;
		*(float*)((byte*)a + 4) = length;
		return a;
	}

	/// <summary>
	/// This overload also records the two mass indices at 20 and 24, and it sets the float at
	/// offset 8 to 0.01 instead of 5.
	/// </summary>
	internal static unsafe SpringDirect* SpringDirect_Construct(SpringDirect* a, Mass* start, Mass* end, int sInd, int eInd, float length)
	{
		*(int*)((byte*)a + 12) = (int)start;
		*(int*)((byte*)a + 16) = (int)end;
		*(float*)((byte*)a + 8) = 0.01f;
		*(float*)a = 0f;
		*(float*)((byte*)a + 4) = length;
		*(int*)((byte*)a + 20) = sInd;
		*(int*)((byte*)a + 24) = eInd;
		return a;
	}

	internal static unsafe void SpringDirect_SetMasses(SpringDirect* a, Mass* s, Mass* e)
	{
		*(int*)((byte*)a + 12) = (int)s;
		*(int*)((byte*)a + 16) = (int)e;
	}

	internal static unsafe void SuperAtom_SyncArray(SuperAtom* a)
	{
		byte* array = (byte*)a + 328;
		// The element count is the byte span between the two pointers at array + 12 and
		// array + 16 divided by 4; an empty range triggers the invalid-parameter handler before the count and
		// start are cached at 320 and 324.
		if (0u >= (uint)(*(int*)(array + 16) - *(int*)(array + 12) >> 2))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((byte*)a + 320) = *(int*)(array + 12);
		*(int*)((byte*)a + 324) = *(int*)(array + 16) - *(int*)(array + 12) >> 2;
	}

	internal static unsafe int SuperAtom_GetArrayCount(SuperAtom* a)
	{
		return *(int*)((byte*)a + 324);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SuperAtom_HasFirstVector(SuperAtom* a)
	{
		// Returns false only when the triple at offset 136 is exactly zero, so any tiny nonzero
		// component counts as present.
		if (*(float*)((byte*)a + 136) == 0f && *(float*)((byte*)a + 136 + 4) == 0f && *(float*)((byte*)a + 136 + 8) == 0f)
		{
			return false;
		}
		return true;
	}

	internal static unsafe void SuperAtom_SetValue(SuperAtom* a, double value)
	{
		*(double*)((byte*)a + 8728) = value;
	}

	internal static unsafe double SuperAtom_GetValue(SuperAtom* a)
	{
		return *(double*)((byte*)a + 8728);
	}

	internal static unsafe void SuperAtom_SetState(SuperAtom* a, [MarshalAs(UnmanagedType.U1)] bool newState)
	{
		*(bool*)((byte*)a + 176) = newState;
		// Setting the state to true also clears the secondary flag at 177; setting it to false
		// leaves that flag unchanged.
		if (newState)
		{
			*(sbyte*)((byte*)a + 177) = 0;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SuperAtom_GetSecondaryState(SuperAtom* a)
	{
		return *(byte*)((byte*)a + 177) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SuperAtom_GetState(SuperAtom* a)
	{
		return *(byte*)((byte*)a + 176) != 0;
	}

	internal static unsafe int SuperAtom_GetIndex(SuperAtom* a, int toGet)
	{
		// Indexes the int array at offset 20 without a bounds check; toGet = 2 reads offset 28.
		return *(int*)((byte*)a + toGet * 4 + 20);
	}

	internal static unsafe int* SuperAtom_GetIndices(SuperAtom* a)
	{
		return (int*)((byte*)a + 20);
	}

	internal static unsafe float SuperAtom_GetVectorLength(SuperAtom* a)
	{
		// Measures the triple at offset 164, not the one written by SuperAtom_SetVector at 108.
		// For example, (3, 4, 0) gives 5; the sum is narrowed to float before the square root.
		double y = *(float*)((byte*)a + 164 + 4);
		double x = *(float*)((byte*)a + 164);
		double z = *(float*)((byte*)a + 164 + 8);
		return (float)Math.Sqrt((float)(x * x + y * y + z * z));
	}

	internal static unsafe float SuperAtom_GetRadius(SuperAtom* a)
	{
		// Returns 3 for every atom.
		return 3f;
	}

	internal static unsafe int SuperAtom_GetId(SuperAtom* a)
	{
		return *(int*)((byte*)a + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SuperAtom_HasBothVectors(SuperAtom* a)
	{
		if (*(float*)((byte*)a + 136) == 0f && *(float*)((byte*)a + 136 + 4) == 0f && *(float*)((byte*)a + 136 + 8) == 0f)
		{
			return false;
		}
		if (*(float*)((byte*)a + 124) == 0f && *(float*)((byte*)a + 124 + 4) == 0f && *(float*)((byte*)a + 124 + 8) == 0f)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores the three doubles as floats at 108, 112 and 116, so precision beyond float is lost.
	/// </summary>
	internal static unsafe void SuperAtom_SetVector(SuperAtom* a, double xV, double yV, double zV)
	{
		*(float*)((byte*)a + 108) = (float)xV;
		*(float*)((byte*)a + 112) = (float)yV;
		*(float*)((byte*)a + 116) = (float)zV;
	}

	/// <summary>
	/// Creates two quadrics, storing them at offsets 0 and 4. The first is used to build seven
	/// cylinder display lists and the second to build one sphere list.
	/// </summary>
	internal static unsafe void ElasticNetworkModel_InitDisplayLists(ElasticNetworkModel* a)
	{
		*(int*)a = gluNewQuadric();
		*(int*)((byte*)a + 4) = gluNewQuadric();
		// All cylinders have radius 2 and height 1. Slice and stack counts step down from (20, 18)
		// for cylinderList7 to (10, 6) for cylinderList1.
		cylinderList7 = glGenLists(1);
		glNewList(cylinderList7, 4864u);
		gluQuadricDrawStyle(*(int*)a, 100012u);
		gluCylinder(*(int*)a, 2.0, 2.0, 1.0, 20, 18);
		glEndList();
		cylinderList6 = glGenLists(1);
		glNewList(cylinderList6, 4864u);
		gluQuadricDrawStyle(*(int*)a, 100012u);
		gluCylinder(*(int*)a, 2.0, 2.0, 1.0, 18, 16);
		glEndList();
		cylinderList5 = glGenLists(1);
		glNewList(cylinderList5, 4864u);
		gluQuadricDrawStyle(*(int*)a, 100012u);
		gluCylinder(*(int*)a, 2.0, 2.0, 1.0, 16, 14);
		glEndList();
		cylinderList4 = glGenLists(1);
		glNewList(cylinderList4, 4864u);
		gluQuadricDrawStyle(*(int*)a, 100012u);
		gluCylinder(*(int*)a, 2.0, 2.0, 1.0, 14, 12);
		glEndList();
		cylinderList3 = glGenLists(1);
		glNewList(cylinderList3, 4864u);
		gluQuadricDrawStyle(*(int*)a, 100012u);
		gluCylinder(*(int*)a, 2.0, 2.0, 1.0, 14, 10);
		glEndList();
		cylinderList2 = glGenLists(1);
		glNewList(cylinderList2, 4864u);
		gluQuadricDrawStyle(*(int*)a, 100012u);
		gluCylinder(*(int*)a, 2.0, 2.0, 1.0, 12, 8);
		glEndList();
		cylinderList1 = glGenLists(1);
		glNewList(cylinderList1, 4864u);
		gluQuadricDrawStyle(*(int*)a, 100012u);
		gluCylinder(*(int*)a, 2.0, 2.0, 1.0, 10, 6);
		glEndList();
		// The sphere list id is kept at offset 12 of the model rather than in a static field; the
		// sphere has radius 17 with 20 slices and 20 stacks.
		uint sphereList = glGenLists(1);
		*(int*)((byte*)a + 12) = (int)sphereList;
		glNewList(sphereList, 4864u);
		gluQuadricDrawStyle(*(int*)((byte*)a + 4), 100012u);
		gluSphere(*(int*)((byte*)a + 4), 17.0, 20, 20);
		glEndList();
	}

	internal static unsafe int ElasticNetworkModel_AllocateBuffers(ElasticNetworkModel* a)
	{
		// For n beads, where n is read from offset 120, the square buffers hold (3n - 6) × 3n
		// doubles. For example, n = 10 gives 24 × 30 = 720 elements, or 5760 bytes.
		uint beads = (uint)(*(int*)((byte*)a + 120));
		uint matrixCount = (beads * 3u - 6u) * beads * 3u;
		// Any count above 536870911 would wrap when multiplied by 8, so such counts request
		// uint.MaxValue bytes instead.
		uint matrixBytes = (matrixCount <= 536870911u) ? (matrixCount << 3) : uint.MaxValue;
		*(int*)((byte*)a + 1048) = (int)newArray(matrixBytes);
		*(int*)((byte*)a + 1160) = (int)newArray(matrixBytes);
		// The vector-sized buffers hold 3n - 6 doubles; for example, n = 10 gives 24 elements, or
		// 192 bytes, and n = 2 gives zero.
		uint vectorCount = (uint)(*(int*)((byte*)a + 120) * 3 - 6);
		uint vectorBytes = (vectorCount <= 536870911u) ? (vectorCount << 3) : uint.MaxValue;
		*(int*)((byte*)a + 1068) = (int)newArray(vectorBytes);
		*(int*)((byte*)a + 1108) = (int)newArray(vectorBytes);
		*(int*)((byte*)a + 1080) = (int)newArray(vectorBytes);
		*(int*)((byte*)a + 1116) = (int)newArray(matrixBytes);
		// The result is -1 on every path.
		return -1;
	}
}
