using System;

namespace Tools
{
    /// <summary>
    /// Random values that flow: each new value moves only 1/factor of the way from the previous
    /// one towards a fresh random draw. A factor of 1 gives plain random values, and larger
    /// factors give values that change more slowly. Every overload shares the one flowing value,
    /// kept in 0..1 and scaled to the asked range, so the results stay inside their ranges for any
    /// factor of 1 or more. The value starts in the middle of the range.
    /// </summary>
    public class RandomFlux
    {
        private Random random = new Random();
        private double value = 0.5;

        /// <summary>
        /// For example, from 0.5 with factor 2 a draw of 0.9 gives 0.7.
        /// </summary>
        private double Flow(float factor)
        {
            value += (random.NextDouble() - value) / factor;
            return value;
        }

        /// <summary>
        /// A value in 0 up to int.MaxValue, like Random.Next().
        /// </summary>
        public int Next(float factor)
        {
            return (int)(Flow(factor) * int.MaxValue);
        }
        public int Next(int maxValue, float factor)
        {
            return (int)(Flow(factor) * maxValue);
        }
        /// <summary>
        /// The result lies in [minValue, maxValue), like Random.Next(minValue, maxValue).
        /// </summary>
        public int Next(int minValue, int maxValue, float factor)
        {
            return minValue + (int)(Flow(factor) * ((long)maxValue - minValue));
        }

        public double NextDouble(float factor)
        {
            return Flow(factor);
        }
        public double NextDouble(double maxValue, float factor)
        {
            return Flow(factor) * maxValue;
        }
        public double NextDouble(double minValue, double maxValue, float factor)
        {
            return minValue + Flow(factor) * (maxValue - minValue);
        }

        public float NextFloat(float factor)
        {
            return (float)Flow(factor);
        }
        public float NextFloat(float maxValue, float factor)
        {
            return (float)(Flow(factor) * maxValue);
        }
        public float NextFloat(float minValue, float maxValue, float factor)
        {
            return (float)(minValue + Flow(factor) * (maxValue - minValue));
        }
    }
}
