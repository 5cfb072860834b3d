using System;
using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// A colour as hue, saturation and lightness. Alpha is not kept.
    /// </summary>
    public class HSL
    {
        /// <summary>
        /// Hue in degrees, 0 to 360: red is 0, green 120, blue 240.
        /// </summary>
        public float Hue;
        /// <summary>
        /// Saturation, 0 (grey) to 1.
        /// </summary>
        public float Saturation;
        /// <summary>
        /// Lightness, 0 (black) to 1 (white); pure colours have 0.5.
        /// </summary>
        public float Lightness;

        public HSL(Color color)
        {
            float r = color.R / 255f;
            float g = color.G / 255f;
            float b = color.B / 255f;
            float max = Math.Max(r, Math.Max(g, b));
            float min = Math.Min(r, Math.Min(g, b));
            float d = max - min;

            Lightness = (max + min) / 2;
            // Greys have no hue or saturation.
            if (d == 0)
                return;

            Saturation = Lightness > 0.5f ? d / (2 - max - min) : d / (max + min);

            // The hue is measured from the largest channel, in sixths of the circle.
            if (max == r)
                Hue = (g - b) / d + (g < b ? 6 : 0);
            else if (max == g)
                Hue = (b - r) / d + 2;
            else
                Hue = (r - g) / d + 4;
            Hue *= 60;
        }
    }
}
