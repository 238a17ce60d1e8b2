/*
 * Gives unmanaged helpers over raw memory at fixed byte offsets: sorting, heap and binary-search
 * routines on byte ranges; thin wrappers that advance, compare and dereference Boost string split
 * and find iterators; setup and teardown for library objects; and a spatial grid of cells, each
 * holding a linked list of atom pointers, drawn with OpenGL. Most members read and write fields by
 * offset, so callers and callees must agree on one layout, e.g. an iterator's match range at
 * offset 32 or a grid's cell array at offset 44. The heap routines build on each other: PushHeap
 * sifts up, AdjustHeap sifts down and then up, and PopHeap and SortHeap repeatedly pop the largest
 * byte to the back. The grid must be built with GridConstruct before GridCellAt or CellAdd are
 * used, and GridDestroy frees every cell list it built.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using static Module1;

namespace DORNEMEX
{
    internal partial class Module1
    {
        /// <summary>
        /// Sorts a range that already satisfies the max-heap order into ascending order. Each pass
        /// moves the current maximum to slot count-1 and sifts the displaced last byte down into
        /// the shorter heap, so the sorted tail grows by one per pass; ranges of zero or one byte
        /// are left as they are.
        /// </summary>
        internal static unsafe void SortHeap(sbyte* first, sbyte* last)
        {
            for (long count = last - first; count > 1; count--)
            {
                sbyte value = first[count - 1];
                first[count - 1] = *first;
                AdjustHeap(first, 0, (int)(count - 1), value);
            }
        }

        /// <summary>
        /// Sorts the byte range ascending in place by insertion; the third argument is not read. A
        /// value smaller than the first byte goes straight to the front by shifting the whole
        /// sorted prefix right, so the inner loop for other values can walk left without a bounds
        /// check, because the first byte is then never greater than the value and stops the scan.
        /// </summary>
        internal static unsafe void InsertionSort(sbyte* first, sbyte* last, sbyte* unused)
        {
            if (first == last)
            {
                return;
            }
            for (sbyte* next = first + 1; next != last; next++)
            {
                sbyte value = *next;
                if (value < *first)
                {
                    long count = next - first;
                    if (count > 0)
                    {
                        // Shifts the count sorted bytes one slot right; memmove_s is used because
                        // the source and destination overlap. Example: prefix [3,5,7] with value 1
                        // becomes [3,3,5,7], and then 1 is written at the front.
                        memmove_s(first + 1, (uint)count, first, (uint)count);
                    }
                    *first = value;
                }
                else
                {
                    sbyte* hole = next;
                    sbyte* previous = next - 1;
                    // No check against first is needed here: this branch runs only when value is
                    // not less than *first, so the loop ends at first at the latest.
                    while (value < *previous)
                    {
                        *hole = *previous;
                        hole = previous;
                        previous--;
                    }
                    *hole = value;
                }
            }
        }

        /// <summary>
        /// Returns the raw byte pointer held in the field at byte offset 4 of the string iterator,
        /// the same field that AssignIteratorPointer and SetIteratorBase write.
        /// </summary>
        internal static unsafe sbyte* IteratorPointer(std._String_iterator* iterator)
        {
            return *(sbyte**)((byte*)iterator + 4);
        }

        internal static unsafe void AssignIteratorPointer(std._String_iterator* destination, sbyte** source)
        {
            *(sbyte**)((byte*)destination + 4) = *source;
        }

        /// <summary>
        /// Reports whether the sorted range holds a byte equal to *value. LowerBoundUnchecked gives
        /// the first byte not less than the value, so a match needs that position to exist and the
        /// value not to be less than it. Example: [1,3,7] searching 4 lands on 7, and 4 &gt;= 7
        /// fails, so the result is false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool BinarySearch(sbyte* first, sbyte* last, sbyte* value)
        {
            first = LowerBoundUnchecked(first, last, value, null);
            return first != last && *value >= *first;
        }

        /// <summary>
        /// Converts one character to upper case through the ctype facet of the given locale, so the
        /// result follows that locale's rules rather than a fixed table.
        /// </summary>
        internal static unsafe sbyte ToUpper(sbyte character, std.locale* locale)
        {
            return Ctype_ToUpper(UseCtypeFacet(locale), character);
        }

        internal static unsafe void SetIteratorBase(std._String_iterator* iterator, sbyte* basePointer)
        {
            *(sbyte**)((byte*)iterator + 4) = basePointer;
        }

        /// <summary>
        /// Advances the split iterator held at the start of the range object and returns the same
        /// address as a range-iterator pointer, giving pre-increment semantics.
        /// PreIncrementFindRange does the same for find ranges.
        /// </summary>
        internal static unsafe boost.split_range_iterator* PreIncrementSplitRange(boost.split_range* range)
        {
            SplitIterator_Increment((boost.algorithm.split_iterator*)range);
            return (boost.split_range_iterator*)range;
        }

        internal static unsafe boost.find_range_iterator* PreIncrementFindRange(boost.find_range* range)
        {
            FindIterator_Increment((boost.algorithm.find_iterator*)range);
            return (boost.find_range_iterator*)range;
        }

        /// <summary>
        /// Runs the token finder stored in a function buffer over [begin, end). The found range is
        /// written into the caller's result storage, and that pointer is returned so the call can
        /// be chained.
        /// </summary>
        internal static unsafe boost.iterator_range* InvokeTokenFinder(boost.iterator_range* result, boost.detail.function.function_buffer* functionObject, std._String_iterator begin, std._String_iterator end)
        {
            TokenFinder_Find((boost.algorithm.detail.token_finderF*)functionObject, result, begin, end);
            return result;
        }

        internal static unsafe boost.iterator_range* InvokeFirstFinder(boost.iterator_range* result, boost.detail.function.function_buffer* functionObject, std._String_iterator begin, std._String_iterator end)
        {
            FirstFinder_Find((boost.algorithm.detail.first_finderF*)functionObject, result, begin, end);
            return result;
        }

        internal static unsafe boost.split_range_iterator* SplitRangeBase(boost.split_range* range)
        {
            return (boost.split_range_iterator*)range;
        }

        internal static unsafe boost.split_range_iterator* SplitRangeBaseConst(boost.split_range* range)
        {
            return (boost.split_range_iterator*)range;
        }

        internal static unsafe boost.find_range_iterator* FindRangeBase(boost.find_range* range)
        {
            return (boost.find_range_iterator*)range;
        }

        internal static unsafe boost.find_range_iterator* FindRangeBaseConst(boost.find_range* range)
        {
            return (boost.find_range_iterator*)range;
        }

        /// <summary>
        /// Forwards a copy, move, destroy or type-check request for a stored token finder to
        /// TokenFinder_Manage; the tag argument only picks the overload and is not passed on. The
        /// overloads below ignore their tag in the same way.
        /// </summary>
        internal static unsafe void ManageTokenFinder(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation, boost.detail.function.function_obj_tag tag)
        {
            TokenFinder_Manage(inBuffer, outBuffer, operation);
        }

        internal static unsafe void ManageFirstFinder(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation, boost.detail.function.function_obj_tag tag)
        {
            FirstFinder_Manage(inBuffer, outBuffer, operation);
        }

        internal static unsafe void ManageTokenFinder(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation, boost.mpl.true_ tag)
        {
            TokenFinder_Manage(inBuffer, outBuffer, operation);
        }

        internal static unsafe void ManageFirstFinder(boost.detail.function.function_buffer* inBuffer, boost.detail.function.function_buffer* outBuffer, boost.detail.function.functor_manager_operation_type operation, boost.mpl.true_ tag)
        {
            FirstFinder_Manage(inBuffer, outBuffer, operation);
        }

        /// <summary>
        /// Tears down a token finder and returns its address. When the count at offset 8 is greater
        /// than 8, the storage pointer at offset 0 is freed with deleteArray, skipping a zero
        /// pointer. Bit 0 of flags decides whether the finder's own memory is also freed; with it
        /// clear, only the contents are destroyed.
        /// </summary>
        internal static unsafe void* DestroyTokenFinder(boost.algorithm.detail.token_finderF* finder, uint flags)
        {
            if (*(uint*)((byte*)finder + 8) > 8u)
            {
                uint storage = *(uint*)finder;
                if (storage != 0u)
                {
                    deleteArray(storage);
                }
            }
            if ((flags & 1u) != 0u)
            {
                delete(finder);
            }
            return finder;
        }

        /// <summary>
        /// Destroys the locale that the case-insensitive comparer keeps at offset 8 of the first
        /// finder, then frees the finder itself only if bit 0 of flags is set.
        /// </summary>
        internal static unsafe void* DestroyFirstFinder(boost.algorithm.detail.first_finderF* finder, uint flags)
        {
            boost.algorithm.is_iequal* comparer = (boost.algorithm.is_iequal*)((byte*)finder + 8);
            Locale_Destruct((std.locale*)comparer);
            if ((flags & 1u) != 0u)
            {
                delete(finder);
            }
            return finder;
        }

        /// <summary>
        /// Orders three bytes in place so that *first &lt;= *middle &lt;= *last, using at most
        /// three swaps. The pointer-equality checks skip swaps between a slot and itself. Example:
        /// 5,1,3 becomes 1,5,3, then 1,3,5, and the last compare finds no change.
        /// </summary>
        internal static unsafe void MedianOfThree(sbyte* first, sbyte* middle, sbyte* last)
        {
            sbyte temp;
            if (*middle < *first && middle != first)
            {
                temp = *middle;
                *middle = *first;
                *first = temp;
            }
            if (*last < *middle && last != middle)
            {
                temp = *last;
                *last = *middle;
                *middle = temp;
            }
            if (*middle < *first && middle != first)
            {
                temp = *middle;
                *middle = *first;
                *first = temp;
            }
        }

        /// <summary>
        /// Restores max-heap order after a hole opens at index hole, with bottom the heap size. It
        /// first moves the hole down to a leaf, each time raising the larger child (right child at
        /// 2h+2, left at 2h+1), and then sifts value up from that leaf toward top. Example: heap
        /// [_,8,6,3,5] with value 4 and bottom 5: 8 rises to 0, 5 rises to 1, and 4 is placed at 4,
        /// giving [8,5,6,3,4].
        /// </summary>
        internal static unsafe void AdjustHeap(sbyte* first, int hole, int bottom, sbyte value)
        {
            int top = hole;
            int child = hole * 2 + 2;
            while (child < bottom)
            {
                if (first[child] < first[child - 1])
                {
                    child--;
                }
                first[hole] = first[child];
                hole = child;
                child = child * 2 + 2;
            }
            // A node at index bottom-1 with no right sibling is a lone left child; it is moved up
            // here because the loop above only handles pairs of children.
            if (child == bottom)
            {
                first[hole] = first[bottom - 1];
                hole = bottom - 1;
            }
            // When parent is 0, (0 - 1) / 2 is 0 in C# integer division, so the loop stops on the
            // top < hole test rather than going below index 0.
            int parent = (hole - 1) / 2;
            while (top < hole && first[parent] < value)
            {
                first[hole] = first[parent];
                hole = parent;
                parent = (parent - 1) / 2;
            }
            first[hole] = value;
        }

        /// <summary>
        /// Moves the largest byte to the back of the heap and rebuilds the heap on the first
        /// count-1 bytes, using the former last byte as the value to re-place. Ranges of zero or
        /// one byte are left unchanged.
        /// </summary>
        internal static unsafe void PopHeap(sbyte* first, sbyte* last)
        {
            long count = last - first;
            if (count > 1)
            {
                sbyte value = last[-1];
                last[-1] = *first;
                AdjustHeap(first, 0, (int)(count - 1), value);
            }
        }

        /// <summary>
        /// Copies [first, last) so that it ends just before destination and returns where the copy
        /// starts. memmove_s keeps overlapping ranges correct, e.g. shifting bytes right inside one
        /// buffer. Example: 3 bytes with destination at offset 10 are written to offsets 7 to 9,
        /// and offset 7 is returned.
        /// </summary>
        internal static unsafe sbyte* CopyBackward(sbyte* first, sbyte* last, sbyte* destination)
        {
            int count = (int)(last - first);
            sbyte* start = destination - count;
            if (count > 0)
            {
                memmove_s(start, (uint)count, first, (uint)count);
            }
            return start;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SplitRangeNotEqual(boost.split_range* left, boost.split_range* right)
        {
            // Defined as the negation of SplitEquals, so two split ranges that are both at their
            // end compare as not unequal.
            return !SplitEquals((boost.algorithm.split_iterator*)left, (boost.algorithm.split_iterator*)right);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FindRangeNotEqual(boost.find_range* left, boost.find_range* right)
        {
            return !FindEquals((boost.algorithm.find_iterator*)left, (boost.algorithm.find_iterator*)right);
        }

        /// <summary>
        /// Returns the same offset-4 field as IteratorPointer; the tag argument only selects this
        /// overload.
        /// </summary>
        internal static unsafe sbyte* UncheckedIteratorPointer(std._String_iterator* iterator, std._Different_checked_iterator_base_type_tag tag)
        {
            return *(sbyte**)((byte*)iterator + 4);
        }

        internal static unsafe sbyte* LowerBound(sbyte* first, sbyte* last, sbyte* value)
        {
            return LowerBoundUnchecked(first, last, value, null);
        }

        internal static unsafe void IncrementSplitRange(boost.split_range_iterator* range)
        {
            SplitIterator_Increment((boost.algorithm.split_iterator*)range);
        }

        internal static unsafe void IncrementFindRange(boost.find_range_iterator* range)
        {
            FindIterator_Increment((boost.algorithm.find_iterator*)range);
        }

        internal static unsafe sbyte* IteratorBasePointer(std._String_iterator* iterator)
        {
            return *(sbyte**)((byte*)iterator + 4);
        }

        internal static unsafe void IncrementSplitAdaptor(boost.split_adaptor* adaptor)
        {
            SplitIterator_Increment((boost.algorithm.split_iterator*)adaptor);
        }

        internal static unsafe void IncrementFindAdaptor(boost.find_adaptor* adaptor)
        {
            FindIterator_Increment((boost.algorithm.find_iterator*)adaptor);
        }

        internal static unsafe boost.algorithm.split_iterator* SplitAdaptorBase(boost.split_adaptor* adaptor)
        {
            return (boost.algorithm.split_iterator*)adaptor;
        }

        /// <summary>
        /// Returns the address of the current match range, kept inline at byte offset 32 of the
        /// iterator, not a copy. DereferenceSplit, SplitMatch and the find-iterator counterparts
        /// use the same offset.
        /// </summary>
        internal static unsafe boost.iterator_range* SplitIteratorMatch(boost.split_iterator_facade* iterator)
        {
            return (boost.iterator_range*)((byte*)iterator + 32);
        }

        internal static unsafe boost.algorithm.split_iterator* PreIncrementSplitIterator(boost.split_iterator_facade* iterator)
        {
            SplitIterator_Increment((boost.algorithm.split_iterator*)iterator);
            return (boost.algorithm.split_iterator*)iterator;
        }

        internal static unsafe boost.algorithm.find_iterator* FindAdaptorBase(boost.find_adaptor* adaptor)
        {
            return (boost.algorithm.find_iterator*)adaptor;
        }

        internal static unsafe boost.iterator_range* FindIteratorMatch(boost.find_iterator_facade* iterator)
        {
            return (boost.iterator_range*)((byte*)iterator + 32);
        }

        internal static unsafe boost.algorithm.find_iterator* PreIncrementFindIterator(boost.find_iterator_facade* iterator)
        {
            FindIterator_Increment((boost.algorithm.find_iterator*)iterator);
            return (boost.algorithm.find_iterator*)iterator;
        }

        internal static unsafe boost.algorithm.split_iterator* SplitIteratorBase(boost.split_iterator_facade* iterator)
        {
            return (boost.algorithm.split_iterator*)iterator;
        }

        internal static unsafe boost.algorithm.split_iterator* SplitIteratorBaseConst(boost.split_iterator_facade* iterator)
        {
            return (boost.algorithm.split_iterator*)iterator;
        }

        internal static unsafe boost.algorithm.find_iterator* FindIteratorBase(boost.find_iterator_facade* iterator)
        {
            return (boost.algorithm.find_iterator*)iterator;
        }

        internal static unsafe boost.algorithm.find_iterator* FindIteratorBaseConst(boost.find_iterator_facade* iterator)
        {
            return (boost.algorithm.find_iterator*)iterator;
        }

        /// <summary>
        /// Sifts value up from index hole toward index top, moving each smaller parent down one
        /// level, and writes value where it stops. Example: heap [9,5,7] with 8 placed at hole 3:
        /// parent 5 moves to index 3, parent 9 is not less than 8, so 8 lands at index 1, giving
        /// [9,8,7,5].
        /// </summary>
        internal static unsafe void PushHeap(sbyte* first, int hole, int top, sbyte value)
        {
            int parent = (hole - 1) / 2;
            while (top < hole && first[parent] < value)
            {
                first[hole] = first[parent];
                hole = parent;
                parent = (parent - 1) / 2;
            }
            first[hole] = value;
        }

        /// <summary>
        /// Like PopHeap but with no size check: last[-1] is read at once, so the range must hold at
        /// least one byte. The third argument is not read.
        /// </summary>
        internal static unsafe void PopHeapUnchecked(sbyte* first, sbyte* last, sbyte* unused)
        {
            sbyte value = last[-1];
            last[-1] = *first;
            AdjustHeap(first, 0, (int)(last - first - 1), value);
        }

        /// <summary>
        /// Returns the category pointer it was given; the iterator arguments only choose the
        /// overload.
        /// </summary>
        internal static unsafe std.random_access_iterator_tag* IteratorCategory(std.random_access_iterator_tag* category, sbyte** first, sbyte** last)
        {
            return category;
        }

        internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(sbyte** first, sbyte** last)
        {
            return default(std._Scalar_ptr_iterator_tag);
        }

        /// <summary>
        /// Does the same as CopyBackward; the three tag arguments only select this overload and do
        /// not change the copy.
        /// </summary>
        internal static unsafe sbyte* CopyBackwardUnchecked(sbyte* first, sbyte* last, sbyte* destination, std.random_access_iterator_tag iteratorTag, std._Scalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
        {
            int count = (int)(last - first);
            sbyte* start = destination - count;
            if (count > 0)
            {
                memmove_s(start, (uint)count, first, (uint)count);
            }
            return start;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SplitRangeEqual(boost.split_range_iterator* first, boost.split_range_iterator* second, boost.mpl.true_ tag)
        {
            return SplitEquals((boost.algorithm.split_iterator*)first, (boost.algorithm.split_iterator*)second);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FindRangeEqual(boost.find_range_iterator* first, boost.find_range_iterator* second, boost.mpl.true_ tag)
        {
            return FindEquals((boost.algorithm.find_iterator*)first, (boost.algorithm.find_iterator*)second);
        }

        /// <summary>
        /// Returns null and serves only as a type marker; LowerBoundUnchecked receives such a
        /// pointer and does not read it.
        /// </summary>
        internal static unsafe int* DistanceType(sbyte* iterator)
        {
            return null;
        }

        /// <summary>
        /// Binary search for the first byte in the sorted range that is not less than *value; it
        /// returns last if every byte is smaller. Each step halves count, moving first past middle
        /// when the middle byte is too small. Example: [1,3,3,7] with 3: count goes 4, 2, 1, then
        /// middle 1 is less, so first moves to index 1 and that position is returned.
        /// </summary>
        internal static unsafe sbyte* LowerBoundUnchecked(sbyte* first, sbyte* last, sbyte* value, int* distanceType)
        {
            int count = (int)(last - first);
            if (0 < count)
            {
                sbyte target = *value;
                do
                {
                    int half = count / 2;
                    sbyte* middle = first + half;
                    if (*middle < target)
                    {
                        first = middle + 1;
                        count = count - half - 1;
                    }
                    else
                    {
                        count = half;
                    }
                } while (0 < count);
            }
            return first;
        }

        internal static unsafe void AssignPointer(sbyte** destination, sbyte** source)
        {
            *destination = *source;
        }

        internal static unsafe std._Undefined_move_tag MoveCategory(boost.iterator_range** iterator)
        {
            return default(std._Undefined_move_tag);
        }

        internal static unsafe boost.iterator_range* DereferenceSplit(boost.algorithm.split_iterator* iterator)
        {
            return (boost.iterator_range*)((byte*)iterator + 32);
        }

        internal static unsafe void IncrementSplit(boost.algorithm.split_iterator* iterator)
        {
            SplitIterator_Increment(iterator);
        }

        internal static unsafe boost.iterator_range* DereferenceFind(boost.algorithm.find_iterator* iterator)
        {
            return (boost.iterator_range*)((byte*)iterator + 32);
        }

        internal static unsafe void IncrementFind(boost.algorithm.find_iterator* iterator)
        {
            FindIterator_Increment(iterator);
        }

        internal static unsafe boost.iterator_range* SplitMatch(boost.algorithm.split_iterator* iterator)
        {
            return (boost.iterator_range*)((byte*)iterator + 32);
        }

        internal static unsafe boost.iterator_range* FindMatch(boost.algorithm.find_iterator* iterator)
        {
            return (boost.iterator_range*)((byte*)iterator + 32);
        }

        /// <summary>
        /// Stores the heap's largest byte into *destination and then re-places value by sifting
        /// through the full span from first to last, with last - first as the heap size. The
        /// distance-type pointer is not read.
        /// </summary>
        internal static unsafe void PopHeapTo(sbyte* first, sbyte* last, sbyte* destination, sbyte value, int* distanceType)
        {
            *destination = *first;
            AdjustHeap(first, 0, (int)(last - first), value);
        }

        internal static unsafe boost.algorithm.detail.token_finderF* TokenFinderReference(boost.algorithm.detail.token_finderF* finder)
        {
            return finder;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SplitAdaptorEqual(boost.split_adaptor* adaptor, boost.split_adaptor* other)
        {
            return SplitEquals((boost.algorithm.split_iterator*)adaptor, (boost.algorithm.split_iterator*)other);
        }

        internal static unsafe boost.algorithm.detail.first_finderF* FirstFinderReference(boost.algorithm.detail.first_finderF* finder)
        {
            return finder;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FindAdaptorEqual(boost.find_adaptor* adaptor, boost.find_adaptor* other)
        {
            return FindEquals((boost.algorithm.find_iterator*)adaptor, (boost.algorithm.find_iterator*)other);
        }

        /// <summary>
        /// Adds the distance to *offset instead of overwriting it, so the caller must set *offset
        /// first; AddFloatDistance follows the same rule for floats.
        /// </summary>
        internal static unsafe void AddDistance(sbyte* first, sbyte* last, int* offset)
        {
            *offset += (int)(last - first);
        }

        internal static unsafe void AdvancePointer(sbyte** where, int offset)
        {
            *where += offset;
        }

        internal static unsafe boost.algorithm.detail.token_finderF* TokenFinderAddress(boost.algorithm.detail.token_finderF* finder, int unused)
        {
            return finder;
        }

        /// <summary>
        /// Stores the finder pointer in the first field of the holder and returns the holder;
        /// HeldTokenFinder reads the same field back.
        /// </summary>
        internal static unsafe boost.detail.token_finder_holder* InitTokenFinderHolder(boost.detail.token_finder_holder* holder, boost.algorithm.detail.token_finderF* finder)
        {
            *(boost.algorithm.detail.token_finderF**)holder = finder;
            return holder;
        }

        internal static unsafe boost.algorithm.detail.token_finderF* HeldTokenFinder(boost.detail.token_finder_holder* holder)
        {
            return *(boost.algorithm.detail.token_finderF**)holder;
        }

        internal static unsafe boost.algorithm.detail.first_finderF* FirstFinderAddress(boost.algorithm.detail.first_finderF* finder, int unused)
        {
            return finder;
        }

        internal static unsafe boost.detail.first_finder_holder* InitFirstFinderHolder(boost.detail.first_finder_holder* holder, boost.algorithm.detail.first_finderF* finder)
        {
            *(boost.algorithm.detail.first_finderF**)holder = finder;
            return holder;
        }

        internal static unsafe boost.algorithm.detail.first_finderF* HeldFirstFinder(boost.detail.first_finder_holder* holder)
        {
            return *(boost.algorithm.detail.first_finderF**)holder;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SplitIteratorEqual(boost.split_iterator_facade* left, boost.split_iterator_facade* right)
        {
            return SplitEquals((boost.algorithm.split_iterator*)left, (boost.algorithm.split_iterator*)right);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FindIteratorEqual(boost.find_iterator_facade* left, boost.find_iterator_facade* right)
        {
            return FindEquals((boost.algorithm.find_iterator*)left, (boost.algorithm.find_iterator*)right);
        }

        internal static unsafe void AdvancePointerUnchecked(sbyte** where, int offset, std.random_access_iterator_tag tag)
        {
            *where += offset;
        }

        internal static unsafe std.random_access_iterator_tag* StringIteratorCategory(std.random_access_iterator_tag* category, std._String_iterator* iterator)
        {
            return category;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SplitEqualTagged(boost.algorithm.split_iterator* first, boost.algorithm.split_iterator* second, boost.mpl.true_ tag)
        {
            return SplitEquals(first, second);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FindEqualTagged(boost.algorithm.find_iterator* first, boost.algorithm.find_iterator* second, boost.mpl.true_ tag)
        {
            return FindEquals(first, second);
        }

        /// <summary>
        /// Treats an iterator as finished when its first int is zero or the byte at offset 64 is
        /// nonzero. Two finished iterators are equal and a finished one never equals an unfinished
        /// one. Otherwise the match range at offset 32 and the string positions at offsets 48 and
        /// 56 must all be equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SplitEquals(boost.algorithm.split_iterator* iterator, boost.algorithm.split_iterator* other)
        {
            bool iteratorAtEnd = *(int*)iterator == 0 || *((byte*)iterator + 64) != 0;
            bool otherAtEnd = *(int*)other == 0 || *((byte*)other + 64) != 0;
            if (iteratorAtEnd || otherAtEnd)
            {
                return iteratorAtEnd == otherAtEnd;
            }
            return IteratorRange_Equals((boost.iterator_range*)((byte*)iterator + 32), (boost.iterator_range*)((byte*)other + 32))
                && StringIterator_Equals((std._String_const_iterator*)((byte*)iterator + 48), (std._String_const_iterator*)((byte*)other + 48))
                && StringIterator_Equals((std._String_const_iterator*)((byte*)iterator + 56), (std._String_const_iterator*)((byte*)other + 56));
        }

        /// <summary>
        /// Uses FindIterator_Eof for the end test, then compares only the match range at offset 32
        /// and the string position at offset 48, with one field fewer than SplitEquals.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FindEquals(boost.algorithm.find_iterator* iterator, boost.algorithm.find_iterator* other)
        {
            bool iteratorAtEnd = FindIterator_Eof(iterator);
            bool otherAtEnd = FindIterator_Eof(other);
            if (iteratorAtEnd || otherAtEnd)
            {
                return iteratorAtEnd == otherAtEnd;
            }
            return IteratorRange_Equals((boost.iterator_range*)((byte*)iterator + 32), (boost.iterator_range*)((byte*)other + 32))
                && StringIterator_Equals((std._String_const_iterator*)((byte*)iterator + 48), (std._String_const_iterator*)((byte*)other + 48));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SplitIsEof(boost.algorithm.split_iterator* iterator)
        {
            // Same end test that SplitEquals applies to each side, kept in step with it so both
            // agree on when an iterator is finished.
            return *(int*)iterator == 0 || *((byte*)iterator + 64) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FinderIsEmpty(boost.algorithm.detail.vs* finder)
        {
            return *(int*)finder == 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool RangeEquals(boost.iterator_range* left, boost.iterator_range* right)
        {
            return IteratorRange_Equals(left, right);
        }

        internal static unsafe std.random_access_iterator_tag* StringRangeCategory(std.random_access_iterator_tag* category, std._String_iterator* first, std._String_iterator* last)
        {
            return category;
        }

        /// <summary>
        /// Compares two byte ranges element by element, with the second given only by its start, so
        /// it must hold at least as many bytes as the first. An empty first range returns true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool EqualRange(sbyte* first1, sbyte* last1, sbyte* first2, std.forward_iterator_tag iteratorTag, std._Range_checked_iterator_tag checkedTag)
        {
            for (; first1 != last1; first1++, first2++)
            {
                if (*first1 != *first2)
                {
                    return false;
                }
            }
            return true;
        }

        internal static unsafe std._String_iterator* AdvanceStringIterator(std._String_iterator* iterator, int offset)
        {
            // Moves the iterator by offset in place through the const-iterator routine and returns
            // the same pointer.
            StringIterator_Advance((std._String_const_iterator*)iterator, offset);
            return iterator;
        }

        internal static unsafe void CopyExceptionData(boost.exception* target, boost.exception* source)
        {
            Exception_Copy(target, source);
        }

        /// <summary>
        /// Zeroes the stored pointer so the new refcount pointer starts out holding nothing.
        /// </summary>
        internal static unsafe boost.exception_detail.refcount_ptr* InitRefcountPtr(boost.exception_detail.refcount_ptr* pointer)
        {
            *(int*)pointer = 0;
            return pointer;
        }

        internal static unsafe void DestroyStdException(std.exception* exception)
        {
        }

        /// <summary>
        /// Counts the bytes before the first zero byte. Example: "abc" gives 3 and an empty string
        /// gives 0; the text must contain a terminating zero.
        /// </summary>
        internal static unsafe uint StringLength(sbyte* text)
        {
            sbyte* end = text;
            while (*end != 0)
            {
                end++;
            }
            return (uint)(end - text);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool FunctionIsEmpty(boost.function_base* function)
        {
            // A function object counts as empty when its first int is zero, the state InitFunction
            // sets up.
            return *(int*)function == 0;
        }

        internal static unsafe boost.function_base* InitFunction(boost.function_base* function)
        {
            *(int*)function = 0;
            return function;
        }

        internal static unsafe std._String_const_iterator* InitIteratorBase(std._String_const_iterator* iterator)
        {
            *(int*)iterator = 0;
            *(int*)((byte*)iterator + 4) = 0;
            return iterator;
        }

        /// <summary>
        /// Returns true for any pointer, null included; no check is made.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IsValidPointer(sbyte* pointer)
        {
            return true;
        }

        /// <summary>
        /// Copy-constructs the given locale into the comparer's storage, so the comparer keeps its
        /// own locale, which must later be destroyed as DestroyFirstFinder does for the locale at
        /// offset 8.
        /// </summary>
        internal static unsafe boost.algorithm.is_iequal* InitCaseInsensitiveComparer(boost.algorithm.is_iequal* comparer, std.locale* locale)
        {
            Locale_CopyConstruct((std.locale*)comparer, locale);
            return comparer;
        }

        internal static unsafe std._Iterator_base_secure* InitSecureIteratorBase(std._Iterator_base_secure* iterator)
        {
            *(int*)iterator = 0;
            return iterator;
        }

        internal static unsafe std._Container_base* InitContainerBase(std._Container_base* container)
        {
            *(int*)container = 0;
            return container;
        }

        internal static unsafe std.qu* InitAllocatorA(std.qu* allocator)
        {
            return allocator;
        }

        internal static unsafe std.rc* InitAllocatorB(std.rc* allocator)
        {
            return allocator;
        }

        internal static unsafe std.dl.const_iterator* InitVectorAConstIterator(std.dl.const_iterator* iterator)
        {
            VectorAConstIterator_Construct(iterator);
            return iterator;
        }

        /// <summary>
        /// Zeroes both words directly, unlike InitVectorBConstIterator below, which goes through
        /// the library constructor.
        /// </summary>
        internal static unsafe std.dm.const_iterator* ClearVectorBConstIterator(std.dm.const_iterator* iterator)
        {
            *(int*)iterator = 0;
            *(int*)((byte*)iterator + 4) = 0;
            return iterator;
        }

        internal static unsafe std.dm.const_iterator* InitVectorBConstIterator(std.dm.const_iterator* iterator)
        {
            VectorBConstIterator_Construct(iterator);
            return iterator;
        }

        /// <summary>
        /// Returns a fixed constant that does not depend on the vector passed in; AllocatorAMaxSize
        /// returns the same value, so the two limits agree.
        /// </summary>
        internal static unsafe uint VectorAMaxSize(std.dl* vector)
        {
            return 82595524u;
        }

        internal static unsafe uint VectorBMaxSize(std.dm* vector)
        {
            return 134217727u;
        }

        internal static unsafe std.dl.iterator* InitVectorAIterator(std.dl.iterator* iterator)
        {
            VectorAConstIterator_Construct((std.dl.const_iterator*)iterator);
            return iterator;
        }

        internal static unsafe std.dm.iterator* InitVectorBIterator(std.dm.iterator* iterator)
        {
            VectorBConstIterator_Construct((std.dm.const_iterator*)iterator);
            return iterator;
        }

        internal static unsafe uint AllocatorAMaxSize(std.qu* allocator)
        {
            return 82595524u;
        }

        internal static unsafe uint AllocatorBMaxSize(std.rc* allocator)
        {
            return 134217727u;
        }

        /// <summary>
        /// Inserts the floats [first, last) before where, always taking the forward-iterator
        /// overload.
        /// </summary>
        internal static unsafe void InsertFloats(std.float_vector* vector, std.float_vector_iterator where, float* first, float* last)
        {
            FloatVector_Insert(vector, where, first, last, default(std.forward_iterator_tag));
        }

        /// <summary>
        /// Reverses the floats in place by swapping from both ends toward the middle. Example:
        /// [1,2,3,4] swaps 1 with 4 and 2 with 3; for [1,2,3] the middle element stops the loop
        /// when first meets last.
        /// </summary>
        internal static unsafe void ReverseFloats(std.float_vector* vector, float* first, float* last)
        {
            while (first != last)
            {
                last--;
                if (first == last)
                {
                    break;
                }
                float temp = *first;
                *first = *last;
                *last = temp;
                first++;
            }
        }

        /// <summary>
        /// Pointer subtraction on float* gives an element count, not a byte count, so [p, p+3) adds
        /// 3.
        /// </summary>
        internal static unsafe void AddFloatDistance(float* first, float* last, uint* offset)
        {
            *offset += (uint)(last - first);
        }

        internal static unsafe void AddFloatDistanceUnchecked(float* first, float* last, uint* offset, std.random_access_iterator_tag tag)
        {
            *offset += (uint)(last - first);
        }

        /// <summary>
        /// Clears the list head and the count; CellAdd, CellFind and CellSize all expect both to
        /// start at zero.
        /// </summary>
        internal static unsafe Cell* CellConstruct(Cell* cell)
        {
            *(int*)cell = 0;
            *(int*)((byte*)cell + 4) = 0;
            return cell;
        }

        /// <summary>Frees the nodes that CellAdd allocated; the atoms belong to their owner.</summary>
        internal static unsafe void CellDestroy(Cell* cell)
        {
            int node = *(int*)cell;
            while (node != 0)
            {
                // The next pointer is read before the node is freed, because the node's memory
                // cannot be read after delete.
                int next = *(int*)(node + 4);
                delete((void*)node);
                node = next;
            }
        }

        /// <summary>
        /// Pushes the atom onto the front of the cell's singly linked list, so the newest atom is
        /// visited first. Duplicate atoms are not checked for. Each node is 8 bytes: the atom
        /// pointer at offset 0 and the next node at offset 4, both kept in 32-bit ints like the
        /// list head, so that they do not run into the count at offset 4 of the cell.
        /// </summary>
        internal static unsafe void CellAdd(Cell* cell, Atom* newItem)
        {
            // The node is allocated before any field changes, so the head and count are only
            // updated once a node exists.
            Cell.Node* node = (Cell.Node*)@new(8u);
            *(int*)node = (int)newItem;
            *(int*)((byte*)node + 4) = *(int*)cell;
            *(int*)cell = (int)node;
            *(int*)((byte*)cell + 4) += 1;
        }

        /// <summary>
        /// Returns the first atom, from newest to oldest, for which Atom_Contains reports a match with
        /// the point, or null if none match or the cell is empty.
        /// </summary>
        internal static unsafe Atom* CellFind(Cell* cell, Vector3d toBeTested)
        {
            for (Cell.Node* node = (Cell.Node*)*(int*)cell; node != null; node = (Cell.Node*)*(int*)((byte*)node + 4))
            {
                if (Atom_Contains((Atom*)*(int*)node, toBeTested))
                {
                    return (Atom*)*(int*)node;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts nodes by walking the list rather than reading the stored count, so it can be
        /// checked against CellSize, which returns the count CellAdd keeps at offset 4.
        /// </summary>
        internal static unsafe int CellCountNodes(Cell* cell)
        {
            int count = 0;
            for (Cell.Node* node = (Cell.Node*)*(int*)cell; node != null; node = (Cell.Node*)*(int*)((byte*)node + 4))
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Calls Atom_Draw on every atom in the cell, from newest to oldest. The return value is always
        /// 0.
        /// </summary>
        internal static unsafe int CellVisitAtoms(Cell* cell)
        {
            for (Cell.Node* node = (Cell.Node*)*(int*)cell; node != null; node = (Cell.Node*)*(int*)((byte*)node + 4))
            {
                Atom_Draw((Atom*)*(int*)node);
            }
            return 0;
        }

        /// <summary>
        /// Returns the count that CellAdd increments; CellDestroy frees nodes but does not reset
        /// it.
        /// </summary>
        internal static unsafe int CellSize(Cell* cell)
        {
            return *(int*)((byte*)cell + 4);
        }

        /// <summary>
        /// Sets the cell-array length at offset 0 to 1000 and the per-axis size at offset 4 to 10,
        /// which agree because 10 × 10 × 10 = 1000. Two float triples at offsets 8 and 20 are
        /// zeroed, and the first of them is the origin GridDraw moves to.
        /// </summary>
        internal static unsafe Grid* GridConstruct(Grid* grid)
        {
            *(int*)grid = 1000;
            *(int*)((byte*)grid + 4) = 10;
            float* origin = (float*)((byte*)grid + 8);
            origin[0] = 0f;
            origin[1] = 0f;
            origin[2] = 0f;
            float* extent = (float*)((byte*)grid + 20);
            extent[0] = 0f;
            extent[1] = 0f;
            extent[2] = 0f;
            int* cells = (int*)((byte*)grid + 44);
            // One 8-byte cell is allocated for each slot, its pointer kept in a 32-bit int. If an
            // allocation returns null, that slot stays null, so readers of the array must allow for
            // null cells.
            for (int index = 0; index < *(int*)grid; index++)
            {
                Cell* cell = (Cell*)@new(8u);
                cells[index] = cell != null ? (int)CellConstruct(cell) : 0;
            }
            return grid;
        }

        /// <summary>Frees every cell that GridConstruct allocated, with its list; null slots are skipped.</summary>
        internal static unsafe void GridDestroy(Grid* grid)
        {
            int* cells = (int*)((byte*)grid + 44);
            for (int index = 0; index < *(int*)grid; index++)
            {
                if (cells[index] != 0)
                {
                    CellDestroy((Cell*)cells[index]);
                    delete((void*)cells[index]);
                }
            }
        }

        /// <summary>
        /// Maps (x, y, z) to a flat index in x-major order, checking each coordinate against the
        /// per-axis size. Example: (1,2,3) with size 10 gives (10·1+2)·10+3 = 123, and (9,9,9)
        /// gives 999, the last slot. A slot that failed to allocate also gives null.
        /// </summary>
        internal static unsafe Cell* GridCellAt(Grid* grid, int x, int y, int z)
        {
            int size = *(int*)((byte*)grid + 4);
            if (x < 0 || x >= size || y < 0 || y >= size || z < 0 || z >= size)
            {
                return null;
            }
            // The cell pointer array starts at byte offset 44 of the grid and holds the number of
            // entries given by the count at offset 0, each a 32-bit int.
            return (Cell*)((int*)((byte*)grid + 44))[(size * x + y) * size + z];
        }

        internal static unsafe void GridCleanup(Grid* grid)
        {
        }

        /// <summary>
        /// Saves the current matrix, moves to the grid origin at offsets 8, 12 and 16, then adds
        /// one x translation by the float at offset 32 for each step of the per-axis size, so the
        /// shifts build up. Restoring the matrix keeps none of them for later drawing.
        /// </summary>
        internal static unsafe void GridDraw(Grid* grid)
        {
            glPushMatrix();
            glTranslatef(*(float*)((byte*)grid + 8), *(float*)((byte*)grid + 12), *(float*)((byte*)grid + 16));
            for (int index = 0; index < *(int*)((byte*)grid + 4); index++)
            {
                glTranslatef(*(float*)((byte*)grid + 32), 0f, 0f);
            }
            glPopMatrix();
        }

        /// <summary>
        /// Selects a draw buffer, resets the current matrix and places the eye 0.25 units along +x,
        /// looking toward (0,0,100) with +y up. The four int arguments are not read.
        /// </summary>
        internal static void displayStereoRight(int tx, int tw, int ty, int th)
        {
            glDrawBuffer(1027u);
            glMatrixMode(5888u);
            glLoadIdentity();
            gluLookAt(0.25, 0d, 0d, 0d, 0d, 100d, 0d, 1d, 0d);
        }
    }
}
