using System;
using System.Diagnostics;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class RectSelection : Selection
	{
        private struct TextAndWidth
        {
            public string Text;
            public int Width;
        }

		int _nExtraStartVirt, _nExtraEndVirt;
		bool _bEditStarted;

		public RectSelection()
		{
		}
		public RectSelection(Selection s) : base(s)
		{
		}
		public RectSelection(int nStart, int nEnd) : base(nStart, nEnd)
		{
		}
		public RectSelection(int nStartLine, int nStart, int nEndLine, int nEnd)
		{
			StartLine = nStartLine; 
			Start   = nStart; 
			EndLine = nEndLine;
			End     = nEnd;
		}
		public RectSelection(Buffer buffer, int nStartLine, int nStartColumn, int nEndLine, int nEndColumn)
		{
			StartLine = nStartLine;
			EndLine = nEndLine;

			int nExtraColumns;
			Start = buffer.FindOffsetByVirtualColumn(nStartLine, nStartColumn, out nExtraColumns);
			if (Start == -1)
			{
				_nExtraStartVirt = nStartColumn - nExtraColumns;
				Start = buffer.GetLineEndOffset(nStartLine) - 1;
			} else {
				Start += buffer.GetLineStartOffset(nStartLine);
			}

			End = buffer.FindOffsetByVirtualColumn(nEndLine, nEndColumn, out nExtraColumns);
			if (End == -1)
			{
				_nExtraEndVirt = nEndColumn - nExtraColumns;
				End = buffer.GetLineEndOffset(nEndLine) - 1;
			} else {
				End += buffer.GetLineStartOffset(nEndLine);
			}
		}
		public int ExtraStartVirt 	{ get { return _nExtraStartVirt; } set { _nExtraStartVirt = value; } }
		public int ExtraEndVirt 	{ get { return _nExtraEndVirt; } set { _nExtraEndVirt = value; } }
		public bool EditStarted 	{ get { return _bEditStarted;} set { _bEditStarted = value; } }

		public int GetStartColumn(Buffer buffer)
		{
			int nStartVirt = buffer.GetVirtualWidth(StartLine, Start - buffer.GetLineStartOffset(StartLine)) + _nExtraStartVirt;
			int nEndVirt   = buffer.GetVirtualWidth(EndLine,   End   - buffer.GetLineStartOffset(EndLine)  ) + _nExtraEndVirt;
			return Math.Min(nStartVirt, nEndVirt);
		}
		public int GetEndColumn(Buffer buffer)
		{
			int nStartVirt = buffer.GetVirtualWidth(StartLine, Start - buffer.GetLineStartOffset(StartLine)) + _nExtraStartVirt;
			int nEndVirt   = buffer.GetVirtualWidth(EndLine,   End   - buffer.GetLineStartOffset(EndLine)  ) + _nExtraEndVirt;
			return Math.Max(nStartVirt, nEndVirt);
		}

		public override int GetStart(Buffer buffer, int nLine)
		{
 			return GetColumnOnOtherLine(buffer, StartLine, nLine, GetStartColumn(buffer));
		}

		public override int GetEnd(Buffer buffer, int nLine)
		{
			return GetColumnOnOtherLine(buffer, StartLine, nLine, GetEndColumn(buffer));
		}

		public override void GetText(Buffer buffer, LStringBuilder builder)
		{
			int nStartColumn = GetStartColumn(buffer);
			int nEndColumn   = GetEndColumn(buffer);
			int nExtraColumns;

			for (int i = StartLine; i <= EndLine; i++) 
			{	
				int nLineStart  = buffer.GetLineStartOffset(i);
				int nLineLength = buffer.GetLineLength(i);
				
				int nRectStart = buffer.FindOffsetByVirtualColumn(i, nStartColumn, out nExtraColumns) ;
				if (nRectStart == -1) 
					nRectStart = nLineLength;

				int nRectEnd = buffer.FindOffsetByVirtualColumn(i, nEndColumn, out nExtraColumns);
				if (nRectEnd == -1)
					nRectEnd = nLineLength;

				Debug.Assert(nRectStart <= nRectEnd);
				builder.Append(buffer.GetText(nLineStart + nRectStart, nRectEnd - nRectStart));
				if (i != EndLine) {
					builder.Append('\n');
				}
			}
			builder.Append("\0BLOCKSELECTION");
		}

		public override int SetText(Buffer buffer, string stText, Operation operation)
		{
			int nStartColumn = GetStartColumn(buffer);
			int nEndColumn   = GetEndColumn(buffer);

			int nMaxWidth = 0;														// The max width off all the replaced text.
			LList<TextAndWidth> lines = new LList<TextAndWidth>();								// Collects all text lines for block insertion.

			if (stText != null) 
			{
				HandleReplace(buffer, stText, lines, nStartColumn, out nMaxWidth);	// Store in lines all the text to be inserted.
			}

			int nCaret = 0;
			int caretLine = System.Math.Max(StartLine + lines.Count - 1, EndLine);	// The last line whitch will be proceeded.
			for (int i = StartLine; i <= caretLine; i++)
			{
				// Remove text
				Line line = ProcessLine(i, buffer, nStartColumn, nEndColumn, operation);

				// Insert text
				string lineText = GetC(i, line, lines, nStartColumn, nMaxWidth);
				if (line.StartWhitespace != 0) {
					buffer.Insert(line.RectStart + line.LineStart, TextUtilities.CreateWhitespace(line.StartWhitespace, 0));
				}
				buffer.Insert(line.RectStart + line.LineStart + line.StartWhitespace, lineText);
				if (line.EndWhitespace > 0) {
					buffer.Insert(line.RectStart + line.LineStart + line.StartWhitespace + lineText.Length, TextUtilities.CreateWhitespace(line.EndWhitespace, 0));
				}
				nCaret = line.RectStart + line.LineStart + line.StartWhitespace + line.EndWhitespace + lineText.Length;
			}

			if (stText == null || stText.Length == 0) {
				return Math.Min(End, buffer.Length);
			}
			if (lines.Count == 1) {
				return nCaret; // single inserted text line
			}
			
			if (caretLine == buffer.LineCount - 1) {
				return nCaret;
			}

			int extraly;
			int oneLineDown = buffer.FindOffsetByVirtualColumn(caretLine + 1, nStartColumn, out extraly);
			if (oneLineDown != -1) {
				return buffer.GetLineStartOffset(caretLine + 1) + oneLineDown;
			}

			// end of line reached - last line => insert at end of line
			buffer.InsertAtColumn(caretLine + 1, nStartColumn, String.Empty);
			return buffer.GetLineEndOffset(caretLine + 1) - 1;

		}

		private string GetC(int i, Line line, LList<TextAndWidth> lines, int nStartColumn, int nMaxWidth)
		{
			int l = lines.Count;
			int lineIndex = i - StartLine;
			// first iteration: insert at end of line: or second iteration: resulting block would be uneven in size
			if (line.RectEnd == line.LineLength)
				line.EndWhitespace = 0;
			else if (i-StartLine >= l) 
			{
				if (l == 1)
					line.EndWhitespace = nMaxWidth - lines[0].Width;
				else
					line.EndWhitespace = nMaxWidth - nStartColumn;
			}
			else 
				line.EndWhitespace = nMaxWidth - lines[lineIndex].Width;

			string text;
			if (l == 1)
				text = lines[0].Text;
			else 
				text = (i-StartLine >= l) ? string.Empty : lines[lineIndex].Text;
			return text;
		}

		private Line ProcessLine(int i, Buffer buffer, int nStartColumn, int nEndColumn, Operation operation)
		{
			if (i == buffer.LineCount) {
				buffer.Insert(buffer.Length, "\n");
			}

			int nLineStart  = buffer.GetLineStartOffset(i);
			int nLineLength = buffer.GetLineLength(i);
			int nRectStart, nExtraColumns;
			nRectStart = buffer.FindOffsetByVirtualColumn(i, nStartColumn, out nExtraColumns);
			int startWhitespace = 0;
			if (nRectStart == -1)
			{
				startWhitespace = nStartColumn - nExtraColumns;
				nRectStart = nLineLength;
			}
			int nRectEnd = buffer.FindOffsetByVirtualColumn(i, nEndColumn, out nExtraColumns);
			if (nRectEnd == -1) {
				nRectEnd = nLineLength;
			}
			if (nRectEnd - nRectStart == 0)
			{
				// No need to delete anything
				if (operation == Operation.Backspace && nRectStart > 0 && nRectStart <= nLineLength && startWhitespace == 0 )
					buffer.Remove(nRectStart + nLineStart - 1, 1); // Simulate backspace
				else if (operation == Operation.Delete && nRectStart < nLineLength)
					buffer.Remove(nRectStart + nLineStart, 1); // Simulate delete
				else
					buffer.Remove(nRectStart + nLineStart, 0);
			}
			else 
			{
				buffer.Remove(nRectStart + nLineStart, nRectEnd - nRectStart);
			}

			return new Line(nLineStart, nLineLength, nRectStart, nRectEnd, startWhitespace);
		}

		private void HandleReplace(Buffer buffer, string stText, LList<TextAndWidth> lines, int nStartColumn, out int nMaxWidth)
		{
			int nLineBegin = 0;
			int nColumn    = nStartColumn;
			int nTabSize   = buffer.Properties.TabSize;
			// store in lines all the text to be inserted
			nMaxWidth      = 0;
			for (int nPos = 0; nPos < stText.Length; nPos++)
			{
				char ch = stText[nPos];
				if (ch == '\t')
					nColumn += (nTabSize - (nColumn % nTabSize));   // next multiple of nTabSize
				else if (ch == '\n') 
				{
					TextAndWidth text = new TextAndWidth 
					                    {
											Text  = stText.Substring(nLineBegin, nPos - nLineBegin),
											Width = nColumn
										};
					nLineBegin = nPos + 1;
					nMaxWidth = Math.Max(nMaxWidth, nColumn);
					nColumn = nStartColumn;
					lines.Add(text);
				}
				else {
					++nColumn;
				}
			}
			if (nLineBegin != stText.Length) {
				TextAndWidth text = new TextAndWidth 
				                    {
										Text  = stText.Substring(nLineBegin),
										Width = nColumn
									};	
				lines.Add(text);
				nMaxWidth = Math.Max(nMaxWidth, nColumn);
			}
		}

		public override object Clone()
		{
			return new RectSelection 
			{
				Start = Start, End = End,
				StartLine = StartLine, EndLine = EndLine,
				ExtraStartVirt = ExtraStartVirt, ExtraEndVirt = ExtraEndVirt
			};
		}

		private int GetColumnOnOtherLine(Buffer buffer, int nLine1, int nLine2, int nColumn)
		{
			int nExtraColumns;
			int nRectEnd = buffer.FindOffsetByVirtualColumn(nLine2, nColumn, out nExtraColumns);
			if (nRectEnd == -1) 
				return buffer.GetLineEndOffset(nLine2) - 1;
			else
				return buffer.GetLineStartOffset(nLine2) + nRectEnd;
		}
		
		/// <summary>Creates a new selection when the caret is moved to the left. In rect selection mode，the caret can move beyond the new selection. In this case, this method returns null.</summary>
		/// <param name="buffer">The text buffer where this selection belong to</param>
		/// <param name="caret">The caret offset into the buffer after moving</param>
		/// <param name="moveCaret">Whether move the caret or keep it inside teh visible range</param>
        /// <returns>A new selection, or null if the selection does not change.</returns>
        public override RectSelection CreateRectSelectionByMovingLeft(Buffer buffer, int caret, out bool moveCaret)
		{			
			moveCaret = true;
			int start   = GetStartColumn(buffer);
			int end     = GetEndColumn(buffer);
			int caretLine   = buffer.FindLineByOffset(caret);
			int caretColumn = caret - buffer.GetLineStartOffset(caretLine);
			int caretWidth  = buffer.GetVirtualColumn(caretLine, caretColumn);

			int alternativeSelection = -1;
			if (caret > 0 && caretColumn != caretWidth)
			{
				alternativeSelection = GetAlternativeSelection(buffer, caret - 1, caretLine, caretColumn - 1);
			}
			if (caretLine != this.StartLine)
			{
				int extranColumns;
				int nRectStart = buffer.FindOffsetByVirtualColumn(this.StartLine, start, out extranColumns);
				int selection1 = GetAlternativeSelection(buffer, Start - 1, this.StartLine, nRectStart - 1);
				if (alternativeSelection > 0)
				{
					alternativeSelection = Math.Min(alternativeSelection, selection1);
				}
				else
				{
					alternativeSelection = selection1;
				}
				if (alternativeSelection == -1)
				{
					alternativeSelection = GetAlternativeSelection(buffer, Start, this.StartLine, nRectStart);
				}
			}

			if (caretWidth == start) 
			{
				if ((start > 0 && alternativeSelection < 0) || alternativeSelection == start)
				{
					return new RectSelection(buffer, this.StartLine, start - 1, this.EndLine, end);
				}
				else if (alternativeSelection >= 0)
				{
					return new RectSelection(buffer, this.StartLine, alternativeSelection, this.EndLine, end);
				}
			} 
			else 
			{
				if (caretColumn >= buffer.GetLineLength(caretLine))
				{
					if (end > caretWidth)
						moveCaret = false;
				}
				if (caretWidth > start && caretWidth < end && moveCaret)
				{
					return new RectSelection(buffer, this.StartLine, start, this.EndLine, end);
				}
				else if (caretWidth > end && start < end)
				{
					return new RectSelection(buffer, this.StartLine, start, this.EndLine, end);
				}
				
				if (alternativeSelection > 0 && buffer.IsAtIntermediatePosition(alternativeSelection, end))
				{
					if (caretWidth == end && end > start)
					{
						return new RectSelection(buffer, this.StartLine, start, this.EndLine, alternativeSelection);
					}
					moveCaret = true;
					return null;
				}
				if (end > start)
				{
					return new RectSelection(buffer, StartLine, start, EndLine, end - 1);
				}

			}
			return null;
		}

		private int GetAlternativeSelection(Buffer buffer, int caret, int caretLine, int caretColumn)
		{
			if (caret < 0 || caretLine < 0 || caretColumn < 0)
			{
				return -1;
			}
			if (buffer.GetText(caret, 1) == "\t")
			{
				return buffer.GetVirtualColumn(caretLine, caretColumn);
			}
			return -1;
		}


		/// <summary>Creates a new selection when the caret is moved to the right. In rect selection mode，the caret can move beyond the new selection. 
		/// In this case, this method returns <c>null</c>.</summary>
		/// <param name="buffer">The text buffer where this selection belong to</param>
		/// <param name="caret">The caret offset into the buffer after moving</param>
		/// <param name="moveCaret">Whether move the caret or keep it inside teh visible range</param>
        /// <returns>A new selection, or null if the selection does not change.</returns>
        public override RectSelection CreateRectSelectionByMovingRight(Buffer buffer, int caret, out bool moveCaret)
		{
			moveCaret = true;
			int start   = GetStartColumn(buffer);
			int end     = GetEndColumn(buffer);
			int caretLine   = buffer.FindLineByOffset(caret);
			int caretColumn = caret - buffer.GetLineStartOffset(caretLine);
			int caretWidth  = buffer.GetVirtualColumn(caretLine, caretColumn);

			int alternativeSelection = -1;
			if (caret > 0 && caretColumn != caretWidth)
			{
				alternativeSelection = GetAlternativeSelection(buffer, caret - 1, caretLine, caretColumn - 1);
			}
			if (caretLine != this.EndLine)
			{
				int extranColumns;
				int nRectStart = buffer.FindOffsetByVirtualColumn(this.EndLine, end, out extranColumns);
				int selection1 = GetAlternativeSelection(buffer, End - 1, this.EndLine, nRectStart - 1);
				if (alternativeSelection > 0)
				{
					alternativeSelection = Math.Max(alternativeSelection, selection1);
				}
				else
				{
					alternativeSelection = selection1;
				}
			}

			if ((caretWidth == start) && (start != end))
			{
				if (caretColumn < buffer.GetLineLength (caretLine))
				{
					return new RectSelection(buffer, this.StartLine, start + 1, EndLine, end);
				}
				else 
					moveCaret = false;
			}
			else if (caretWidth < start && start < end)
			{
				if (caretColumn < buffer.GetLineLength(caretLine))
				{
					return new RectSelection(buffer, this.StartLine, start, this.EndLine, end);
				}
				else
					moveCaret = false;
			}
			else
			{
				if (caretColumn >= buffer.GetLineLength(caretLine) || end < caretWidth)
				{
					moveCaret = false;
				}
				if (alternativeSelection > 0  &&  alternativeSelection < start && buffer.IsAtIntermediatePosition(alternativeSelection, start))
				{
					return new RectSelection(buffer, this.StartLine, alternativeSelection, this.EndLine, end +1);
				}
				if (caretWidth > start && caretWidth < end && moveCaret)
				{
					return new RectSelection(buffer, this.StartLine, start, this.EndLine, end);
				}
				return new RectSelection(buffer, this.StartLine, start, this.EndLine, end + 1);
			}
			return null;
		}

		/// <summary>Creates a new selection when the caret is moved up. In rect selection mode，the caret can move beyond the new selection. In this case, this method returns null.</summary>
		/// <param name="buffer">The text buffer where this selection belong to</param>
		/// <param name="caret">The caret offset into the buffer after moving</param>
		/// <param name="moveCaret">Whether move the caret or keep it inside teh visible range</param>
		/// <returns>A new selection, or <c>null</c> if the selection does not change.</returns>
		public override RectSelection CreateRectSelectionByMovingUp(Buffer buffer, int caret, out bool moveCaret)
		{
			moveCaret = true;
			int start   = GetStartColumn(buffer);
			int end     = GetEndColumn(buffer);
			int caretLine = buffer.FindLineByOffset(caret);
			if (caretLine == StartLine) 					// Already reaching top
			{
				if (StartLine > 0)
					return new RectSelection(buffer, StartLine - 1, start, EndLine, end);
			} 
			else if (EndLine > StartLine)				// Already reaching top of selection but not of document
			{
				if (caretLine != EndLine)
					moveCaret = false;
				return new RectSelection(buffer, StartLine, start, EndLine - 1, end);
			}
			return null;
		}

		/// <summary>
		/// Creates a new selection when the caret is moved down. In rect selection mode, the caret can move beyond the new selection. In this case, this method returns <c>null</c>.
		/// </summary>
		/// <param name="buffer">The text buffer where this selection belong to</param>
		/// <param name="caret">The caret offset into the buffer after moving</param>
		/// <param name="moveCaret">Whether move the caret or keep it inside teh visible range</param>
        /// <returns>A new selection, or null if the selection does not change.</returns>
        public override RectSelection CreateRectSelectionByMovingDown(Buffer buffer, int caret, out bool moveCaret)
		{
			moveCaret = true;
			int start   = GetStartColumn(buffer);
			int end     = GetEndColumn(buffer);
			int caretLine = buffer.FindLineByOffset(caret);
			if (caretLine == EndLine)
			{
				if (EndLine < buffer.LineCount - 1)
				{
					if (buffer.GetLineStartOffset(EndLine + 1) + end >= buffer.Length)
					{
						if (EndLine + 1 == buffer.LineCount - 1)
							moveCaret = false;
					}
					return new RectSelection(buffer, StartLine, start, EndLine + 1, end);
				}
			}
			else if (caretLine == StartLine)
			{
				if (StartLine < EndLine)						// Already reaching bottom of selection, not buffer
					return new RectSelection(buffer, StartLine + 1, start, EndLine, end);
				else
					return null;
			}
			return null;
		}
	}
}
