// Stand-in for the MSVC C++ runtime pieces that the native-style code calls: operator new and
// delete (and the newArray/deleteArray array forms), memmove_s and _invalid_parameter_noinfo.
// The code keeps pointers in 32-bit ints, so every block comes from one arena mapped below 2 GB.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	[DllImport("libc", EntryPoint = "mmap")]
	private static extern IntPtr arena_mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	private static readonly object arenaLock = new object();
	private static long arenaNext;
	private static long arenaEnd;
	/// <summary>Head of the list of freed blocks; each holds the next one in its first 4 bytes.</summary>
	private static int arenaFree;

	/// <summary>
	/// Each block has its size in the 8 bytes before it. Freed blocks are reused first fit,
	/// otherwise the arena grows upward.
	/// </summary>
	internal static unsafe void* @new(uint size)
	{
		uint rounded = (uint)(((ulong)size + 7uL) & ~7uL);
		lock (arenaLock)
		{
			int previous = 0;
			for (int block = arenaFree; block != 0; block = *(int*)block)
			{
				if (*(uint*)((byte*)block - 8) >= rounded)
				{
					if (previous == 0)
					{
						arenaFree = *(int*)block;
					}
					else
					{
						*(int*)previous = *(int*)block;
					}
					return (void*)block;
				}
				previous = block;
			}
			if (arenaEnd == 0)
			{
				// 1 GB reserved from 256 MB up, with no hint of MAP_FIXED: the kernel may place it
				// elsewhere, so the end is checked against the 2 GB line.
				const long arenaSize = 1L << 30;
				long start = (long)arena_mmap(new IntPtr(0x10000000), new UIntPtr((ulong)arenaSize), 3, 0x4022, -1, IntPtr.Zero);
				if (start == -1 || start + arenaSize > int.MaxValue)
				{
					throw new OutOfMemoryException("No arena below 2 GB for the 32-bit pointers.");
				}
				arenaNext = start;
				arenaEnd = start + arenaSize;
			}
			if (arenaNext + 8 + rounded > arenaEnd)
			{
				throw new OutOfMemoryException();
			}
			byte* result = (byte*)arenaNext + 8;
			*(uint*)(result - 8) = rounded;
			arenaNext += 8 + rounded;
			return result;
		}
	}

	internal static unsafe void delete(void* ptr)
	{
		if (ptr == null)
		{
			return;
		}
		lock (arenaLock)
		{
			*(int*)ptr = arenaFree;
			arenaFree = (int)ptr;
		}
	}

	/// <summary>The placement form: the memory belongs to someone else, so nothing is freed.</summary>
	internal static unsafe void delete(void* ptr, void* place)
	{
	}

	/// <summary>operator new[]; a size the arena cannot hold throws, as bad_alloc would.</summary>
	internal static unsafe void* newArray(uint size)
	{
		return @new(size);
	}

	/// <summary>operator delete[] on a pointer kept as an integer.</summary>
	internal static unsafe void deleteArray(long memory)
	{
		delete((void*)memory);
	}

	internal static unsafe int memmove_s(void* dest, uint destSize, void* src, uint count)
	{
		if (count > destSize)
		{
			_invalid_parameter_noinfo();
		}
		// Mono's Buffer.MemoryCopy does not keep short overlapping moves whole, so the bytes are
		// copied from the far end when the destination lies above the source.
		byte* to = (byte*)dest;
		byte* from = (byte*)src;
		if (to > from)
		{
			for (uint i = count; i > 0u; i--)
			{
				to[i - 1u] = from[i - 1u];
			}
		}
		else
		{
			for (uint i = 0u; i < count; i++)
			{
				to[i] = from[i];
			}
		}
		return 0;
	}

	/// <summary>The runtime's invalid-parameter handler ends the program; here it throws.</summary>
	internal static void _invalid_parameter_noinfo()
	{
		throw new ArgumentException("Invalid parameter passed to a C++ runtime function.");
	}
}
