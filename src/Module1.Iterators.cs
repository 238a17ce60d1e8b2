/*
 * Builds, reads, copies, moves and sorts data addressed through raw 32-bit words, where a range or
 * iterator keeps one pointer at offset 0 and another at offset 4. Character ranges come from
 * zero-terminated strings: the builder scans to the terminator, and the Begin, End, Size and Empty
 * accessors read the two words back. Copies and moves either hand one contiguous block to
 * memmove_s or walk elements one at a time by a fixed byte stride: 28 for strings, 24 for std.kz
 * and 48 for CoordData. The byte sort path picks a pivot with Median, splits the range with
 * UnguardedPartition, and uses the heap and insertion helpers from DORNEMEX.Module1. The Construct
 * overloads copy into raw storage and hand that storage to delete when the copy does not finish.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Two iterators compare equal only when they share the same nonzero word at offset 0 and hold
	/// the same pointer at offset 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorEquals(std.range_vector_iterator* left, std.range_vector_iterator* _Right)
	{
		int container = *(int*)left;
		// A zero leading word, or leading words that differ, is reported through
		// _invalid_parameter_noinfo before the positions are compared.
		if (container == 0 || container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		// Only the position words at offset 4 decide the result. Two iterators on the same element
		// of the same container give true.
		return *(int*)((byte*)left + 4) == *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Scans byte by byte from arr to the first zero byte and stores [arr, arr + length) in range,
	/// so the terminator is left out. For the bytes "abc" plus a zero, length is 3 and the end word
	/// is arr + 3. A string that starts with zero gives begin equal to end.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.tn* arr)
	{
		j.tn* end = arr;
		// The first byte is checked before the loop, so an empty string never moves end past arr.
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.tn*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		// The length is taken before the writes so the end word can be stored as begin plus
		// length.
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	/// <summary>
	/// Copies the begin and end words of Search into the first two words of finder, so finder holds
	/// the bounds of the text to look for. No characters are copied.
	/// </summary>
	internal static unsafe boost.algorithm.detail.vi* InitFirstFinder(boost.algorithm.detail.vi* finder, boost.char_range* Search, boost.algorithm.is_equal Comp)
	{
		*(int*)finder = *(int*)Search;
		*(int*)((byte*)finder + 4) = *(int*)((byte*)Search + 4);
		return finder;
	}

	/// <summary>
	/// Uses the same terminator scan and [begin, end) layout as the first LiteralRange overload.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.dt* arr)
	{
		j.dt* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.dt*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	/// <summary>
	/// Uses the same zero-terminated scan as LiteralRange on a plain sbyte pointer. For "hi" it
	/// stores r and r + 2.
	/// </summary>
	internal static unsafe boost.char_range* StringRange(boost.char_range* range, sbyte* r, [MarshalAs(UnmanagedType.U1)] bool option)
	{
		sbyte* end = r;
		if (*r != 0)
		{
			do
			{
				end = end + 1;
			}
			while (*end != 0);
		}
		int length = (int)(end - r);
		*(int*)range = (int)r;
		*(int*)((byte*)range + 4) = length + (int)r;
		return range;
	}

	/// <summary>
	/// Returns the byte count between the two words. A range built from "abc" gives 3, and an empty
	/// range gives 0.
	/// </summary>
	internal static unsafe int RangeSize(boost.char_range* r)
	{
		return *(int*)((byte*)r + 4) - *(int*)r;
	}

	internal static unsafe sbyte* RangeBegin(boost.char_range* r)
	{
		return (sbyte*)(*(int*)r);
	}

	internal static unsafe sbyte* RangeEnd(boost.char_range* r)
	{
		return (sbyte*)(*(int*)((byte*)r + 4));
	}

	/// <summary>
	/// Copies the bytes [_First, _Last) into _Dest with memmove_s, which tolerates overlapping
	/// blocks, and returns _Dest + count, one past the last byte written.
	/// </summary>
	internal static unsafe sbyte* Copy(sbyte* _First, sbyte* _Last, sbyte* _Dest)
	{
		int count = (int)(_Last - _First);
		sbyte* result = _Dest + count;
		// An empty or reversed range skips the copy, but the returned pointer is still _Dest +
		// count.
		if (count > 0)
		{
			memmove_s((void*)_Dest, (uint)count, (void*)_First, (uint)count);
		}
		return result;
	}

	/// <summary>
	/// Passes the element count (one byte per element) as the third argument to IntroSort.
	/// </summary>
	internal static unsafe void Sort(sbyte* _First, sbyte* _Last)
	{
		IntroSort(_First, _Last, (int)(_Last - _First));
	}

	/// <summary>
	/// The body is empty, so this overload releases nothing.
	/// </summary>
	internal static unsafe void DestroyFormatter(boost.algorithm.vw* formatter)
	{
	}

	/// <summary>
	/// Uses the same terminator scan and [begin, end) layout as the first LiteralRange overload.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.dw* arr)
	{
		j.dw* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.dw*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	/// <summary>
	/// Uses the same terminator scan and [begin, end) layout as the first LiteralRange overload.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.jm* arr)
	{
		j.jm* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.jm*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	/// <summary>
	/// Uses the same terminator scan and [begin, end) layout as the first LiteralRange overload.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.jg* arr)
	{
		j.jg* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.jg*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	/// <summary>
	/// Uses the same terminator scan and [begin, end) layout as the first LiteralRange overload.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.al* arr)
	{
		j.al* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.al*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	/// <summary>
	/// Stores the string's character pointer at offset 60 of target and that pointer plus
	/// String_Size at offset 64, so the two words bound the string's characters. The method reports
	/// success unconditionally.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AssignStringRange(boost.detail.vn* target, std.basic_string* str)
	{
		*(int*)((byte*)target + 60) = String_CStr(str);
		*(int*)((byte*)target + 64) = (int)String_Size(str) + *(int*)((byte*)target + 60);
		// The end word is computed from the value just written at offset 60, so the two stores
		// must keep this order.
		return true;
	}

	/// <summary>
	/// Uses the same terminator scan and [begin, end) layout as the first LiteralRange overload.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.fz* arr)
	{
		j.fz* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.fz*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	/// <summary>
	/// Returns the element pointer at offset 4 of the iterator. The tag argument only selects this
	/// overload.
	/// </summary>
	internal static unsafe std.basic_string* UncheckedIteratorPointer(std.string_vector_const_iterator* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (std.basic_string*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe void DestroyFormatter(boost.algorithm.vx* formatter)
	{
	}

	/// <summary>
	/// The byte at offset 84 of each object is a flag. The iterator pairs at offsets 68 and 76 are
	/// compared only when both flags are set.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool MatchEquals(boost.uf* other, boost.uf* value)
	{
		byte hasValue = *((byte*)value + 84);
		if (hasValue != 0 && *((byte*)other + 84) != 0)
		{
			// With both flags set, the objects match only if both iterator pairs are equal, and
			// the first mismatch stops the comparison.
			return StringIterator_Equals((std._String_const_iterator*)((byte*)value + 68), (std._String_const_iterator*)((byte*)other + 68)) && StringIterator_Equals((std._String_const_iterator*)((byte*)value + 76), (std._String_const_iterator*)((byte*)other + 76));
		}
		// If at least one flag is clear, only the flags decide the result. Two clear flags give
		// true, whatever the iterators hold, and one set with one clear gives false.
		return hasValue == *((byte*)other + 84);
	}

	/// <summary>
	/// Uses the same terminator scan and [begin, end) layout as the first LiteralRange overload.
	/// </summary>
	internal static unsafe boost.char_range* LiteralRange(boost.char_range* range, j.ak* arr)
	{
		j.ak* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.ak*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	internal static unsafe float* UninitializedCopy(float* _First, float* _Last, float* _Dest, std.float_allocator* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		// Converts the byte difference to an element count by shifting right 2, then back to
		// bytes. For 5 floats the difference is 20, the count is 5 and byteCount is 20.
		uint count = (uint)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = (int)count * 4;
		float* result = (float*)((byte*)_Dest + byteCount);
		// A single memmove_s moves the whole block. The returned pointer is _Dest plus byteCount,
		// one past the last float written.
		if (count > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return result;
	}

	/// <summary>
	/// Returns the element pointer kept at offset 4 of the iterator.
	/// </summary>
	internal static unsafe std.kz* IteratorBasePointer(std.tr* _It)
	{
		return (std.kz*)(*(int*)((byte*)_It + 4));
	}

	/// <summary>
	/// Returns a default tag value. Its type is all that selects the matching overload.
	/// </summary>
	internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.tr* iterator, std.kz** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe std.basic_string* IteratorBasePointer(std.string_vector_iterator* _It)
	{
		return (std.basic_string*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.string_vector_iterator* iterator, std.basic_string** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Dereferences the slot and returns the pointer stored there.
	/// </summary>
	internal static unsafe std.basic_string* CheckedBase(std.basic_string** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (std.basic_string*)(*(int*)_It);
	}

	/// <summary>
	/// Assigns strings front to back through String_Assign, stepping 28 bytes per element. It
	/// returns the destination position after the last assignment, which is _Dest unchanged when
	/// the range is empty.
	/// </summary>
	internal static unsafe std.basic_string* Copy(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest, std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (_First != _Last)
		{
			do
			{
				String_Assign(_Dest, _First);
				_Dest = (std.basic_string*)((byte*)_Dest + 28);
				_First = (std.basic_string*)((byte*)_First + 28);
			}
			while (_First != _Last);
		}
		return _Dest;
	}

	internal static unsafe Vector3d* IteratorBasePointer(std.vector3d_vector_iterator* _It)
	{
		return (Vector3d*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.vector3d_vector_iterator* iterator, Vector3d** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe boost.iterator_range* IteratorBasePointer(std.range_vector_iterator* _It)
	{
		return (boost.iterator_range*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.range_vector_iterator* iterator, boost.iterator_range** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive floats. _Val is read again on each pass, and a count of
	/// 0 writes nothing.
	/// </summary>
	internal static unsafe void FillN(float* _First, uint _Count, float* _Val)
	{
		if (0u < _Count)
		{
			do
			{
				*_First = *_Val;
				_Count = _Count - 1u;
				_First = _First + 1;
			}
			while (_Count > 0u);
		}
	}

	/// <summary>
	/// Relocates the floats with a single memmove_s exactly as UninitializedCopy does, and returns
	/// one past the last float written.
	/// </summary>
	internal static unsafe float* UninitializedMove(float* _First, float* _Last, float* _Dest, std.float_allocator* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
	{
		uint count = (uint)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = (int)count * 4;
		float* result = (float*)((byte*)_Dest + byteCount);
		if (count > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return result;
	}

	/// <summary>
	/// Places the block so that it ends at _Dest and returns its new start. Copying 3 floats to an
	/// end of D writes 12 bytes starting at D - 12 and returns D - 12.
	/// </summary>
	internal static unsafe float* CopyBackwardUnchecked(float* _First, float* _Last, float* _Dest, std.random_access_iterator_tag iteratorTag, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		int count = (int)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = count * 4;
		float* start = (float*)((byte*)_Dest - byteCount);
		if (count > 0)
		{
			// memmove_s copies the block as a unit, so the copy stays correct when the source and
			// destination overlap.
			memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return start;
	}

	internal static unsafe ELNBackboneData* CheckedBase(ELNBackboneData** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (ELNBackboneData*)(*(int*)_It);
	}

	internal static unsafe std.kz* CheckedBase(std.kz** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (std.kz*)(*(int*)_It);
	}

	/// <summary>
	/// _Last and _Dest are one-past-end positions. Each pass first steps both back 24 bytes, then
	/// swaps the pair with Record_Swap, so the source element ends up holding the old destination
	/// content. The return value is the start of the filled destination.
	/// </summary>
	internal static unsafe std.kz* MoveBackward(std.kz* _First, std.kz* _Last, std.kz* _Dest, std.forward_iterator_tag iteratorTag, std._Swap_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (_First != _Last)
		{
			do
			{
				_Last = (std.kz*)((byte*)_Last - 24);
				_Dest = (std.kz*)((byte*)_Dest - 24);
				Record_Swap(_Dest, _Last);
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	/// <summary>
	/// Uses the same back-to-front order as MoveBackward with a 28-byte element stride.
	/// </summary>
	internal static unsafe std.basic_string* MoveBackward(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest, std.forward_iterator_tag iteratorTag, std._Swap_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (_First != _Last)
		{
			do
			{
				_Last = (std.basic_string*)((byte*)_Last - 28);
				_Dest = (std.basic_string*)((byte*)_Dest - 28);
				// Swapping instead of assigning leaves the earlier destination string in the
				// source slot.
				String_Swap(_Dest, _Last);
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	internal static unsafe FileHandle.CoordData* CheckedBase(FileHandle.CoordData** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (FileHandle.CoordData*)(*(int*)_It);
	}

	/// <summary>
	/// Returns the element pointer kept at offset 4 of the iterator.
	/// </summary>
	internal static unsafe ELNBackboneData* IteratorBasePointer(std.backbone_vector_iterator* _It)
	{
		return (ELNBackboneData*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.backbone_vector_iterator* iterator, ELNBackboneData** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Copies the ints as one memmove_s block, using the same count and byte arithmetic as the
	/// float UninitializedCopy. It returns _Ptr plus the byte count.
	/// </summary>
	internal static unsafe int* UninitializedCopy(std.int_vector* vector, int* _First, int* _Last, int* _Ptr)
	{
		uint count = (uint)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = (int)count * 4;
		int* result = (int*)((byte*)_Ptr + byteCount);
		if (count > 0u)
		{
			memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return result;
	}

	/// <summary>
	/// Copy-constructs *_Val into the storage at _Ptr. A null _Ptr skips the copy but still counts
	/// as done.
	/// </summary>
	internal static unsafe void Construct(std.basic_string* _Ptr, std.basic_string* _Val)
	{
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				String_CopyConstruct(_Ptr, _Val);
			}
			// The flag is set only after String_CopyConstruct returns. If that call throws, the
			// finally block sees false and passes _Ptr to delete, and the exception keeps
			// propagating.
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(_Ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same construct-or-release pattern as the string Construct, copying through
	/// ELNBackboneData_CopyConstruct.
	/// </summary>
	internal static unsafe void Construct(ELNBackboneData* _Ptr, ELNBackboneData* _Val)
	{
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				ELNBackboneData_CopyConstruct(_Ptr, _Val);
			}
			constructed = true;
		}
		finally
		{
			// The flag is false here only when ELNBackboneData_CopyConstruct threw, so the storage
			// is handed to delete before unwinding continues.
			if (!constructed)
			{
				delete(_Ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Same construct-or-release pattern as the string Construct, copying through
	/// Record_CopyConstruct.
	/// </summary>
	internal static unsafe void Construct(std.kz* _Ptr, std.kz* _Val)
	{
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				Record_CopyConstruct(_Ptr, _Val);
			}
			constructed = true;
		}
		finally
		{
			// The flag is false here only when Record_CopyConstruct threw, so the storage is
			// handed to delete before unwinding continues.
			if (!constructed)
			{
				delete(_Ptr, _Ptr);
			}
		}
	}

	/// <summary>
	/// Returns true for any pair of arguments, so two allocators of this type always compare equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocatorEquals(std.kl* left, std.kl* right)
	{
		return true;
	}

	/// <summary>
	/// Exchanges the pointer values held in the two slots. When both arguments are the same slot,
	/// nothing changes.
	/// </summary>
	internal static unsafe void SwapPointers(std.basic_string** _Left, std.basic_string** _Right)
	{
		if (_Left != _Right)
		{
			int temp = *(int*)_Left;
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = temp;
		}
	}

	/// <summary>
	/// Same pattern as the string Construct. The three leading doubles are copied directly and the
	/// member at offset 24 goes through IntVector_CopyConstruct.
	/// </summary>
	internal static unsafe void Construct(FileHandle.CoordData* _Ptr, FileHandle.CoordData* _Val)
	{
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*(double*)_Ptr = *(double*)_Val;
				*(double*)((byte*)_Ptr + 8) = *(double*)((byte*)_Val + 8);
				*(double*)((byte*)_Ptr + 16) = *(double*)((byte*)_Val + 16);
				// The three doubles are copied before this call. If IntVector_CopyConstruct
				// throws, the finally block releases the storage at _Ptr.
				IntVector_CopyConstruct((std.int_vector*)((byte*)_Ptr + 24), (std.int_vector*)((byte*)_Val + 24));
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(_Ptr, _Ptr);
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocatorEquals(std.um* left, std.um* right)
	{
		return true;
	}

	/// <summary>
	/// Exchanges the two stored pointers and skips the work when both slots are the same.
	/// </summary>
	internal static unsafe void SwapPointers(boost.iterator_range** _Left, boost.iterator_range** _Right)
	{
		if (_Left != _Right)
		{
			int temp = *(int*)_Left;
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = temp;
		}
	}

	/// <summary>
	/// The body is empty, so nothing is released for these elements.
	/// </summary>
	internal static unsafe void Destroy(boost.iterator_range* _Ptr)
	{
	}

	internal static unsafe std.basic_string* IteratorPointer(std.string_vector_const_iterator* iterator)
	{
		return (std.basic_string*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe sbyte* ConstBegin(boost.char_range* range)
	{
		return (sbyte*)(*(int*)range);
	}

	internal static unsafe sbyte* ConstEnd(boost.char_range* range)
	{
		return (sbyte*)(*(int*)((byte*)range + 4));
	}

	/// <summary>
	/// Copy-constructs x into target, treating the start of target as a split_iterator, and returns
	/// target.
	/// </summary>
	internal static unsafe boost.split_range_iterator* InitSplitRange(boost.split_range_iterator* target, boost.algorithm.split_iterator* x, boost.algorithm.detail.tv f)
	{
		SplitIterator_CopyConstruct((boost.algorithm.split_iterator*)target, x);
		return target;
	}

	/// <summary>
	/// Copy-constructs x into target, treating the start of target as a find_iterator, and returns
	/// target.
	/// </summary>
	internal static unsafe boost.find_range_iterator* InitFindRange(boost.find_range_iterator* target, boost.algorithm.find_iterator* x, boost.algorithm.detail.tz f)
	{
		FindIterator_CopyConstruct((boost.algorithm.find_iterator*)target, x);
		return target;
	}

	internal static unsafe boost.split_adaptor* InitSplitAdaptor(boost.split_adaptor* target, boost.algorithm.split_iterator* iter)
	{
		SplitIterator_CopyConstruct((boost.algorithm.split_iterator*)target, iter);
		return target;
	}

	internal static unsafe boost.find_adaptor* InitFindAdaptor(boost.find_adaptor* target, boost.algorithm.find_iterator* iter)
	{
		FindIterator_CopyConstruct((boost.algorithm.find_iterator*)target, iter);
		return target;
	}

	/// <summary>
	/// Stores Begin and End as given. Their order is not checked, so a reversed pair gives a
	/// negative RangeSize.
	/// </summary>
	internal static unsafe boost.char_range* MakeRange(boost.char_range* range, sbyte* Begin, sbyte* End)
	{
		*(int*)range = (int)Begin;
		*(int*)((byte*)range + 4) = (int)End;
		return range;
	}

	/// <summary>
	/// Destroys the string through String_Destruct and returns 0.
	/// </summary>
	internal static unsafe int Destroy(std.basic_string* value)
	{
		String_Destruct(value);
		return 0;
	}

	/// <summary>
	/// A range is empty when its begin and end words are equal, for example one built from a string
	/// that starts with zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RangeEmpty(boost.char_range* r)
	{
		return *(int*)r == *(int*)((byte*)r + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqual(boost.algorithm.is_equal* comparer, sbyte* Arg1, sbyte* Arg2)
	{
		// Compares the single bytes at the two addresses for exact equality, so the comparer plays
		// no part.
		return *Arg1 == *Arg2;
	}

	internal static unsafe int Distance(sbyte* _First, sbyte* _Last)
	{
		return (int)(_Last - _First);
	}

	internal static unsafe sbyte* Begin(boost.char_range* c)
	{
		return (sbyte*)(*(int*)c);
	}

	internal static unsafe sbyte* End(boost.char_range* c)
	{
		return (sbyte*)(*(int*)((byte*)c + 4));
	}

	internal static unsafe sbyte* CheckedBase(sbyte** _It)
	{
		return (sbyte*)(*(int*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* tag, sbyte** first, sbyte** second)
	{
		return tag;
	}

	internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(sbyte** first, sbyte** second)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same block copy as Copy: it moves count bytes with memmove_s and returns _Dest + count.
	/// </summary>
	internal static unsafe sbyte* CopyUnchecked(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.random_access_iterator_tag iteratorTag, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		int count = (int)(_Last - _First);
		sbyte* result = _Dest + count;
		if (count > 0)
		{
			memmove_s((void*)_Dest, (uint)count, (void*)_First, (uint)count);
		}
		return result;
	}

	internal static unsafe sbyte* UncheckedBase(sbyte** _It)
	{
		return (sbyte*)(*(int*)_It);
	}

	internal static unsafe boost.detail.wa* CopyRange(boost.detail.wa* result, boost.split_range_iterator* source)
	{
		return result;
	}

	/// <summary>
	/// Sets the stream's precision to 17 significant digits, which is enough for a double to print
	/// and read back unchanged. The value itself is not read.
	/// </summary>
	internal static unsafe void SetDoublePrecision(std.ios_base* stream, double* value)
	{
		IosBase_Precision(stream, 17);
	}

	internal static unsafe boost.detail.wa* CopyRange(boost.detail.wa* result, boost.find_range_iterator* source)
	{
		return result;
	}

	internal static unsafe std.kz* UncheckedIteratorPointer(std.tr* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (std.kz*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std.basic_string* UncheckedIteratorPointer(std.string_vector_iterator* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (std.basic_string*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe Vector3d* UncheckedIteratorPointer(std.vector3d_vector_iterator* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (Vector3d*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe boost.iterator_range* UncheckedIteratorPointer(std.range_vector_iterator* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (boost.iterator_range*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* tag, float** pointer)
	{
		return tag;
	}

	internal static unsafe void FillN(float* _First, uint _Count, float* _Val, std.random_access_iterator_tag iteratorTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (0u < _Count)
		{
			do
			{
				*_First = *_Val;
				_Count = _Count - 1u;
				_First = _First + 1;
			}
			while (_Count > 0u);
		}
	}

	internal static unsafe void Swap(std.kz* _Left, std.kz* _Right)
	{
		Record_Swap(_Left, _Right);
	}

	internal static unsafe void Swap(std.basic_string* _Left, std.basic_string* _Right)
	{
		String_Swap(_Left, _Right);
	}

	/// <summary>
	/// Backward element copy with a 48-byte stride. The three doubles are copied by value and the
	/// member at offset 24 goes through IntVector_Assign.
	/// </summary>
	internal static unsafe FileHandle.CoordData* CopyBackward(FileHandle.CoordData* _First, FileHandle.CoordData* _Last, FileHandle.CoordData* _Dest, std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (_First != _Last)
		{
			do
			{
				_Last = (FileHandle.CoordData*)((byte*)_Last - 48);
				_Dest = (FileHandle.CoordData*)((byte*)_Dest - 48);
				*(double*)_Dest = *(double*)_Last;
				*(double*)((byte*)_Dest + 8) = *(double*)((byte*)_Last + 8);
				*(double*)((byte*)_Dest + 16) = *(double*)((byte*)_Last + 16);
				IntVector_Assign((std.int_vector*)((byte*)_Dest + 24), (std.int_vector*)((byte*)_Last + 24));
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	internal static unsafe ELNBackboneData* UncheckedIteratorPointer(std.backbone_vector_iterator* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (ELNBackboneData*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe boost.iterator_range* CheckedBase(boost.iterator_range** _It)
	{
		return (boost.iterator_range*)(*(int*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* tag, boost.iterator_range** first, boost.iterator_range** second)
	{
		return tag;
	}

	internal static unsafe std.basic_string* IteratorPointer(std.string_vector_iterator* iterator)
	{
		return (std.basic_string*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe ELNBackboneData* IteratorPointer(std.backbone_vector_iterator* iterator)
	{
		return (ELNBackboneData*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe std.kz* IteratorPointer(std.tr* iterator)
	{
		return (std.kz*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe Vector3d* IteratorPointer(std.vector3d_vector_iterator* iterator)
	{
		return (Vector3d*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe boost.iterator_range* IteratorPointer(std.range_vector_iterator* iterator)
	{
		return (boost.iterator_range*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* tag, sbyte** pointer)
	{
		return tag;
	}

	/// <summary>
	/// Adds the byte distance from _First to _Last onto *_Off. For *_Off = 5 and a 3-byte range,
	/// *_Off becomes 8.
	/// </summary>
	internal static unsafe void AddDistance(sbyte* _First, sbyte* _Last, int* _Off, std.random_access_iterator_tag iteratorTag)
	{
		*_Off = (int)(*_Off + (_Last - _First));
	}

	internal static unsafe sbyte* CheckedBase(sbyte** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (sbyte*)(*(int*)_It);
	}

	internal static unsafe sbyte* UncheckedBase(sbyte** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (sbyte*)(*(int*)_It);
	}

	internal static unsafe std.pointer_pair* UnguardedPartition(std.pointer_pair* result, sbyte* _First, sbyte* _Last)
	{
		// The middle index rounds down. For 9 elements mid is _First + 4, and Median receives _Last -
		// 1, the last element itself, not one past it.
		sbyte* mid = _First + (_Last - _First) / 2;
		// Median may reorder bytes around these three positions before mid's byte is used as the
		// pivot.
		Median(_First, mid, _Last - 1);
		sbyte* pivotFirst = mid;
		sbyte* pivotLast = mid + 1;
		// Grows the equal run [pivotFirst, pivotLast) leftward over neighbours equal to the pivot.
		// Equality is tested as "neither is less", so only < is used.
		if (_First < mid)
		{
			do
			{
				sbyte previous = *(pivotFirst - 1);
				sbyte current = *pivotFirst;
				if (previous < current || current < previous)
				{
					break;
				}
				pivotFirst = pivotFirst - 1;
			}
			while (_First < pivotFirst);
		}
		// Grows the equal run rightward in the same way, stopping at the first byte that differs
		// from the pivot.
		if (pivotLast < _Last)
		{
			sbyte pivotValue = *pivotFirst;
			do
			{
				sbyte current = *pivotLast;
				if (current < pivotValue || pivotValue < current)
				{
					break;
				}
				pivotLast = pivotLast + 1;
			}
			while (pivotLast < _Last);
		}
		sbyte* greaterEnd = pivotLast;
		sbyte* lessBegin = pivotFirst;
		// Invariants: [lessBegin, pivotFirst) holds bytes below the pivot and [pivotLast,
		// greaterEnd) holds bytes above it. Comparisons are signed, so bytes from 0x80 upward sort
		// below zero.
		while (true)
		{
			// Scans right. Larger bytes are skipped, equal bytes are swapped onto the end of the
			// pivot run, and the scan stops at the first smaller byte.
			if (greaterEnd < _Last)
			{
				do
				{
					sbyte value = *greaterEnd;
					sbyte pivot = *pivotFirst;
					if (pivot >= value)
					{
						if (value < pivot)
						{
							break;
						}
						sbyte* target = pivotLast;
						pivotLast = pivotLast + 1;
						if (target != greaterEnd)
						{
							sbyte swap = *target;
							*target = value;
							*greaterEnd = swap;
						}
					}
					greaterEnd = greaterEnd + 1;
				}
				while (greaterEnd < _Last);
			}
			// Scans left. Smaller bytes are skipped, equal bytes are swapped onto the front of the
			// pivot run, and the scan stops at the first larger byte.
			if (_First < lessBegin)
			{
				sbyte* before = lessBegin - 1;
				do
				{
					sbyte value = *before;
					sbyte pivot = *pivotFirst;
					if (value >= pivot)
					{
						if (pivot < value)
						{
							break;
						}
						pivotFirst = pivotFirst - 1;
						if (pivotFirst != before)
						{
							sbyte swap = *pivotFirst;
							*pivotFirst = *before;
							*before = swap;
						}
					}
					lessBegin = lessBegin - 1;
					before = before - 1;
				}
				while (_First < lessBegin);
			}
			// The left side is exhausted. If the right side is too, partitioning is complete;
			// otherwise the smaller byte at greaterEnd has to cross the pivot run.
			if (lessBegin == _First)
			{
				if (greaterEnd == _Last)
				{
					break;
				}
				// Rotates the stray smaller byte to the old front of the pivot run, shifting the
				// run one place right. For 2 4 4 7 1 with pivot 4 this gives 2 1 4 4 7, and the
				// result marks the two 4s.
				if (pivotLast != greaterEnd && pivotFirst != pivotLast)
				{
					sbyte swap = *pivotFirst;
					*pivotFirst = *pivotLast;
					*pivotLast = swap;
				}
				pivotLast = pivotLast + 1;
				sbyte* swapTarget = greaterEnd;
				sbyte* swapSource = pivotFirst;
				pivotFirst = pivotFirst + 1;
				greaterEnd = greaterEnd + 1;
				if (swapSource != swapTarget)
				{
					sbyte swap = *swapSource;
					*swapSource = *swapTarget;
					*swapTarget = swap;
				}
			}
			else if (greaterEnd == _Last)
			{
				lessBegin = lessBegin - 1;
				pivotFirst = pivotFirst - 1;
				if (lessBegin != pivotFirst)
				{
					sbyte swap = *lessBegin;
					*lessBegin = *pivotFirst;
					*pivotFirst = swap;
				}
				pivotLast = pivotLast - 1;
				if (pivotFirst != pivotLast)
				{
					sbyte swap = *pivotFirst;
					*pivotFirst = *pivotLast;
					*pivotLast = swap;
				}
			}
			else
			{
				// Both scans stopped on a misplaced byte, so the larger byte on the left and the
				// smaller byte on the right swap places.
				lessBegin = lessBegin - 1;
				if (greaterEnd != lessBegin)
				{
					sbyte swap = *greaterEnd;
					*greaterEnd = *lessBegin;
					*lessBegin = swap;
				}
				greaterEnd = greaterEnd + 1;
			}
		}
		*(int*)result = (int)pivotFirst;
		*(int*)((byte*)result + 4) = (int)pivotLast;
		return result;
	}

	/// <summary>
	/// Builds the heap bottom-up. Ranges shorter than 2 are left as they are.
	/// </summary>
	internal static unsafe void MakeHeap(sbyte* _First, sbyte* _Last)
	{
		int count = (int)(_Last - _First);
		if (count > 1)
		{
			// hole is decremented before each AdjustHeap call. For 7 bytes it visits 2, 1 and 0,
			// passing each one's current byte as the value to place.
			int hole = count / 2;
			do
			{
				hole = hole - 1;
				DORNEMEX.Module1.AdjustHeap(_First, hole, count, *(_First + hole));
			}
			while (hole > 0);
		}
	}

	internal static unsafe void SortHeap(sbyte* _First, sbyte* _Last)
	{
		DORNEMEX.Module1.SortHeap(_First, _Last);
	}

	internal static unsafe void InsertionSort(sbyte* _First, sbyte* _Last)
	{
		// Forwards to the DORNEMEX.Module1 overload with null as the third argument.
		DORNEMEX.Module1.InsertionSort(_First, _Last, null);
	}

	internal static unsafe int DoublePrecision(double* value)
	{
		// Returns the same 17 digits that SetDoublePrecision applies to a stream.
		return 17;
	}

	internal static unsafe void FillN(float* _First, uint _Count, float* _Val, std._Range_checked_iterator_tag rangeTag)
	{
		if (0u < _Count)
		{
			do
			{
				*_First = *_Val;
				_Count = _Count - 1u;
				_First = _First + 1;
			}
			while (_Count > 0u);
		}
	}

	internal static unsafe boost.iterator_range* CheckedBase(boost.iterator_range** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (boost.iterator_range*)(*(int*)_It);
	}

	/// <summary>
	/// Compares two characters after passing each through Ctype_ToUpper with the comparer's locale, so
	/// characters that map to the same value compare equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqual(boost.algorithm.is_iequal* comparer, sbyte* Arg1, sbyte* Arg2)
	{
		sbyte second, firstLower;
		sbyte first = *Arg1;
		// The comparer's address is passed as a locale, and the ctype facet is fetched again for
		// each character. firstLower holds the result of Ctype_ToUpper.
		firstLower = Ctype_ToUpper(UseCtypeFacet((std.locale*)comparer), first);
		second = *Arg2;
		return firstLower == Ctype_ToUpper(UseCtypeFacet((std.locale*)comparer), second);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocatorEquals(std.lx* left, std.lx* right)
	{
		return true;
	}

	/// <summary>
	/// Exchanges the two stored pointers and skips the work when both slots are the same.
	/// </summary>
	internal static unsafe void SwapPointers(ELNBackboneData** _Left, ELNBackboneData** _Right)
	{
		if (_Left != _Right)
		{
			int temp = *(int*)_Left;
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = temp;
		}
	}

	/// <summary>
	/// Copies the pointer values, not the slot addresses, into the two words of pair.
	/// </summary>
	internal static unsafe std.pointer_pair* MakePair(std.pointer_pair* pair, sbyte** _Val1, sbyte** _Val2)
	{
		*(int*)pair = *(int*)_Val1;
		*(int*)((byte*)pair + 4) = *(int*)_Val2;
		return pair;
	}

	/// <summary>
	/// _Last is the last element itself. UnguardedPartition passes end minus one, so count is one
	/// less than the element count.
	/// </summary>
	internal static unsafe void Median(sbyte* _First, sbyte* _Mid, sbyte* _Last)
	{
		int count = (int)(_Last - _First);
		// For spans over 40, takes a median of three triples, then of the triples' middle
		// positions. With count 48, step is 6: first triple F, F+6, F+12; middle M-6, M, M+6; last
		// L-12, L-6, L; final F+6, M, L-6.
		if (count > 40)
		{
			uint step = (uint)((count + 1) / 8);
			DORNEMEX.Module1.MedianOfThree(_First, _First + (int)step, _First + (int)(step * 2u));
			DORNEMEX.Module1.MedianOfThree(_Mid - (int)step, _Mid, _Mid + (int)step);
			sbyte* lastStep = _Last - (int)step;
			DORNEMEX.Module1.MedianOfThree(_Last - (int)(step * 2u), lastStep, _Last);
			DORNEMEX.Module1.MedianOfThree(_First + (int)step, _Mid, lastStep);
		}
		else
		{
			DORNEMEX.Module1.MedianOfThree(_First, _Mid, _Last);
		}
	}

	/// <summary>
	/// Exchanges two bytes in place. Identical addresses are skipped.
	/// </summary>
	internal static unsafe void Swap(sbyte* _Left, sbyte* _Right)
	{
		if (_Left != _Right)
		{
			sbyte temp = *_Left;
			*_Left = *_Right;
			*_Right = temp;
		}
	}

	internal static unsafe int* DistanceType(sbyte* value)
	{
		// Returns null whatever byte pointer it receives.
		return null;
	}

	internal static unsafe sbyte* ValueType(sbyte* value)
	{
		return null;
	}

	/// <summary>
	/// Same heap build as MakeHeap without the length guard. Sizes below 2 leave hole at 0, so the loop
	/// never runs.
	/// </summary>
	internal static unsafe void MakeHeapUnchecked(sbyte* _First, sbyte* _Last, int* distanceType, sbyte* valueType)
	{
		// size / 2 is 0 for ranges of 0 or 1 bytes, which keeps the loop from running without a
		// separate length check.
		int size = (int)(_Last - _First);
		int hole = size / 2;
		if (0 < hole)
		{
			do
			{
				hole = hole - 1;
				DORNEMEX.Module1.AdjustHeap(_First, hole, size, *(_First + hole));
			}
			while (hole > 0);
		}
	}
}
