using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// The two iterators must belong to the same nonzero container, or the invalid-parameter
	/// handler is called. Only after that check are the positions at offset 4 compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool eqs(std.tt* left, std.tt* _Right)
	{
		uint container = (uint)(*(int*)left);
		int hasContainer;
		if (container == 0u)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		if (hasContainer == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)left + 4) == *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Builds a [begin, end) range over a null-terminated byte string, excluding the terminator. An
	/// empty string gives begin == end. The same shape repeats below for other element types.
	/// </summary>
	internal static unsafe boost.vj* eqt(boost.vj* range, j.tn* arr)
	{
		j.tn* end = arr;
		if (*(sbyte*)arr != 0)
		{
			do
			{
				end = (j.tn*)((byte*)end + 1);
			}
			while (*(sbyte*)end != 0);
		}
		// The length counts bytes: "abc" gives 3, so end = begin + 3.
		int length = (int)((byte*)end - (byte*)arr);
		*(int*)range = (int)arr;
		*(int*)((byte*)range + 4) = length + (int)arr;
		return range;
	}

	internal static unsafe boost.algorithm.detail.vi* equ(boost.algorithm.detail.vi* finder, boost.vj* Search, boost.algorithm.is_equal Comp)
	{
		*(int*)finder = *(int*)Search;
		*(int*)((byte*)finder + 4) = *(int*)((byte*)Search + 4);
		return finder;
	}

	internal static unsafe boost.vj* eqz(boost.vj* range, j.dt* arr)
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
	/// The option flag does not affect the range that is built.
	/// </summary>
	internal static unsafe boost.vj* era(boost.vj* range, sbyte* r, [MarshalAs(UnmanagedType.U1)] bool option)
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
	/// The length is end minus begin, in bytes.
	/// </summary>
	internal static unsafe int erb(boost.vj* r)
	{
		return *(int*)((byte*)r + 4) - *(int*)r;
	}

	internal static unsafe sbyte* erc(boost.vj* r)
	{
		return (sbyte*)(*(int*)r);
	}

	internal static unsafe sbyte* erd(boost.vj* r)
	{
		return (sbyte*)(*(int*)((byte*)r + 4));
	}

	/// <summary>
	/// Forward byte copy that returns one past the last written byte. A count of zero or less
	/// copies nothing and returns _Dest unchanged.
	/// </summary>
	internal static unsafe sbyte* ere(sbyte* _First, sbyte* _Last, sbyte* _Dest)
	{
		int count = (int)(_Last - _First);
		sbyte* result = _Dest + count;
		if (count > 0)
		{
			memmove_s((void*)_Dest, (uint)count, (void*)_First, (uint)count);
		}
		return result;
	}

	internal static unsafe void erf(sbyte* _First, sbyte* _Last)
	{
		evd(_First, _Last, (int)(_Last - _First));
	}

	internal static unsafe void erg(boost.algorithm.vw* formatter)
	{
	}

	internal static unsafe boost.vj* erk(boost.vj* range, j.dw* arr)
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

	internal static unsafe boost.vj* erl(boost.vj* range, j.jm* arr)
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

	internal static unsafe boost.vj* erm(boost.vj* range, j.jg* arr)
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

	internal static unsafe boost.vj* ern(boost.vj* range, j.al* arr)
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
	/// Stores begin at offset 60 and begin plus length at offset 64, giving an end pointer for str.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ero(boost.detail.vn* target, std.aw* str)
	{
		*(int*)((byte*)target + 60) = gdm(str);
		*(int*)((byte*)target + 64) = (int)gde(str) + *(int*)((byte*)target + 60);
		return true;
	}

	internal static unsafe boost.vj* err(boost.vj* range, j.fz* arr)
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

	internal static unsafe std.aw* ers(std.kp* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (std.aw*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe void eru(boost.algorithm.vx* formatter)
	{
	}

	/// <summary>
	/// Two values are equal when both flags at offset 84 are set and both pairs of fields at 68 and
	/// 76 match. When either flag is clear, they are equal only if both flags are equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ery(boost.uf* other, boost.uf* value)
	{
		bool result;
		byte hasValue = *((byte*)value + 84);
		if (hasValue != 0 && *((byte*)other + 84) != 0)
		{
			if (cni((std.dj*)((byte*)value + 68), (std.dj*)((byte*)other + 68)) && cni((std.dj*)((byte*)value + 76), (std.dj*)((byte*)other + 76)))
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		else
		{
			result = hasValue == *((byte*)other + 84);
		}
		return result;
	}

	internal static unsafe boost.vj* erz(boost.vj* range, j.ak* arr)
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

	/// <summary>
	/// The element count is the byte distance divided by 4. A reversed range gives a nonpositive
	/// count, which skips the copy.
	/// </summary>
	internal static unsafe float* esa(float* _First, float* _Last, float* _Dest, std.ez* allocator, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		uint count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = (int)count * 4;
		float* result = (float*)((byte*)_Dest + byteCount);
		if (count > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return result;
	}

	internal static unsafe std.kz* esb(std.tr* _It)
	{
		return (std.kz*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag esc(std.tr* iterator, std.kz** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe std.aw* ese(std.jq* _It)
	{
		return (std.aw*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag esf(std.jq* iterator, std.aw** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe std.aw* ene(std.aw** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (std.aw*)(*(int*)_It);
	}

	/// <summary>
	/// Forward copy with a 28-byte stride. The destination must not start inside the source after
	/// _First.
	/// </summary>
	internal static unsafe std.aw* esh(std.aw* _First, std.aw* _Last, std.aw* _Dest, std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (_First != _Last)
		{
			do
			{
				gbc(_Dest, _First);
				_Dest = (std.aw*)((byte*)_Dest + 28);
				_First = (std.aw*)((byte*)_First + 28);
			}
			while (_First != _Last);
		}
		return _Dest;
	}

	internal static unsafe Vector3d* esj(std.js* _It)
	{
		return (Vector3d*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag esk(std.js* iterator, Vector3d** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe boost.ui* esn(std.tt* _It)
	{
		return (boost.ui*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag eso(std.tt* iterator, boost.ui** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive floats. A _Count of zero writes nothing.
	/// </summary>
	internal static unsafe void esq(float* _First, uint _Count, float* _Val)
	{
		float* current;
		uint remaining = _Count;
		current = _First;
		if (0u < _Count)
		{
			do
			{
				*current = *_Val;
				remaining = remaining - 1u;
				current = current + 1;
			}
			while (remaining > 0u);
		}
	}

	internal static unsafe float* esr(float* _First, float* _Last, float* _Dest, std.ez* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
	{
		uint count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = (int)count * 4;
		float* result = (float*)((byte*)_Dest + byteCount);
		if (count > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return result;
	}

	/// <summary>
	/// Copies backward: _Dest is one past the target end and the return value is the new start. For
	/// 3 floats it moves 12 bytes to _Dest - 12. memmove_s lets the source and destination overlap.
	/// </summary>
	internal static unsafe float* ess(float* _First, float* _Last, float* _Dest, std.random_access_iterator_tag iteratorTag, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		int count = (int)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = count * 4;
		float* start = (float*)((byte*)_Dest - byteCount);
		if (count > 0)
		{
			memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return start;
	}

	internal static unsafe ELNBackboneData* env(ELNBackboneData** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (ELNBackboneData*)(*(int*)_It);
	}

	internal static unsafe std.kz* eob(std.kz** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (std.kz*)(*(int*)_It);
	}

	/// <summary>
	/// Walks from the back in 24-byte steps so an overlapping move to the right does not overwrite
	/// elements not yet read. It returns the first filled destination slot.
	/// </summary>
	internal static unsafe std.kz* esw(std.kz* _First, std.kz* _Last, std.kz* _Dest, std.forward_iterator_tag iteratorTag, std._Swap_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (_First != _Last)
		{
			do
			{
				_Last = (std.kz*)((byte*)_Last - 24);
				_Dest = (std.kz*)((byte*)_Dest - 24);
				ewj(_Dest, _Last);
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	/// <summary>
	/// Uses the same back-to-front order as esw with a 28-byte element stride.
	/// </summary>
	internal static unsafe std.aw* esy(std.aw* _First, std.aw* _Last, std.aw* _Dest, std.forward_iterator_tag iteratorTag, std._Swap_move_tag moveTag, std._Range_checked_iterator_tag rangeTag)
	{
		if (_First != _Last)
		{
			do
			{
				_Last = (std.aw*)((byte*)_Last - 28);
				_Dest = (std.aw*)((byte*)_Dest - 28);
				gdo(_Dest, _Last);
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	internal static unsafe FileHandle.CoordData* eol(FileHandle.CoordData** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (FileHandle.CoordData*)(*(int*)_It);
	}

	internal static unsafe ELNBackboneData* etb(std.tq* _It)
	{
		return (ELNBackboneData*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag etc(std.tq* iterator, ELNBackboneData** pointer)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe int* ete(std.eb* vector, int* _First, int* _Last, int* _Ptr)
	{
		uint count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
		int byteCount = (int)count * 4;
		int* result = (int*)((byte*)_Ptr + byteCount);
		if (count > 0u)
		{
			memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return result;
	}

	/// <summary>
	/// Builds a copy in place at _Ptr; a null _Ptr is skipped. If the copy throws, the finally
	/// block hands the slot to delete and the exception continues.
	/// </summary>
	internal static unsafe void etf(std.aw* _Ptr, std.aw* _Val)
	{
		std.aw* pointer;
		void* memory = (void*)_Ptr;
		pointer = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				gam(_Ptr, _Val);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pointer, memory);
			}
		}
	}

	/// <summary>
	/// Same construct-or-release pattern as etf, copying through ebf.
	/// </summary>
	internal static unsafe void eti(ELNBackboneData* _Ptr, ELNBackboneData* _Val)
	{
		ELNBackboneData* pointer;
		void* memory = (void*)_Ptr;
		pointer = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				ebf(_Ptr, _Val);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pointer, memory);
			}
		}
	}

	/// <summary>
	/// Same construct-or-release pattern as etf, copying through ebt.
	/// </summary>
	internal static unsafe void etj(std.kz* _Ptr, std.kz* _Val)
	{
		std.kz* pointer;
		void* memory = (void*)_Ptr;
		pointer = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				ebt(_Ptr, _Val);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pointer, memory);
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool etk(std.kl* left, std.kl* right)
	{
		return true;
	}

	/// <summary>
	/// Swaps two stored pointers. The same address passed twice is left unchanged.
	/// </summary>
	internal static unsafe void etl(std.aw** _Left, std.aw** _Right)
	{
		if (_Left != _Right)
		{
			std.aw* temp = (std.aw*)(*(int*)_Left);
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = (int)temp;
		}
	}

	/// <summary>
	/// Same pattern as etf. The three leading doubles are copied directly and the member at offset
	/// 24 goes through bwf.
	/// </summary>
	internal static unsafe void etm(FileHandle.CoordData* _Ptr, FileHandle.CoordData* _Val)
	{
		FileHandle.CoordData* pointer;
		void* memory = (void*)_Ptr;
		pointer = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*(double*)_Ptr = *(double*)_Val;
				*(double*)((byte*)_Ptr + 8) = *(double*)((byte*)_Val + 8);
				*(double*)((byte*)_Ptr + 16) = *(double*)((byte*)_Val + 16);
				bwf((std.eb*)((byte*)_Ptr + 24), (std.eb*)((byte*)_Val + 24));
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pointer, memory);
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool etn(std.um* left, std.um* right)
	{
		return true;
	}

	internal static unsafe void eto(boost.ui** _Left, boost.ui** _Right)
	{
		if (_Left != _Right)
		{
			boost.ui* temp = (boost.ui*)(*(int*)_Left);
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = (int)temp;
		}
	}

	internal static unsafe void etp(boost.ui* _Ptr)
	{
	}

	internal static unsafe std.aw* eua(std.kp* iterator)
	{
		return (std.aw*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe sbyte* euc(boost.vj* range)
	{
		return (sbyte*)(*(int*)range);
	}

	internal static unsafe sbyte* eud(boost.vj* range)
	{
		return (sbyte*)(*(int*)((byte*)range + 4));
	}

	internal static unsafe boost.vm* eox(boost.vm* target, boost.algorithm.vl* x, boost.algorithm.detail.tv f)
	{
		eps((boost.algorithm.vl*)target, x);
		return target;
	}

	internal static unsafe boost.vp* epb(boost.vp* target, boost.algorithm.vo* x, boost.algorithm.detail.tz f)
	{
		epv((boost.algorithm.vo*)target, x);
		return target;
	}

	internal static unsafe boost.vq* epf(boost.vq* target, boost.algorithm.vl* iter)
	{
		eps((boost.algorithm.vl*)target, iter);
		return target;
	}

	internal static unsafe boost.vr* eph(boost.vr* target, boost.algorithm.vo* iter)
	{
		epv((boost.algorithm.vo*)target, iter);
		return target;
	}

	internal static unsafe boost.vj* eun(boost.vj* range, sbyte* Begin, sbyte* End)
	{
		*(int*)range = (int)Begin;
		*(int*)((byte*)range + 4) = (int)End;
		return range;
	}

	internal static unsafe int euo(std.aw* value)
	{
		gan(value);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool eus(boost.vj* r)
	{
		return *(int*)r == *(int*)((byte*)r + 4);
	}

	/// <summary>
	/// Exact byte comparison with no locale involved.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool euu(boost.algorithm.is_equal* comparer, sbyte* Arg1, sbyte* Arg2)
	{
		return *Arg1 == *Arg2;
	}

	internal static unsafe int euv(sbyte* _First, sbyte* _Last)
	{
		return (int)(_Last - _First);
	}

	internal static unsafe sbyte* euw(boost.vj* c)
	{
		return (sbyte*)(*(int*)c);
	}

	internal static unsafe sbyte* eux(boost.vj* c)
	{
		return (sbyte*)(*(int*)((byte*)c + 4));
	}

	internal static unsafe sbyte* euy(sbyte** _It)
	{
		return (sbyte*)(*(int*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* euz(std.random_access_iterator_tag* tag, sbyte** first, sbyte** second)
	{
		return tag;
	}

	internal static unsafe std._Scalar_ptr_iterator_tag eva(sbyte** first, sbyte** second)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe sbyte* evb(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.random_access_iterator_tag iteratorTag, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
	{
		int count = (int)(_Last - _First);
		sbyte* result = _Dest + count;
		if (count > 0)
		{
			memmove_s((void*)_Dest, (uint)count, (void*)_First, (uint)count);
		}
		return result;
	}

	internal static unsafe sbyte* evc(sbyte** _It)
	{
		return (sbyte*)(*(int*)_It);
	}

	internal static unsafe boost.detail.wa* evf(boost.detail.wa* result, boost.vm* source)
	{
		return result;
	}

	internal static unsafe void evh(std.ios_base* stream, double* value)
	{
		geb(stream, 17);
	}

	internal static unsafe boost.detail.wa* evl(boost.detail.wa* result, boost.vp* source)
	{
		return result;
	}

	internal static unsafe std.kz* evn(std.tr* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (std.kz*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std.aw* evo(std.jq* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (std.aw*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe Vector3d* evp(std.js* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (Vector3d*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe boost.ui* evq(std.tt* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (boost.ui*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe std.random_access_iterator_tag* evr(std.random_access_iterator_tag* tag, float** pointer)
	{
		return tag;
	}

	internal static unsafe void evs(float* _First, uint _Count, float* _Val, std.random_access_iterator_tag iteratorTag, std._Range_checked_iterator_tag rangeTag)
	{
		float* current;
		uint remaining = _Count;
		current = _First;
		if (0u < _Count)
		{
			do
			{
				*current = *_Val;
				remaining = remaining - 1u;
				current = current + 1;
			}
			while (remaining > 0u);
		}
	}

	internal static unsafe void evv(std.kz* _Left, std.kz* _Right)
	{
		ewj(_Left, _Right);
	}

	internal static unsafe void evw(std.aw* _Left, std.aw* _Right)
	{
		gdo(_Left, _Right);
	}

	/// <summary>
	/// Backward element copy with a 48-byte stride. The three doubles are copied by value and the
	/// member at offset 24 goes through epi.
	/// </summary>
	internal static unsafe FileHandle.CoordData* evy(FileHandle.CoordData* _First, FileHandle.CoordData* _Last, FileHandle.CoordData* _Dest, std.forward_iterator_tag iteratorTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag rangeTag)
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
				epi((std.eb*)((byte*)_Dest + 24), (std.eb*)((byte*)_Last + 24));
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	internal static unsafe ELNBackboneData* evz(std.tq* _It, std._Different_checked_iterator_base_type_tag baseTag)
	{
		return (ELNBackboneData*)(*(int*)((byte*)_It + 4));
	}

	internal static unsafe boost.ui* ewb(boost.ui** _It)
	{
		return (boost.ui*)(*(int*)_It);
	}

	internal static unsafe std.random_access_iterator_tag* ewc(std.random_access_iterator_tag* tag, boost.ui** first, boost.ui** second)
	{
		return tag;
	}

	internal static unsafe std.aw* ewk(std.jq* iterator)
	{
		return (std.aw*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe ELNBackboneData* ewl(std.tq* iterator)
	{
		return (ELNBackboneData*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe std.kz* ewm(std.tr* iterator)
	{
		return (std.kz*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe Vector3d* ewn(std.js* iterator)
	{
		return (Vector3d*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe boost.ui* ewo(std.tt* iterator)
	{
		return (boost.ui*)(*(int*)((byte*)iterator + 4));
	}

	internal static unsafe std.random_access_iterator_tag* ewq(std.random_access_iterator_tag* tag, sbyte** pointer)
	{
		return tag;
	}

	/// <summary>
	/// Adds the element distance to *_Off instead of overwriting it.
	/// </summary>
	internal static unsafe void ewr(sbyte* _First, sbyte* _Last, int* _Off, std.random_access_iterator_tag iteratorTag)
	{
		*_Off = (int)(*_Off + (_Last - _First));
	}

	internal static unsafe sbyte* euy(sbyte** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (sbyte*)(*(int*)_It);
	}

	internal static unsafe sbyte* evc(sbyte** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (sbyte*)(*(int*)_It);
	}

	/// <summary>
	/// Splits [_First, _Last) into three runs around a median-chosen pivot: values below it, values
	/// equal to it, and values above it. The result pair holds the start and end of the equal run,
	/// so a caller can recurse on the two sides and skip the equal middle.
	/// </summary>
	internal static unsafe std.wb* ews(std.wb* result, sbyte* _First, sbyte* _Last)
	{
		// The middle index rounds down. For 9 elements mid is _First + 4, and exx receives _Last -
		// 1, the last element itself, not one past it.
		sbyte* mid = _First + (_Last - _First) / 2;
		exx(_First, mid, _Last - 1);
		sbyte* pivotFirst = mid;
		sbyte* pivotLast = mid + 1;
		if (_First < mid)
		{
			do
			{
				// Widens the equal run leftward while neighbours match the pivot. Two less-than
				// tests are used instead of == because only strict ordering is applied throughout.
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
		// Each pass grows the greater run to the right and the less run to the left until both
		// reach a value on the wrong side. The three branches below then swap that value across
		// the equal run and shift the run by one.
		while (true)
		{
			if (greaterEnd < _Last)
			{
				do
				{
					sbyte value = *greaterEnd;
					sbyte pivot = *pivotFirst;
					// A value above the pivot is skipped in place. A value equal to it is swapped
					// to pivotLast, so the equal run stays contiguous.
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
			// The left side is done. A stray small value on the right is rotated in by swapping it
			// with the first equal element and moving the whole equal run one step right.
			if (lessBegin == _First)
			{
				if (greaterEnd == _Last)
				{
					break;
				}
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
	/// Builds a heap over the bytes by sifting down every parent, starting from the last one, index
	/// count/2 - 1. Ranges of 0 or 1 elements are left as they are.
	/// </summary>
	internal static unsafe void ewt(sbyte* _First, sbyte* _Last)
	{
		int hole, size;
		int count = (int)(_Last - _First);
		if (!(1 >= count))
		{
			size = count;
			hole = size / 2;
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

	internal static unsafe void ewu(sbyte* _First, sbyte* _Last)
	{
		DORNEMEX.Module1.SortHeap(_First, _Last);
	}

	internal static unsafe void ewv(sbyte* _First, sbyte* _Last)
	{
		DORNEMEX.Module1.InsertionSort(_First, _Last, null);
	}

	internal static unsafe int ewy(double* value)
	{
		return 17;
	}

	internal static unsafe void evs(float* _First, uint _Count, float* _Val, std._Range_checked_iterator_tag rangeTag)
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

	internal static unsafe boost.ui* ewb(boost.ui** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return (boost.ui*)(*(int*)_It);
	}

	/// <summary>
	/// Compares two characters after passing each through gea with the comparer's locale, so
	/// characters that map to the same value compare equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool exi(boost.algorithm.is_iequal* comparer, sbyte* Arg1, sbyte* Arg2)
	{
		sbyte second, firstLower;
		sbyte first = *Arg1;
		firstLower = gea(cne((std.locale*)comparer), first);
		second = *Arg2;
		return firstLower == gea(cne((std.locale*)comparer), second);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool exk(std.lx* left, std.lx* right)
	{
		return true;
	}

	internal static unsafe void exl(ELNBackboneData** _Left, ELNBackboneData** _Right)
	{
		if (_Left != _Right)
		{
			ELNBackboneData* temp = (ELNBackboneData*)(*(int*)_Left);
			*(int*)_Left = *(int*)_Right;
			*(int*)_Right = (int)temp;
		}
	}

	internal static unsafe std.wb* exr(std.wb* pair, sbyte** _Val1, sbyte** _Val2)
	{
		*(int*)pair = *(int*)_Val1;
		*(int*)((byte*)pair + 4) = *(int*)_Val2;
		return pair;
	}

	/// <summary>
	/// Takes three inclusive positions and orders them so the median ends up at _Mid. For spans
	/// over 40 it takes the median of three triples, which costs more but resists skewed input.
	/// </summary>
	internal static unsafe void exx(sbyte* _First, sbyte* _Mid, sbyte* _Last)
	{
		uint step;
		sbyte* lastStep;
		int count = (int)(_Last - _First);
		if (!(40 >= count))
		{
			// The step is roughly one eighth of the span. With count 80, step is 10, and the
			// triples start at offsets 0, mid-10 and 60.
			step = (uint)((count + 1) / 8);
			DORNEMEX.Module1.MedianOfThree(_First, _First + (int)step, _First + (int)(step * 2u));
			DORNEMEX.Module1.MedianOfThree(_Mid - (int)step, _Mid, _Mid + (int)step);
			lastStep = _Last - (int)step;
			DORNEMEX.Module1.MedianOfThree(_Last - (int)(step * 2u), lastStep, _Last);
			DORNEMEX.Module1.MedianOfThree(_First + (int)step, _Mid, lastStep);
		}
		else
		{
			DORNEMEX.Module1.MedianOfThree(_First, _Mid, _Last);
		}
	}

	internal static unsafe void exy(sbyte* _Left, sbyte* _Right)
	{
		if (_Left != _Right)
		{
			sbyte temp = *_Left;
			*_Left = *_Right;
			*_Right = temp;
		}
	}

	internal static unsafe int* exz(sbyte* value)
	{
		return null;
	}

	internal static unsafe sbyte* eya(sbyte* value)
	{
		return null;
	}

	/// <summary>
	/// Same heap build as ewt without the length guard. Sizes below 2 leave hole at 0, so the loop
	/// never runs.
	/// </summary>
	internal static unsafe void eyb(sbyte* _First, sbyte* _Last, int* distanceType, sbyte* valueType)
	{
		int hole;
		int size = (int)(_Last - _First);
		hole = size / 2;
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
