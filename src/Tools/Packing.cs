/*
 * Converts bool or byte arrays to int arrays through BitArray, packing 32 bools or 4 bytes into
 * each int. The unpack methods turn the ints back into bools or bytes.
 */
using System;
using System.Collections;

namespace Tools
{
	public static class Packing
	{
		public static int[] BoolPack(bool[] bits)
		{
			// A length that is not a multiple of 32 is rejected before anything is copied.
			if (bits.Length % 32 != 0)
				throw new Exception("Array length must be a multiple of 32.");
			int[] array = new int[bits.Length / 32];
			// Bool i lands in bit i % 32 of int i / 32, lowest bit first.
			new BitArray(bits).CopyTo(array, 0);
			return array;
		}

		public static bool[] BoolUnpack(int[] packedbits)
		{
			bool[] ret = new bool[packedbits.Length * 32];
			new BitArray(packedbits).CopyTo(ret, 0);
			return ret;
		}

		public static int[] BytePack(byte[] bits)
		{
			if (bits.Length % 4 != 0)
				throw new Exception("Array length must be a multiple of 4.");
			int[] array = new int[bits.Length / 4];
			new BitArray(bits).CopyTo(array, 0);
			return array;
		}

		public static byte[] ByteUnpack(int[] packedbits)
		{
			byte[] ret = new byte[packedbits.Length * 4];
			new System.Collections.BitArray(packedbits).CopyTo(ret, 0);
			return ret;
		}
	}
}
