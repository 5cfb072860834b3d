/*
 * Two test classes. RegVarTests saves typed settings through RegVarMaster under a registry key of
 * its own, deleted in Dispose. ToolsDataTests checks standalone helpers: TimeOfDay arithmetic on
 * an 86400-second day that wraps at midnight, string formatting and wrapping measured with the
 * "font1" SpriteFont, grid and bit-packing helpers, Min and Max, HalfByte, Byte3 and Stepper3. The
 * wrap and cursor cases depend on that font's glyph widths; the WordWrapPixel comment gives them
 * as 7 pixels per character.
 */
using System;
using System.Text;
using Microsoft.Win32;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Tools;
using Xunit;

namespace Limit.Tests
{
    /// <summary>Settings in Mono's registry (~/.mono/registry), under a key of the test's own that is deleted after.</summary>
    public class RegVarTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each test object's key apart from the others.
        /// </summary>
        readonly string path = "LimitTests_RegVar" + Guid.NewGuid().ToString("N");

        public void Dispose()
        {
            // The key is closed before its tree is deleted.
            RegVarMaster.Reg.Close();
            Registry.CurrentUser.DeleteSubKeyTree(path);
        }

        [Fact]
        public void Each_kind_of_setting_is_saved_and_read_back_by_a_new_variable_with_its_key()
        {
            RegVarMaster.Active = false;
            // While RegVarMaster is inactive, reading a value throws.
            Assert.Throws<Exception>(() => new RegInt("T_Int").Value);
            RegVarMaster.Initialize(path);

            Assert.Equal(7, (int)new RegInt("T_Int", 7)); // missing value keeps the default
            new RegBool("T_Bool").Value = true;
            new RegInt("T_Int").Value = -3;
            new RegFloat("T_Float").Value = 0.5f;
            new RegVector3("T_Vector").Value = new Vector3(1.5f, 0, -2);
            new RegString("T_String").Value = "a b";
            new RegPoint("T_Point").Value = new Point2(640, 480);

            // A bool is stored as the integer 1. Floats, vectors and points are stored as text,
            // with components separated by spaces.
            Assert.Equal(1, RegVarMaster.Reg.GetValue("T_Bool"));
            Assert.Equal("0.5", RegVarMaster.Reg.GetValue("T_Float"));
            Assert.Equal("1.5 0 -2", RegVarMaster.Reg.GetValue("T_Vector"));
            Assert.Equal("640 480", RegVarMaster.Reg.GetValue("T_Point"));
            Assert.True(new RegBool("T_Bool"));
            Assert.Equal(-3, (int)new RegInt("T_Int", 7));
            Assert.Equal(0.5f, (float)new RegFloat("T_Float"));
            Assert.Equal(new Vector3(1.5f, 0, -2), (Vector3)new RegVector3("T_Vector"));
            Assert.Equal("a b", (string)new RegString("T_String"));
            Assert.Equal(new Point2(640, 480), (Point2)new RegPoint("T_Point"));
            // The friendly name is the type name without its "Reg" prefix: RegInt gives "Int".
            Assert.Equal("Int", new RegInt("T_Int").FriendlyName);
        }

        [Fact]
        public void Initialize_announces_earlier_variables_and_the_cached_value_wins_over_its_source()
        {
            int announced = 0, source = 5;
            RegVarMaster.Active = false;
            // Created while inactive, so it is announced only when Initialize runs. Initialize
            // hands it the default 2, which sets both announced and source.
            var setting = new RegInt("T_Checked", 2, v => { announced = v; source = v; }, () => source);
            RegVarMaster.Initialize(path);
            Assert.Equal(2, announced);

            source = 9;
            Assert.Equal(2, setting.Value);
            // The cached 2 wins over the changed source of 9, and reading Value writes the 2 back
            // to the source.
            Assert.Equal(2, source);

            // With no source to check, a variable made after Initialize announces the saved value.
            int loaded = 0;
            new RegInt("T_Checked", 0, v => loaded = v);
            Assert.Equal(2, loaded);
        }
    }

    public class ToolsDataTests
    {
        /// <summary>
        /// The font is loaded once for the whole class, from the Data folder.
        /// </summary>
        static readonly SpriteFont font = new ContentManager { RootDirectory = "Data" }.Load<SpriteFont>("font1");

        [Theory]
        [InlineData("23:00", "01:00", 7200)]
        [InlineData("01:00", "23:00", 79200)]
        [InlineData("12:00", "12:00", 86400)]
        public void Difference_runs_forward_through_midnight_on_a_day_of_86400_seconds(string from, string to, int seconds)
        {
            Assert.Equal(seconds, TimeOfDay.Difference(from, to));
        }

        [Theory]
        [InlineData("13:00", "15:40", .3f, "13:48:00")]
        [InlineData("23:00", "01:00", .25f, "23:30:00")]
        [InlineData("23:00", "01:00", .75f, "00:30:00")]
        [InlineData("00:00", "235959", 1f, "23:59:59")]
        public void Lerp_crosses_midnight(string from, string to, float phase, string expected)
        {
            Assert.Equal(expected, TimeOfDay.Lerp(from, to, phase).ToString());
        }

        [Fact]
        public void InvertLerp_and_IsLater_count_times_before_the_start_in_the_next_day()
        {
            Assert.Equal(.5f, TimeOfDay.InvertLerp("23:00", "01:00", "00:00"));
            // 02:00 lies past the 01:00 end when counted from 23:00, and the result stops at 1.
            Assert.Equal(1f, TimeOfDay.InvertLerp("23:00", "01:00", "02:00"));
            Assert.Equal(1f, TimeOfDay.InvertLerp("05:00", "05:00", "02:00"));
            // Times are counted from the third argument: from 12:00, 00:00 is 12 h later and
            // 23:59:59 is 11:59:59 later, so the first is the later one.
            Assert.True(TimeOfDay.IsLater("0000", "235959", "1200"));
            Assert.True(TimeOfDay.IsLater("0100", "2330", "2200"));
            // Equal times are not later, but they do count as later-or-equal.
            Assert.False(TimeOfDay.IsLater("1400", "1400", "1200"));
            Assert.True(TimeOfDay.IsLaterOrEqual("1400", "1400", "1200"));
        }

        [Theory]
        [InlineData("1412", "14:12:00")]
        [InlineData("141315", "14:13:15")]
        [InlineData("19:59.01", "19:59:01")]
        [InlineData("19,11", "19:11:00")]
        [InlineData("29:99", "23:59:00")]
        public void Times_are_read_from_text_in_several_forms(string text, string expected)
        {
            Assert.True(TimeOfDay.CorrectTimeFormat(text));
            Assert.Equal(expected, new TimeOfDay(text).ToString());
        }

        [Fact]
        public void Bad_time_text_is_refused_and_setters_clamp_the_part_they_set()
        {
            // Three digits fit no accepted form, and letters are refused.
            Assert.False(TimeOfDay.CorrectTimeFormat("123"));
            Assert.False(TimeOfDay.CorrectTimeFormat("ab:cd"));
            Assert.Throws<Exception>(() => new TimeOfDay("ab:cd"));
            Assert.Throws<Exception>(() => new TimeOfDay("12345"));
            var t = new TimeOfDay(13, 48, 20);
            // The Hour setter clamps 30 to 23 and leaves the minutes and seconds as they were.
            t.Hour = 30;
            Assert.Equal("23:48:20", t.ToString());
            Assert.Equal("11:59:59", new TimeOfDay(.5f).ToString());
            // Seconds past MaxSeconds give a phase of exactly 1.
            Assert.Equal(1f, new TimeOfDay(TimeOfDay.MaxSeconds + 5).Phase);
        }

        [Fact]
        public void Number_and_line_helpers()
        {
            Assert.Equal("2nd", Strings.GetPrefix(2));
            // 11 takes "th", not "st".
            Assert.Equal("11th", Strings.GetPrefix(11));
            Assert.Equal("Third", Strings.NumToCounterString(3));
            Assert.Equal("22nd", Strings.NumToCounterString(22));
            // LineClamp keeps only the last 2 lines.
            Assert.Equal("b\nc", Strings.LineClamp("a\nb\nc", 2));
            Assert.Equal(4, Strings.LastIndexOf("abcabc", "bc"));
            // A search string longer than the text gives -1.
            Assert.Equal(-1, Strings.LastIndexOf("ab", "abc"));
            Assert.Equal(2, Strings.CountChars("a.b.", '.'));
            Assert.Equal(1, Strings.RowIndex("a\nbc", 3));
            // Index 4 lies past the end of the 4-character text, which throws.
            Assert.Throws<Exception>(() => Strings.RowIndex("a\nbc", 4));
            Assert.Equal("0.5kb", 512.BytesToFilesize());
            Assert.Equal("2.9mb", 3000000.BytesToFilesize());
            Assert.Equal("1500b", 1500L.BytesToFilesize());
            // The int 512 becomes 512/1024 kb, while the long 1500 stays in bytes. 3000000/1048576
            // rounds to 2.9mb, and 5000000000000/1073741824 rounds to 4656.6gb.
            Assert.Equal("4656.6gb", 5000000000000L.BytesToFilesize());
            Assert.Equal("RefString", Strings.FriendlyClassName(new RefString()));
        }

        [Theory]
        [InlineData("192.168.0.255", true)]
        [InlineData("1.2.3", false)]
        [InlineData("1.2.3.256", false)]
        [InlineData("1..2.3", false)]
        public void IsIP(string text, bool expected)
        {
            Assert.Equal(expected, Strings.IsIP(text));
        }

        [Fact]
        public void WordWrapPixel_keeps_every_word_once_and_leaves_rows_that_fit()
        {
            // 8 characters of 7 pixels fit in 56.
            Assert.Equal("aaa bbb \nccc\nddd eee \nfff\nok\n", Strings.WordWrapPixel("aaa bbb ccc\nddd eee fff\nok", font, 56));
        }

        [Fact]
        public void WrapWord_breaks_each_line_at_its_own_space()
        {
            // At 7 pixels a character, a width of 14 fits two characters. Breaks the method
            // inserts are written as CRLF, while newlines from the source text are kept as they
            // are.
            var target = new StringBuilder();
            Strings.WrapWord(new StringBuilder("ab cd ef"), target, font, new Rectangle(0, 0, 14, 100), 1f);
            Assert.Equal("ab\r\ncd\r\nef", target.ToString());
            target.Clear();
            Strings.WrapWord(new StringBuilder("ab\ncd ef"), target, font, new Rectangle(0, 0, 21, 100), 1f);
            Assert.Equal("ab\ncd\r\nef", target.ToString());
            // A word longer than the line, after a break with no space since.
            target.Clear();
            Strings.WrapWord(new StringBuilder("ab cdefg"), target, font, new Rectangle(0, 0, 21, 100), 1f);
            // "cdefg" does not fit on a 3-character line and is cut into "cde" and "fg".
            Assert.Equal("ab\r\ncde\r\nfg", target.ToString());
        }

        [Fact]
        public void WordWrap3_fills_lines_up_to_the_width()
        {
            // At 7 pixels a character, the width of 70 fits 10 characters; each word keeps its
            // trailing space.
            Assert.Equal("aaaa bbbbb \ncc ", Strings.WordWrap3("aaaa bbbbb cc", font, 70));
        }

        [Theory]
        [InlineData(100, 20, true, 8, 1, 4)]
        [InlineData(0, 0, true, 0, 0, 0)]
        [InlineData(17, 20, false, 6, 1, 2)]
        [InlineData(-1, 0, false, -1, 0, 0)]
        public void CursorIndex_finds_the_row_and_column_under_the_mouse(float x, float y, bool outside, int index, int row, int column)
        {
            Assert.Equal(index, Strings.CursorIndex("abc\ndefg", font, new Vector2(x, y), 14, 7, outside, out int r, out int c, out _));
            Assert.Equal(row, r);
            Assert.Equal(column, c);
        }

        [Fact]
        public void Grids_turn_and_flip_into_new_arrays()
        {
            var grid = new[,] { { 1, 2, 3 }, { 4, 5, 6 } };
            // Rotating the 2 by 3 grid gives a new 3 by 2 array.
            Assert.Equal(new[,] { { 4, 1 }, { 5, 2 }, { 6, 3 } }, Collections.RotateArrayCCW(grid));
            Assert.Equal(new[,] { { 4, 5, 6 }, { 1, 2, 3 } }, Collections.FlipHorizontal(grid));
            Assert.Equal(new[,] { { 3, 2, 1 }, { 6, 5, 4 } }, Collections.FlipVertical(grid));
            Assert.Equal(6, Collections.TryGet(grid, 1, 2));
            Assert.Equal(0, Collections.TryGet(grid, 2, 0));
            // Indices out of range return the element default, 0, without throwing.
            Assert.Equal(0, Collections.TryGet(new[] { 1 }, -1));
        }

        [Fact]
        public void Packing_puts_bits_and_bytes_into_ints_and_back()
        {
            var bits = new bool[64];
            bits[33] = true;
            // Bit 33 is bit 1 of the second int, so that int is 2.
            Assert.Equal(new[] { 0, 2 }, Packing.BoolPack(bits));
            Assert.Equal(bits, Packing.BoolUnpack(new[] { 0, 2 }));
            var bytes = new byte[] { 1, 0, 0, 0, 0, 1, 0, 0 };
            // Each group of 4 bytes becomes one int with the first byte lowest, so 0,1,0,0 gives
            // 256.
            Assert.Equal(new[] { 1, 256 }, Packing.BytePack(bytes));
            Assert.Equal(bytes, Packing.ByteUnpack(new[] { 1, 256 }));
            Assert.Throws<Exception>(() => Packing.BoolPack(new bool[31]));
            // Input lengths that are not whole multiples of 32 bits or 4 bytes are refused.
            Assert.Throws<Exception>(() => Packing.BytePack(new byte[3]));
        }

        [Fact]
        public void Min_and_Max_return_the_second_value_unless_the_first_wins_the_comparison()
        {
            Assert.Equal(1f, float.NaN.Min(1f));
            // A comparison with NaN is false, so Min returns its second argument: 1 in the first
            // case, NaN in the second.
            Assert.True(float.IsNaN(1f.Min(float.NaN)));
            Assert.Equal(2f, 1f.Max(2f));
            Assert.Equal(1, 3.Min(1));
            Assert.Equal(3, 3.Max(1));
        }

        [Fact]
        public void HalfByte_keeps_two_nibbles_in_one_byte()
        {
            HalfByte hb = (byte)0x3A;
            // One is the low nibble and Two the high one, so 0x3A gives One = 0xA.
            Assert.Equal(0xA, hb.One);
            hb.Two = 5;
            Assert.Equal(0x5A, (byte)hb);
            hb.One = 1;
            Assert.Equal(0x51, (byte)hb);
            // A nibble holds only 0 to 15.
            Assert.Throws<ArgumentOutOfRangeException>(() => hb.Two = 16);
        }

        [Fact]
        public void Byte3_converts_with_Point3_and_compares_all_three_bytes()
        {
            var b = (Byte3)new Point3(300, 1, 2);
            // 300 does not fit in a byte and wraps to 44, which is 300 - 256.
            Assert.Equal("{ 44, 1, 2 }", b.ToString());
            Assert.True(b == new Byte3(44, 1, 2));
            Assert.True(b != new Byte3(44, 1, 3));
            Point3 p = Byte3.One;
            Assert.Equal(new Point3(1, 1, 1), p);
        }

        [Fact]
        public void Stepper3_runs_X_fastest_and_wraps_to_zero()
        {
            var s = new Stepper3(new Point3(1, 0, 0), new Point3(5, 3, 2)) { Increment = 2 };
            var seen = new StringBuilder();
            for (int i = 0; i < 6; i++) { s.Step(); seen.Append(s.Value.X).Append(s.Value.Y).Append(s.Value.Z).Append(' '); }
            // Each step adds 2 to X. When an axis reaches its bound it resets to 0 and the next
            // axis also gains 2. From (5, 2, 0) upward, X hits 5 and resets, Y reaches 4 of 3 and
            // resets, and Z reaches 2 of 2 and resets, which gives 000.
            Assert.Equal("300 020 220 420 000 200 ", seen.ToString());
        }
    }
}
