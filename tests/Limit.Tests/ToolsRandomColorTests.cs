/*
 * Tests the random helpers, seeded tables, noise, colour utilities and the graph bitmap from
 * Tools. Each random call is repeated many times to check its range, and seeded sources are
 * compared against values computed in the test itself. The colour tests work through exact channel
 * arithmetic. The graph test plots bars into a small bitmap, column by column, and checks that
 * plotting wraps back to the first column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Tools;
using Xunit;

namespace Limit.Tests
{
    public class ToolsRandomColorTests
    {
        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        public void Randomizes_flux_calls_stay_in_their_ranges_and_move_by_at_most_one_factorth(int factor)
        {
            // The calls are random, so each check is repeated to catch values outside the range;
            // xUnit's InRange includes both ends.
            for (int i = 0; i < 200; i++)
            {
                Assert.InRange(Randomize.IntFlux(factor), 0, int.MaxValue);
                Assert.InRange(Randomize.IntFlux(10, factor), 0, 9);
                Assert.InRange(Randomize.IntFlux(-5, 5, factor), -5, 4);
                Assert.InRange(Randomize.DoubleFlux(factor), 0, 1);
                Assert.InRange(Randomize.DoubleFlux(10, factor), 0, 10);
                Assert.InRange(Randomize.DoubleFlux(-5, 5, factor), -5, 5);
                Assert.InRange(Randomize.FloatFlux(factor), 0, 1);
                Assert.InRange(Randomize.FloatFlux(10, factor), 0, 10);
                Assert.InRange(Randomize.FloatFlux(-5, 5, factor), -5, 5);
                double before = Randomize.DoubleFlux(factor);
                // Two consecutive DoubleFlux calls differ by at most 1/factor, for example 0.25
                // when factor is 4.
                Assert.InRange(Math.Abs(Randomize.DoubleFlux(factor) - before), 0, 1.0 / factor);
            }
        }

        [Fact]
        public void Randomizes_plain_calls_stay_in_their_ranges()
        {
            var bools = new HashSet<bool>();
            // A seeded System.Random exercises the extension methods such as NextFloat, FromArray
            // and Letter, alongside Randomize's own.
            var rnd = new Random(5);
            var array = new[] { 3, 4 };
            for (int i = 0; i < 100; i++)
            {
                bools.Add(Randomize.Bool());
                Assert.InRange(Randomize.Int(), 0, int.MaxValue);
                Assert.InRange(Randomize.Int(5), 0, 4);
                // The upper bound is excluded: Int(-3, 3) gives -3 to 2.
                Assert.InRange(Randomize.Int(-3, 3), -3, 2);
                Assert.InRange(Randomize.Double(), 0, 1);
                Assert.InRange(Randomize.Float(), 0, 1);
                Assert.InRange(Randomize.Float(2), 0, 2);
                Assert.InRange(Randomize.Float(2, 5), 2, 5);
                var c = Randomize.Color();
                Assert.True(c.R < 255 && c.G < 255 && c.B < 255 && c.A == 255);
                c = Randomize.Color(10, 20);
                Assert.True(new[] { c.R, c.G, c.B }.All(v => v >= 10 && v < 20));
                // All three channels are low, so exactly one of them is raised.
                c = Randomize.Color(0, 1, 200);
                Assert.Equal(200, c.R + c.G + c.B);
                var v2 = Randomize.Vector2(0, 1, 5, 6);
                Assert.True(v2.X >= 0 && v2.X < 1 && v2.Y >= 5 && v2.Y < 6);
                v2 = Randomize.Vector2(1, 2);
                Assert.True(v2.X >= 1 && v2.X < 2 && v2.Y >= 1 && v2.Y < 2);
                var v3 = Randomize.Vector3(1, 2);
                Assert.True(v3.Z >= 1 && v3.Z < 2);
                v3 = Randomize.Vector3D2(1, 2);
                // Vector3D2 fills X and Z from the range and leaves Y at 0.
                Assert.True(v3.X >= 1 && v3.Y == 0 && v3.Z < 2);
                Assert.Equal(1, Randomize.Vector2Direction().Length(), 4);
                Assert.Contains(Randomize.FromArray(array), array);
                Assert.Contains(Randomize.FromList(new List<int>(array)), array);
                Assert.InRange(Randomize.Letter(), 'a', 'z');
                Assert.InRange(rnd.NextFloat(), 0, 1);
                Assert.InRange(rnd.NextFloat(2), 0, 2);
                Assert.InRange(rnd.NextFloat(2, 5), 2, 5);
                Assert.Contains(rnd.FromArray(array), array);
                Assert.Contains(rnd.FromList(new List<int>(array)), array);
                Assert.InRange(rnd.Letter(), 'a', 'z');
            }
            // After 100 draws, both true and false are expected to have appeared.
            Assert.Equal(2, bools.Count);
            // An empty array and an empty list fail with different exception types.
            Assert.Throws<IndexOutOfRangeException>(() => Randomize.FromArray(new int[0]));
            Assert.Throws<ArgumentOutOfRangeException>(() => Randomize.FromList(new List<int>()));
        }

        [Fact]
        public void ControlledRandom_reads_its_seeded_table_at_the_slot_of_the_miniseed()
        {
            // The table is rebuilt from the same seed, 7, so each value the ControlledRandom
            // returns can be looked up by slot.
            var table = new double[1000];
            var seeded = new Random(7);
            for (int i = 0; i < table.Length; i++) table[i] = seeded.NextDouble();
            var cr = new ControlledRandom(7, 1000);

            // 0.5 * 87323.53 = 43661.765 reads slot 661; 0.25 * 77323.92 = 19330.98 reads 330.
            Assert.Equal((int)(table[661] * 100), cr.GetInt(0.5f, 100));
            // A negative miniseed reads the same slot as its positive value.
            Assert.Equal(cr.GetInt(0.5f, 100), cr.GetInt(-0.5f, 100));
            // The third argument is the minimum: 50 plus the table value times the remaining span
            // of 50.
            Assert.Equal(50 + (int)(table[661] * 50), cr.GetInt(0.5f, 100, 50));
            Assert.Equal(table[330], cr.GetDouble(0.25f));
            Assert.Equal(table[330] * 10, cr.GetDouble(0.25f, 10));
            Assert.Equal(5 + table[330] * 5, cr.GetDouble(0.25f, 10, 5));
            Assert.Equal((float)table[330], cr.GetFloat(0.25f));
            Assert.Equal((float)table[330] * 10, cr.GetFloat(0.25f, 10));
            Assert.Equal(5 + (float)table[330] * 5, cr.GetFloat(0.25f, 10, 5));
            // Vector components read at whole-number offsets of the miniseed: Y at 0.25 matches
            // GetFloat at 1.25, and GetVector3's X at 0.25 matches GetVector2's X at 2.25.
            Assert.Equal(cr.GetVector2(2.25f, 1, 0).X, cr.GetVector3(0.25f, 1, 0).X);
            Assert.Equal(cr.GetFloat(1.25f, 1, 0), cr.GetVector2(0.25f, 1, 0).Y);
        }

        [Fact]
        public void Variate_spreads_values_by_the_fraction()
        {
            for (int i = 0; i < 100; i++)
            {
                // A fraction of 0.1 allows ±10%, so 10 ranges over 9 to 11.
                Assert.InRange(Variate.Float(10, .1f), 9, 11);
                var v = Variate.Vector3(new Vector3(10, -20, 0), .1f);
                // Each component varies by its own size: -20 stays within -22 to -18, and 0 stays
                // exactly 0.
                Assert.True(v.X >= 9 && v.X <= 11 && v.Y >= -22 && v.Y <= -18 && v.Z == 0);
                // Half of two seconds either way gives one to three seconds.
                Assert.InRange(Variate.TimeSpan(TimeSpan.FromSeconds(2), .5f), TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(3));
            }
        }

        [Fact]
        public void Perlin_noise_is_seeded_smooth_zero_on_the_lattice_and_repeats_every_256()
        {
            Perlin a = new Perlin(3), b = new Perlin(3);
            // Noise is zero at every integer lattice point, in one, two or three dimensions.
            Assert.Equal(new[] { 0f, 0f, 0f }, new[] { a.Noise(5), a.Noise(2, 3), a.Noise(1, 2, 3) });
            // Shifting x by 256 repeats the same value.
            Assert.Equal(a.Noise(1.25f, 2.5f), a.Noise(257.25f, 2.5f));
            var samples = new List<float>();
            for (float x = 0.05f; x < 4; x += 0.01f)
            {
                float n = a.Noise(x, x * 0.7f, 1.5f);
                Assert.Equal(n, b.Noise(x, x * 0.7f, 1.5f));
                // The steps of 0.01 bound how far the noise moves between neighbouring samples,
                // which shows it is smooth. The spread check after the loop rules out a flat
                // output.
                Assert.InRange(Math.Abs(a.Noise(x + .01f, (x + .01f) * 0.7f, 1.5f) - n), 0, 0.1);
                Assert.InRange(Math.Abs(a.Noise(x + .01f) - a.Noise(x)), 0, 0.05);
                Assert.InRange(Math.Abs(a.Noise(x + .01f, 0.5f) - a.Noise(x, 0.5f)), 0, 0.1);
                samples.Add(n);
            }
            Assert.True(samples.Max() - samples.Min() > 0.2);
        }

        [Fact]
        public void Colors_blend_clamp_and_change_alpha()
        {
            // Halfway from 0 to 255 is 127.5, which is truncated to 127.
            Assert.Equal(new Color(127, 127, 127, 255), Colors.Lerp(Color.Black, Color.White, .5f));
            var ramp = Colors.LerpArray(new[] { Color.Red, Color.Blue, Color.White }, 4);
            // Three colours with 4 steps between each pair give (3-1) · 4 + 1 = 9 entries, the
            // given colours sitting at 0, 4 and 8.
            Assert.Equal(9, ramp.Length);
            Assert.Equal(new[] { Color.Red, new Color(127, 0, 127), Color.Blue, Color.White }, new[] { ramp[0], ramp[2], ramp[4], ramp[8] });
            Assert.Equal(new Color(127, 127, 127, 255), Colors.Mix(Color.White, Color.Black));
            // Mix weights the second colour by the fraction: 255 · 0.75 = 191.25, giving 191.
            Assert.Equal(new Color(191, 191, 191, 255), Colors.Mix(Color.White, Color.Black, .25f));
            var c = new Color(10, 100, 250, 7);
            // All three overloads clamp each channel into 50 to 200 and set alpha to 255.
            Assert.Equal(new Color(50, 100, 200, 255), Colors.Clamp(c, (byte)50, (byte)200));
            Assert.Equal(new Color(50, 100, 200, 255), Colors.Clamp(c, 50, 200));
            Assert.Equal(new Color(50, 100, 200, 255), Colors.Clamp(c, 50f, 200f));
            // The int bounds 260 and 300 do not fit in a byte, and OverflowException is thrown.
            Assert.Throws<OverflowException>(() => Colors.Clamp(c, 260, 300));
            // The colour channels scale with the alpha: 128 at alpha 128 becomes 64 at alpha 64.
            Assert.Equal(new Color(64, 0, 0, 64), new Color(128, 0, 0, 128).AlphaChange(64));
            // Each channel rises by 155, which brings the brightest channel to 255, and alpha is
            // kept.
            Assert.Equal(new Color(255, 205, 175, 9), Colors.Enlighten(new Color(100, 50, 20, 9)));
            // 76 is 0.299 · 255 and 29 is 0.114 · 255, the red and blue luma weights.
            Assert.Equal(new Color(76, 76, 76, 9), Colors.Desaturate(new Color(255, 0, 0, 9)));
            Assert.Equal(29, Colors.DesaturateGray(Color.Blue));
        }

        [Theory]
        [InlineData(255, 0, 0, 0, 1, .5)]
        [InlineData(255, 255, 0, 60, 1, .5)]
        [InlineData(0, 255, 0, 120, 1, .5)]
        [InlineData(0, 255, 255, 180, 1, .5)]
        [InlineData(0, 0, 255, 240, 1, .5)]
        [InlineData(255, 0, 255, 300, 1, .5)]
        [InlineData(255, 128, 128, 0, 1, .751)]
        [InlineData(255, 255, 255, 0, 0, 1)]
        [InlineData(0, 0, 0, 0, 0, 0)]
        public void HSL_of_pure_colours_and_greys(int r, int g, int b, double hue, double saturation, double lightness)
        {
            var hsl = new Color(r, g, b).ToHSL();
            // For (255,128,128), lightness is (255 + 128) / 2 / 255 ≈ 0.751, and greys have zero
            // saturation and hue.
            Assert.Equal(new[] { hue, saturation, lightness }, new double[] { hsl.Hue, hsl.Saturation, hsl.Lightness }, new Within(1e-3));
        }

        /// <summary>
        /// Compares doubles within a tolerance so the three HSL values can be checked together.
        /// </summary>
        class Within : IEqualityComparer<double>
        {
            readonly double tolerance;
            public Within(double tolerance) { this.tolerance = tolerance; }
            public bool Equals(double x, double y) { return Math.Abs(x - y) < tolerance; }
            /// <summary>
            /// A constant hash puts every value in one bucket, leaving the decision to Equals; a
            /// tolerance test could not give equal hashes to nearby values.
            /// </summary>
            public int GetHashCode(double obj) { return 0; }
        }

        [Fact]
        public void Colours_convert_to_system_colours_hex_and_the_byte_palette()
        {
            // System.Drawing takes alpha first, so RGBA (1,2,3,4) becomes FromArgb(4,1,2,3).
            Assert.Equal(System.Drawing.Color.FromArgb(4, 1, 2, 3), new Color(1, 2, 3, 4).ToSystemColor());
            Assert.Equal("&FF8005", new Color(255, 128, 5).ToHex32());
            // Each channel keeps its high nibble: 143 is 0x8F, giving 8.
            Assert.Equal("#F80", new Color(255, 143, 0).ToHex16());
            Assert.Equal(Color.White, ((byte)0).ToByteColor());
            Assert.Equal(Color.Black, ((byte)14).ToByteColor());
            var palette = Color.Red.GetByteColors();
            // Index 200 of the palette matches ToByteColor(200), and fixed entries such as 0 and
            // 14 come before the random ones.
            Assert.Equal(palette[200], ((byte)200).ToByteColor());
            // The random entries are bright: channels from 50, at least one of them 200 or more.
            Assert.All(palette.Skip(15), c => Assert.True(Math.Min(c.R, Math.Min(c.G, c.B)) >= 50 && Math.Max(c.R, Math.Max(c.G, c.B)) >= 200));
        }

        [Fact]
        public void A_graph_plots_bars_column_by_column_into_its_bitmap_and_wraps()
        {
            // Three columns, ten rows, and a background colour of (0, 0, 64).
            var graph = new GraphBitmap(3, 10, 0, 0, 64);
            int bg = System.Drawing.Color.FromArgb(0, 0, 64).ToArgb(), red = System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), green = System.Drawing.Color.FromArgb(0, 255, 0).ToArgb();
            Func<int, int, int> pixel = (x, y) => graph.Bitmap.GetPixel(x, y).ToArgb();

            graph.Plot(.5f, Color.Red);
            // A value of 0.5 fills the lower half of column 0, rows 5 to 9, and leaves the rows
            // above as background.
            Assert.Equal(new[] { bg, red, red }, new[] { pixel(0, 4), pixel(0, 5), pixel(0, 9) });
            Assert.Equal(0, pixel(1, 9)); // not plotted yet

            // A value of 0 draws only background in column 1, and the next call fills column 2
            // completely.
            graph.Plot(0, Color.Red);
            graph.Plot(1, new Color(0, 255, 0));
            // The fourth plot wraps back to column 0 and overwrites its earlier half bar from top
            // to bottom.
            graph.Plot(1, new Color(0, 255, 0));
            Assert.Equal(new[] { green, green, bg, green }, new[] { pixel(0, 0), pixel(0, 9), pixel(1, 9), pixel(2, 0) });
        }
    }
}
