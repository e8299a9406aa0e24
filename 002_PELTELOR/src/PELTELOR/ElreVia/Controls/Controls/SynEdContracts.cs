/*
 * Contracts of the syntax editor: token marker, token and fold handlers, inline text boxes, tab
 * expansion, and the enums and delegates its parts share.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>Splits a line into tokens and supplies the language rules of the editor.</summary>
	public interface ITokenMarker
	{
		/// <summary>
		/// Marks the tokens of one line and hands them to <paramref name="tokenHandler"/>; returns the
		/// context the next line starts with. <paramref name="bNextLineRequested"/> asks the buffer to
		/// mark the next line again.
		/// </summary>
		object MarkTokens(object context, object previousContext, ITokenHandler tokenHandler,
			int nLine, string stLine, Graphics graphics, out bool bNextLineRequested);

		/// <summary>Returns the indent width for the line, or -1 for no change.</summary>
		int GetIndentForLine(SynEdControl control, int nLine);

		/// <summary>Characters that belong to a word besides letters and digits.</summary>
		string NoWordSep { get; }

		/// <summary>Characters after which hard wrap may break a line.</summary>
		string WordBreakChars { get; }

		/// <summary>Returns the whitespace a new line after <paramref name="nLine"/> starts with, or null.</summary>
		string AutoIndent(SynEdControl control, int nLine);

		void OpenIntellisenseOnUserInput(SynEdControl control);

		void QueryStartQuickTip(SynEdControl control, int nOffset);

		/// <summary>Returns true when the marker took the character itself.</summary>
		bool BeforeUserInput(SynEdControl control, char ch);

		void AfterUserInput(SynEdControl control, char ch);

		void AfterKeyDown(SynEdControl control, KeyEventArgs e);

		/// <summary>
		/// Finds the bracket matching the one at <paramref name="nLineOffset"/> of line
		/// <paramref name="nLine"/>; gives its buffer offset and length, or -1 for none.
		/// </summary>
		void FindMatchingBracket(SynEdControl control, int nLine, int nLineOffset, bool bCancelIfTooSlow,
			out int nBracketOffset, out int nBracketLength);
	}

	/// <summary>Receives the tokens a token marker finds.</summary>
	public interface ITokenHandler
	{
		void HandleToken(byte nId, int nOffset, int nLength, Graphics g, IInlineTextBox inlineTextBox);
	}

	/// <summary>Gives the fold level of a line.</summary>
	public interface IFoldHandler
	{
		int GetFoldLevel(Buffer buffer, int nLine);
	}

	/// <summary>A small box drawn after a token, inside the line.</summary>
	public interface IInlineTextBox
	{
		int CalculateWidth(Graphics g);

		void Paint(Graphics g, int x, int y, int nHeight, Color backgroundColor);
	}

	/// <summary>Gives the x position of the next tab stop.</summary>
	public interface ITabExpander
	{
		int GetNextTabStop(int x, int nOffset);
	}

	/// <summary>The key that removes a rectangular selection's text.</summary>
	public enum Operation
	{
		None,
		Backspace,
		Delete
	}

	public enum Wrap
	{
		None,
		Soft,
		Hard
	}

	public enum ZoomDirection
	{
		None,
		Up,
		Down
	}

	/// <summary>The editor properties, named as in <see cref="Properties"/>.</summary>
	public enum Property
	{
		TabSize,
		IndentSize,
		NoTabs,
		UndoCount,
		Wrap,
		MaxLineLength,
		Folding,
		Font,
		FontSize,
		BackgroundColor,
		LineHighlight,
		LineHighlightColor,
		BracketHighlight,
		BracketHighlightColor,
		EolMarkers,
		EolMarkerColor,
		WrapGuide,
		WrapGuideColor,
		CaretColor,
		SelectionColor,
		InactiveSelectionColor,
		CaretBlink,
		BlockCaret,
		ElectricBorders,
		MarginBackgroundColor,
		MarginForegroundColor,
		MarginHighlightColor,
		MarginBracketHighlight,
		MarginBracketHighlightColor,
		MarginFocusBorderColor,
		MarginNoFocusBorderColor,
		SingleLineCueTextColor,
		MarginFont,
		MarginFontSize,
		MarginFontStyle,
		MarginLineNumbers,
		MarginHighlightCurrentLine,
		MarginClickAction,
		MarginShiftClickAction,
		MarginControlClickAction,
		MarginAltClickAction,
		FoldLineStyle,
		SyntaxStyles,
		ViewWhitespace,
		ViewIndentationGuides
	}

	public delegate void IntelliSenseEventHandler(object sender, IntelliSenseEventArgs e);
}
