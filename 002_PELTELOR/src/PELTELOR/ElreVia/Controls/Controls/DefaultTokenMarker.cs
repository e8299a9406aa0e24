/*
 * The token marker a buffer starts with: plain text split into words, spaces and tabs, bracket
 * matching over ( ) [ ] { }, and new lines indented like the line above.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class DefaultTokenMarker : ITokenMarker
	{
		private const string OPEN_BRACKETS = "([{";
		private const string CLOSE_BRACKETS = ")]}";
		/// <summary>Lines searched for a matching bracket when the caller asks to stay fast.</summary>
		private const int MAX_FAST_LINES = 2000;

		public virtual object MarkTokens(object context, object previousContext, ITokenHandler tokenHandler,
			int nLine, string stLine, Graphics graphics, out bool bNextLineRequested)
		{
			bNextLineRequested = false;
			int i = 0;
			while (i < stLine.Length)
			{
				char ch = stLine[i];
				if (ch == '\t')
				{
					tokenHandler.HandleToken(Token.TAB, i, 1, graphics, null);
					i++;
					continue;
				}
				int nStart = i;
				bool bSpace = ch == ' ';
				while (i < stLine.Length && stLine[i] != '\t' && (stLine[i] == ' ') == bSpace)
					i++;
				tokenHandler.HandleToken(bSpace ? Token.WHITESPACE : Token.NULL, nStart, i - nStart, graphics, null);
			}
			tokenHandler.HandleToken(Token.END, stLine.Length, 0, graphics, null);
			return null;
		}

		/// <summary>The indent width of the nearest non-blank line above.</summary>
		public virtual int GetIndentForLine(SynEdControl control, int nLine)
		{
			Buffer buffer = control.Buffer;
			for (int i = nLine - 1; i >= 0; i--)
			{
				string stLine = buffer.GetLineText(i);
				if (stLine.Trim().Length != 0)
					return PELTELOR.ElreVia.Utilities.TextUtilities.GetLeadingWhitespaceWidth(stLine, buffer.Properties.TabSize);
			}
			return 0;
		}

		public virtual string NoWordSep
		{
			get { return "_"; }
		}

		public virtual string WordBreakChars
		{
			get { return string.Empty; }
		}

		public virtual string AutoIndent(SynEdControl control, int nLine)
		{
			return string.Empty;
		}

		public virtual void OpenIntellisenseOnUserInput(SynEdControl control)
		{
		}

		public virtual void QueryStartQuickTip(SynEdControl control, int nOffset)
		{
		}

		public virtual bool BeforeUserInput(SynEdControl control, char ch)
		{
			return false;
		}

		public virtual void AfterUserInput(SynEdControl control, char ch)
		{
		}

		public virtual void AfterKeyDown(SynEdControl control, KeyEventArgs e)
		{
		}

		public virtual void FindMatchingBracket(SynEdControl control, int nLine, int nLineOffset, bool bCancelIfTooSlow,
			out int nBracketOffset, out int nBracketLength)
		{
			nBracketOffset = -1;
			nBracketLength = -1;
			Buffer buffer = control.Buffer;
			string stLine = buffer.GetLineText(nLine);
			if (nLineOffset < 0 || nLineOffset >= stLine.Length)
				return;
			char ch = stLine[nLineOffset];
			int nKind = OPEN_BRACKETS.IndexOf(ch);
			bool bForward = nKind >= 0;
			if (!bForward)
				nKind = CLOSE_BRACKETS.IndexOf(ch);
			if (nKind < 0)
				return;
			char open = OPEN_BRACKETS[nKind], close = CLOSE_BRACKETS[nKind];
			int nDepth = 0;
			int nLastLine = bForward ? buffer.LineCount - 1 : 0;
			if (bCancelIfTooSlow)
				nLastLine = bForward ? System.Math.Min(nLastLine, nLine + MAX_FAST_LINES) : System.Math.Max(0, nLine - MAX_FAST_LINES);
			for (int l = nLine; bForward ? l <= nLastLine : l >= nLastLine; l += bForward ? 1 : -1)
			{
				string stText = l == nLine ? stLine : buffer.GetLineText(l);
				int nFrom = l == nLine ? nLineOffset : (bForward ? 0 : stText.Length - 1);
				for (int i = nFrom; bForward ? i < stText.Length : i >= 0; i += bForward ? 1 : -1)
				{
					if (stText[i] == open)
						nDepth += bForward ? 1 : -1;
					else if (stText[i] == close)
						nDepth += bForward ? -1 : 1;
					if (nDepth == 0)
					{
						nBracketOffset = buffer.GetLineStartOffset(l) + i;
						nBracketLength = 1;
						return;
					}
				}
			}
		}
	}
}
