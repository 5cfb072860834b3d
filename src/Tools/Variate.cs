/*
 * Scales values by a random relative amount drawn from Randomize.Float.
 */
using System;
using Microsoft.Xna.Framework;

namespace Tools
{
    public static class Variate
    {
        public static float Float(float f, float VariationPercent)
        {
            // The offset is f times a draw in [-p, p), so f 10 with p 0.2 lands in [8, 12), and
            // zero stays zero.
            return f + f * Randomize.Float(-VariationPercent, VariationPercent);
        }
        public static Vector3 Vector3(Vector3 v3, float VariationPercent)
        {
            return new Vector3(Float(v3.X, VariationPercent), Float(v3.Y, VariationPercent), Float(v3.Z, VariationPercent));
        }
        public static TimeSpan TimeSpan(TimeSpan ts, float VariationPercent)
        {
            return new TimeSpan(ts.Ticks + Convert.ToInt64(ts.Ticks * (double)Randomize.Float(-VariationPercent, VariationPercent)));
        }
    }
}
