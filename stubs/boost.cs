// Stand-in for the boost string-algorithm types (split and find iterators, finders, ranges,
// boost::function buffers, exceptions) that the native-style code reaches through pointers.
// Only the layouts that the callers' byte offsets imply are kept; the helpers that work on them
// (finders, iterator steps and copies, functor managers) follow the types.
using System.Runtime.InteropServices;

namespace boost
{
    /// <summary>A character range: begin at 0, end at 4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct vj { }
    /// <summary>An iterator_range of two string iterators.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ui { }
    [StructLayout(LayoutKind.Sequential, Size = 88)] internal struct uf { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct vm { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct vp { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct vq { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct vr { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct we { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct wf { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct wn { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct wo { }
    internal struct function_base { }
    /// <summary>vtable at 0, error data at 4, throw function, file and line at 8, 12, 16.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct exception { }
    namespace mpl { internal struct tu { } }
    namespace exception_detail { internal struct qt { } }
    namespace detail
    {
        [StructLayout(LayoutKind.Sequential, Size = 68)] internal struct vn { }
        internal struct wa { }
        internal struct wq { }
        internal struct ws { }
        namespace function
        {
            [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct function_buffer { }
            internal struct function_obj_tag { }
            internal enum functor_manager_operation_type { clone_functor_tag, move_functor_tag, destroy_functor_tag, check_functor_type_tag, get_functor_type_tag }
        }
    }
    namespace algorithm
    {
        /// <summary>
        /// Split and find iterators: finder kind at 0 (0 none, 1 token finder, 2 first finder), the
        /// finder itself in the function buffer at 4, match at 32, positions at 48 and 56, end flag at 64.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct vl { }
        [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct vo { }
        internal struct vw { }
        internal struct vx { }
        internal struct is_equal { }
        /// <summary>Case-insensitive comparer: holds a std::locale.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct is_iequal { }
        namespace detail
        {
            internal struct tv { }
            internal struct tz { }
            [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct vi { }
            internal struct vs { }
            /// <summary>Token finder over is_any_of: the sorted set inline at 0 (or its pointer when over 8), its size at 8.</summary>
            [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct vf { }
            /// <summary>First finder: the searched range at 0 and 4, its is_iequal comparer at 8.</summary>
            [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct vg { }
        }
    }
}

internal partial class Module1
{
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool fdf(boost.ui* left, boost.ui* right)
	{
		return cni((std.dj*)left, (std.dj*)right) && cni((std.dj*)((byte*)left + 8), (std.dj*)((byte*)right + 8));
	}

	/// <summary>Sets [begin, end) on an iterator_range; both iterators take the container of from.</summary>
	private static unsafe void finder_result(boost.ui* result, std.gf* from, sbyte* begin, sbyte* end)
	{
		*(int*)result = *(int*)from;
		*(int*)((byte*)result + 4) = (int)begin;
		*(int*)((byte*)result + 8) = *(int*)from;
		*(int*)((byte*)result + 12) = (int)end;
	}

	/// <summary>token_finder(is_any_of(set)): the first character of [begin, end) that is in the set.</summary>
	internal static unsafe void ewg(boost.algorithm.detail.vf* finder, boost.ui* result, std.gf begin, std.gf end)
	{
		uint size = *(uint*)((byte*)finder + 8);
		sbyte* set = size > 8u ? (sbyte*)*(int*)finder : (sbyte*)finder;
		sbyte* current = (sbyte*)*(int*)((byte*)&begin + 4);
		sbyte* last = (sbyte*)*(int*)((byte*)&end + 4);
		while (current != last && !DORNEMEX.Module1.BinarySearch(set, set + size, current))
		{
			current++;
		}
		finder_result(result, &begin, current, current == last ? last : current + 1);
	}

	/// <summary>first_finder(search, is_iequal()): the first case-blind match, or [end, end).</summary>
	internal static unsafe void ewh(boost.algorithm.detail.vg* finder, boost.ui* result, std.gf begin, std.gf end)
	{
		sbyte* searchBegin = (sbyte*)*(int*)finder;
		sbyte* searchEnd = (sbyte*)*(int*)((byte*)finder + 4);
		boost.algorithm.is_iequal* comparer = (boost.algorithm.is_iequal*)((byte*)finder + 8);
		sbyte* last = (sbyte*)*(int*)((byte*)&end + 4);
		for (sbyte* start = (sbyte*)*(int*)((byte*)&begin + 4); start != last && searchBegin != searchEnd; start++)
		{
			sbyte* current = start;
			sbyte* search = searchBegin;
			while (current != last && search != searchEnd && exi(comparer, current, search))
			{
				current++;
				search++;
			}
			if (search == searchEnd)
			{
				finder_result(result, &begin, start, current);
				return;
			}
		}
		finder_result(result, &begin, last, last);
	}

	/// <summary>Runs the iterator's finder over [begin, end).</summary>
	private static unsafe void finder_invoke(byte* iterator, boost.ui* result, std.gf begin, std.gf end)
	{
		if (*(int*)iterator == 1)
		{
			ewg((boost.algorithm.detail.vf*)(iterator + 4), result, begin, end);
		}
		else
		{
			ewh((boost.algorithm.detail.vg*)(iterator + 4), result, begin, end);
		}
	}

	/// <summary>split_iterator++: the match becomes [next, found.begin) and next moves past the separator.</summary>
	internal static unsafe void eue(boost.algorithm.vl* iterator)
	{
		byte* it = (byte*)iterator;
		boost.ui found;
		finder_invoke(it, &found, *(std.gf*)(it + 48), *(std.gf*)(it + 56));
		int end = *(int*)(it + 60);
		// No separator is left and the last piece has been handed out: the iterator ends.
		if (*(int*)((byte*)&found + 4) == end && *(int*)((byte*)&found + 12) == end && *(int*)(it + 44) == end)
		{
			it[64] = 1;
		}
		*(std.gf*)(it + 40) = *(std.gf*)&found;
		*(std.gf*)(it + 32) = *(std.gf*)(it + 48);
		*(std.gf*)(it + 48) = *(std.gf*)((byte*)&found + 8);
	}

	/// <summary>find_iterator++: the next match from the end of the current one.</summary>
	internal static unsafe void euf(boost.algorithm.vo* iterator)
	{
		byte* it = (byte*)iterator;
		finder_invoke(it, (boost.ui*)(it + 32), *(std.gf*)(it + 40), *(std.gf*)(it + 48));
	}

	/// <summary>find_iterator::eof(): no finder, or the match is empty at the end.</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool fda(boost.algorithm.vo* iterator)
	{
		byte* it = (byte*)iterator;
		int end = *(int*)(it + 52);
		return *(int*)it == 0 || (*(int*)(it + 36) == end && *(int*)(it + 44) == end);
	}

	/// <summary>Copy constructor of the split and find iterators: the finder is cloned by its manager.</summary>
	private static unsafe void finder_copy(byte* iterator, byte* right)
	{
		memmove_s(iterator, 72u, right, 72u);
		if (*(int*)right == 1)
		{
			ezh((boost.detail.function.function_buffer*)(right + 4), (boost.detail.function.function_buffer*)(iterator + 4), boost.detail.function.functor_manager_operation_type.clone_functor_tag);
		}
		else if (*(int*)right == 2)
		{
			ezi((boost.detail.function.function_buffer*)(right + 4), (boost.detail.function.function_buffer*)(iterator + 4), boost.detail.function.functor_manager_operation_type.clone_functor_tag);
		}
	}

	internal static unsafe void eps(boost.algorithm.vl* iterator, boost.algorithm.vl* right)
	{
		finder_copy((byte*)iterator, (byte*)right);
	}

	internal static unsafe void epv(boost.algorithm.vo* iterator, boost.algorithm.vo* right)
	{
		finder_copy((byte*)iterator, (byte*)right);
	}

	/// <summary>Functor manager of the token finder kept in a function buffer.</summary>
	internal static unsafe void ezh(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation)
	{
		uint size = *(uint*)((byte*)inBuffer + 8);
		switch (operation)
		{
		case boost.detail.function.functor_manager_operation_type.clone_functor_tag:
			memmove_s(outBuffer, 12u, inBuffer, 12u);
			// A set over 8 characters lives on the heap and gets a copy of its own.
			if (size > 8u)
			{
				void* set = @new(size);
				memmove_s(set, size, (void*)*(int*)inBuffer, size);
				*(int*)outBuffer = (int)set;
			}
			break;
		case boost.detail.function.functor_manager_operation_type.move_functor_tag:
			memmove_s(outBuffer, 12u, inBuffer, 12u);
			*(uint*)((byte*)inBuffer + 8) = 0u;
			break;
		case boost.detail.function.functor_manager_operation_type.destroy_functor_tag:
			DORNEMEX.Module1.DestroyTokenFinder((boost.algorithm.detail.vf*)outBuffer, 0u);
			break;
		default:
			*(int*)outBuffer = (int)inBuffer;
			break;
		}
	}

	/// <summary>Functor manager of the first finder kept in a function buffer.</summary>
	internal static unsafe void ezi(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation)
	{
		switch (operation)
		{
		case boost.detail.function.functor_manager_operation_type.clone_functor_tag:
		case boost.detail.function.functor_manager_operation_type.move_functor_tag:
			memmove_s(outBuffer, 8u, inBuffer, 8u);
			gbb((std.locale*)((byte*)outBuffer + 8), (std.locale*)((byte*)inBuffer + 8));
			if (operation == boost.detail.function.functor_manager_operation_type.move_functor_tag)
			{
				DORNEMEX.Module1.DestroyFirstFinder((boost.algorithm.detail.vg*)inBuffer, 0u);
			}
			break;
		case boost.detail.function.functor_manager_operation_type.destroy_functor_tag:
			DORNEMEX.Module1.DestroyFirstFinder((boost.algorithm.detail.vg*)outBuffer, 0u);
			break;
		default:
			*(int*)outBuffer = (int)inBuffer;
			break;
		}
	}

	/// <summary>copy_boost_exception: the error data and the throw location.</summary>
	internal static unsafe void fdy(boost.exception* target, boost.exception* source)
	{
		memmove_s((byte*)target + 4, 16u, (byte*)source + 4, 16u);
	}
}
