using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tools
{
	/// <summary>
	/// String helpers for ordinals, word wrapping, caret hit-testing and file-size labels; methods
	/// taking a SpriteFont measure in that font's pixels.
	/// </summary>
	public static class Strings
	{
		public static string GetPrefix(int Number)
		{
			// Only 1, 2 and 3 get special endings; every other value, including 11, 12, 13, 21 and
			// 0, gets "th".
			if (Number == 1)
				return "1st";
			else if (Number == 2)
				return "2nd";
			else if (Number == 3)
				return "3rd";
			else
				return Number.ToString() + "th";
		}

		public static bool IsIP(string ip)
		{
			try
			{
				// Any part that fails to parse (empty, letters, too large for an int) throws and
				// is caught below, so "1..2.3" returns false.
				string[] values = ip.Split('.');
				if (values.Length != 4)
					return false;

				foreach (string i in values)
				{
					// Leading signs and whitespace pass through Convert, so "+1. 2.3.4" counts as
					// valid.
					if (Convert.ToInt32(i) > 255 || Convert.ToInt32(i) < 0)
						return false;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		public static string LineClamp(string input, int NumberOfLines)
		{
			// Keeps only the last NumberOfLines lines, e.g. 5 lines clamped to 2 returns lines 4
			// and 5 joined by '\n'.
			string[] lines = input.Split('\n');

			if (lines.Length <= NumberOfLines)
				return input;

			string ret = "";
			for (int i = lines.Length - NumberOfLines; i < lines.Length; i++)
				ret += lines[i] + '\n';

			// Drops the trailing '\n' added after the final kept line.
			ret = ret.Substring(0, ret.Length - 1);
			return ret;
		}

		public static string GetNumberSuffix(int number)
		{
			// The last digit decides, except that 11, 12 and 13 (and 111, ...) take "th"; a
			// negative input gives a negative remainder and falls to "th".
			if (number % 100 / 10 == 1)
				return "th";
			number %= 10;
			switch (number)
			{
				case 1:
					return "st";
				case 2:
					return "nd";
				case 3:
					return "rd";
				default:
					return "th";
			}
		}

		public static string NumToCounterString(int num)
		{
			switch (num)
			{
				case 0: return "Zero";
				case 1: return "First";
				case 2: return "Second";
				case 3: return "Third";
				case 4: return "Fourth";
				case 5: return "Fifth";
				case 6: return "Sixth";
				case 7: return "Seventh";
				case 8: return "Eighth";
				case 9: return "Ninth";
				case 10: return "Tenth";
				default:
					// Above ten, the number plus the last-digit suffix, e.g. 22 gives "22nd".
					return num + GetNumberSuffix(num);
			}
		}

		public static int LastIndexOf(string line, string searchfor)
		{
			// Scans from the right so the first match found is the last occurrence; a search
			// string longer than the line returns -1 without looping.
			for (int i = line.Length - searchfor.Length; i >= 0; i--)
				if (line.Substring(i, searchfor.Length) == searchfor)
					return i;

			return -1;
		}

		public static string WordWrapPixel(string text, SpriteFont Font, int pageWidthInPixels)
		{
			string modifiedText = "";
			string[] textParts = text.Split('\n');
			//for each row of text
			string curLine = "";
			for (int i = 0; i < textParts.Length; i++)
			{
				//if the row is bigger than the max width, split it and add back up word by word
				if (Font.MeasureString(textParts[i]).X > pageWidthInPixels)
				{
					string[] subparts = textParts[i].Split(' ');
					for (int j = 0; j < subparts.Length; j++)
					{
						// The test includes a leading space, so a word that alone exceeds the
						// width still starts a new line and is never split.
						if (Font.MeasureString(curLine + " " + subparts[j]).X > pageWidthInPixels)
						{
							modifiedText += curLine + "\n";
							curLine = "";
						}
						if (j == subparts.Length - 1)  //last one
						{
							// The final word ends the row, and curLine is cleared for the next
							// overlong row.
							modifiedText += curLine + subparts[subparts.Length - 1] + "\n";
							curLine = "";
						}
						else
						{
							curLine += subparts[j] + " ";
						}
					}
				}
				else //if the row isnt to big, add the row back
					modifiedText += textParts[i] + "\n";
			}

			return modifiedText;
		}

		public static string FriendlyClassName(object obj)
		{
			string wholeName = obj.ToString();
			int LastIndexOfPeriod = wholeName.LastIndexOf('.');
			// The text after the last period; with no period, LastIndexOf gives -1 and the whole
			// name is returned.
			return wholeName.Substring(LastIndexOfPeriod + 1);
		}

		public static int CountChars(string input, char Char)
		{
			int count = 0;
			for (int i = 0; i < input.Length; i++)
				if (input[i] == Char)
					count++;

			return count;
		}

		public static int CursorIndex(string text, SpriteFont font, Vector2 mouseRelative, float precalcLineHeight, float precalcCharWidthAvg, bool includeOutOfBounds, out int Row, out int Charnum, out string line)
		{
			Row = 0;
			Charnum = 0;
			line = null;

			if (text.Length == 0)
				return 0;

			// Returns a flat character index into text, counting each '\n' as one character, plus
			// the row and column through the out parameters.
			Vector2 measureText = font.MeasureString(text);
			if (includeOutOfBounds)
				mouseRelative = new Vector2(MathHelper.Clamp(mouseRelative.X, 0, measureText.X + precalcCharWidthAvg), MathHelper.Clamp(mouseRelative.Y, 0, measureText.Y));
			else if (mouseRelative.X < 0 || mouseRelative.Y < 0 || mouseRelative.X > measureText.X || mouseRelative.Y > measureText.Y)
				return -1;

			string[] lines = text.Split('\n');
			// Row comes from a fixed line height, clamped to the last line so a click below the
			// text lands on it.
			int LineNum = Math.Min(((int)(mouseRelative.Y / precalcLineHeight)), lines.Length - 1);

			int CharNum = 0;
			line = lines[LineNum];
			float halfCharWidth = precalcCharWidthAvg / 2f;

			if (mouseRelative.X >= font.MeasureString(line).X - halfCharWidth)
				CharNum = line.Length;
			else if (mouseRelative.X > -halfCharWidth && line.Length > 0)
			{
				// Starting guess for the column; the loop below walks one character at a time
				// until the mouse falls inside that character's widened box.
				CharNum = (int)Math.Round(Math.Min(line.Length - 1, measureText.X / precalcCharWidthAvg)); //Guess the char location
				float width = font.MeasureString(line[CharNum].ToString()).X;
				float leftAlign = CharNum == 0 ? 0 : font.MeasureString(line.Substring(0, CharNum)).X;

				while (!(mouseRelative.X > leftAlign - halfCharWidth && mouseRelative.X < leftAlign + width + halfCharWidth))
				{
					if (mouseRelative.X > leftAlign + width + halfCharWidth)
						CharNum++;
					else
						CharNum--;

					// Stops the walk at either end of the line; CharNum may then be -1 or
					// line.Length.
					if (CharNum < 0 || CharNum >= line.Length)
					{
						break;
					}

					width = font.MeasureString(line[CharNum].ToString()).X;
					leftAlign = CharNum == 0 ? 0 : font.MeasureString(line.Substring(0, CharNum)).X;
				}
			}

			Row = LineNum;
			Charnum = CharNum;

			//Calculate index
			int charIndex = 0;
			for (int i = 0; i < LineNum; i++)
				charIndex += lines[i].Length + 1;
			charIndex += CharNum;

			return charIndex;
		}

		public static int RowIndex(string text, int charIndex)
		{
			// Note the bound is strict, so an index equal to text.Length (caret at the end)
			// throws.
			if (charIndex >= text.Length)
				throw new Exception("charIndex must be within text length.");
			int numRows = 0;
			for (int i = 0; i < charIndex; i++)
			{
				if (text[i] == '\n')
					numRows++;
			}
			return numRows;
		}

		/// <summary>
		/// Reused one-character buffer to measure without allocating a string; not safe for
		/// concurrent callers.
		/// </summary>
		static StringBuilder builder = new StringBuilder(" ");
		public static Vector2 MeasureChar(SpriteFont font, char character)
		{
			builder[0] = character;
			return font.MeasureString(builder);
		}

		public static char[] NewLine = { '\r', '\n' };
		/// <summary>
		/// Writes into target while reading original, so target must begin empty; breaks go at
		/// target's own positions, which inserted line breaks have moved ahead of i.
		/// </summary>
		public static void WrapWord(StringBuilder original, StringBuilder target, SpriteFont font, Rectangle bounds, float scale)
		{
			// -1 while no whitespace has come since the last line break.
			int lastWhiteSpace = -1;
			float currentLineWidth = 0.0f;
			float currentWordWidth = 0.0f;
			float characterWidth = 0.0f;

			for (int i = 0; i < original.Length; i++)
			{
				char character = original[i];
				characterWidth = MeasureChar(font, character).X * scale;

				// Append character width.
				currentLineWidth += characterWidth;
				currentWordWidth += characterWidth;

				// End of line or world?
				if (character != '\r' && character != '\n')
				{
					// Break line if width is exceeded.
					if (currentLineWidth > bounds.Width)
					{
						// Could not have fit last word into empty line? Then let's just break the line at the current character.
						if (char.IsWhiteSpace(character))
						{
							// Add line break.
							target.Append(NewLine);

							// Reset states.
							currentLineWidth = 0.0f;
							currentWordWidth = 0.0f;
							characterWidth = 0.0f;
							lastWhiteSpace = -1;

							continue;
						}
						else if (lastWhiteSpace < 0)
						{
							// No whitespace on this line: the word is broken at the current character.
							target.Append(NewLine);
							currentLineWidth = characterWidth;
							currentWordWidth = 0.0f;
						}
						else
						{
							// Go back and insert newline after last whitespace.
							target.Insert(lastWhiteSpace, NewLine);
							// Removes the whitespace character that followed the insert, replacing
							// it with the line break.
							target.Remove(lastWhiteSpace + NewLine.Length, 1);
							// The word being typed carries its width over to the new line.
							currentLineWidth = currentWordWidth;
							currentWordWidth = 0.0f;
							lastWhiteSpace = -1;
						}
					}
					else
					{
						// If a new word starts, remember the position to insert an eventual line break after this word.
						if (char.IsWhiteSpace(character))
						{
							lastWhiteSpace = target.Length;
							currentWordWidth = 0.0f;
						}
					}
				}
				else // Reset.
				{
					currentWordWidth = 0;
					currentLineWidth = 0;
					lastWhiteSpace = -1;
				}

				// Add character on current line.
				target.Append(character);
			}
		}

		public static string WordWrap3(string text, SpriteFont font, int width)
		{
			string done = string.Empty;
			string tmp = string.Empty;
			var words = text.Split(' ');
			foreach (var word in words)
			{
				if (font.MeasureString(tmp + word).X > width)
				{
					done += tmp + '\n';
					tmp = string.Empty;
				}
				tmp += word + ' ';
			}
			return done + tmp;
		}

		private static readonly string[] fileSizePrefix = { "b", "kb", "mb", "gb" };
		public static string BytesToFilesize(this int input)
		{
			int i;
			float bytes = input;

			for (i = 0; i < fileSizePrefix.Length - 1; i++)
			{
				// The int version always divides at least once, so 500 gives "0.5kb"; the result
				// reaches "gb" at most.
				bytes /= 1024;

				if (bytes < 2000)
				{
					break;
				}
			}

			// i is one short of the prefix index because of the initial division, e.g. 3,000,000
			// bytes gives 2929.7kb then 2.9mb.
			return bytes.ToString("0.0") + fileSizePrefix[i + 1];
		}

		public static string BytesToFilesize(this long input)
		{
			int i;
			float bytes = input;

			// Small sizes are printed raw without a decimal, e.g. "1500b".
			if (bytes < 2000)
				return bytes + fileSizePrefix[0];

			for (i = 0; i < fileSizePrefix.Length - 1; i++)
			{
				bytes /= 1024;

				if (bytes < 2000)
				{
					break;
				}
			}

			// Past the last prefix the loop ends with i one beyond it, so the size stays in "gb".
			return bytes.ToString("0.0") + fileSizePrefix[Math.Min(i + 1, fileSizePrefix.Length - 1)];
		}
	}
}
