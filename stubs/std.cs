// Stand-in for the MSVC C++ standard library types (STL containers, iterators, strings, streams,
// locale and tag types) that the native-style code reaches through pointers. Only the layouts
// that the callers' byte offsets imply are kept: 32-bit pointers, MSVC 2008 iterator proxies.
// The helpers that work on them (string, vector, tree, locale, iterator, sort) follow the types.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>std::string: container proxy at 0, inline buffer or heap pointer at 4, size at 20, capacity at 24.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] public struct basic_string { }
    /// <summary>std::ofstream: the stream's managed writer is held as a GCHandle at offset 0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct basic_ofstream
    {
        private int writer;

        public void open(string fileName)
        {
            writer = (int)(IntPtr)GCHandle.Alloc(new StreamWriter(fileName));
        }

        public void close()
        {
            GCHandle handle = (GCHandle)new IntPtr(writer);
            ((StreamWriter)handle.Target).Close();
            handle.Free();
            writer = 0;
        }

        /// <summary>operator&lt;&lt; for text.</summary>
        internal void write(string text)
        {
            ((StreamWriter)((GCHandle)new IntPtr(writer)).Target).Write(text);
        }
    }
    /// <summary>The stream's precision at 0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ios_base { }
    /// <summary>Only the "C" locale exists here; it holds no implementation.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct locale { }
    internal struct ctype { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct exception { }
    /// <summary>Checked iterators: container at 0, position at 4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _String_const_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _String_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct range_vector_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct string_vector_const_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct string_vector_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct vector3d_vector_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct backbone_vector_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct tr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct float_vector_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct pointer_pair { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct fpos { }
    /// <summary>Vectors: container proxy at 0, first, last and end of storage at 4, 8 and 12.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct int_vector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct float_vector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct kz { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct dl
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct dm
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
    }
    /// <summary>std::map: container proxy at 0, head node at 24, size at 28.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct map
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
    }
    /// <summary>Tree node: left, parent, right at 0, 4, 8, the value at 12, colour at 28, nil flag at 29.</summary>
    internal struct tree_val { [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct _Node { } }
    internal struct less { }
    internal struct xv { }
    internal struct xw { }
    internal struct tree_comp { }
    internal struct allocator { }
    internal struct pair { }
    internal struct tree_alloc { }
    internal struct node_allocator { }
    internal struct node_pointer_allocator { }
    internal struct yl { }
    internal struct ym { }
    internal struct float_allocator { }
    internal struct other_allocator { }
    internal struct _Container_base { }
    internal struct kl { }
    internal struct lx { }
    internal struct qu { }
    internal struct rc { }
    internal struct um { }
    internal struct _Aux_cont { }
    internal struct _Iterator_base_secure { }
    internal struct _Different_checked_iterator_base_type_tag { }
    internal struct _Unchanged_checked_iterator_base_type_tag { }
    internal struct _Nonscalar_ptr_iterator_tag { }
    internal struct _Scalar_ptr_iterator_tag { }
    internal struct _Range_checked_iterator_tag { }
    internal struct _Swap_move_tag { }
    internal struct _Undefined_move_tag { }
    internal struct forward_iterator_tag { }
    internal struct random_access_iterator_tag { }
}

internal partial class Module1
{
	/// <summary>std::string::c_str(): the inline buffer while the capacity is under 16.</summary>
	internal static unsafe int String_CStr(std.basic_string* str)
	{
		return *(uint*)((byte*)str + 24) < 16u ? (int)((byte*)str + 4) : *(int*)((byte*)str + 4);
	}

	internal static unsafe uint String_Size(std.basic_string* str)
	{
		return *(uint*)((byte*)str + 20);
	}

	/// <summary>Copy constructor of std::string.</summary>
	internal static unsafe void String_CopyConstruct(std.basic_string* str, std.basic_string* right)
	{
		uint size = String_Size(right);
		*(int*)str = 0;
		*(uint*)((byte*)str + 20) = size;
		if (size < 16u)
		{
			*(uint*)((byte*)str + 24) = 15u;
			memmove_s((byte*)str + 4, 16u, (void*)String_CStr(right), size + 1u);
		}
		else
		{
			void* data = @new(size + 1u);
			memmove_s(data, size + 1u, (void*)String_CStr(right), size + 1u);
			*(int*)((byte*)str + 4) = (int)data;
			*(uint*)((byte*)str + 24) = size;
		}
	}

	/// <summary>Destructor of std::string: leaves it empty with the inline buffer.</summary>
	internal static unsafe void String_Destruct(std.basic_string* str)
	{
		if (*(uint*)((byte*)str + 24) >= 16u)
		{
			delete((void*)*(int*)((byte*)str + 4));
		}
		*(uint*)((byte*)str + 24) = 15u;
		*(uint*)((byte*)str + 20) = 0u;
		*((byte*)str + 4) = 0;
	}

	/// <summary>Assignment of std::string.</summary>
	internal static unsafe void String_Assign(std.basic_string* str, std.basic_string* right)
	{
		if (str != right)
		{
			String_Destruct(str);
			String_CopyConstruct(str, right);
		}
	}

	private static unsafe void swap_bytes(byte* left, byte* right, int count)
	{
		for (int i = 0; i < count; i++)
		{
			byte temp = left[i];
			left[i] = right[i];
			right[i] = temp;
		}
	}

	/// <summary>std::string::swap: buffer, size and capacity trade places; the proxies stay.</summary>
	internal static unsafe void String_Swap(std.basic_string* left, std.basic_string* right)
	{
		if (left != right)
		{
			swap_bytes((byte*)left + 4, (byte*)right + 4, 24);
		}
	}

	/// <summary>Swap of two 24-byte records.</summary>
	internal static unsafe void Record_Swap(std.kz* left, std.kz* right)
	{
		if (left != right)
		{
			swap_bytes((byte*)left, (byte*)right, 24);
		}
	}

	/// <summary>Copy constructor of a 24-byte record.</summary>
	internal static unsafe void Record_CopyConstruct(std.kz* ptr, std.kz* val)
	{
		memmove_s(ptr, 24u, val, 24u);
	}

	/// <summary>Copy constructor of std::vector&lt;int&gt;.</summary>
	internal static unsafe void IntVector_CopyConstruct(std.int_vector* vector, std.int_vector* right)
	{
		int first = *(int*)((byte*)right + 4);
		uint bytes = (uint)(*(int*)((byte*)right + 8) - first);
		int data = bytes != 0u ? (int)@new(bytes) : 0;
		if (bytes != 0u)
		{
			memmove_s((void*)data, bytes, (void*)first, bytes);
		}
		*(int*)vector = 0;
		*(int*)((byte*)vector + 4) = data;
		*(int*)((byte*)vector + 8) = data + (int)bytes;
		*(int*)((byte*)vector + 12) = data + (int)bytes;
	}

	/// <summary>Assignment of std::vector&lt;int&gt;.</summary>
	internal static unsafe void IntVector_Assign(std.int_vector* vector, std.int_vector* right)
	{
		if (vector != right)
		{
			delete((void*)*(int*)((byte*)vector + 4));
			IntVector_CopyConstruct(vector, right);
		}
	}

	internal static unsafe void VectorAConstIterator_Construct(std.dl.const_iterator* iterator)
	{
		*(int*)iterator = 0;
		*(int*)((byte*)iterator + 4) = 0;
	}

	internal static unsafe void VectorBConstIterator_Construct(std.dm.const_iterator* iterator)
	{
		*(int*)iterator = 0;
		*(int*)((byte*)iterator + 4) = 0;
	}

	/// <summary>
	/// std::vector&lt;float&gt;::insert of [first, last) before where. Storage grows by half, or
	/// by the inserted count when that is more.
	/// </summary>
	internal static unsafe void FloatVector_Insert(std.float_vector* vector, std.float_vector_iterator where, float* first, float* last, std.forward_iterator_tag tag)
	{
		int count = (int)(last - first);
		if (count <= 0)
		{
			return;
		}
		float* begin = (float*)*(int*)((byte*)vector + 4);
		float* end = (float*)*(int*)((byte*)vector + 8);
		float* position = (float*)*(int*)((byte*)&where + 4);
		int size = (int)(end - begin);
		int before = (int)(position - begin);
		int after = size - before;
		if ((float*)*(int*)((byte*)vector + 12) - end < count)
		{
			int capacity = size + Math.Max(size / 2, count);
			float* data = (float*)@new((uint)(capacity * 4));
			memmove_s(data, (uint)(before * 4), begin, (uint)(before * 4));
			memmove_s(data + before, (uint)(count * 4), first, (uint)(count * 4));
			memmove_s(data + before + count, (uint)(after * 4), position, (uint)(after * 4));
			delete(begin);
			*(int*)((byte*)vector + 4) = (int)data;
			*(int*)((byte*)vector + 8) = (int)(data + size + count);
			*(int*)((byte*)vector + 12) = (int)(data + capacity);
			return;
		}
		memmove_s(position + count, (uint)(after * 4), position, (uint)(after * 4));
		memmove_s(position, (uint)(count * 4), first, (uint)(count * 4));
		*(int*)((byte*)vector + 8) = (int)(end + count);
	}

	internal static unsafe void StringIterator_Advance(std._String_const_iterator* iterator, int offset)
	{
		*(int*)((byte*)iterator + 4) += offset;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringIterator_Equals(std._String_const_iterator* left, std._String_const_iterator* right)
	{
		return *(int*)((byte*)left + 4) == *(int*)((byte*)right + 4);
	}

	/// <summary>use_facet&lt;ctype&lt;char&gt;&gt;: the "C" locale serves as its own facet.</summary>
	internal static unsafe std.ctype* UseCtypeFacet(std.locale* locale)
	{
		return (std.ctype*)locale;
	}

	/// <summary>ctype&lt;char&gt;::toupper in the "C" locale.</summary>
	internal static unsafe sbyte Ctype_ToUpper(std.ctype* facet, sbyte character)
	{
		return character >= 97 && character <= 122 ? (sbyte)(character - 32) : character;
	}

	internal static unsafe void Locale_CopyConstruct(std.locale* locale, std.locale* right)
	{
		*(int*)locale = *(int*)right;
	}

	internal static unsafe void Locale_Destruct(std.locale* locale)
	{
		*(int*)locale = 0;
	}

	/// <summary>ios_base::precision(newPrecision); returns the old one.</summary>
	internal static unsafe int IosBase_Precision(std.ios_base* stream, int newPrecision)
	{
		int old = *(int*)stream;
		*(int*)stream = newPrecision;
		return old;
	}

	/// <summary>The map's lower bound: the first node whose key is not less than *key, or the head.</summary>
	internal static unsafe std.tree_val._Node* Tree_LowerBound(std.map* tree, int* key)
	{
		byte* head = (byte*)*(int*)((byte*)tree + 24);
		byte* result = head;
		byte* node = (byte*)*(int*)(head + 4);
		while (node[29] == 0)
		{
			if (*(int*)(node + 12) < *key)
			{
				node = (byte*)*(int*)(node + 8);
			}
			else
			{
				result = node;
				node = (byte*)*(int*)node;
			}
		}
		return (std.tree_val._Node*)result;
	}

	/// <summary>Tree iterator ++: the leftmost of the right subtree, else the first parent reached from the left.</summary>
	internal static unsafe void TreeConstIterator_Inc(std.map.const_iterator* iterator)
	{
		byte* node = (byte*)*(int*)((byte*)iterator + 4);
		if (node[29] != 0)
		{
			return;
		}
		byte* next = (byte*)*(int*)(node + 8);
		if (next[29] == 0)
		{
			while (((byte*)*(int*)next)[29] == 0)
			{
				next = (byte*)*(int*)next;
			}
		}
		else
		{
			while ((next = (byte*)*(int*)(node + 4))[29] == 0 && node == (byte*)*(int*)(next + 8))
			{
				node = next;
			}
		}
		*(int*)((byte*)iterator + 4) = (int)next;
	}

	/// <summary>Tree iterator --: from the end to the rightmost node, else the mirror of _Inc.</summary>
	internal static unsafe void TreeConstIterator_Dec(std.map.const_iterator* iterator)
	{
		byte* node = (byte*)*(int*)((byte*)iterator + 4);
		byte* next;
		if (node[29] != 0)
		{
			next = (byte*)*(int*)(node + 8);
		}
		else if ((next = (byte*)*(int*)node)[29] == 0)
		{
			while (((byte*)*(int*)(next + 8))[29] == 0)
			{
				next = (byte*)*(int*)(next + 8);
			}
		}
		else
		{
			byte* start = node;
			while ((next = (byte*)*(int*)(node + 4))[29] == 0 && node == (byte*)*(int*)next)
			{
				node = next;
			}
			// Stepping back from the first node stays on it.
			if (next[29] != 0)
			{
				next = start;
			}
		}
		*(int*)((byte*)iterator + 4) = (int)next;
	}

	/// <summary>
	/// The std::sort loop: partition with UnguardedPartition and recurse into the smaller side
	/// while the range is over 32 bytes and the depth budget lasts, then heap sort (MakeHeap,
	/// SortHeap) or insertion sort (InsertionSort).
	/// </summary>
	internal static unsafe void IntroSort(sbyte* _First, sbyte* _Last, int _Ideal)
	{
		while (_Last - _First > 32 && _Ideal > 0)
		{
			std.pointer_pair mid;
			UnguardedPartition(&mid, _First, _Last);
			sbyte* midFirst = (sbyte*)*(int*)&mid;
			sbyte* midLast = (sbyte*)*(int*)((byte*)&mid + 4);
			_Ideal = _Ideal / 2 + _Ideal / 4;
			if (midFirst - _First < _Last - midLast)
			{
				IntroSort(_First, midFirst, _Ideal);
				_First = midLast;
			}
			else
			{
				IntroSort(midLast, _Last, _Ideal);
				_Last = midFirst;
			}
		}
		if (_Last - _First > 32)
		{
			MakeHeap(_First, _Last);
			SortHeap(_First, _Last);
		}
		else if (_Last - _First > 1)
		{
			InsertionSort(_First, _Last);
		}
	}
}
