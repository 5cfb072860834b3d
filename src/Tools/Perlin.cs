/*
 * Produces seeded gradient noise in one, two and three dimensions. The constructor fills a
 * permutation table from the seed; each Noise overload wraps the integer part of its inputs into
 * that table, hashes the surrounding lattice corners through it, takes a gradient dot product at
 * each corner with Grad, and blends the results with Lerp weighted by the Fade curve.
 */
using System;

namespace Tools
{
    /// <summary>
    /// A class that generates smoothed Perlin Noise. Can use the lower dimensions
    /// to enhance the higher dimensional noises, i.E. taking only the x-value of Noise(x, y, z),
    /// while using Noise(x) for y and z will result in slightly smoother looking noisemaps.
    /// </summary>
    public sealed class Perlin
    {
        private readonly int[] values;
        private int RANDOM_SIZE = 256;
        public readonly int Seed;

        public Perlin(int seed)
        {
            this.Seed = seed;
            // The 256 random bytes are stored twice, so nested lookups stay in range: an index
            // reaches at most 255 + 255 + 1 = 511.
            values = new int[RANDOM_SIZE * 2];
            var rand = new Random(seed);
            byte[] buffer = new byte[RANDOM_SIZE];
            rand.NextBytes(buffer);
            for (int i = 0; i < RANDOM_SIZE; i++)
            {
                values[i + RANDOM_SIZE] = values[i] = buffer[i];
            }
        }

        /// <summary>
        /// Generates 1D perlin noise at value x.
        /// </summary>
        public float Noise(float x)
        {
            // & 255 wraps the lattice cell into the table, negatives included: floor(-0.3) = -1
            // gives 255, and the noise repeats every 256 units. x then keeps only its fraction in
            // [0, 1).
            int X = (int)Math.Floor(x) & 255;
            x -= (float)Math.Floor(x);
            float u = Fade(x);

            // At integer inputs the fraction is 0, so the first gradient term is 0 and Fade(0) =
            // 0, giving a result of 0.
            return Lerp(u,
                    Grad(values[X], x),
                    Grad(values[X + 1], x - 1));
        }

        /// <summary>
        /// Generates 2D perlin noise at values x, y.
        /// </summary>
        public float Noise(float x, float y)
        {
            int X = (int)Math.Floor(x) & 255,
                Y = (int)Math.Floor(y) & 255;

            x -= (float)Math.Floor(x);
            y -= (float)Math.Floor(y);

            float u = Fade(x),
                v = Fade(y);

            int A = values[X] + Y,
                B = values[X + 1] + Y;

            return Lerp(v, Lerp(u, Grad(values[A], x, y),
                 Grad(values[B], x - 1, y)), Lerp(u, Grad(values[A + 1],
                 x, y - 1), Grad(values[B + 1], x - 1, y - 1)));
        }

        /// <summary>
        /// Generates 3D perlin noise at values x, y, z.
        /// </summary>
        public float Noise(float x, float y, float z)
        {
            int X = (int)Math.Floor(x) & 255,
                Y = (int)Math.Floor(y) & 255,
                Z = (int)Math.Floor(z) & 255;

            x -= (float)Math.Floor(x);
            y -= (float)Math.Floor(y);
            z -= (float)Math.Floor(z);

            float u = Fade(x),
                  v = Fade(y),
                  w = Fade(z);

            int A = values[X] + Y,
                B = values[X + 1]  + Y,
                AA = values[A] + Z,
                BA = values[B] + Z,
                AB = values[A + 1] + Z,
                BB = values[B + 1] + Z;

            return Lerp(w,
                       Lerp(v,
                            Lerp(u, Grad(values[AA], x, y, z),
                                    Grad(values[BA], x - 1, y, z)),
                            Lerp(u, Grad(values[AB], x, y - 1, z),
                                    Grad(values[BB], x - 1, y - 1, z))),
                       Lerp(v,
                            Lerp(u, Grad(values[AA + 1], x, y, z - 1),
                                    Grad(values[BA + 1], x - 1, y, z - 1)),
                            Lerp(u, Grad(values[AB + 1], x, y - 1, z - 1),
                                    Grad(values[BB + 1], x - 1, y - 1, z - 1))));
        }

        static float Fade(float t)
        {
            // 6t^5 - 15t^4 + 10t^3 is 0 at t = 0 and 1 at t = 1, with flat slope and curvature at
            // both ends; Fade(0.5) = 0.5.
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        static float Lerp(float t, float a, float b)
        {
            return a + t * (b - a);
        }

        static float Grad(int hash, float x)
        {
            // The lowest hash bit picks the sign of the slope.
            return (hash & 1) == 0 ? x : -x;
        }

        static float Grad(int hash, float x, float y)
        {
            // The two low bits pick the signs, giving one of x + y, x - y, -x + y or -x - y.
            var h = hash & 3;
            float u = (h & 2) == 0 ? x : -x,
                  v = (h & 1) == 0 ? y : -y;
            return u + v;
        }

        static float Grad(int hash, float x, float y, float z)
        {
            // Sixteen hash values choose two of x, y, z and their signs, covering the twelve
            // cube-edge directions with four repeated; e.g. h = 12 gives y + x.
            var h = hash & 15;
            float u = h < 8 ? x : y,
                  v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }
    }
}
