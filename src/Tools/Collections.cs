/*
 * Helpers for 2D arrays build and return new arrays that are rotated or mirrored, leaving the
 * source unchanged. The TryGet overloads read a 1D or 2D array and return default(T) for an
 * out-of-range index instead of throwing. A class of single-character string constants follows.
 */
namespace Tools
{
	public static class Collections
	{
		public static T[,] RotateArrayCCW<T>(T[,] sourceArray)
		{
			// The dimensions are swapped, so a 2x3 source gives a 3x2 result.
			T[,] newArray = new T[sourceArray.GetLength(1), sourceArray.GetLength(0)];

			for (int i = 0; i < newArray.GetLength(0); i++)
			{
				for (int j = 0; j < newArray.GetLength(1); j++)
				{
					// newArray.GetLength(1) equals the source row count, so new[i,j] takes
					// source[rows-1-j, i]; for a 2x3 source, new[0,0] is source[1,0] and new[0,1]
					// is source[0,0].
					newArray[i, j] = sourceArray[newArray.GetLength(1) - j - 1, i];
				}
			}

			return newArray;
		}

		public static T[,] FlipHorizontal<T>(T[,] sourceArray)
		{
			T[,] newArray = new T[sourceArray.GetLength(0), sourceArray.GetLength(1)];

			for (int i = 0; i < newArray.GetLength(0); i++)
			{
				for (int j = 0; j < newArray.GetLength(1); j++)
				{
					// Only the first index is reversed: in a 3-row array, row 0 takes source row 2
					// and row 1 stays put.
					newArray[i, j] = sourceArray[newArray.GetLength(0) - 1 - i, j];
				}
			}

			return newArray;
		}

		public static T[,] FlipVertical<T>(T[,] sourceArray)
		{
			T[,] newArray = new T[sourceArray.GetLength(0), sourceArray.GetLength(1)];

			for (int i = 0; i < newArray.GetLength(0); i++)
			{
				for (int j = 0; j < newArray.GetLength(1); j++)
				{
					// Only the second index is reversed: with 4 columns, column 0 takes source
					// column 3.
					newArray[i, j] = sourceArray[i, newArray.GetLength(1) - 1 - j];
				}
			}

			return newArray;
		}

		public static T TryGet<T>(T[] array, int index)
		{
			// A negative or too-large index gives default(T), which is null or zero, but the array
			// itself must not be null.
			if (index < 0 || index >= array.Length)
				return default(T);
			else
				return array[index];
		}

		public static T TryGet<T>(T[,] array, int x, int y)
		{
			// x is checked against the first dimension and y against the second.
			if (x < 0 || y < 0 || x >= array.GetLength(0) || y >= array.GetLength(1))
				return default(T);
			else
				return array[x, y];
		}
	}

	public class XBoxButtonFonts
	{
		public const string LeftThumb = " ";
		public const string DPad = "!";
		public const string RightThumb = "\"";
		public const string Back = "#";
		public const string Guide = "$";
		public const string Start = "%";
		public const string X = "&";
		public const string A = "'";
		public const string Y = "(";
		public const string B = ")";
		public const string RightShoulder = "*";
		public const string RightTrigger = "+";
		public const string LeftTrigger = ",";
		public const string LeftShoulder = "-";
	}
}
