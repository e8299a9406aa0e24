using System;
using System.Text;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// Abstract class with functions to perform common operations on text
	/// </summary>
	/// <remarks>
	/// Rules:
	/// Tabsize must never be 0
	/// </remarks>
	public abstract class TextUtilities
	{
		/// <summary>
		/// Returns the number of tabs and spaces at the
		/// beginning of the text.
		/// </summary>
		public static int GetLeadingWhitespace(String stText)
		{
			// Stops at the first character that is neither a space nor a tab, so the result is
			// also the index of that character. An empty string gives 0.
			int i;
			for (i = 0; i < stText.Length; i++)
			{
				char ch = stText[i];
				if (ch != ' ' && ch != '\t')
				{
					break;
				}
			} // end for (int i = 0; i < stText.Length; i++)
			return i;
		} // end GetLeadingWhitespace(String)

		/// <summary>
		/// Returns the number of tabs and spaces at the
		/// end of the text.
		/// </summary>
		public static int GetTrailingWhitespace(String stText)
		{
			int i;
			// Scans backwards from the last character. If the whole text is whitespace the loop
			// ends with i = -1 and the result is the full length.
			for (i = stText.Length - 1; i >= 0; i--)
			{
				char ch = stText[i];
				if (ch != ' ' && ch != '\t')
				{
					break;
				}
			} // end for (int i = stText.Length - 1; i >= 0; i--)
			// i is the index of the last non-whitespace character, so Length - i - 1 counts what
			// follows it. Example: "ab  " gives 4 - 1 - 1 = 2.
			return stText.Length - i - 1;
		} // end GetTrailingWhitespace(String)

		/// <summary>
		/// Returns the width of the tabs and spaces at the beginning of the text.
		/// Tabs adhere to the given tabsize.
		/// </summary>
		public static int GetLeadingWhitespaceWidth(String stText, int nTabSize)
		{
			int nWidth = 0;
			for (int i = 0; i < stText.Length; i++)
			{
				char ch = stText[i];
				switch (ch)
				{
				case ' ': ++nWidth; break;
				// A tab advances to the next multiple of nTabSize. Example with tab size 4: at
				// width 1 a tab adds 3, and at width 4 it adds a full 4.
				case '\t': nWidth += nTabSize - (nWidth % nTabSize); break;
				default: return nWidth;
				}
			} // end for (int i = 0; i < stText.Length; i++)
			return nWidth;
		} // end GetLeadingWhitespaceWidth(String, int)

		/// <summary>
		/// Creates a new whitespace sequence with the given size.
		/// It consists of spaces and tabs (if nTabSize is != 0)
		/// </summary>
		public static String CreateWhitespace(int nLength, int nTabSize)
		{
			StringBuilder sbdText = new StringBuilder();
			if (nLength < 0)
				return sbdText.ToString(); // empty

			// A tab size of 0 produces spaces only. The division below would fail with that value.
			if (nTabSize == 0) sbdText.Append(' ', nLength);
			else
			{
				// Whole tab widths become tabs and the remainder becomes spaces. Example: length
				// 10 with tab size 4 gives two tabs and two spaces. This equals the width only
				// when the sequence starts on a tab stop.
				sbdText.Append('\t', nLength / nTabSize);
				sbdText.Append(' ', nLength % nTabSize);
			}
			return sbdText.ToString();
		} // end CreateWhitespace(Int32, Int32)

		/// <summary>
		/// Returns the virtual width of a text (i.e. the width if all characters
		/// would take the same space like in nomospaced fonts.
		/// </summary>
		public static int GetVirtualWidth(String stText, int nTabSize)
		{
			int nWidth = 0;
			for (int i = 0; i < stText.Length; i++)
			{
				// Uses the same tab-stop rule as GetLeadingWhitespaceWidth, but counts every other
				// character, including newlines, as width 1.
				if (stText[i] == '\t')
					nWidth += nTabSize - (nWidth % nTabSize);
				else ++nWidth;
			} // end for (int i = 0; i < stText.Length; i++)
			return nWidth;
		} // end GetVirtualWidth(String, int)

		/// <summary>
		/// Returns the virtual column of the character offset <paramref name="nColumn"/> in a
		/// line: the virtual width of the text before it. Offsets past the end of the line count
		/// one column each.
		/// </summary>
		public static int GetVirtualColumn(String stText, int nTabSize, int nColumn)
		{
			int nLength = Math.Min(Math.Max(nColumn, 0), stText.Length);
			return GetVirtualWidth(stText.Substring(0, nLength), nTabSize) + Math.Max(nColumn - stText.Length, 0);
		} // end GetVirtualColumn(String, int, int)

		/// <summary>
		/// Finds the offset of the character inside a string which reaches the
		/// requested virtual position.
		/// </summary>
		/// <remarks>
		/// If the column is outside the line the function will return -1
		/// <paramref name="nColumn"/>. In that case nTotalVirtualWidth
		/// contains the total virtual width of the line.
		/// </remarks>
		public static int FindOffsetByVirtualColumn(String stText, int nTabSize,
			int nColumn, out int nTotalVirtualWidth)
		{
			int nWidth = 0;
			nTotalVirtualWidth = 0;
			for (int i = 0; i < stText.Length; i++)
			{
				// The check runs before the character at i is added, so the result is the first
				// character whose start reaches nColumn. A column inside a tab maps to the
				// character after that tab. A column of 0 or less gives 0 for any non-empty text.
				if (nWidth >= nColumn)
				{
					return i;
				} // end if (nWidth >= nColumn)
				if (stText[i] == '\t')
					nWidth += nTabSize - (nWidth % nTabSize);
				else ++nWidth;
			}
			// nTotalVirtualWidth is set only when -1 is returned. On success it stays 0.
			nTotalVirtualWidth = nWidth;
			return -1;
		} // end FindOffsetByVirtualColumn(String, int, int, out int)

		/// <summary>
		/// Checks if the character is a letter or a digit.
		/// </summary>
		private static bool IsLetterOrDigit(char ch)
		{
			// The underscore counts as a word character, so identifiers such as a_b form one word.
			if (Char.IsLetterOrDigit(ch) || ch == '_')
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if the char is sep/whitespace.
		/// </summary>
		private static bool IsWhiteSpace(char ch)
		{
			return Char.IsWhiteSpace(ch);
		}

		/// <summary>
		/// Finds the start of a word in a line.
		/// </summary>
		/// <param name="stLine">String to search in</param>
		/// <param name="nPos">Position where the search is started including this position</param>
		/// <param name="stNoWordSep">Characters that are considered word separators besides whitespaces. May be null.</param>
		/// <returns>the position where the word starts or 0 if the start of the line is reached</returns>
		public static int FindWordStart(String stLine, int nPos, String stNoWordSep)
		{
			// Precondition: nPos must be a valid index into stLine. The character there fixes the
			// class of the word that is being extended.
			stNoWordSep = (stNoWordSep == null) ? String.Empty : stNoWordSep;
			char ch = stLine[nPos];
			CharacterType chType;
			if (IsWhiteSpace(ch))
			{
				chType = CharacterType.Whitespace;
			}
			else if (IsLetterOrDigit(ch) || stNoWordSep.IndexOf(ch) >= 0)
			{
				chType = CharacterType.WordChar;
			}
			else
			{
				chType = CharacterType.Symbol;
			}
			for (int i = nPos; i >= 0; i--)
			{
				ch = stLine[i];
				switch (chType)
				{
				case CharacterType.Whitespace:
					if (!IsWhiteSpace(ch))
						return i + 1;
					break;
				case CharacterType.WordChar:
					if (!IsLetterOrDigit(ch) && stNoWordSep.IndexOf(ch) < 0)
						return i + 1;
					break;
				case CharacterType.Symbol:
					if (IsWhiteSpace(ch))
						return i + 1;
					if (IsLetterOrDigit(ch) || stNoWordSep.IndexOf(ch) >= 0)
						return i + 1;
					break;
				} // end switch (chType)
			}
			return 0;
		} // end FindWordStart(String, int, String)

		/// <summary>
		/// Finds the end of a word in a line.
		/// </summary>
		/// <param name="stLine">The line to search in.</param>
		/// <param name="nPos">The position where the search is started (including this position).</param>
		/// <param name="stNoWordSep">Characters that are considered word separator besides whitespaces. May be null.</param>
		/// <returns>the position after the word (which is the line length if the word is at the end of the line)</returns>
		public static int FindWordEnd(String stLine, int nPos, String stNoWordSep)
		{
			// Classifies the character before nPos, so a caret placed right after a word still
			// finds the end of that word. At position 0 the first character is used instead.
			if (nPos != 0) nPos--;
			stNoWordSep = (stNoWordSep == null) ? String.Empty : stNoWordSep;
			char ch = stLine[nPos];
			CharacterType chType;
			if (IsWhiteSpace(ch))
			{
				chType = CharacterType.Whitespace;
			}
			else if (IsLetterOrDigit(ch) || stNoWordSep.IndexOf(ch) >= 0)
			{
				chType = CharacterType.WordChar;
			}
			else
			{
				chType = CharacterType.Symbol;
			}
			// Returns the index of the first character of a different class, or the line length if
			// the run reaches the end.
			for (int i = nPos; i < stLine.Length; i++)
			{
				ch = stLine[i];
				switch (chType)
				{
				case CharacterType.Whitespace:
					if (!IsWhiteSpace(ch))
						return i;
					break;
				case CharacterType.WordChar:
					if (!IsLetterOrDigit(ch) && stNoWordSep.IndexOf(ch) < 0)
						return i;
					break;
				case CharacterType.Symbol:
					if (IsWhiteSpace(ch))
						return i;
					if (IsLetterOrDigit(ch) || stNoWordSep.IndexOf(ch) >= 0)
						return i;
					break;
				} // end switch (chType)
			}
			return stLine.Length;
		} // end FindWordEnd(String, int, String)

		/// <summary>
		/// Creates whitespace that covers nLength columns starting at virtual column nStartCol.
		/// </summary>
		private static String CreateWhitespaceAt(int nStartCol, int nLength, int nTabSize)
		{
			if (nTabSize == 0) return CreateWhitespace(nLength, nTabSize);
			int nToStop = nTabSize - (nStartCol % nTabSize);
			if (nToStop >= nTabSize || nToStop > nLength) return CreateWhitespace(nLength, nTabSize);
			return "\t" + CreateWhitespace(nLength - nToStop, nTabSize);
		}

		/// <summary>
		/// Returns a text where all whitespaces are converted to tabs
		/// such that the virtual width of the text remains the same.
		/// </summary>
		public static String SpacesToTabs(String stText, int nTabSize)
		{
			StringBuilder sbdText = new StringBuilder();
			int nVirtCol = 0;
			int nBlanks = 0;
			foreach (char ch in stText)
			{
				switch (ch)
				{
				case '\t':
					{
						// A tab becomes the blanks up to the next tab stop, so pending blanks stay
						// in virtual columns.
						int nHowManyBlanks = nTabSize - (nVirtCol % nTabSize);
						nBlanks += nHowManyBlanks;
						nVirtCol += nHowManyBlanks;
						break;
					}
				case '\n':
					{
						// Blanks before a newline are written out rather than dropped, and the
						// column resets for the next line.
						if (nBlanks != 0)
						{
							// The pending blanks are re-encoded as tabs plus spaces from their
							// starting column, so the width is kept.
							sbdText.Append(CreateWhitespaceAt(nVirtCol - nBlanks, nBlanks, nTabSize));
						}
						nBlanks = 0;
						nVirtCol = 0;
						sbdText.Append('\n');
						break;
					}
				case ' ':
					{
						++nBlanks;
						++nVirtCol;
						break;
					}
				default:
					{
						if (nBlanks != 0)
						{
							sbdText.Append(CreateWhitespaceAt(nVirtCol - nBlanks, nBlanks, nTabSize));
							nBlanks = 0;
						}
						sbdText.Append(ch);
						++nVirtCol;
						break;
					}
				} // end switch (ch)
			}
			// Flushes any blanks left at the end of the text.
			if (nBlanks != 0)
			{
				sbdText.Append(CreateWhitespaceAt(nVirtCol - nBlanks, nBlanks, nTabSize));
			}
			return sbdText.ToString();
		} // end SpacesToTabs(String, int)

		/// <summary>
		/// Converts all tabs in a string to whitespaces.
		/// </summary>
		public static String TabsToSpaces(String stText, int nTabSize)
		{
			StringBuilder sbdText = new StringBuilder();
			int nVirtCol = 0;
			foreach (char ch in stText)
			{
				switch (ch)
				{
				case '\t':
					{
						// Each tab expands to fill exactly up to the next tab stop. Example with
						// tab size 4: a tab at column 6 becomes 2 spaces.
						int nHowMany = nTabSize - (nVirtCol % nTabSize);
						nVirtCol += nHowMany;
						sbdText.Append(' ', nHowMany);
						break;
					}
				case '\n':
					{
						nVirtCol = 0;
						sbdText.Append(ch);
						break;
					}
				default:
					{
						++nVirtCol;
						sbdText.Append(ch);
						break;
					}
				} // end switch (ch)
			}
			return sbdText.ToString();
		} // end TabsToSpaces(String, int)

	} // End of class TextUtilities
} // End of namespace PELTELOR.ElreVia.Utilities
