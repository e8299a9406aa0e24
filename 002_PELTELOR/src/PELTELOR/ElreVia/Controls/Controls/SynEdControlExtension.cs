/*
 * Three text-area extensions draw extra marks on each painted line: dotted indentation guides, a
 * rectangle around the matched bracket, and filled mark ranges. Each one takes its owning control
 * from the text area when it is built, reads buffer text and properties when painting, and turns
 * offsets into pixels through the control's OffsetToXY. The guide and bracket extensions own a Pen
 * and free it through Dispose or their finalizer.
 */
using System;
using System.Drawing;

using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls {
    public class IndentationGuideExtension : TextAreaExtension, IDisposable
    {
        TextArea _textArea;
        SynEdControl _control;
        bool _disposed;
        Pen _pen;

        public IndentationGuideExtension(TextArea textArea)
        {
            _textArea = textArea;
            _control = _textArea.Owner;
            _pen = new Pen(Brushes.Gray);
            _pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
        }

        /// <summary>
        /// Draws a guide at each leading-whitespace position whose expanded column is a non-zero
        /// multiple of the indent size.
        /// </summary>
        public override void PaintValidLine(System.Drawing.Graphics g, int nScreenLine, int nPhysicalLine, int nStart, int nEnd, int y)
        {
            if (!_control.Properties.ViewIndentationGuides)
                return;
            string sLine = _control.Buffer.GetLineText(nPhysicalLine);
            for (int i = 0; i < sLine.Length; i++)
            {
                if (!Char.IsWhiteSpace(sLine, i)) break;
                int length = TextUtilities.TabsToSpaces(sLine.Substring(0, i), _control.Properties.IndentSize).Length;
                // Example: with indent size 4 and eight spaces before text, the guide is drawn at
                // offset 4 only; column 0 is skipped, and offset 8 is not whitespace, so the loop
                // stops there.
                if (length != 0 && length % _control.Properties.IndentSize == 0)
                {
                    object obj = _control.OffsetToXY(nPhysicalLine, i);
                    if (obj != null && obj is Point)
                    {
                        int x1 = ((Point)obj).X;
                        int y1 = ((Point)obj).Y;
                        int x2 = ((Point)obj).X;
                        // The top comes from OffsetToXY, not from the y argument, and the line
                        // spans one line height.
                        int y2 = ((Point)obj).Y + _textArea.LineHeight;
                        g.DrawLine(_pen, x1, y1, x2, y2);
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~IndentationGuideExtension()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (_pen != null)
                {
                    _pen.Dispose();
                    _pen = null;
                }
                _disposed = true;
            }
        }
    }


    public class BracketHighlight : TextAreaExtension, IDisposable
    {
        bool _bDisposed;
        TextArea _textArea;
        SynEdControl _control;
        Pen _bracketHighlightPen;

        public BracketHighlight(TextArea textArea)
        {
            _textArea = textArea;
            _control = _textArea.Owner;

            _bracketHighlightPen = new Pen(_control.Properties.BracketHighlightColor);
        }

        public override void PaintValidLine(System.Drawing.Graphics g, int nScreenLine, int nPhysicalLine, int nStart, int nEnd, int y)
        {
            if (!_control.Properties.BracketHighlight || !_control.BracketHighlightVisible)
                return;
            int nBracketLine = _control.BracketLine;
            int nBracketPosition = _control.BracketPosition;
            int nBracketLength = _control.BracketLength;
            if (nBracketLine == -1 || nBracketPosition == -1 || nBracketLength == -1)
                return;
            int lineStartOffset = _control.Buffer.GetLineStartOffset(nBracketLine);
            // Paints only on the screen line whose absolute range [nStart, nEnd) holds the
            // bracket's start.
            if (nBracketPosition + lineStartOffset < nStart || nBracketPosition + lineStartOffset >= nEnd)
                return;
            // Pads one pixel on each side so the rectangle encloses the bracket glyphs.
            int x1 = ((Point)_control.OffsetToXY(nBracketLine, nBracketPosition)).X - 1;
            int x2 = ((Point)_control.OffsetToXY(nBracketLine, nBracketPosition + nBracketLength)).X + 1;

            g.DrawRectangle(_bracketHighlightPen, x1, y, x2 - x1, _textArea.LineHeight - 1);
        }

        /// <summary>
        /// Rebuilds the pen so a changed highlight colour takes effect on the next paint.
        /// </summary>
        public override void PropertiesChanged()
        {
            if (_bracketHighlightPen != null)
            {
                _bracketHighlightPen.Dispose();
                _bracketHighlightPen = null;
            }
            _bracketHighlightPen = new Pen(_control.Properties.BracketHighlightColor);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        ~BracketHighlight()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (_bracketHighlightPen != null)
                {
                    _bracketHighlightPen.Dispose();
                    _bracketHighlightPen = null;
                }
            }
            _bDisposed = true;
        }
    }

    public class Mark : TextAreaExtension
    {
        TextArea _textArea;
        SynEdControl _control;

        public Mark(TextArea textArea)
        {
            if (textArea == null)
                throw new ArgumentNullException("textArea");

            _textArea = textArea;
            _control = _textArea.Owner;
        }

        public override void PaintValidLine(System.Drawing.Graphics g, int nScreenLine, int nPhysicalLine, int nStart, int nEnd, int y)
        {
            if (_control.Buffer.OffsetManager.Marks.Length == 0)
                return;
            // Walks the marks backwards, so lower-indexed marks paint later and sit on top where
            // marks overlap.
            for (int i = _control.Buffer.OffsetManager.Marks.Length - 1; i >= 0; i--)
                Paint(g, nScreenLine, nPhysicalLine, nStart, nEnd, y, _control.Buffer.OffsetManager.Marks[i]);
        }

        void Paint(Graphics g, int nScreenLine, int nPhysicalLine, int nStart, int nEnd, int y, MarkRange mark)
        {
            // Skips marks that do not touch this screen line's range.
            if (nEnd <= mark.Offset || nStart > mark.Offset + mark.Length)
                return;
            int nStartScreenLine = _control.FindScreenLineByOffset(mark.Offset);
            int nEndScreenLine = _control.FindScreenLineByOffset(mark.Offset + mark.Length);
            int nLineStartOffset = _control.Buffer.GetLineStartOffset(nPhysicalLine);
            int nLineEndOffset = _control.Buffer.GetLineEndOffset(nPhysicalLine);
            int nStartX = 0;
            int nEndX = 0;
            // A mark on a single screen line runs from its start to its end; otherwise the first
            // line runs to the line end, the last line from the indentation to the mark end, and
            // middle lines from the indentation to the line end.
            if (nStartScreenLine == nEndScreenLine && nStartScreenLine != -1)
            {
                nStartX = ((Point)_control.OffsetToXY(nPhysicalLine, mark.Offset - nLineStartOffset)).X;
                nEndX = ((Point)_control.OffsetToXY(nPhysicalLine, mark.Offset + mark.Length - nLineStartOffset)).X;
            }
            else if (nScreenLine == nStartScreenLine)
            {
                nStartX = ((Point)_control.OffsetToXY(nPhysicalLine, mark.Offset - nLineStartOffset)).X;
                nEndX = ((Point)_control.OffsetToXY(nPhysicalLine, nLineEndOffset - nLineStartOffset)).X;
            }
            else if (nScreenLine == nEndScreenLine)
            {
                var spaces = GetStartSpaces(nPhysicalLine);
                nStartX = ((Point)_control.OffsetToXY(nPhysicalLine, spaces)).X;
                nEndX = ((Point)_control.OffsetToXY(nPhysicalLine, mark.Offset + mark.Length - nLineStartOffset)).X;
            }
            else
            {
                var spaces = GetStartSpaces(nPhysicalLine);
                nStartX = ((Point)_control.OffsetToXY(nPhysicalLine, spaces)).X;
                nEndX = ((Point)_control.OffsetToXY(nPhysicalLine, nLineEndOffset - nLineStartOffset)).X;
            }

            // Clamps to 0 so a negative x cannot produce a rectangle starting left of the area.
            nStartX = Math.Max(0, nStartX);
            nEndX = Math.Max(0, nEndX);
            Rectangle rcOut = new Rectangle(nStartX, y, nEndX - nStartX, _textArea.LineHeight);
            g.FillRectangle(mark.Brush, rcOut);
        }

        /// <summary>
        /// Counts leading spaces and tabs as characters, not columns, giving an offset that
        /// OffsetToXY can use.
        /// </summary>
        private int GetStartSpaces(int nLine)
        {
            var text = _control.Buffer.GetLineText(nLine);
            int spaceCount = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != ' ' && text[i] != '\t')
                    break;
                spaceCount++;
            }
            return spaceCount;
        }
    }
}
