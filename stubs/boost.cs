// Stand-in for the boost string-algorithm types (split and find iterators, finders, ranges,
// boost::function buffers, exceptions) that the native-style code reaches through pointers.
// Only the layouts that the callers' byte offsets imply are kept; the helpers that work on them
// (finders, iterator steps and copies, functor managers) follow the types.
using System.Runtime.InteropServices;

namespace boost
{
    /// <summary>A character range: begin at 0, end at 4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct char_range { }
    /// <summary>An iterator_range of two string iterators.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct iterator_range { }
    [StructLayout(LayoutKind.Sequential, Size = 88)] internal struct uf { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct split_range_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct find_range_iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct split_adaptor { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct find_adaptor { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct split_range { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct find_range { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct split_iterator_facade { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct find_iterator_facade { }
    internal struct function_base { }
    /// <summary>vtable at 0, error data at 4, throw function, file and line at 8, 12, 16.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct exception { }
    namespace mpl { internal struct true_ { } }
    namespace exception_detail { internal struct refcount_ptr { } }
    namespace detail
    {
        [StructLayout(LayoutKind.Sequential, Size = 68)] internal struct vn { }
        internal struct wa { }
        internal struct token_finder_holder { }
        internal struct first_finder_holder { }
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
        [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct split_iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct find_iterator { }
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
            [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct token_finderF { }
            /// <summary>First finder: the searched range at 0 and 4, its is_iequal comparer at 8.</summary>
            [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct first_finderF { }
        }
    }
}

internal partial class Module1
{
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorRange_Equals(boost.iterator_range* left, boost.iterator_range* right)
	{
		return StringIterator_Equals((std._String_const_iterator*)left, (std._String_const_iterator*)right) && StringIterator_Equals((std._String_const_iterator*)((byte*)left + 8), (std._String_const_iterator*)((byte*)right + 8));
	}

	/// <summary>Sets [begin, end) on an iterator_range; both iterators take the container of from.</summary>
	private static unsafe void finder_result(boost.iterator_range* result, std._String_iterator* from, sbyte* begin, sbyte* end)
	{
		*(int*)result = *(int*)from;
		*(int*)((byte*)result + 4) = (int)begin;
		*(int*)((byte*)result + 8) = *(int*)from;
		*(int*)((byte*)result + 12) = (int)end;
	}

	/// <summary>token_finder(is_any_of(set)): the first character of [begin, end) that is in the set.</summary>
	internal static unsafe void TokenFinder_Find(boost.algorithm.detail.token_finderF* finder, boost.iterator_range* result, std._String_iterator begin, std._String_iterator end)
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
	internal static unsafe void FirstFinder_Find(boost.algorithm.detail.first_finderF* finder, boost.iterator_range* result, std._String_iterator begin, std._String_iterator end)
	{
		sbyte* searchBegin = (sbyte*)*(int*)finder;
		sbyte* searchEnd = (sbyte*)*(int*)((byte*)finder + 4);
		boost.algorithm.is_iequal* comparer = (boost.algorithm.is_iequal*)((byte*)finder + 8);
		sbyte* last = (sbyte*)*(int*)((byte*)&end + 4);
		for (sbyte* start = (sbyte*)*(int*)((byte*)&begin + 4); start != last && searchBegin != searchEnd; start++)
		{
			sbyte* current = start;
			sbyte* search = searchBegin;
			while (current != last && search != searchEnd && IsEqual(comparer, current, search))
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
	private static unsafe void finder_invoke(byte* iterator, boost.iterator_range* result, std._String_iterator begin, std._String_iterator end)
	{
		if (*(int*)iterator == 1)
		{
			TokenFinder_Find((boost.algorithm.detail.token_finderF*)(iterator + 4), result, begin, end);
		}
		else
		{
			FirstFinder_Find((boost.algorithm.detail.first_finderF*)(iterator + 4), result, begin, end);
		}
	}

	/// <summary>split_iterator++: the match becomes [next, found.begin) and next moves past the separator.</summary>
	internal static unsafe void SplitIterator_Increment(boost.algorithm.split_iterator* iterator)
	{
		byte* it = (byte*)iterator;
		boost.iterator_range found;
		finder_invoke(it, &found, *(std._String_iterator*)(it + 48), *(std._String_iterator*)(it + 56));
		int end = *(int*)(it + 60);
		// No separator is left and the last piece has been handed out: the iterator ends.
		if (*(int*)((byte*)&found + 4) == end && *(int*)((byte*)&found + 12) == end && *(int*)(it + 44) == end)
		{
			it[64] = 1;
		}
		*(std._String_iterator*)(it + 40) = *(std._String_iterator*)&found;
		*(std._String_iterator*)(it + 32) = *(std._String_iterator*)(it + 48);
		*(std._String_iterator*)(it + 48) = *(std._String_iterator*)((byte*)&found + 8);
	}

	/// <summary>find_iterator++: the next match from the end of the current one.</summary>
	internal static unsafe void FindIterator_Increment(boost.algorithm.find_iterator* iterator)
	{
		byte* it = (byte*)iterator;
		finder_invoke(it, (boost.iterator_range*)(it + 32), *(std._String_iterator*)(it + 40), *(std._String_iterator*)(it + 48));
	}

	/// <summary>find_iterator::eof(): no finder, or the match is empty at the end.</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FindIterator_Eof(boost.algorithm.find_iterator* iterator)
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
			TokenFinder_Manage((boost.detail.function.function_buffer*)(right + 4), (boost.detail.function.function_buffer*)(iterator + 4), boost.detail.function.functor_manager_operation_type.clone_functor_tag);
		}
		else if (*(int*)right == 2)
		{
			FirstFinder_Manage((boost.detail.function.function_buffer*)(right + 4), (boost.detail.function.function_buffer*)(iterator + 4), boost.detail.function.functor_manager_operation_type.clone_functor_tag);
		}
	}

	internal static unsafe void SplitIterator_CopyConstruct(boost.algorithm.split_iterator* iterator, boost.algorithm.split_iterator* right)
	{
		finder_copy((byte*)iterator, (byte*)right);
	}

	internal static unsafe void FindIterator_CopyConstruct(boost.algorithm.find_iterator* iterator, boost.algorithm.find_iterator* right)
	{
		finder_copy((byte*)iterator, (byte*)right);
	}

	/// <summary>Functor manager of the token finder kept in a function buffer.</summary>
	internal static unsafe void TokenFinder_Manage(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation)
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
			DORNEMEX.Module1.DestroyTokenFinder((boost.algorithm.detail.token_finderF*)outBuffer, 0u);
			break;
		default:
			*(int*)outBuffer = (int)inBuffer;
			break;
		}
	}

	/// <summary>Functor manager of the first finder kept in a function buffer.</summary>
	internal static unsafe void FirstFinder_Manage(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation)
	{
		switch (operation)
		{
		case boost.detail.function.functor_manager_operation_type.clone_functor_tag:
		case boost.detail.function.functor_manager_operation_type.move_functor_tag:
			memmove_s(outBuffer, 8u, inBuffer, 8u);
			Locale_CopyConstruct((std.locale*)((byte*)outBuffer + 8), (std.locale*)((byte*)inBuffer + 8));
			if (operation == boost.detail.function.functor_manager_operation_type.move_functor_tag)
			{
				DORNEMEX.Module1.DestroyFirstFinder((boost.algorithm.detail.first_finderF*)inBuffer, 0u);
			}
			break;
		case boost.detail.function.functor_manager_operation_type.destroy_functor_tag:
			DORNEMEX.Module1.DestroyFirstFinder((boost.algorithm.detail.first_finderF*)outBuffer, 0u);
			break;
		default:
			*(int*)outBuffer = (int)inBuffer;
			break;
		}
	}

	/// <summary>copy_boost_exception: the error data and the throw location.</summary>
	internal static unsafe void Exception_Copy(boost.exception* target, boost.exception* source)
	{
		memmove_s((byte*)target + 4, 16u, (byte*)source + 4, 16u);
	}
}
