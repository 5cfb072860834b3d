/*
 * Random helpers for numbers, colors, vectors and element picks, which all draw from one shared
 * static Random. The Flux overloads forward to a shared RandomFlux instance instead. The float
 * ranges build on Float(), the vector helpers build on the float ranges, and the extension methods
 * at the end repeat the same picks on a Random supplied by the caller.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Tools
{
    public static class Randomize
    {
        public static Random Random = new Random();
        public static RandomFlux RandomFlux = new RandomFlux();

        /// <summary>
        /// Next(2) returns 0 or 1, which gives even odds.
        /// </summary>
        public static bool Bool() { return Random.Next(2) == 0; }

        public static int Int()
        {
            return Random.Next();
        }
        public static int Int(int maxValue)
        {
            return Random.Next(maxValue);
        }
        public static int Int(int minValue, int maxValue)
        {
            return Random.Next(minValue, maxValue);
        }

        public static double Double()
        {
            return Random.NextDouble();
        }

        public static float Float()
        {
            return (float)Double();
        }
        public static float Float(float maxValue)
        {
            return Float() * maxValue;
        }
        public static float Float(float minValue, float maxValue)
        {
            // A draw in [0, 1) is scaled to the span and then offset, so results lie in [minValue,
            // maxValue). For example, the range 2 to 5 maps a draw of 0.5 to 3.5.
            return Float(maxValue - minValue) + minValue;
        }

        public static Color Color()
        {
            // Int treats its upper bound as exclusive, so each channel falls in 0 to 254, and the
            // three-channel constructor sets alpha to 255.
            return new Color((byte)Int(0, 255), (byte)Int(0, 255), (byte)Int(0, 255));
        }
        public static Color Color(int minValue, int maxValue)
        {
            return new Color((byte)Int(minValue, maxValue), (byte)Int(minValue, maxValue), (byte)Int(minValue, maxValue));
        }
        public static Color Color(int minValue, int maxValue, int minHighValue)
        {
            Color ret = Color(minValue, maxValue);
            // When any channel is below minHighValue, Int(1, 4) yields 1, 2 or 3 and sets exactly
            // one random channel to minHighValue, which need not be the low one. For example, (40,
            // 200, 90) with minHighValue 150 may become (40, 200, 150) or (40, 150, 90).
            if (ret.R < minHighValue || ret.G < minHighValue || ret.B < minHighValue)
            {
                int i = Int(1, 4);
                if (i == 1)ret = new Color((byte)minHighValue, ret.G, ret.B);
                else if(i == 2)ret = new Color(ret.R, (byte)minHighValue, ret.B);
                else if(i == 3) ret = new Color(ret.R, ret.G, (byte)minHighValue);
            }
            return ret;
        }

        public static Vector2 Vector2(float minValue, float maxValue)
        {
            return new Vector2(Float(minValue, maxValue), Float(minValue, maxValue));
        }
        public static Vector2 Vector2(float minX, float maxX, float minY, float maxY)
        {
            return new Vector2(Float(minX, maxX), Float(minY, maxY));
        }
        public static Vector3 Vector3(float minValue, float maxValue)
        {
            return new Vector3(Vector2(minValue, maxValue), Float(minValue, maxValue));
        }
        public static Vector3 Vector3D2(float minValue, float maxValue)
        {
            // Y is always zero, so only X and Z vary.
            return new Vector3(Float(minValue, maxValue), 0, Float(minValue, maxValue));
        }

        public static Vector2 Vector2Direction()
        {
            // Each component is drawn in [-1, 1), and the vector is then scaled to length 1.
            Vector2 vec = new Vector2((float)Random.NextDouble() * 2f - 1f, (float)Random.NextDouble() * 2f - 1f);
            vec.Normalize();
            return vec;
        }

        public static T FromArray<T>(T[] Array)
        {
            // Random.Next(0) returns 0, so an empty array makes the index access throw, and
            // callers must pass at least one element.
            return Array[Int(Array.Length)];
        }
        public static T FromList<T>(List<T> List)
        {
            return List[Int(List.Count)];
        }

        public static char Letter()
        {
            // 97 is 'a' in ASCII, so the results span 'a' to 'z'.
            return (char)(97 + Int(26));
        }


        /// <summary>
        /// The Flux overloads convert their int arguments to float or double and leave all other
        /// behavior to RandomFlux.
        /// </summary>
        public static int IntFlux(int factor)
        {
            return RandomFlux.Next((float)factor);
        }
        public static int IntFlux(int maxValue, int factor)
        {
            return RandomFlux.Next(maxValue, (float)factor);
        }
        public static int IntFlux(int minValue, int maxValue, int factor)
        {
            return RandomFlux.Next(minValue, maxValue, (float)factor);
        }

        public static double DoubleFlux(int factor)
        {
            return RandomFlux.NextDouble((float)factor);
        }
        public static double DoubleFlux(int maxValue, int factor)
        {
            return RandomFlux.NextDouble((double)maxValue, (float)factor);
        }
        public static double DoubleFlux(int minValue, int maxValue, int factor)
        {
            return RandomFlux.NextDouble((double)minValue, (double)maxValue, (float)factor);
        }

        public static float FloatFlux(int factor)
        {
            return RandomFlux.NextFloat((float)factor);
        }
        public static float FloatFlux(int maxValue, int factor)
        {
            return RandomFlux.NextFloat((float)maxValue, (float)factor);
        }
        public static float FloatFlux(int minValue, int maxValue, int factor)
        {
            return RandomFlux.NextFloat((float)minValue, (float)maxValue, (float)factor);
        }

        public static float NextFloat(this Random rnd)
        {
            return (float)rnd.NextDouble();
        }
        public static float NextFloat(this Random rnd, float maxValue)
        {
            return (float)(rnd.NextDouble() * (double)maxValue);
        }
        public static float NextFloat(this Random rnd, float minValue, float maxValue)
        {
            // This uses the same [min, max) mapping as Float(min, max), but on the caller's Random
            // and in double arithmetic.
            return (float)(minValue + rnd.NextDouble() * (double)(maxValue - minValue));
        }

        /// <summary>
        /// The extension picks mirror the static ones, but the caller controls seeding through its
        /// own Random instance.
        /// </summary>
        public static T FromArray<T>(this Random rnd, T[] Array)
        {
            return Array[rnd.Next(Array.Length)];
        }
        public static T FromList<T>(this Random rnd, List<T> List)
        {
            return List[rnd.Next(List.Count)];
        }

        public static char Letter(this Random rnd)
        {
            return (char)(97 + rnd.Next(26));
        }
    }
}
