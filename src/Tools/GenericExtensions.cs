using System;
using Microsoft.Xna.Framework;


namespace Tools
{
	/// <summary>
	/// Used for passing strings by reference
	/// </summary>
	public class RefString
	{
		public string String = null;
		public RefString() { }
		public RefString(string text)
		{
			String = text;
		}
	}

	/// <summary>
	/// Provides static access to some useful math and type functions.
	/// </summary>
	public static class GenericExtensions
	{
		/// <summary>
		/// On a tie the second argument is returned. Any comparison with NaN is false, so Min(NaN,
		/// 1) is 1 but Min(1, NaN) is NaN.
		/// </summary>
		public static float Min(this float f, float value)
		{
			if (f < value) return f;
			else return value;
		}
		public static float Max(this float f, float value)
		{
			if (f > value) return f;
			else return value;
		}

		public static int Min(this int f, int value)
		{
			if (f < value) return f;
			else return value;
		}
		public static int Max(this int f, int value)
		{
			if (f > value) return f;
			else return value;
		}
	}
}
