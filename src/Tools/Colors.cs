/*
 * Helpers for XNA Color values that blend two colors, expand a palette into a gradient, clamp
 * channels, rescale alpha, brighten, and convert to gray. LerpArray builds on Lerp, and Desaturate
 * builds on DesaturateGray, and none of the methods hold state.
 */
using System;
using Microsoft.Xna.Framework;

namespace Tools
{
    public static class Colors
    {
        public static Color Lerp(Color source, Color target, float phase)
        {
            // Each channel is interpolated in float and then truncated to a byte, so going from 0
            // to 255 at phase 0.5 gives 127.5, which is stored as 127.
            return new Color((byte)MathHelper.Lerp(source.R, target.R, phase),
            (byte)MathHelper.Lerp(source.G, target.G, phase),
            (byte)MathHelper.Lerp(source.B, target.B, phase),
            (byte)MathHelper.Lerp(source.A, target.A, phase));
        }

        public static Color[] LerpArray(Color[] source, int subLevels)
        {
            // The length is (n-1)*subLevels + 1. For example, 3 colors with subLevels 4 give 9
            // entries: indices 0-3 blend colors 0 and 1 at phases 0, .25, .5 and .75, and indices
            // 4-7 blend colors 1 and 2.
            Color[] result = new Color[source.Length * subLevels - subLevels + 1];
            for (int i = 0; i < source.Length - 1; i++)
            {
                for (int j = 0; j < subLevels; j++)
                    result[i * subLevels + j] = Lerp(source[i], source[i + 1], (float)j / subLevels);
            }
            // The loop phase j/subLevels never reaches 1, so the final source color is written
            // here, which means source needs at least one color.
            result[result.Length - 1] = source[source.Length - 1];
            return result;
        }

        public static Color Mix(Color source, Color target)
        {
            return new Color((source.R + target.R) / 2, (source.G + target.G) / 2, (source.B + target.B) / 2, (source.A + target.A) / 2);
        }
        public static Color Mix(Color source, Color target, float phase)
        {
            return new Color((byte)(target.R * phase + source.R * (1f - phase)),
            (byte)(target.G * phase + source.G * (1f - phase)),
            (byte)(target.B * phase + source.B * (1f - phase)),
            (byte)(target.A * phase + source.A * (1f - phase)));
        }

        public static Color Clamp(Color Color, byte minValue, byte maxValue)
        {
            // Convert.ToByte rounds and throws when the value falls outside 0-255. The
            // three-channel constructor makes the result fully opaque, and the same holds for each
            // Clamp overload.
            return new Color(
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.R), minValue, maxValue)),
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.G), minValue, maxValue)),
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.B), minValue, maxValue)));
        }
        public static Color Clamp(Color Color, Int32 minValue, Int32 maxValue)
        {
            return new Color(
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.R), minValue, maxValue)),
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.G), minValue, maxValue)),
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.B), minValue, maxValue)));
        }
        public static Color Clamp(Color Color, float minValue, float maxValue)
        {
            return new Color(
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.R), minValue, maxValue)),
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.G), minValue, maxValue)),
                Convert.ToByte(MathHelper.Clamp(Convert.ToSingle(Color.B), minValue, maxValue)));
        }

        public static Color AlphaChange(this Color SourceColor, byte AlphaValue)
        {
            // Each channel becomes a fraction of the current alpha and is then scaled by the new
            // alpha as a 0-1 float. For example, R 100 at A 200 with AlphaValue 102 gives 0.5 *
            // 0.4.
            float tR = (float)SourceColor.R / SourceColor.A;
            float tG = (float)SourceColor.G / SourceColor.A;
            float tB = (float)SourceColor.B / SourceColor.A;
            float s = (AlphaValue / 255f);
            return new Color(tR * s, tG * s, tB * s, s);
        }

        public static Color Enlighten(Color source)
        {
            int l = source.R;
            if (source.G > l) l = source.G;
            if (source.B > l) l = source.B;
            // Adding 255 minus the largest channel lifts that channel to 255 and shifts the others
            // by the same amount, keeping their differences. For example, (100, 50, 20) becomes
            // (255, 205, 175), and no channel can exceed 255.
            return new Color((byte)(source.R + (255 - l)), (byte)(source.G + (255 - l)), (byte)(source.B + (255 - l)), source.A);
        }

        public static Color Desaturate(Color color)
        {
            byte wData = DesaturateGray(color);
            return new Color(wData, wData, wData, color.A);
        }
        public static byte DesaturateGray(Color color)
        {
            // These are the Rec. 601 luma weights, which sum to 1, so the truncated result stays
            // within a byte.
            return (byte)(color.R * 0.299f + color.G * 0.587f + color.B * 0.114f);
        }
    }
}
