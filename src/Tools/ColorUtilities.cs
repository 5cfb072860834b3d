/*
 * Extension methods that turn an XNA Color into other forms: an HSL value, a System.Drawing color
 * and two hex strings, plus a 256-entry table that maps a byte to a Color. The conversions are
 * independent and share no state. Only the byte table is shared: it is built once, when
 * ByteColorExtension is first initialized, and ToByteColor and GetByteColors both read that same
 * array.
 */
using Microsoft.Xna.Framework;


namespace Tools
{
	public static class HSLExtensions
	{
		/** general extensions **/
		public static HSL ToHSL(this Color color)
		{
			// Hands the whole color to the HSL constructor, so any conversion math happens there
			// and not in this method.
			return new HSL(color);
		}

		public static System.Drawing.Color ToSystemColor(this Color color)
		{
			// FromArgb takes alpha first, then red, green and blue, so all four channels carry
			// over unchanged, transparency included; an XNA Color with A=128 gives a
			// System.Drawing color whose A is also 128.
			return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
	}

	public static class ColorExtensions
	{
		/// <summary>
		/// Builds an ampersand-prefixed hex string with two uppercase digits per channel, in red,
		/// green, blue order; alpha is dropped.
		/// </summary>
		public static string ToHex32(this Color color)
		{
			// X2 pads each byte to two digits, so the result is always seven characters: red 255,
			// green 128, blue 0 gives FF, 80 and 00, and the string &FF8000; a channel of 10
			// becomes 0A, not A.
			return string.Format("&{0}{1}{2}",
				color.R.ToString("X2"),
				color.G.ToString("X2"),
				color.B.ToString("X2"));
		}

		/// <summary>
		/// Builds a three-digit hex string with a leading #, one digit per channel and alpha
		/// dropped; the low four bits of each channel are lost, so nearby colors give the same
		/// string.
		/// </summary>
		public static string ToHex16(this Color color)
		{
			// Integer division by 16 maps each channel from 0 to 255 onto 0 to 15, which always
			// fits in one hex digit: red 255, green 128, blue 0 gives 15, 8 and 0, and the string
			// #F80; red 250 also gives F, because 250 / 16 is 15.
			return string.Format("#{0}{1}{2}",
				(color.R / 16).ToString("X"),
				(color.G / 16).ToString("X"),
				(color.B / 16).ToString("X"));
		}
	}

	/// <summary>
	/// Lets a byte value be shown as a color by looking it up in one shared table.
	/// </summary>
	public static class ByteColorExtension
	{
		public static Color ToByteColor(this byte b)
		{
			// A byte is always 0 to 255 and the table has exactly 256 entries, so the index is
			// never out of range. The same byte keeps returning the same color unless the array
			// handed out by GetByteColors is written to.
			return Colors[b];
		}
		public static Color[] GetByteColors(this Color c)
		{
			// The receiver is not used, so any Color gives the same result. The shared array
			// itself is returned, not a copy, so writing into it changes what ToByteColor returns
			// from then on.
			return Colors;
		}
		/// <summary>
		/// The explicit size 256 makes the compiler demand exactly 256 initializers, so adding or
		/// removing an entry will not compile until the list is back to 256. Entries 0 to 14 are
		/// fixed named colors. Entries 15 to 255 each come from a separate Randomize.Color call
		/// with the same arguments; these calls run once, at type initialization, not on each
		/// lookup. readonly stops the field being reassigned but not its elements being changed.
		/// </summary>
		private static readonly Color[] Colors = new Color[256]
		{
			Color.White, // 0
			Color.Red, // 1
			Color.Blue, // 2
			Color.LightGreen, // 3
			Color.Yellow, // 4
			Color.Purple, // 5
			Color.Pink, // 6
			Color.Cyan, // 7
			Color.Cornsilk, // 8
			Color.DarkTurquoise, // 9
			Color.LemonChiffon, // 10
			Color.MintCream, // 11
			Color.MediumOrchid, // 12
			Color.RoyalBlue, // 13
			Color.Black, // 14
			
			Randomize.Color(50, 255, 200), // 15
			Randomize.Color(50, 255, 200), // 16
			Randomize.Color(50, 255, 200), // 17
			Randomize.Color(50, 255, 200), // 18
			Randomize.Color(50, 255, 200), // 19
			Randomize.Color(50, 255, 200), // 20
			Randomize.Color(50, 255, 200), // 21
			Randomize.Color(50, 255, 200), // 22
			Randomize.Color(50, 255, 200), // 23
			Randomize.Color(50, 255, 200), // 24
			Randomize.Color(50, 255, 200), // 25
			Randomize.Color(50, 255, 200), // 26
			Randomize.Color(50, 255, 200), // 27
			Randomize.Color(50, 255, 200), // 28
			Randomize.Color(50, 255, 200), // 29
			Randomize.Color(50, 255, 200), // 30
			Randomize.Color(50, 255, 200), // 31
			Randomize.Color(50, 255, 200), // 32
			Randomize.Color(50, 255, 200), // 33
			Randomize.Color(50, 255, 200), // 34
			Randomize.Color(50, 255, 200), // 35
			Randomize.Color(50, 255, 200), // 36
			Randomize.Color(50, 255, 200), // 37
			Randomize.Color(50, 255, 200), // 38
			Randomize.Color(50, 255, 200), // 39
			Randomize.Color(50, 255, 200), // 40
			Randomize.Color(50, 255, 200), // 41
			Randomize.Color(50, 255, 200), // 42
			Randomize.Color(50, 255, 200), // 43
			Randomize.Color(50, 255, 200), // 44
			Randomize.Color(50, 255, 200), // 45
			Randomize.Color(50, 255, 200), // 46
			Randomize.Color(50, 255, 200), // 47
			Randomize.Color(50, 255, 200), // 48
			Randomize.Color(50, 255, 200), // 49
			Randomize.Color(50, 255, 200), // 50
			Randomize.Color(50, 255, 200), // 51
			Randomize.Color(50, 255, 200), // 52
			Randomize.Color(50, 255, 200), // 53
			Randomize.Color(50, 255, 200), // 54
			Randomize.Color(50, 255, 200), // 55
			Randomize.Color(50, 255, 200), // 56
			Randomize.Color(50, 255, 200), // 57
			Randomize.Color(50, 255, 200), // 58
			Randomize.Color(50, 255, 200), // 59
			Randomize.Color(50, 255, 200), // 60
			Randomize.Color(50, 255, 200), // 61
			Randomize.Color(50, 255, 200), // 62
			Randomize.Color(50, 255, 200), // 63
			Randomize.Color(50, 255, 200), // 64
			Randomize.Color(50, 255, 200), // 65
			Randomize.Color(50, 255, 200), // 66
			Randomize.Color(50, 255, 200), // 67
			Randomize.Color(50, 255, 200), // 68
			Randomize.Color(50, 255, 200), // 69
			Randomize.Color(50, 255, 200), // 70
			Randomize.Color(50, 255, 200), // 71
			Randomize.Color(50, 255, 200), // 72
			Randomize.Color(50, 255, 200), // 73
			Randomize.Color(50, 255, 200), // 74
			Randomize.Color(50, 255, 200), // 75
			Randomize.Color(50, 255, 200), // 76
			Randomize.Color(50, 255, 200), // 77
			Randomize.Color(50, 255, 200), // 78
			Randomize.Color(50, 255, 200), // 79
			Randomize.Color(50, 255, 200), // 80
			Randomize.Color(50, 255, 200), // 81
			Randomize.Color(50, 255, 200), // 82
			Randomize.Color(50, 255, 200), // 83
			Randomize.Color(50, 255, 200), // 84
			Randomize.Color(50, 255, 200), // 85
			Randomize.Color(50, 255, 200), // 86
			Randomize.Color(50, 255, 200), // 87
			Randomize.Color(50, 255, 200), // 88
			Randomize.Color(50, 255, 200), // 89
			Randomize.Color(50, 255, 200), // 90
			Randomize.Color(50, 255, 200), // 91
			Randomize.Color(50, 255, 200), // 92
			Randomize.Color(50, 255, 200), // 93
			Randomize.Color(50, 255, 200), // 94
			Randomize.Color(50, 255, 200), // 95
			Randomize.Color(50, 255, 200), // 96
			Randomize.Color(50, 255, 200), // 97
			Randomize.Color(50, 255, 200), // 98
			Randomize.Color(50, 255, 200), // 99
			Randomize.Color(50, 255, 200), // 100
			Randomize.Color(50, 255, 200), // 101
			Randomize.Color(50, 255, 200), // 102
			Randomize.Color(50, 255, 200), // 103
			Randomize.Color(50, 255, 200), // 104
			Randomize.Color(50, 255, 200), // 105
			Randomize.Color(50, 255, 200), // 106
			Randomize.Color(50, 255, 200), // 107
			Randomize.Color(50, 255, 200), // 108
			Randomize.Color(50, 255, 200), // 109
			Randomize.Color(50, 255, 200), // 110
			Randomize.Color(50, 255, 200), // 111
			Randomize.Color(50, 255, 200), // 112
			Randomize.Color(50, 255, 200), // 113
			Randomize.Color(50, 255, 200), // 114
			Randomize.Color(50, 255, 200), // 115
			Randomize.Color(50, 255, 200), // 116
			Randomize.Color(50, 255, 200), // 117
			Randomize.Color(50, 255, 200), // 118
			Randomize.Color(50, 255, 200), // 119
			Randomize.Color(50, 255, 200), // 120
			Randomize.Color(50, 255, 200), // 121
			Randomize.Color(50, 255, 200), // 122
			Randomize.Color(50, 255, 200), // 123
			Randomize.Color(50, 255, 200), // 124
			Randomize.Color(50, 255, 200), // 125
			Randomize.Color(50, 255, 200), // 126
			Randomize.Color(50, 255, 200), // 127
			Randomize.Color(50, 255, 200), // 128
			Randomize.Color(50, 255, 200), // 129
			Randomize.Color(50, 255, 200), // 130
			Randomize.Color(50, 255, 200), // 131
			Randomize.Color(50, 255, 200), // 132
			Randomize.Color(50, 255, 200), // 133
			Randomize.Color(50, 255, 200), // 134
			Randomize.Color(50, 255, 200), // 135
			Randomize.Color(50, 255, 200), // 136
			Randomize.Color(50, 255, 200), // 137
			Randomize.Color(50, 255, 200), // 138
			Randomize.Color(50, 255, 200), // 139
			Randomize.Color(50, 255, 200), // 140
			Randomize.Color(50, 255, 200), // 141
			Randomize.Color(50, 255, 200), // 142
			Randomize.Color(50, 255, 200), // 143
			Randomize.Color(50, 255, 200), // 144
			Randomize.Color(50, 255, 200), // 145
			Randomize.Color(50, 255, 200), // 146
			Randomize.Color(50, 255, 200), // 147
			Randomize.Color(50, 255, 200), // 148
			Randomize.Color(50, 255, 200), // 149
			Randomize.Color(50, 255, 200), // 150
			Randomize.Color(50, 255, 200), // 151
			Randomize.Color(50, 255, 200), // 152
			Randomize.Color(50, 255, 200), // 153
			Randomize.Color(50, 255, 200), // 154
			Randomize.Color(50, 255, 200), // 155
			Randomize.Color(50, 255, 200), // 156
			Randomize.Color(50, 255, 200), // 157
			Randomize.Color(50, 255, 200), // 158
			Randomize.Color(50, 255, 200), // 159
			Randomize.Color(50, 255, 200), // 160
			Randomize.Color(50, 255, 200), // 161
			Randomize.Color(50, 255, 200), // 162
			Randomize.Color(50, 255, 200), // 163
			Randomize.Color(50, 255, 200), // 164
			Randomize.Color(50, 255, 200), // 165
			Randomize.Color(50, 255, 200), // 166
			Randomize.Color(50, 255, 200), // 167
			Randomize.Color(50, 255, 200), // 168
			Randomize.Color(50, 255, 200), // 169
			Randomize.Color(50, 255, 200), // 170
			Randomize.Color(50, 255, 200), // 171
			Randomize.Color(50, 255, 200), // 172
			Randomize.Color(50, 255, 200), // 173
			Randomize.Color(50, 255, 200), // 174
			Randomize.Color(50, 255, 200), // 175
			Randomize.Color(50, 255, 200), // 176
			Randomize.Color(50, 255, 200), // 177
			Randomize.Color(50, 255, 200), // 178
			Randomize.Color(50, 255, 200), // 179
			Randomize.Color(50, 255, 200), // 180
			Randomize.Color(50, 255, 200), // 181
			Randomize.Color(50, 255, 200), // 182
			Randomize.Color(50, 255, 200), // 183
			Randomize.Color(50, 255, 200), // 184
			Randomize.Color(50, 255, 200), // 185
			Randomize.Color(50, 255, 200), // 186
			Randomize.Color(50, 255, 200), // 187
			Randomize.Color(50, 255, 200), // 188
			Randomize.Color(50, 255, 200), // 189
			Randomize.Color(50, 255, 200), // 190
			Randomize.Color(50, 255, 200), // 191
			Randomize.Color(50, 255, 200), // 192
			Randomize.Color(50, 255, 200), // 193
			Randomize.Color(50, 255, 200), // 194
			Randomize.Color(50, 255, 200), // 195
			Randomize.Color(50, 255, 200), // 196
			Randomize.Color(50, 255, 200), // 197
			Randomize.Color(50, 255, 200), // 198
			Randomize.Color(50, 255, 200), // 199
			Randomize.Color(50, 255, 200), // 200
			Randomize.Color(50, 255, 200), // 201
			Randomize.Color(50, 255, 200), // 202
			Randomize.Color(50, 255, 200), // 203
			Randomize.Color(50, 255, 200), // 204
			Randomize.Color(50, 255, 200), // 205
			Randomize.Color(50, 255, 200), // 206
			Randomize.Color(50, 255, 200), // 207
			Randomize.Color(50, 255, 200), // 208
			Randomize.Color(50, 255, 200), // 209
			Randomize.Color(50, 255, 200), // 210
			Randomize.Color(50, 255, 200), // 211
			Randomize.Color(50, 255, 200), // 212
			Randomize.Color(50, 255, 200), // 213
			Randomize.Color(50, 255, 200), // 214
			Randomize.Color(50, 255, 200), // 215
			Randomize.Color(50, 255, 200), // 216
			Randomize.Color(50, 255, 200), // 217
			Randomize.Color(50, 255, 200), // 218
			Randomize.Color(50, 255, 200), // 219
			Randomize.Color(50, 255, 200), // 220
			Randomize.Color(50, 255, 200), // 221
			Randomize.Color(50, 255, 200), // 222
			Randomize.Color(50, 255, 200), // 223
			Randomize.Color(50, 255, 200), // 224
			Randomize.Color(50, 255, 200), // 225
			Randomize.Color(50, 255, 200), // 226
			Randomize.Color(50, 255, 200), // 227
			Randomize.Color(50, 255, 200), // 228
			Randomize.Color(50, 255, 200), // 229
			Randomize.Color(50, 255, 200), // 230
			Randomize.Color(50, 255, 200), // 231
			Randomize.Color(50, 255, 200), // 232
			Randomize.Color(50, 255, 200), // 233
			Randomize.Color(50, 255, 200), // 234
			Randomize.Color(50, 255, 200), // 235
			Randomize.Color(50, 255, 200), // 236
			Randomize.Color(50, 255, 200), // 237
			Randomize.Color(50, 255, 200), // 238
			Randomize.Color(50, 255, 200), // 239
			Randomize.Color(50, 255, 200), // 240
			Randomize.Color(50, 255, 200), // 241
			Randomize.Color(50, 255, 200), // 242
			Randomize.Color(50, 255, 200), // 243
			Randomize.Color(50, 255, 200), // 244
			Randomize.Color(50, 255, 200), // 245
			Randomize.Color(50, 255, 200), // 246
			Randomize.Color(50, 255, 200), // 247
			Randomize.Color(50, 255, 200), // 248
			Randomize.Color(50, 255, 200), // 249
			Randomize.Color(50, 255, 200), // 250
			Randomize.Color(50, 255, 200), // 251
			Randomize.Color(50, 255, 200), // 252
			Randomize.Color(50, 255, 200), // 253
			Randomize.Color(50, 255, 200), // 254
			Randomize.Color(50, 255, 200), // 255
		};
	}
}
