/*
 * Precomputes a table of doubles from a seeded Random, then maps any float miniseed to one entry,
 * so the same seed, size and miniseed always give the same value. Each getter takes the absolute
 * miniseed, multiplies it by a constant, reduces it modulo the table length and truncates it to an
 * index. The int getters use a different constant from the double and float ones, so the same
 * miniseed picks different entries for them.
 */
using System;

using Microsoft.Xna.Framework;

namespace Tools
{
    public class ControlledRandom
    {
        Random random;
        double[] table;
        int seed;

        public int Seed { get { return seed; } }
        public int Size { get { return table.Length; } }

        public ControlledRandom(int seed, int size)
        {
            this.seed = seed;
            random = new Random(seed);
            table = new double[size];
            for (int i = 0; i < size; i++)
                table[i] = random.NextDouble();
        }

        /// <summary>
        /// Entries lie in [0,1), so the result runs from 0 up to but not including maxValue. With a
        /// table of 1000 entries, miniseed 1 gives 87323.53 % 1000, about 323.5, which is entry
        /// 323.
        /// </summary>
        public int GetInt(float miniseed, int maxValue)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 87323.53f;
            miniseed %= table.Length;
            return (int)(table[(int)miniseed] * maxValue);
        }

        /// <summary>
        /// Note that minValue comes after maxValue: an entry of 0.5 with maxValue 10 and minValue 4
        /// gives 4 + 3 = 7.
        /// </summary>
        public int GetInt(float miniseed, int maxValue, int minValue)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 87323.53f;
            miniseed %= table.Length;
            return minValue + (int)(table[(int)miniseed] * (maxValue - minValue));
        }

        public double GetDouble(float miniseed)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 77323.92f;
            miniseed %= table.Length;
            return table[(int)miniseed];
        }

        public double GetDouble(float miniseed, double maxValue)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 77323.92f;
            miniseed %= table.Length;
            return table[(int)miniseed] * maxValue;
        }

        public double GetDouble(float miniseed, double maxValue, double minValue)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 77323.92f;
            miniseed %= table.Length;
            return minValue + table[(int)miniseed] * (maxValue - minValue);
        }

        public float GetFloat(float miniseed)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 77323.92f;
            miniseed %= table.Length;
            return (float)table[(int)miniseed];
        }

        public float GetFloat(float miniseed, float maxValue)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 77323.92f;
            miniseed %= table.Length;
            return (float)table[(int)miniseed] * maxValue;
        }

        public float GetFloat(float miniseed, float maxValue, float minValue)
        {
            miniseed = Math.Abs(miniseed);
            miniseed *= 77323.92f;
            miniseed %= table.Length;
            return minValue + (float)table[(int)miniseed] * (maxValue - minValue);
        }

        

        /// <summary>
        /// The +1 offset here and the +2 to +4 offsets in GetVector3 give each component its own
        /// entry, and the two methods share no offset for the same miniseed.
        /// </summary>
        public Vector2 GetVector2(float miniseed, float maxValue, float minValue)
        {
            return new Vector2(GetFloat(miniseed, maxValue, minValue), GetFloat(miniseed+1, maxValue, minValue));
        }

        public Vector3 GetVector3(float miniseed, float maxValue, float minValue)
        {
            return new Vector3(GetFloat(miniseed+2, maxValue, minValue), GetFloat(miniseed+3, maxValue, minValue), GetFloat(miniseed+4, maxValue, minValue));
        }
    }
}
