/*
 * Keeps the editor's view, caret and selections in step with the text buffer. Screen rows come
 * from `_chunkCache`, which splits each physical line into one or more wrapped rows and fills its
 * `LineInfo` array lazily, so readers call `UpdateChunksUpTo` before indexing it. `_fvm` maps
 * physical lines to virtual lines that skip folded text. `ScrollTo` moves
 * `_nFirstLine`/`_nFirstPhysicalLine` and the horizontal offset, and the pixel/offset converters
 * read that scroll state. Selection and caret changes first invalidate the rows they touch, then
 * change state, then raise caret events. The forward-motion methods build on `ExtendSelection`,
 * `SelectNone` and `MoveCaretPosition`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public partial class SynEdControl : UserControl
    {
        /// <summary>
        /// Scrolls as little as needed to make the position visible, keeping `ElectricBorders` rows
        /// of margin when electric scrolling applies. `nLine` is a physical line and `nOffset` may
        /// lie past the line's end, in virtual space. The view is left alone when the point already
        /// sits inside the bordered visible rectangle. Otherwise one of several vertical strategies
        /// runs. The chunk cache is then resynced and the horizontal offset adjusted. Scroll bars,
        /// quick tip, repaint and scroll events follow.
        /// </summary>
        public void ScrollTo(int nLine, int nOffset, bool bDoElectricScroll)
        {
            int nMultiChunkLength = _buffer.GetLineLength(nLine);
            int nHorizScroll = 0;
            int nElectricBorders = _properties.ElectricBorders;
            
            // Past-the-end offsets are clamped, and the excess becomes extra pixels. Example: line
            // length 10, offset 14, character width 7 gives `nHorizScroll` 28 and offset 10.
            if (nOffset > nMultiChunkLength)
            {
                nHorizScroll = _nCharWidth * (nOffset - nMultiChunkLength);
                nOffset = nMultiChunkLength;
            }

            int nEffectiveBorders = 0;
            // Borders apply only when more than twice their count of rows fit. With borders of 3,
            // at least 7 visible rows are needed, or no margin is kept.
            if (bDoElectricScroll && _nVisibleLineCount > 2 * nElectricBorders)
                nEffectiveBorders = nElectricBorders;

            // With no visible rows the layout cannot be measured. Only the first line is set, the
            // raw border above the target converted to a virtual line, and nothing is repainted.
            if (_nVisibleLineCount == 0)
            {
                FirstLine = _fvm.PhysicalToVirtual(Math.Max(0, nLine - nElectricBorders));
                return;
            }

            int nOffsetScreenLine = FindScreenLineByOffset(_buffer.GetLineStartOffset(nLine) + nOffset);
            object pos = null;

            if (nOffsetScreenLine != -1)
            {
                int nLineHeight = _textArea.LineHeight;

                int ytop = _nFirstLine == 0 ? 0 : nLineHeight * nEffectiveBorders;
                int ybottom = _nVisibleLineCount + _nFirstLine == _fvm.VirtualLineCount ? 0 : nLineHeight * nEffectiveBorders;

                // Example: 20 visible rows of 16 px with borders of 3 give `ytop` 48, `ybottom` 48
                // and a height of 320 - 96 = 224. The width leaves 5 px at the right edge.
                Rectangle visRect = new Rectangle(0, ytop, _textArea.Width - 5, _nVisibleLineCount * nLineHeight - ytop - ybottom);

                pos = OffsetToXY(nLine, nOffset);
                pos = new Point(((Point)pos).X + nHorizScroll, ((Point)pos).Y);

                if (visRect.Contains((Point)pos))
                {
                    return;
                }
            }

            // The target is the physical line just below the last one shown. Top rows are dropped
            // until the screen rows of the last shown line, the target line and the border have
            // been freed. Each iteration subtracts the wrapped-row count of the current top
            // physical line.
            if (nLine - 1 == LastPhysicalLine)
            {
                int nDesiredLines =
                    _chunkCache.GetLineInfosForPhysicalLine(_nLastPhysicalLine).Length +
                    _chunkCache.GetLineInfosForPhysicalLine(_nLastPhysicalLine + 1).Length +
                    nEffectiveBorders;

                while (nDesiredLines > 0)
                {
                    nDesiredLines -= _chunkCache.GetLineInfosForPhysicalLine(_nFirstPhysicalLine).Length;
                    _nFirstLine++;
                    _nFirstPhysicalLine = _fvm.GetNextVisibleLine(_nFirstPhysicalLine);
                }
            }
            else if (nOffsetScreenLine == -1)
            {
                // The desired line cannot be seen

                if (nLine == _nLastPhysicalLine)
                {
                    // The target is the last physical line but its offset is not on screen, for
                    // example a partially shown wrapped line. The view scrolls down by that line's
                    // rows plus the border, stopping early when no further visible line exists.
                    int nDesiredLines = _chunkCache.GetLineInfosForPhysicalLine(_nLastPhysicalLine).Length + nEffectiveBorders;

                    while (nDesiredLines > 0)
                    {
                        nDesiredLines -= _chunkCache.GetLineInfosForPhysicalLine(_nFirstPhysicalLine).Length;
                        _nFirstLine++;
                        int nNextVisibleLine = _fvm.GetNextVisibleLine(_nFirstPhysicalLine);
                        if (nNextVisibleLine == -1)
                            break;
                        _nFirstPhysicalLine = nNextVisibleLine;
                    }
                }

                int nVirtUp = _fvm.PhysicalToVirtual(nLine);

                if (nVirtUp == _nFirstLine - 1)
                {
                    // Desired line is one above visible lines
                    _nFirstLine = Math.Max(0, _nFirstLine - nEffectiveBorders - 1);
                    _nFirstPhysicalLine = _fvm.VirtualToPhysical(_nFirstLine);
                }
                else if ((_properties.Wrap != Wrap.Soft) && (nVirtUp >= (_fvm.VirtualLineCount - _nVisibleLineCount / 2)))
                {
                    // Desired line is in the lower half of the last screen in the buffer, scroll down to last screen
                    _nFirstLine = _fvm.VirtualLineCount - _nVisibleLineCount;
                    if (_nFirstLine < 0)
                        _nFirstLine = 0;
                    _nFirstPhysicalLine = _fvm.VirtualToPhysical(_nFirstLine);
                }
                else
                {
                    // Put the line in the middle or near the middle of the screen

                    _nFirstPhysicalLine = nLine;

                    // Walks upward from the target, adding the wrapped-row count of each unfolded
                    // line. It stops before the total would exceed half the visible rows, or at
                    // the top of the buffer. Folded lines add no rows.
                    int countScreenLines = 0;
                    while (true)
                    {
                        if (_fvm.IsLineVisible(_nFirstPhysicalLine))
                        {
                            int nLineChunks = _chunkCache.GetLineInfosForPhysicalLine(_nFirstPhysicalLine).Length;
                            if (countScreenLines + nLineChunks > _nVisibleLineCount / 2)
                                break;
                            countScreenLines += nLineChunks;
                        }

                        int nPrevVisibleLine = _fvm.GetPrevVisibleLine(_nFirstPhysicalLine);
                        if (nPrevVisibleLine == -1)
                            break;
                        _nFirstPhysicalLine = nPrevVisibleLine;
                    }
                    _nFirstLine = _fvm.PhysicalToVirtual(_nFirstPhysicalLine);
                }
            }
            else if (nOffsetScreenLine < nEffectiveBorders && _nFirstLine != 0)
            {
                // Desired line is within the top border
                int nDesiredLines = nEffectiveBorders - nOffsetScreenLine;
                while (nDesiredLines > 0 && _nFirstLine > 0)
                {
                    nDesiredLines -= _chunkCache.GetLineInfosForPhysicalLine(_nFirstPhysicalLine).Length;
                    _nFirstLine--;
                    _nFirstPhysicalLine = _fvm.GetPrevVisibleLine(_nFirstPhysicalLine);
                }
            }
            else if (nOffsetScreenLine >= _nVisibleLineCount - nEffectiveBorders)
            {
                // Desired line is last visible
                int nDesiredLines = nEffectiveBorders - _nVisibleLineCount + nOffsetScreenLine + 1;
                while (nDesiredLines > 0 && _nFirstLine <= _fvm.VirtualLineCount)
                {
                    nDesiredLines -= _chunkCache.GetLineInfosForPhysicalLine(_nFirstPhysicalLine).Length;
                    _nFirstLine++;
                    _nFirstPhysicalLine = _fvm.GetNextVisibleLine(_nFirstPhysicalLine);
                }
            }

            // The chunk cache must be realigned to the new first line before
            // `RecalculateLastPhysicalLine` and any new `OffsetToXY` call, since both read the
            // cache.
            _chunkCache.SetFirstLine(_nFirstLine, _nFirstPhysicalLine, false);
            RecalculateLastPhysicalLine();

            // A target that was off screen before scrolling is located now against the new layout.
            // If it is still not on a screen row, the horizontal adjustment and all following
            // updates are skipped.
            if (pos == null)
            {
                pos = OffsetToXY(nLine, nOffset);
                if (pos == null)
                    return;
                pos = new Point(((Point)pos).X + nHorizScroll, ((Point)pos).Y);
            }

            Point ptPos = (Point)pos;
            // Left of the view: the offset grows so the target lands a character width plus 5 px
            // from the left edge, capped at 0. Example: offset -100, X -20, width 7 gives -100 +
            // 20 + 7 + 5 = -68.
            if (ptPos.X < 0)
            {
                _nHorizontalOffset = Math.Min(0, _nHorizontalOffset - ptPos.X + _nCharWidth + 5);
            }
            else if (ptPos.X >= (_textArea.Width - _nCharWidth - 5))
            {
                // Right of the usable width: the offset shrinks by the overshoot plus margin.
                // Example: width 500, character width 7, X 520 shifts the offset by 500 - 520 - 7
                // - 5 = -32.
                _nHorizontalOffset += _textArea.Width - ptPos.X - _nCharWidth - 5;
            }

            UpdateScrollBars();
            UpdateQuickTip(false);

            _textArea.Repaint();
            _margin.Repaint();

            FireScrollEvent(true);
            FireScrollEvent(false);
        }


        /// <summary>
        /// The cache is filled lazily, so entries up to `nScreenLine` are computed before the row's
        /// physical line is read.
        /// </summary>
        public int FindPhysicalLineByScreenLine(int nScreenLine)
        {
            _chunkCache.UpdateChunksUpTo(nScreenLine);
            return _chunkCache.LineInfo[nScreenLine].PhysicalLine;
        }


        /// <summary>
        /// Splits an absolute offset into a physical line and an in-line offset, because the chunk
        /// cache looks up rows that way. `ScrollTo` treats a -1 result as off screen.
        /// </summary>
        public int FindScreenLineByOffset(int nOffset)
        {
            int nLine = _buffer.FindLineByOffset(nOffset);
            nOffset -= _buffer.GetLineStartOffset(nLine);
            
            return _chunkCache.FindScreenLineByOffset(nLine, nOffset);
        }


        /// <summary>
        /// Returns -1 for a row below the end of the text, which has `PhysicalLine` -1. Otherwise
        /// it adds the row's offset within its wrapped line to the line start. Example: a line
        /// starting at 100 whose second row begins at offset 40 gives 140.
        /// </summary>
        public int GetScreenLineStartOffset(int nLine)
        {
            _chunkCache.UpdateChunksUpTo(nLine);

            LineInfo li = _chunkCache.LineInfo[nLine];
            if (li.PhysicalLine == -1)
                return -1;
            else
                return _buffer.GetLineStartOffset(li.PhysicalLine) + li.Offset;
        }


        /// <summary>
        /// Same lookup as the start offset, plus the row's length. Example: start 140 and length 25
        /// give 165. Returns -1 below the text.
        /// </summary>
        public int GetScreenLineEndOffset(int nLine)
        {
            _chunkCache.UpdateChunksUpTo(nLine);

            LineInfo li = _chunkCache.LineInfo[nLine];
            if (li.PhysicalLine == -1)
                return -1;
            else
                return _buffer.GetLineStartOffset(li.PhysicalLine) + li.Offset + li.Length;
        }


        public int XYToOffset(int x, int y)
        {
            return XYToOffset(x, y, true);
        }


        public int XYToOffset(int x, int y, bool bRound)
        {
            return XYToOffset(x, y, bRound, out _, out _, out _);
        }


        /// <summary>
        /// Converts a pixel in the text area to a buffer offset and reports any inline text box
        /// that was hit. Rows range from 0 to `_nVisibleLineCount` inclusive, so the partly visible
        /// bottom row still counts. Integer division truncates toward zero, so a y just above 0
        /// also maps to row 0.
        /// </summary>
        public int XYToOffset(int x, int y, bool bRound,
            out IInlineTextBox hitInlineTextBox, out int hitInlineTextBoxLeft, out int hitInlineTextBoxWidth)
        {
            int nLineHeight = _textArea.LineHeight;
            int nLine = y / nLineHeight;

            if (nLine < 0 || nLine > _nVisibleLineCount)
            {
                hitInlineTextBox = null;
                hitInlineTextBoxLeft = 0;
                hitInlineTextBoxWidth = 0;
                return -1;
            }

            _chunkCache.UpdateChunksUpTo(nLine);
            LineInfo li = _chunkCache.LineInfo[nLine];
            Debug.Assert(li.ChunksValid);

            if (li.PhysicalLine == -1)
            {
                // User has clicked below the last screen line
                hitInlineTextBox = null;
                hitInlineTextBoxLeft = 0;
                hitInlineTextBoxWidth = 0;
                // A click below the text maps to the last place on the last unfolded line, one
                // before its end offset.
                return _buffer.GetLineEndOffset(_fvm.LastVisibleLine) - 1;
            }

            // The horizontal scroll offset is removed first, because chunk X positions are
            // measured from the unscrolled left edge.
            int nOffset = Chunk.XToOffset(li.Chunks, x - _nHorizontalOffset, bRound, out hitInlineTextBox, out hitInlineTextBoxLeft, out hitInlineTextBoxWidth);
            // A miss, or a hit exactly at the row's end, is pulled back to the row's last
            // position. Example: a row at offset 0 with length 11 yields 10, so the caret stays on
            // that row.
            if (nOffset == -1 || nOffset == li.Offset + li.Length)
                nOffset = li.Offset + li.Length - 1;

            return _buffer.GetLineStartOffset(li.PhysicalLine) + nOffset;
        }


        /// <summary>
        /// Maps a pixel column on a physical line to an in-line offset, rounding to the nearest
        /// character. A column beyond the text (-1 from the chunks) becomes the line length, which
        /// is the end of the line.
        /// </summary>
        private int XToOffset(int nLine, int x)
        {
            x -= _nHorizontalOffset;
            int nOffset = Chunk.XToOffset(_chunkCache.LineToChunkList(nLine), x, true);
            if (nOffset == -1)
                nOffset = _buffer.GetLineLength(nLine);

            return nOffset;
        }


        /// <summary>
        /// Gets the pixel coordinates of the specified line/offset position.
        /// If the position is invalid, null is returned.
        /// </summary>
        public object OffsetToXY(int nOffset)
        {
            // Splits an absolute offset into line and column, then uses the line-based overload.
            int nLine = _buffer.FindLineByOffset(nOffset);
            nOffset -= _buffer.GetLineStartOffset(nLine);
            return OffsetToXY(nLine, nOffset);
        }


        /// <summary>
        /// Gets the pixel coordinates of the specified line/offset position.
        /// If the position is invalid, null is returned.
        /// </summary>
        public object OffsetToXY(int nLine, int nOffset)
        {
            // Returns a boxed `Point`, so null can signal that the position lies outside the rows
            // on screen. Y is the row index times the line height. X is the chunk position shifted
            // by the horizontal scroll.
            int nScreenLine = _chunkCache.FindScreenLineByOffset(nLine, nOffset);

            if (nScreenLine == -1)
            {
                Debug.Assert(nLine < _nFirstPhysicalLine || !(nLine < _nLastPhysicalLine));
                return null;
            }

            Point ret = new Point();
            ret.Y = nScreenLine * _textArea.LineHeight;
            _chunkCache.UpdateChunksUpTo(nScreenLine);
            // The row index is clamped to the last cache entry after filling, so the chunk lookup
            // below stays within the array.
            if (nScreenLine >= _chunkCache.LineInfo.Length)
                nScreenLine = _chunkCache.LineInfo.Length - 1;
            LineInfo li = _chunkCache.LineInfo[nScreenLine];
            Debug.Assert(li.ChunksValid);
            ret.X = _nHorizontalOffset + Chunk.OffsetToX(li.Chunks, nOffset);

            return ret;
        }


        /// <summary>
        /// Repaints the specified range of screen lines.
        /// </summary>
        public void InvalidateScreenLineRange(int nStart, int nEnd)
        {
            // Reading the chunk cache's full-repaint flag also clears it. When set, the rows'
            // layout changed, so the last physical line is recomputed and both panes repaint
            // entirely.
            if (_chunkCache.GetAndResetNeedFullRepaint())
            {
                RecalculateLastPhysicalLine();
                _textArea.Repaint();
                _margin.Repaint();
                return;
            }

            // The range is accepted in either order and is inclusive. Example: rows 4 and 2 with a
            // 16 px line height repaint y 32 with height 48 in both the text area and the margin.
            if (nStart > nEnd)
            {
                int temp = nStart;
                nStart = nEnd;
                nEnd = temp;
            }

            int nVisStart = nStart * _textArea.LineHeight;
            int nHeight = (nEnd - nStart + 1) * _textArea.LineHeight;
            _textArea.Repaint(0, nVisStart, _textArea.Width, nHeight);
            _margin.Repaint(0, nVisStart, _margin.Width, nHeight);
        }


        /// <summary>
        /// Repaints the specified line number.
        /// </summary>
        public void InvalidateLine(int nLine)
        {
            // Lines outside the shown physical range, or hidden in a fold, have no rows and are
            // ignored.
            if (((nLine < _nFirstPhysicalLine) || (nLine > _nLastPhysicalLine)) || !_fvm.IsLineVisible(nLine))
                return;

            int nStart = -1;
            int nEnd = -1;
            // Scans rows from the top. The first row of the line (or the first empty row below the
            // text) starts the range, and the row flagged `LastSubregion` ends it, so every
            // wrapped row of the line repaints.
            for (int i = 0; i <= _nVisibleLineCount; i++)
            {
                _chunkCache.UpdateChunksUpTo(i);
                if (_chunkCache.LineInfo == null)
                    break;
                LineInfo li = _chunkCache.LineInfo[i];
                if (li.PhysicalLine >= nLine || li.PhysicalLine == -1)
                {
                    if (nStart == -1)
                        nStart = i;
                }
                if ((li.PhysicalLine >= nLine && li.LastSubregion) || li.PhysicalLine == -1)
                {
                    nEnd = i;
                    break;
                }
            }

            // If filling the cache during the scan demanded a full repaint, the range runs to the
            // bottom row, because rows below may have shifted. The flag is cleared here, so
            // `InvalidateScreenLineRange` then repaints just this range.
            if (_chunkCache.GetAndResetNeedFullRepaint())
            {
                RecalculateLastPhysicalLine();
                nEnd = _nVisibleLineCount;
            }
            else if (nEnd == -1)
                nEnd = _nVisibleLineCount;

            InvalidateScreenLineRange(nStart, nEnd);
        }


        /// <summary>
        /// Repaints the specified physical line range.
        /// </summary>
        public void InvalidateLineRange(int nStart, int nEnd)
        {
            // Accepts the physical range in either order and returns when it does not overlap the
            // shown lines. Row discovery follows `InvalidateLine`, with the end row being the last
            // wrapped row of `nEnd`.
            if (nStart > nEnd)
            {
                int temp = nStart;
                nStart = nEnd;
                nEnd = temp;
            }

            if (nStart > _nLastPhysicalLine || nEnd < _nFirstPhysicalLine)
                return;

            int nStartScreenLine = -1;
            int nEndScreenLine = -1;
            for (int i = 0; i <= _nVisibleLineCount; i++)
            {
                _chunkCache.UpdateChunksUpTo(i);
                LineInfo li = _chunkCache.LineInfo[i];
                if (li.PhysicalLine >= nStart || li.PhysicalLine == -1)
                {
                    if (nStartScreenLine == -1)
                        nStartScreenLine = i;
                }
                if ((li.PhysicalLine >= nEnd && li.LastSubregion) || li.PhysicalLine == -1)
                {
                    nEndScreenLine = i;
                    break;
                }
            }

            // When no row qualified as a start, repainting begins at the top row.
            if (nStartScreenLine == -1)
                nStartScreenLine = 0;

            if (_chunkCache.GetAndResetNeedFullRepaint())
            {
                RecalculateLastPhysicalLine();
                nEndScreenLine = _nVisibleLineCount;
            }
            else if (nEndScreenLine == -1)
            {
                nEndScreenLine = _nVisibleLineCount;
            }

            InvalidateScreenLineRange(nStartScreenLine, nEndScreenLine);
        }


        /// <summary>
        /// Repaints all selected text lines.
        /// </summary>
        public void InvalidateSelectedLines()
        {
            // The caret line is repainted even when there are no selections.
            InvalidateLine(_nCaretLine);
            for (int i = 0; i < _selection.Count; i++)
            {
                Selection sel = _selection[i];
                InvalidateLineRange(sel.StartLine, sel.EndLine);
            }
        }


        /// <summary>
        /// Gets or sets the entire text of the buffer.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get { return _buffer.GetText(0, _buffer.Length); }

            set
            {
                // Only the caret and the first selection are remembered. The first selection is
                // restored only if it still fits in the new text, and the caret is clamped to the
                // new length.
                int nPrevCaret = CaretPosition;
                int nPrevSelStart = _selection.Count > 0 ? _selection[0].Start : -1;
                int nPrevSelEnd = _selection.Count > 0 ? _selection[0].End : -1;
                try
                {
                    // Removal and insertion are grouped into one compound action. The `finally`
                    // block closes the group and restores caret state even if the insertion
                    // throws.
                    _buffer.BeginCompoundAction();
                    _buffer.Remove(0, _buffer.Length);
                    _buffer.Insert(0, value);
                }
                finally
                {
                    _buffer.EndCompoundAction();
                    if (nPrevSelStart >= 0 && nPrevSelEnd >= nPrevSelStart && nPrevSelEnd <= value.Length)
                    {
                        nPrevSelEnd = Math.Min(nPrevSelEnd, value.Length);
                        SetSelection(new RangeSelection(nPrevSelStart, nPrevSelEnd));
                    }
                    nPrevCaret = Math.Min(nPrevCaret, value.Length);
                    MoveCaretPosition(nPrevCaret);
                }
            }
        }


        /// <summary>
        /// Gets or sets whether the user is allowed to use Control+Return to insert a newline.
        /// </summary>
        public bool ControlReturnForNewline
        {
            get { return _bControlReturnForNewline; }
            set { _bControlReturnForNewline = value; }
        }


        /// <summary>
        /// Clears the selection and then selects all the text.
        /// </summary>
        public void SelectAll()
        {
            // The caret is placed at the end of the buffer, after the whole-text selection.
            SetSelection(new RangeSelection(0, _buffer.Length));
            MoveCaretPosition(_buffer.Length, true);
        }


        /// <summary>
        /// Clears the selection and then selects the line with the caret.
        /// </summary>
        public void SelectLine()
        {
            // The selection ends one before `GetLineEndOffset`, the same last position the caret
            // uses on a line. In multi-select mode it is added to the existing selections instead
            // of replacing them.
            int nStart = _buffer.GetLineStartOffset(_nCaretLine);
            int nEnd = _buffer.GetLineEndOffset(_nCaretLine) - 1;
            Selection sel = new RangeSelection(nStart, nEnd);
            if (_bMultiSelect)
            {
                AddToSelection(sel);
            }
            else
            {
                SetSelection(sel);
            }
            MoveCaretPosition(nEnd);
        }


        /// <summary>
        /// Selects the run of non-empty lines around the caret, and does nothing when the caret
        /// line is empty.
        /// </summary>
        public void SelectParagraph()
        {
            if (_buffer.GetLineLength(_nCaretLine) == 0)
                return;

            int nLine1 = _nCaretLine, nLine2 = _nCaretLine;
            while (nLine1 >= 0 && _buffer.GetLineLength(nLine1) > 0)
                nLine1--;
            while (nLine2 < _buffer.LineCount && _buffer.GetLineLength(nLine2) > 0)
                nLine2++;
            
            int nStart = _buffer.GetLineStartOffset(nLine1 + 1);
            int nEnd = _buffer.GetLineEndOffset(nLine2 - 1) - 1;

            Selection sel = new RangeSelection(nStart, nEnd);
            if (_bMultiSelect)
            {
                AddToSelection(sel);
            }
            else
            {
                SetSelection(sel);
            }

            MoveCaretPosition(nEnd);
        }


        /// <summary>
        /// Clears the selection and then selects the word with the caret.
        /// </summary>
        public void SelectWord()
        {
            if (_buffer.GetLineLength(_nCaretLine) == 0)
                return;

            int nLineStart = _buffer.GetLineStartOffset(_nCaretLine);
            int nCaretOffset = _nCaret - nLineStart;

            string stLine = _buffer.GetLineText(_nCaretLine);
            // A caret at the end of the line is stepped back one, so the word before it is
            // selected.
            if (nCaretOffset == _buffer.GetLineLength(_nCaretLine))
                nCaretOffset--;

            // The word start is searched from the caret column and the word end from the next
            // column. Both use the token marker's `NoWordSep` characters, and the resulting
            // columns are rebased onto the line start.
            string noWordSep = _buffer.TokenMarker.NoWordSep;
            int nStart = TextUtilities.FindWordStart(stLine, nCaretOffset, noWordSep);
            int nEnd = TextUtilities.FindWordEnd(stLine, nCaretOffset + 1, noWordSep);
            Selection sel = new RangeSelection(nLineStart + nStart, nLineStart + nEnd);
            if (_bMultiSelect)
            {
                AddToSelection(sel);
            }
            else
            {
                SetSelection(sel);
            }

            MoveCaretPosition(nLineStart + nEnd);
        }


        public void SelectToMatchingBracket()
        {
            // The bracket search looks at the character just before the caret. A negative match
            // position means no bracket matched, and nothing changes.
            int nCaretOffset = _nCaret - _buffer.GetLineStartOffset(_nCaretLine);
            MyTextUtilities.FindMatchingBracketFuzzy(this, _nCaretLine, nCaretOffset - 1, false, out int nMatchingPosition, out _);
            if (nMatchingPosition >= 0)
            {
                // The selection spans from the caret to the matching bracket in either direction,
                // and the caret moves onto the match.
                int nStart = Math.Min(nMatchingPosition, _nCaret);
                int nEnd = Math.Max(nMatchingPosition, _nCaret);
                Selection sel = new RangeSelection(nStart, nEnd);
                if (_bMultiSelect)
                {
                    AddToSelection(sel);
                }
                else
                {
                    SetSelection(sel);
                }

                MoveCaretPosition(nMatchingPosition);
            }
        }


        /// <summary>
        /// Replaces the selections with the gaps around them, which always gives one more range
        /// than there were selections. Example: selections 5–10 and 20–25 in a 30-character buffer
        /// become 0–5, 10–20 and 25–30. The gaps follow the stored selections in list order.
        /// </summary>
        public void InvertSelection()
        {
            Selection[] retVal = new Selection[_selection.Count + 1];
            int nGapStart = 0;
            for (int i = 0; i < _selection.Count; ++i)
            {
                Selection selection = _selection[i];
                retVal[i] = new RangeSelection(nGapStart, selection.Start);
                nGapStart = selection.End;
            }
            retVal[_selection.Count] = new RangeSelection(nGapStart, _buffer.Length);
            Selection = retVal;
        }


        /// <summary>
        /// Gets the number of selections.
        /// </summary>
        [Browsable(false)]
        public int SelectionCount
        {
            get { return _selection.Count; }
        }


        /// <summary>
        /// Gets or sets the selections.
        /// </summary>
        [Browsable(false)]
        public Selection[] Selection
        {
            get { return _selection.ToArray(); }

            set
            {
                // Old selected lines are repainted before the list is cleared, so their highlight
                // is erased. A null value leaves no selections.
                InvalidateSelectedLines();
                _selection.Clear();

                if (value != null)
                {
                    foreach (Selection selection in value)
                    {
                        _AddToSelection(selection);
                    }
                }

                FireCaretEvent();
            }
        }


        /// <summary>
        /// Clears the current selection and selects the specified text range.
        /// </summary>
        public void SetSelection(Selection selection)
        {
            // Same order as the `Selection` setter: repaint the old highlight, clear, then add. A
            // null selection just clears.
            InvalidateSelectedLines();
            _selection.Clear();
            if (selection != null)
                _AddToSelection(selection);
            FireCaretEvent();
        }


        /// <summary>
        /// Clears the current selection.
        /// </summary>
        public void SelectNone()
        {
            Selection = null;
        }


        /// <summary>
        /// Adds multiple selection ranges to the editor's current selections.
        /// </summary>
        public void AddToSelection(Selection[] selection)
        {
            // Existing selections are kept. Of the screen, only the caret line is invalidated
            // here.
            if (selection != null)
            {
                foreach (Selection s in selection)
                {
                    _AddToSelection(s);
                }
            }

            InvalidateLine(_nCaretLine);
            FireCaretEvent();
        }


        /// <summary>
        /// Adds a selection range to the editor's current selections.
        /// </summary>
        public void AddToSelection(Selection selection)
        {
            _AddToSelection(selection);
            InvalidateLine(_nCaretLine);
            FireCaretEvent();
        }


        /// <summary>
        /// Both ends count as inside, so an offset on a boundary matches. The first match in list
        /// order wins, and null is returned when none covers the offset.
        /// </summary>
        public Selection GetSelectionAtOffset(int nOffset)
        {
            foreach (Selection sel in _selection)
            {
                if (nOffset >= sel.Start && nOffset <= sel.End)
                {
                    return sel;
                }
            }
            return null;
        }


        /// <summary>
        /// Removes the specified selection.
        /// </summary>
        public void RemoveFromSelection(Selection selection)
        {
            _selection.Remove(selection);
            InvalidateLineRange(selection.StartLine, selection.EndLine);
            InvalidateLine(_nCaretLine);
            FireCaretEvent();
        }

        /// <summary>
        /// Removes the specified selection.
        /// </summary>
        public void RemoveFromSelection(int nOffset)
        {
            // Does nothing when no selection covers the offset.
            Selection selection = GetSelectionAtOffset(nOffset);
            if (selection == null)
                return;

            _selection.Remove(selection);
            InvalidateLineRange(selection.StartLine, selection.EndLine);
            InvalidateLine(_nCaretLine);
            FireCaretEvent();
        }


        /// <summary>
        /// Replaces whichever selection covers `nOffset` with a new one between `nOffset` and
        /// `nEnd`. A reversed pair is swapped, and the extra virtual width then goes on the start
        /// side. Example: 50 to 30 with extra 4 yields a rectangle 30–50 with `ExtraStartVirt` 4.
        /// </summary>
        public void ResizeSelection(int nOffset, int nEnd, int nExtraEndVirt, bool bRect)
        {
            Selection selection = GetSelectionAtOffset(nOffset);
            if (selection != null)
            {
                _selection.Remove(selection);
                InvalidateLineRange(selection.StartLine, selection.EndLine);
            }
            bool bFlipped = false;
            if (nEnd < nOffset)
            {
                int temp = nOffset;
                nOffset = nEnd;
                nEnd = temp;
                bFlipped = true;
            }
            Selection sel;
            if (bRect)
            {
                RectSelection rsel = new RectSelection(nOffset, nEnd);
                if (bFlipped)
                    rsel.ExtraStartVirt = nExtraEndVirt;
                else
                    rsel.ExtraEndVirt = nExtraEndVirt;
                sel = rsel;
            }
            else
            {
                sel = new RangeSelection(nOffset, nEnd);
            }
            _AddToSelection(sel);
            FireCaretEvent();
        }


        public void ExtendSelection(int nOffset, int nEnd)
        {
            Selection selection = GetSelectionAtOffset(nOffset);
            if (selection != null)
            {
                _selection.Remove(selection);
                InvalidateLineRange(selection.StartLine, selection.EndLine);
                // When the moving end is the selection's start, the start moves to `nEnd` and the
                // old end stays. When it is the end, the start stays. Example: 10–20 with the
                // caret at 20 extended to 25 gives 10–25. Crossing the anchor swaps: caret 20 to 5
                // gives 5–10.
                if (nOffset == selection.Start)
                {
                    nOffset = nEnd;
                    nEnd = selection.End;
                }
                else if (nOffset == selection.End)
                {
                    nOffset = selection.Start;
                }
            }
            if (nEnd < nOffset)
            {
                int temp = nEnd;
                nEnd = nOffset;
                nOffset = temp;
            }
            // Without a covering selection, the new range simply spans the two offsets in
            // ascending order.
            _AddToSelection(new RangeSelection(nOffset, nEnd));
            FireCaretEvent();
        }


        public string GetSelectedText(Selection selection)
        {
            LStringBuilder stringBuffer = new LStringBuilder();
            selection.GetText(_buffer, stringBuffer);
            return stringBuffer.ToString();
        }


        /// <summary>
        /// Gets all the selected text.
        /// </summary>
        public string GetSelectedText(string stSeparator)
        {
            // Returns null when there are no selections. The separator goes between pieces only,
            // never after the last.
            if (_selection.Count == 0)
                return null;

            LStringBuilder stringBuffer = new LStringBuilder();
            for (int i = 0; i < _selection.Count; ++i)
            {
                if (i != 0)
                    stringBuffer.Append(stSeparator);
                _selection[i].GetText(_buffer, stringBuffer);
            }
            return stringBuffer.ToString();
        }


        /// <summary>
        /// Gets or sets the selected text.
        /// </summary>
        [Browsable(false)]
        public string SelectedText
        {
            get { return GetSelectedText("\n"); }

            set
            {
                // With no selections the text is inserted at the caret, and the caret is not moved
                // here. Otherwise every selection's text is replaced inside one compound action.
                if (!_buffer.Modifiable)
                    throw new System.InvalidOperationException("Underlying buffer is not modifiable.");

                Selection[] selections = this.Selection;
                if (selections != null && selections.Length == 0)
                {
                    _buffer.Insert(_nCaret, value);
                }
                else
                {
                    try
                    {
                        int newCaret = -1;
                        int prevCaret = _nCaret;
                        _buffer.BeginCompoundAction();
                        foreach (Selection selection in selections)
                        {
                            // The caret goes to the position returned by the last selection
                            // processed.
                            newCaret = selection.SetText(_buffer, value, Operation.None);
                        }
                        // An intellisense anchor sitting at the old caret moves to the new caret
                        // minus the inserted length. Example: new caret 40 and text "abc" give 37.
                        // Null text counts as length 0.
                        if (_intellisensePosition == prevCaret)
                            _intellisensePosition = newCaret - (value != null ? value.Length : 0);
                        MoveCaretPosition(newCaret);
                    }
                    finally
                    {
                        _buffer.EndCompoundAction();
                    }
                }

                // Selections are cleared in both cases, after the text change.
                SelectNone();
            }
        }


        /// <summary>
        /// Replaces one selection's text as a single compound action and moves the caret to the
        /// position `SetText` returns. The selection list itself is not changed here.
        /// </summary>
        public void SetSelectedText(Selection selection, string stText)
        {
            if (!_buffer.Modifiable)
                throw new InvalidOperationException("Underlying buffer is not modifiable.");

            try
            {
                _buffer.BeginCompoundAction();
                int newCaret = selection.SetText(_buffer, stText, Operation.None);
                MoveCaretPosition(newCaret);
            }
            finally
            {
                _buffer.EndCompoundAction();
            }
        }


        /// <summary>
        /// Gets the start/end line of selection range.
        /// </summary>
        [Browsable(false)]
        public int[] SelectedLines
        {
            get
            {
                // With no selections, only the caret line is reported.
                if (_selection.Count == 0)
                    return new int[] { _nCaretLine };
                LHashSet<int> lineNumbers = new LHashSet<int>();
                foreach (Selection selection in _selection)
                {
                    int end = (selection.End == _buffer.GetLineStartOffset(selection.EndLine)) ? selection.EndLine - 1 : selection.EndLine;
                    for (int i = selection.StartLine; i <= end; ++i)
                        lineNumbers.Add(i);
                }
                // The set removes lines shared by overlapping selections, and the result is sorted
                // ascending.
                int[] retVal = new int[lineNumbers.Count];
                lineNumbers.CopyTo(retVal);
                Array.Sort(retVal);
                return retVal;
            }
        }


        public void BlinkCaret()
        {
            // When blinking is on, the flag toggles and the caret line repaints. When it is off,
            // the flag is pinned to true and nothing repaints.
            if (_properties.CaretBlink)
            {
                _bBlink = !_bBlink;
                InvalidateLine(_nCaretLine);
            }
            else
            {
                _bBlink = true;
            }
        }


        ///<summary>
        /// Shifts caret to the center.
        ///</summary>
        public void CenterCaret()
        {
            // Uses the start of the middle screen row. Setting `CaretPosition` clears the
            // selections. A -1 result (the row is below the text) leaves the caret where it is.
            int nCaret = GetScreenLineStartOffset(_nVisibleLineCount / 2);

            if (nCaret != -1)
                CaretPosition = nCaret;
        }


        /// <summary>
        /// Gets or sets the absolute position of the caret.
        /// </summary>
        [Browsable(false)]
        public int CaretPosition
        {
            get
            {
                return _nCaret;
            }

            set
            {
                SetCaretPosition(value, true);
            }
        }


        /// <summary>
        /// Gets the line number containing the caret.
        /// </summary>
        [Browsable(false)]
        public int CaretLine
        {
            get
            {
                return _nCaretLine;
            }
        }


        /// <summary>
        /// Clears the selection.  Moves the caret to the specified offset.
        /// If doElectricScroll is set to true, moving the caret may also
        /// scroll the buffer depending on the ElectricScroll value.
        /// </summary>
        public void SetCaretPosition(int nNewCaret, bool bDoElectricScroll)
        {
            // Old selected lines are repainted before the list is cleared, so their highlight
            // is erased.
            InvalidateSelectedLines();
            _selection.Clear();
            MoveCaretPosition(nNewCaret, bDoElectricScroll);
        }


        public void MoveCaretPosition(int nNewCaret)
        {
            MoveCaretPosition(nNewCaret, true);
        }


        /// <summary>
        /// Moves the caret to the specified offset.
        /// If doElectricScroll is set to true, moving the caret may also
        /// scroll the buffer depending on the ElectricScroll value.
        /// </summary>
        public void MoveCaretPosition(int nNewCaret, bool bDoElectricScroll)
        {
            // Line-change commit notifications fire only when the caret has left the recently
            // changed line.
            if (MoveCaretPositionDelayNotifyLineChangeCommitted(nNewCaret, bDoElectricScroll))
                NotifyLineChangeCommitted(1);
        }


        private bool MoveCaretPositionDelayNotifyLineChangeCommitted(int nNewCaret, bool bDoElectricScroll)
        {
            // The target is clamped to 0 through the buffer length.
            if (nNewCaret < 0)
                nNewCaret = 0;

            if (nNewCaret > _buffer.Length)
                nNewCaret = _buffer.Length;

            // An unchanged position still finishes the caret update, passing false instead of true
            // as its second argument.
            if (_nCaret == nNewCaret)
            {
                FinishCaretUpdate(bDoElectricScroll, false);
            }
            else
            {
                int nNewCaretLine = _buffer.FindLineByOffset(nNewCaret);
                // Leaving -1 in `_nMagicCaret` makes the next vertical move recompute its column
                // from the new offset.
                _nMagicCaret = -1;

                // A target hidden in a fold is revealed. A narrowed view expands every fold,
                // otherwise only the fold holding the line is expanded.
                if (!_fvm.IsLineVisible(nNewCaretLine))
                {
                    if (_fvm.IsNarrowed)
                    {
                        _fvm.ExpandAllFolds();
                    }
                    else
                    {
                        _fvm.ExpandFold(nNewCaretLine, false);
                    }
                }

                // On the same line only the caret's current row repaints. On a new line,
                // everything from the old row through the new row repaints, or just the new row if
                // the old one was off screen.
                if (_nCaretLine == nNewCaretLine)
                {
                    if (_nCaretScreenLine != -1)
                        InvalidateScreenLineRange(_nCaretScreenLine, _nCaretScreenLine);
                }
                else
                {
                    int nNewCaretScreenLine = _chunkCache.FindScreenLineByOffset(nNewCaretLine, nNewCaret - _buffer.GetLineStartOffset(nNewCaretLine));
                    if (_nCaretScreenLine == -1)
                    {
                        InvalidateScreenLineRange(nNewCaretScreenLine, nNewCaretScreenLine);
                    }
                    else
                    {
                        InvalidateScreenLineRange(_nCaretScreenLine, nNewCaretScreenLine);
                    }
                    _nCaretScreenLine = nNewCaretScreenLine;
                }

                _nCaret = nNewCaret;
                _nCaretLine = nNewCaretLine;
                FinishCaretUpdate(bDoElectricScroll, true);
            }

            return _nRecentlyChangedLine >= 0 && _nRecentlyChangedLine < Buffer.LineCount && _nRecentlyChangedLine != _nCaretLine;
        }


        /// <summary>
        /// Gets the position of the dnd caret.
        /// </summary>
        [Browsable(false)]
        public int DndCaretPosition
        {
            get
            {
                return _nDndCaret;
            }
        }


        /// <summary>
        /// Gets the position of the bracket highlight.
        /// </summary>
        [Browsable(false)]
        public int BracketPosition
        {
            get
            {
                return _nBracketPosition;
            }
        }


        /// <summary>
        /// Gets the length of the bracket highlight.
        /// </summary>
        [Browsable(false)]
        public int BracketLength
        {
            get
            {
                return _nBracketLength;
            }
        }


        /// <summary>
        /// Gets the physical line number of the bracket highlight.
        /// </summary>
        [Browsable(false)]
        public int BracketLine
        {
            get
            {
                return _nBracketLine;
            }
        }


        /// <summary>
        /// Performs a necessary caret move and/or selection extension operation according to
        /// a given direction.
        /// </summary>
        public void GotoNextCharacter(bool bSelect, bool bRect)
        {
            Selection selection = GetSelectionAtOffset(_nCaret);

            // Inside a rectangular selection, a plain right move stays within the rectangle's
            // column span. The span is measured on the selection's start line. Example: start line
            // at 100, selection start 104 and width 3 allow a caret on a line starting at 200 to
            // reach 207.
            if (selection != null && (selection is RectSelection) && !bSelect)
            {
                int lineStart = _buffer.GetLineStartOffset(selection.StartLine);
                int columnStart = selection.Start - lineStart;
                int columnCount = selection.GetEnd(_buffer, selection.StartLine) - selection.GetStart(_buffer, selection.StartLine);
                if (CaretPosition + 1 <= _buffer.GetLineStartOffset(CaretLine) + columnStart + columnCount)
                    MoveCaretPosition(CaretPosition + 1, true);
                return;
            }

            if (HandleSelectionModeSwitchForward(bSelect))
                return;

            int nDest;
            if (_nCaret == _buffer.Length)
                return;

            // At the last position of a line, the caret jumps to the start of the next unfolded
            // line. At the last line it stays.
            if (_nCaret == _buffer.GetLineEndOffset(_nCaretLine) - 1)
            {
                int nextVisibleLine = _fvm.GetNextVisibleLine(_nCaretLine);
                if (nextVisibleLine == -1)
                    return;
                nDest = _buffer.GetLineStartOffset(nextVisibleLine);
            }
            else
            {
                nDest = _nCaret + 1;
            }

            bool bMoveCaret = true;
            if (bSelect)
            {
                if (bRect)
                {
                    // A rectangular extension assumes at most one selection, since
                    // `SingleOrDefault` throws on more. A null result from the rectangle builder
                    // aborts the move, and `bMoveCaret` may also keep the caret in place.
                    Selection rsel0 = _selection.SingleOrDefault();
                    if (rsel0 != null)
                    {
                        RectSelection rsel = rsel0.CreateRectSelectionByMovingRight(_buffer, _nCaret, out bMoveCaret);
                        if (rsel != null)
                            SetSelection(rsel);
                        else
                            return;
                    }
                    else
                    {
                        ExtendSelection(_nCaret, nDest);
                    }
                }
                else
                {
                    ExtendSelection(_nCaret, nDest);
                }
            }
            else if (!_bMultiSelect)
            {
                SelectNone();
            }
            if (bMoveCaret)
                MoveCaretPosition(nDest);
        }


        /// <summary>
        /// Performs a necessary caret move and/or selection extension operation according to
        /// a given direction.
        /// </summary>
        public void GotoNextLine(bool bSelect, bool bRect = false)
        {
            if (HandleSelectionModeSwitchForward(bSelect))
                return;

            // The caret column is kept as a pixel position across vertical moves. It is read from
            // `_nMagicCaret` or measured on the caret's current wrapped row.
            LineInfo[] physicalLines = _chunkCache.GetLineInfosForPhysicalLine(_nCaretLine);

            int nNaturalOffset = _nCaret - _buffer.GetLineStartOffset(_nCaretLine);
            int actualRow = FindSubregionByOffset(nNaturalOffset, physicalLines);
            int x = _nMagicCaret;
            if (x == -1)
                x = SubregionOffsetToX(physicalLines[actualRow], nNaturalOffset);

            int nDest;
            // Inside a wrapped line, the caret moves to the next row of the same physical line at
            // the same pixel column.
            if (actualRow != physicalLines.Length - 1)
            {
                // Still wrapping last screen line
                nDest = _buffer.GetLineStartOffset(_nCaretLine) + XToSubregionOffset(physicalLines[actualRow + 1], x, true);
            }
            else
            {
                int nextVisibleLine = _fvm.GetNextVisibleLine(_nCaretLine);
                // On the last unfolded line the caret goes to the line's last position. If it is
                // already there, nothing happens.
                if (nextVisibleLine == -1)
                {
                    int nLast = _buffer.GetLineEndOffset(_nCaretLine) - 1;
                    if (_nCaret == nLast)
                        return;
                    else
                        nDest = nLast;
                }
                else
                {
                    physicalLines = _chunkCache.GetLineInfosForPhysicalLine(nextVisibleLine);
                    // The next line's first row is hit at x + 1, so a stored column of -1 becomes
                    // 0, the start of the row.
                    nDest = _buffer.GetLineStartOffset(nextVisibleLine) + XToSubregionOffset(physicalLines[0], x + 1, true);
                }
            }

            bool bMoveCaret = true;
            if (bSelect)
            {
                if (bRect)
                {
                    Selection rsel0 = _selection.SingleOrDefault();
                    if (rsel0 == null)
                    {
                        // With no selection yet, a zero-width rectangle at the caret's virtual
                        // column is the starting point for growing downward.
                        int nLine = _buffer.FindLineByOffset(_nCaret);
                        int nOffset = _nCaret - _buffer.GetLineStartOffset(nLine);
                        int v = Buffer.GetVirtualColumn(nLine, nOffset);
                        rsel0 = new RectSelection(_buffer, nLine, v, nLine, v);
                    }
                    RectSelection rsel = rsel0.CreateRectSelectionByMovingDown(_buffer, _nCaret, out bMoveCaret);
                    if (rsel != null)
                        SetSelection(rsel);
                    else
                        return;
                }
                else
                {
                    ExtendSelection(_nCaret, nDest);
                }
            }
            else if (!_bMultiSelect)
            {
                SelectNone();
            }

            if (bMoveCaret)
                MoveCaretPosition(nDest);
            // The column is stored after the move, because `MoveCaretPosition` resets
            // `_nMagicCaret` to -1 whenever the line changes.
            _nMagicCaret = x;
        }


        /// <summary>
        /// Performs a necessary caret move and/or selection extension operation according to
        /// a given direction.
        /// </summary>
        public void GotoNextPage(bool bSelect)
        {
            if (HandleSelectionModeSwitchForward(bSelect))
                return;

            int nVirtLines = _fvm.VirtualLineCount;
            int x = _nMagicCaret;

            if (_nFirstLine + 2 * _nVisibleLineCount >= nVirtLines - 1)
                FirstLine = nVirtLines - _nVisibleLineCount;
            else
                FirstLine = _nFirstLine + _nVisibleLineCount;

            // The caret moves down a page in virtual lines, clamped to the last one, then is
            // mapped back to a physical line. With no remembered column, x + 1 is 0 and the caret
            // lands at the line start.
            int line = _fvm.VirtualToPhysical(Math.Min(nVirtLines - 1, _fvm.PhysicalToVirtual(_nCaretLine) + _nVisibleLineCount));
            int nDest = _buffer.GetLineStartOffset(line) + XToOffset(line, x + 1);

            if (bSelect)
                ExtendSelection(_nCaret, nDest);
            else if (!_bMultiSelect)
                SelectNone();

            MoveCaretPosition(nDest);
            _nMagicCaret = x;
        }


        public void GotoNextParagraph(bool bSelect)
        {
            if (HandleSelectionModeSwitchForward(bSelect))
                return;

            // The buffer end is the destination unless a later unfolded line is chosen below.
            int nDest = _buffer.Length;

            // Only unfolded lines after the caret line are examined.
            for (int i = _nCaretLine + 1; i < _buffer.LineCount; ++i)
            {
                if (_fvm.IsLineVisible(i))
                {
                    string line = _buffer.GetLineText(i);
                    bool bNonBlankFound = false;
                    for (int j = 0; j < line.Length; ++j)
                    {
                        switch (line[j])
                        {
                            case '\t':
                            case ' ':
                                break;
                            default:
                                bNonBlankFound = true;
                                break;
                        }
                        if (bNonBlankFound)
                            break;
                    }

                    if (!bNonBlankFound)
                    {
                        nDest = _buffer.GetLineStartOffset(i);
                        break;
                    }
                }
            }

            // Selection handling matches the other forward moves: extend from the caret, or in
            // single-select mode clear.
            if (bSelect)
                ExtendSelection(_nCaret, nDest);
            else if (!_bMultiSelect)
                SelectNone();
            MoveCaretPosition(nDest);
        }


        public void GotoNextWord(bool bSelect)
        {
            GotoNextWord(bSelect, false);
        }
    }
}
