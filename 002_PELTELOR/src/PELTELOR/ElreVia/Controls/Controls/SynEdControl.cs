/*
 * Implements the editor control's keyboard commands: caret movement, selection extension,
 * character input, deletion, folding and narrowing. Most movement commands first ask
 * HandleSelectionModeSwitchForward or HandleSelectionModeSwitchBackward whether the keystroke only
 * collapses an existing selection. If not, they compute a target offset from _buffer line offsets,
 * _fvm visible-line queries and _chunkCache subregions of wrapped lines. They then extend the
 * selection, or clear it unless multiselect is on, and finally call MoveCaretPosition. Vertical
 * moves keep _nMagicCaret so the caret aims at one x across lines. Editing commands return early
 * when the buffer is not modifiable, and wrap multi-step changes in
 * BeginCompoundAction/EndCompoundAction inside try/finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
  public partial class SynEdControl : UserControl
  {
    /// <summary>
    /// Read only for ElectricBorders, the screen-line index offset used by GotoFirstVisibleLine and
    /// GotoLastVisibleLine when the view is not at a buffer edge.
    /// </summary>
    private Properties _properties;

    /// <summary />
    public void GotoNextWord(bool bSelect, bool bStdNextPrevWord)
    {
      // jump to next selection if active
      if (HandleSelectionModeSwitchForward(bSelect))
        return;

      // Works in offsets relative to the caret line until the final add of nLineStart; the
      // end-of-line branch below yields an absolute offset instead and skips that add.
      int nLineStart = _buffer.GetLineStartOffset(_nCaretLine);
      int nCaretOffset = _nCaret - nLineStart;
      string strLine = _buffer.GetLineText(_nCaretLine);
      string strNoWordSep = _buffer.TokenMarker.NoWordSep;

      // At the end of the line the move crosses to the start of the next visible line, so lines
      // hidden by _fvm are skipped; with no such line (-1) nothing happens.
      if (nCaretOffset == strLine.Length)
      {
        int nNextVisibleLine = _fvm.GetNextVisibleLine(_nCaretLine);
        if (nNextVisibleLine == -1)
          return;
        nCaretOffset = _buffer.GetLineStartOffset(nNextVisibleLine);
      }
      else
      {
        // The search begins one past the caret, and its result is still relative to the line
        // start.
        nCaretOffset = TextUtilities.FindWordEnd(strLine, nCaretOffset + 1, strNoWordSep);
        if (bStdNextPrevWord)
        {
          // In standard mode a stop on whitespace is not accepted; the search repeats until it
          // lands on a non-whitespace character or reaches the line length, which bounds the loop.
          while (nCaretOffset < strLine.Length && char.IsWhiteSpace(strLine[nCaretOffset]))
          {
            // skip words
            nCaretOffset = TextUtilities.FindWordEnd(strLine, nCaretOffset + 1, strNoWordSep);
          }
        }
        nCaretOffset += nLineStart;
      }

      // Same finish as every move here: extend from the old caret, or drop selections unless
      // multiselect keeps them, then move the caret.
      if (bSelect)
        ExtendSelection(_nCaret, nCaretOffset);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nCaretOffset);
    }

    /// <summary />
    public void GotoPrevCharacter(bool bSelect, bool bRect)
    {
      // With a rectangular selection at the caret and no shift, the caret may only walk left
      // within the block's left column on its own line.
      Selection selAtCaret = GetSelectionAtOffset(_nCaret);
      if (selAtCaret != null && selAtCaret is RectSelection && !bSelect)
      {
        int nLineStart = _buffer.GetLineStartOffset(selAtCaret.StartLine);
        int nStartRelativeStart = selAtCaret.Start - nLineStart;
        int nActEndPos = selAtCaret.GetEnd(_buffer, selAtCaret.StartLine);
        int nActStartPos = selAtCaret.GetStart(_buffer, selAtCaret.StartLine);
        // The left edge is the start column of the selection's first line, applied to the caret
        // line; e.g. selection start 14 on a line starting at 10 gives column 4, so on a caret
        // line starting at 30 the caret moves from 35 to 34 but not from 34.
        if (CaretPosition - 1 >= _buffer.GetLineStartOffset(CaretLine) + nStartRelativeStart)
          MoveCaretPosition(CaretPosition - 1, true);
        else
          return;
      }
      else
      {
        // jump to previous selection if active
        if (HandleSelectionModeSwitchBackward(bSelect))
          return;

        int nOffset;
        // At a line start the target is the end of the previous visible line, which steps over
        // hidden lines; at the first visible line (-1) nothing moves.
        if (_nCaret == _buffer.GetLineStartOffset(_nCaretLine))
        {
          // middle fold
          int nPrevVisibleLine = _fvm.GetPrevVisibleLine(_nCaretLine);
          if (nPrevVisibleLine == -1)
            return;
          nOffset = _buffer.GetLineEndOffset(nPrevVisibleLine) - 1;
        }
        else
          nOffset = _nCaret - 1;
        bool bMoveCaret = true;
        if (bSelect)
        {
          if (bRect)
          {
            // SingleOrDefault yields null with no selection and throws when several exist, so
            // rectangular extension works on at most one selection.
            Selection curSelect = _selection.SingleOrDefault();
            if (curSelect != null)
            {
              // The helper returns the grown block and reports through bMoveCaret whether the
              // caret should follow; when it returns null the current selection is left as is.
              RectSelection newSelect = curSelect.CreateRectSelectionByMovingLeft(_buffer, _nCaret, out bMoveCaret);
              if (newSelect != null)
                SetSelection(newSelect);
              else
              {
                if (bMoveCaret)
                  MoveCaretPosition(nOffset);
                return;
              }
            }
            else
              ExtendSelection(_nCaret, nOffset);
          }
          else
            ExtendSelection(_nCaret, nOffset);
        }
        else if (!_bMultiSelect)
          SelectNone();

        if (bMoveCaret)
          MoveCaretPosition(nOffset);
      }
    }

    /// <summary />
    public void GotoPrevLine(bool bSelect, bool bRect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      // A physical line can be wrapped into several screen subregions; the caret's subregion
      // decides whether Up stays in the same physical line.
      LineInfo[] li = _chunkCache.GetLineInfosForPhysicalLine(_nCaretLine);
      int nCaretOffset = _nCaret - _buffer.GetLineStartOffset(_nCaretLine);
      int nCaretSubregion = FindSubregionByOffset(nCaretOffset, li);

      // -1 means no remembered x, so the current caret x is used; otherwise the x from earlier
      // vertical moves is kept even if the current line is shorter.
      int nMagicX = _nMagicCaret;
      if (nMagicX == -1)
        nMagicX = SubregionOffsetToX(li[nCaretSubregion], nCaretOffset);
      int newCaretPos = 0;
      // Inside a wrapped line the target is the subregion just above, still measured from the same
      // physical line start.
      if (nCaretSubregion != 0)
      {
        // caret is not in topmost subregion, center of character above
        newCaretPos = _buffer.GetLineStartOffset(_nCaretLine) + XToSubregionOffset(li[nCaretSubregion - 1], nMagicX, true);
      }
      else
      {
        // From the top subregion the target is the bottom subregion of the previous visible line,
        // so hidden lines are skipped.
        int nPrevVisibleLine = _fvm.GetPrevVisibleLine(_nCaretLine);
        // On the first visible line there is no line above; the caret goes to its line start, and
        // if it is already there the call does nothing.
        if (nPrevVisibleLine == -1)
        {
          // at the borders
          int nLineStartOffset = _buffer.GetLineStartOffset(_nCaretLine);
          if (_nCaret == nLineStartOffset)
            return;

          newCaretPos = nLineStartOffset;
        }
        else
        {
          li = _chunkCache.GetLineInfosForPhysicalLine(nPrevVisibleLine);
          newCaretPos = _buffer.GetLineStartOffset(nPrevVisibleLine) 
            + XToSubregionOffset(li[li.Length - 1], nMagicX + 1, true);
        }
      }

      bool bMoveCaret = true;
      if (bSelect)
      {
        if (bRect)
        {
          Selection curSelect = _selection.SingleOrDefault();
          // Without a selection a zero-size rectangle at the caret's virtual column acts as the
          // anchor, so the first shift+Up creates a two-line block.
          if (curSelect == null)
          {
            int nExtraLine = _buffer.FindLineByOffset(_nCaret);
            int nExtraOffset = _nCaret - _buffer.GetLineStartOffset(nExtraLine);
            int nExtraVirtCol = this.Buffer.GetVirtualColumn(nExtraLine, nExtraOffset);

            curSelect = new RectSelection(_buffer, nExtraLine, nExtraVirtCol, nExtraLine, nExtraVirtCol);
          }
          RectSelection newSelect = curSelect.CreateRectSelectionByMovingUp(_buffer, _nCaret, out bMoveCaret);
          if (newSelect != null)
            SetSelection(newSelect);
          else
            return;
        }
        else
          ExtendSelection(_nCaret, newCaretPos);
      }
      else if (!_bMultiSelect)
        SelectNone();

      if (bMoveCaret)
        MoveCaretPosition(newCaretPos);
      // Written after the move so the next vertical move reuses the same x rather than the x of
      // the line just reached.
      _nMagicCaret = nMagicX;
    }

    /// <summary />
    public void GotoPrevPage(bool bSelect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      if (_nFirstLine < _nVisibleLineCount)
        FirstLine = 0;
      else
        FirstLine = (_nFirstLine - _nVisibleLineCount);

      int nMagicX = _nMagicCaret;

      int nPrevLineStart = _fvm.VirtualToPhysical(Math.Max(0, _fvm.PhysicalToVirtual(_nCaretLine) - _nVisibleLineCount));
      int nPrevLineEnd = _buffer.GetLineStartOffset(nPrevLineStart) + XToOffset(nPrevLineStart, nMagicX + 1);

      if (bSelect)
        ExtendSelection(_nCaret, nPrevLineEnd);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nPrevLineEnd);

      _nMagicCaret = nMagicX;
    }

    /// <summary />
    public void GotoPrevParagraph(bool bSelect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      int nLine = _nCaretLine - 1;
      // If no blank line is found above, the target stays 0, the start of the buffer.
      int offset = 0;

      for (; nLine >= 0; nLine--)
      {
        // Hidden lines are not considered as paragraph separators.
        if (_fvm.IsLineVisible(nLine))
        {
          string strLine = _buffer.GetLineText(nLine);
          bool bEmpty = true;
          // A line counts as blank when it is empty or holds only spaces and tabs; any other
          // character clears bEmpty.
          for (int i = 0; i < strLine.Length; i++)
          {
            switch (strLine[i])
            {
              case '\t':
              case ' ':
                continue;
              default:
                bEmpty = false;
                break;
            }
            if (bEmpty)
              break;
          }
          if (bEmpty)
          {
            // The caret goes to the end of the blank line, before its line end, matching
            // GotoEndOfLine.
            offset = _buffer.GetLineEndOffset(nLine) - 1;
            break;
          }
        } // visible
      }

      if (bSelect)
        ExtendSelection(_nCaret, offset);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(offset);
    }

    /// <summary />
    public void GotoPrevWord(bool bSelect)
    {
      // Defaults to non-standard mode, where a stop on whitespace is accepted.
      GotoPrevWord(bSelect, false);
    }

    /// <summary />
    public void GotoPrevWord(bool bSelect, bool bStdNextPrevWord)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      int nLineStart = _buffer.GetLineStartOffset(_nCaretLine);
      int nCaretOffset = _nCaret - nLineStart;
      string strLine = _buffer.GetLineText(_nCaretLine);
      string strNoWordSep = _buffer.TokenMarker.NoWordSep;

      // At the start of a line the caret moves to the end of the previous visible line; at offset
      // 0 of the buffer, or with no visible line above, nothing happens.
      if (nCaretOffset == 0)
      {
        if (nLineStart == 0)
          return;

        int nPrevVisibleLine = _fvm.GetPrevVisibleLine(_nCaretLine);
        if (nPrevVisibleLine == -1)
          return;

        nCaretOffset = _buffer.GetLineEndOffset(nPrevVisibleLine) - 1;
      }
      else
      {
        // The search starts one before the caret, so the caret moves left even when it sits at a
        // word start.
        nCaretOffset = TextUtilities.FindWordStart(strLine, nCaretOffset - 1, strNoWordSep);
        if (bStdNextPrevWord)
        {
          // In standard mode whitespace stops are skipped; the loop ends at column 0 at the
          // latest.
          while (nCaretOffset > 0 && char.IsWhiteSpace(strLine[nCaretOffset]))
          {
            // skip words
            nCaretOffset = TextUtilities.FindWordStart(strLine, nCaretOffset - 1, strNoWordSep);
          }
        }
        nCaretOffset += nLineStart;
      }

      if (bSelect)
        ExtendSelection(_nCaret, nCaretOffset);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nCaretOffset);
    }

    /// <summary />
    public void SmartHome(bool bSelect)
    {
      // Inside a rectangular selection Home goes to the block start and resets the Home press
      // counter.
      Selection selAtCaret = GetSelectionAtOffset(_nCaret);
      if (selAtCaret != null && selAtCaret is RectSelection)
      {
        MoveCaretPosition(selAtCaret.Start, true);
        _nSubsequentHome = 0;
        return;
      }
      // _nSubsequentHome picks the target: 1 goes to the indentation, 2 to the line start, any
      // other value to the first visible screen line; this method only reads it apart from the
      // reset above.
      switch (_nSubsequentHome)
      {
        case 1:
          GotoStartOfWhitespace(bSelect);
          break;
        case 2:
          GotoStartOfLine(bSelect);
          break;
        default:
          GotoFirstVisibleLine(bSelect);
          break;
      }
    }

    /// <summary />
    public void SmartEnd(bool bSelect)
    {
      // Inside a rectangular selection End goes to the block's end on its first line and resets
      // the End press counter.
      Selection selAtCaret = GetSelectionAtOffset(_nCaret);
      if (selAtCaret != null && selAtCaret is RectSelection)
      {
        MoveCaretPosition(selAtCaret.GetEnd(_buffer, selAtCaret.StartLine), true);
        _nSubsequentEnd = 0;
        return;
      }
      // _nSubsequentEnd picks the target: 1 goes to the end of the text before trailing
      // whitespace, 2 to the line end, any other value to the last visible screen line.
      switch (_nSubsequentEnd)
      {
        case 1:
          GotoEndOfWhitespace(bSelect);
          break;
        case 2:
          GotoEndOfLine(bSelect);
          break;
        default:
          GotoLastVisibleLine(bSelect);
          break;
      }
    }

    /// <summary />
    public void GotoStartOfLine(bool bSelect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      Selection selAtCaret = GetSelectionAtOffset(_nCaret);
      // Without shift and with a selection at the caret, the start line of that selection is used
      // rather than the caret line.
      int nOwnCaretLine = bSelect || selAtCaret == null ? _nCaretLine : selAtCaret.StartLine;
      int nStartLineStart = _buffer.GetLineStartOffset(nOwnCaretLine);
      if (bSelect)
        ExtendSelection(_nCaret, nStartLineStart);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nStartLineStart);
    }

    /// <summary />
    public void GotoEndOfLine(bool bSelect)
    {
      // jump to next selection if active
      if (HandleSelectionModeSwitchForward(bSelect))
        return;

      Selection selAtCaret = GetSelectionAtOffset(_nCaret);
      // Without shift and with a selection at the caret, the selection's last line is used; the
      // minus one keeps the caret before the line end.
      int nOwnCaretLine = bSelect || selAtCaret == null ? _nCaretLine : selAtCaret.EndLine;
      int nEndLineStart = _buffer.GetLineEndOffset(nOwnCaretLine) - 1;
      if (bSelect)
        ExtendSelection(_nCaret, nEndLineStart);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nEndLineStart);
    }

    /// <summary />
    public void GotoStartOfWhitespace(bool bSelect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      Selection selAtCaret = GetSelectionAtOffset(_nCaret);
      int nOwnCaretLine;
      int nOffsetRel;
      // Without shift and with a selection at the caret, the position is measured from the
      // selection start rather than from the caret.
      if (bSelect || selAtCaret == null)
      {
        nOwnCaretLine = _nCaretLine;
        nOffsetRel = _nCaret - _buffer.GetLineStartOffset(nOwnCaretLine);
      }
      else
      {
        nOwnCaretLine = selAtCaret.StartLine;
        nOffsetRel = selAtCaret.Start - _buffer.GetLineStartOffset(nOwnCaretLine);
      }

      int nVHome;
      LineInfo[] li = _chunkCache.GetLineInfosForPhysicalLine(nOwnCaretLine);
      // Only the topmost subregion of a wrapped line uses the indentation; a lower subregion sends
      // the caret to that subregion's own first offset.
      int nSubRegion = FindSubregionByOffset(nOffsetRel, li);

      // Make the caret go to the indentation of the line
      // If the caret is already at the indentation, make it
      // go to the very beginning of the line
      if (nSubRegion == 0)
      {
        // caret in topmost subregion
        string line = _buffer.GetLineText(nOwnCaretLine);
        // The target is the indentation width, or column 0 when the line is entirely whitespace;
        // e.g. "    x" gives 4, while "    " gives 4, equal to the length, so 0.
        nVHome = TextUtilities.GetLeadingWhitespace(line);
        if (nVHome == line.Length)
          nVHome = 0;
        nVHome += _buffer.GetLineStartOffset(nOwnCaretLine);
      }
      else
      {
        // caret not in topmost subregion
        nVHome = _buffer.GetLineStartOffset(nOwnCaretLine) + li[nSubRegion].Offset;
      }

      if (bSelect)
        ExtendSelection(_nCaret, nVHome);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nVHome);
    }

    /// <summary />
    public void GotoEndOfWhitespace(bool bSelect)
    {
      // jump to next selection if active
      if (HandleSelectionModeSwitchForward(bSelect))
        return;

      Selection selAtCaret = GetSelectionAtOffset(_nCaret);
      int nOwnCaretLine;
      int nOffsetRel;
      if (bSelect || selAtCaret == null)
      {
        nOwnCaretLine = _nCaretLine;
        nOffsetRel = _nCaret - _buffer.GetLineStartOffset(nOwnCaretLine);
      }
      else
      {
        // Mirrors GotoStartOfWhitespace using the selection's end and last line.
        nOwnCaretLine = selAtCaret.EndLine;
        nOffsetRel = selAtCaret.End - _buffer.GetLineStartOffset(nOwnCaretLine);
      }

      int nVEnd;
      LineInfo[] li = _chunkCache.GetLineInfosForPhysicalLine(nOwnCaretLine);
      // In a subregion other than the last, the target is that subregion's last offset, Offset +
      // Length - 1.
      int nSubRegion = FindSubregionByOffset(nOffsetRel, li);

      if (nSubRegion == li.Length - 1)
      {
        // caret in last subregion
        string line = _buffer.GetLineText(nOwnCaretLine);
        // Target is just after the last non-whitespace character; e.g. "ab  " gives 4 - 2 = 2; an
        // empty or all-whitespace line gives 0, which is replaced by the line length.
        nVEnd = line.Length - TextUtilities.GetTrailingWhitespace(line);
        if (nVEnd == 0)
          nVEnd = line.Length;
        nVEnd += _buffer.GetLineStartOffset(nOwnCaretLine);
      }
      else
      {
        // caret not in last subregion
        nVEnd = _buffer.GetLineStartOffset(nOwnCaretLine) + li[nSubRegion].Offset + li[nSubRegion].Length - 1;
      }

      if (bSelect)
        ExtendSelection(_nCaret, nVEnd);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nVEnd);
    }

    /// <summary />
    public void GotoFirstVisibleLine(bool bSelect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      int startLine = (_nFirstLine == 0 ? 0 : _properties.ElectricBorders);
      int offsetFirstVisibleLine = GetScreenLineStartOffset(startLine);
      // -1 means no screen line was found; the start of _fvm's first visible line is used instead.
      if (offsetFirstVisibleLine == -1)
        offsetFirstVisibleLine = _buffer.GetLineStartOffset(_fvm.FirstVisibleLine);
      if (bSelect)
        ExtendSelection(_nCaret, offsetFirstVisibleLine);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(offsetFirstVisibleLine);
    }

    /// <summary />
    public void GotoLastVisibleLine(bool bSelect)
    {
      // for eg., if a margin is set, then part of the last line may be visible, in which case,
      // we need to consider only those that are complete
      if (HandleSelectionModeSwitchForward(bSelect))
        return;

      int offsetLastVisibleLine;
      // When the view already reaches the last virtual line, End goes straight to the end of the
      // last visible line.
      if (_nFirstLine + _nVisibleLineCount >= _fvm.VirtualLineCount)
        offsetLastVisibleLine = _buffer.GetLineEndOffset(_fvm.LastVisibleLine) - 1;
      else
      {
        if (_nVisibleLineCount == 0 && _bLastLinePartial == true)
          offsetLastVisibleLine = -1;
        else
          offsetLastVisibleLine = GetScreenLineEndOffset(_nVisibleLineCount - _properties.ElectricBorders - 1) - 1;
        if (offsetLastVisibleLine == -1)
          offsetLastVisibleLine = _buffer.GetLineEndOffset(_fvm.LastVisibleLine) - 1;
      }
      if (bSelect)
        ExtendSelection(_nCaret, offsetLastVisibleLine);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(offsetLastVisibleLine);
    }

    /// <summary />
    public void GotoBufferStart(bool bSelect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      int newPos = _buffer.GetLineStartOffset(_fvm.FirstVisibleLine);
      if (bSelect)
        ExtendSelection(_nCaret, newPos);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(newPos);
    }

    /// <summary />
    public void GotoBufferEnd(bool bSelect)
    {
      // jump to next selection if active
      if (HandleSelectionModeSwitchForward(bSelect))
        return;

      // Uses the last line _fvm reports as visible, stopping before its line end.
      int newPos = _buffer.GetLineEndOffset(_fvm.LastVisibleLine) - 1;
      if (bSelect)
        ExtendSelection(_nCaret, newPos);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(newPos);
    }

    /// <summary />
    public void GotoMatchingBracket()
    {
      int caretOffset = _nCaret - _buffer.GetLineStartOffset(_nCaretLine);
      int offset, otherOffset;
      // Looks at the character just before the caret for a bracket; a negative offset means no
      // match, and the caret then stays while selections are still cleared.
      MyTextUtilities.FindMatchingBracketFuzzy(this, _nCaretLine, caretOffset - 1, false, out offset, out otherOffset);
      SelectNone();
      if (offset >= 0)
        MoveCaretPosition(offset);
    }

    /// <summary>
    /// Returns true when the keystroke has been used up by collapsing a selection, telling the
    /// caller to skip its own move; with shift held or no selection it returns false.
    /// </summary>
    private bool HandleSelectionModeSwitchBackward(bool bSelect)
    {
      // if use doesn't want to select, remove the selection if any present.
      // Do it recursive until there is no selection left (multiselect)
      if (!bSelect && _selection.Count != 0)
      {
        // If the caret is outside every selection, false is returned and the caller's move runs,
        // clearing selections on its own unless multiselect is on.
        Selection selAtCaret = GetSelectionAtOffset(_nCaret);
        if (selAtCaret != null)
        {
          // In multiselect the first press only moves the caret to the start of its selection,
          // keeping all selections; a second press finds the caret already there and lets the
          // normal move proceed.
          if (_bMultiSelect)
          {
            if (_nCaret != selAtCaret.Start)
            {
              MoveCaretPosition(selAtCaret.Start);
              return true;
            }
          }
          else
          {
            // if a selection exists, the press of a simple cursor movement should remove the selection
            SelectNone();
            // Set after SelectNone so the caret lands at the start of the removed selection.
            CaretPosition = selAtCaret.Start;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Mirror of HandleSelectionModeSwitchBackward that uses the selection end instead of its
    /// start.
    /// </summary>
    private bool HandleSelectionModeSwitchForward(bool bSelect)
    {
      // if use doesn't want to select, remove the selection if any present.
      // Do it recursive until there is no selection left (multiselect)
      if (!bSelect && _selection.Count != 0)
      {
        Selection selAtCaret = GetSelectionAtOffset(_nCaret);
        if (selAtCaret != null)
        {
          if (_bMultiSelect)
          {
            if (_nCaret != selAtCaret.End)
            {
              MoveCaretPosition(selAtCaret.End);
              return true;
            }
          }
          else
          {
            // if a selection exists, the press of a simple cursor movement should remove the selection
            SelectNone();
            CaretPosition = selAtCaret.End;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary />
    public void UserInput(char ch)
    {
      // Input on a read-only buffer is dropped before the token marker sees it.
      if (!_buffer.Modifiable)
        return;

      // A true result from BeforeUserInput consumes the character; AfterUserInput is then not
      // called.
      if (_buffer.TokenMarker.BeforeUserInput(this, ch))
        return;

      // Tab inside a single-line selection that does not cover the whole line inserts a tab; a
      // whole-line or multi-line selection, or several selections, shift lines right; no selection
      // inserts a tab.
      if (ch == '\t')
      {
        if (_selection.Count == 1)
        {
          // is multiselect ?
          Selection selOne = _selection[0];
          if (selOne.StartLine == selOne.EndLine)
          {
            // The line is fully covered when the selection runs from the line start to the offset
            // just before its line end.
            if ((selOne.Start != _buffer.GetLineStartOffset(selOne.StartLine)) ||
              (selOne.End != _buffer.GetLineEndOffset(selOne.StartLine) - 1))
            {
              InsertTab();
              return;
            }
          }
          // Only a part of the line or just one line? Shift all selections as lines!
          ShiftIndentRight();
        }
        else if (_selection.Count != 0)
        {
          // Shift lines selection right
          ShiftIndentRight();
        }
        else
          InsertTab();
        return;
      }

      string strAutoIndent = null;
      // Taken before anything is inserted, so auto-indent depends on where the caret was when
      // Enter was pressed.
      bool bCaretIsAtLineEnd = _nCaret == _buffer.GetLineEndOffset(_nCaretLine) - 1;

      // Enter is ignored in single-line mode, and auto-indent text is only computed when the caret
      // is at the line end.
      if (ch == '\r' || ch == '\n')
      {
        if (_bSingleLine)
          return;

        if (bCaretIsAtLineEnd)
          strAutoIndent = AutoIndent(_nCaretLine);
      } // if enter

      // Insert one character at caret with rect selected text?
      if (_selection.Count != 0)
      {
        // The first character typed into a fresh rectangular selection replaces the block: each
        // line's selected columns are removed and the character is inserted at the block's virtual
        // column.
        if (_selection[0] is RectSelection)
        {
          // Only move caret as first user input after making rect selection
          RectSelection rpsThis = (RectSelection)_selection[0];
          if (!rpsThis.EditStarted)
          {
            try
            {
              _buffer.BeginCompoundAction();

              MoveCaretPosition(rpsThis.Start);

              // Insert at current virtual column
              int nVirtColumn = this._buffer.GetVirtualWidth(rpsThis.StartLine, rpsThis.Start - _buffer.GetLineStartOffset(rpsThis.StartLine));
              // ExtraStartVirt adds the virtual columns of the block start that lie past the
              // line's real text.
              nVirtColumn += rpsThis.ExtraStartVirt;

              // Write to lines of selection, beginning at current virtual column position
              for (int i = rpsThis.StartLine; i <= rpsThis.EndLine; i++)
              {
                int nLineCurStart = rpsThis.GetStart(_buffer, i);
                int nLineCurEnd = rpsThis.GetEnd(_buffer, i);
                _buffer.Remove(nLineCurStart, nLineCurEnd - nLineCurStart);
                _buffer.InsertAtColumn(i, nVirtColumn, ch.ToString());
              }

              MoveCaretPosition(rpsThis.Start + rpsThis.ExtraStartVirt + 1);      // HACK: 1 charactes with line end added to try always to insert characters
                                                                                  // at same virtual column even if the an empty line was completely blank.
                                                                                  // Optimization: Should use a virtual character for this.

              // Select again including extraStart
              int nLastLineStart = rpsThis.GetStart(_buffer, rpsThis.EndLine);
              // The new selection is marked EditStarted so later characters take the column-insert
              // path below instead of replacing the block again.
              RectSelection rpsNew = new RectSelection(rpsThis.Start + rpsThis.ExtraStartVirt, nLastLineStart + 1);
              rpsNew.EditStarted = true;
              SetSelection(rpsNew);
            }
            finally
            {
              _buffer.EndCompoundAction();
            }
            _buffer.TokenMarker.AfterUserInput(this, ch);
            return;
          }
        }
        else
        {
          // A non-rectangular selection is replaced by the typed character.
          SelectedText = ch.ToString();
          _buffer.TokenMarker.AfterUserInput(this, ch);
          return;
        }
      }

      // So, we've got a character that's been triggered
      if (ch == ' ')
      {
        // For a space, a true result from DoWordWrap means wrapping already handled the character,
        // so nothing more is inserted.
        if (DoWordWrap(true))
        {
          _buffer.TokenMarker.AfterUserInput(this, ch);
          return;
        }
      }
      else
        DoWordWrap(false);

      // We've got a character to insert so let's insert it
      bool bInsertAndIndent = _bOverwrite || strAutoIndent != null;
      // Once a rectangular edit has started, each character is inserted at the same virtual column
      // on every line of the block as one undoable action.
      if (_selection.Count == 1 && _selection[0] is RectSelection)
      {
        try
        {
          _buffer.BeginCompoundAction();

          RectSelection sel = (RectSelection)_selection[0];
          int nLine1 = sel.StartLine;
          int nBeginLine = sel.Start;

          // Insert at current virtual column
          int nVirtColumn = this._buffer.GetVirtualWidth(CaretLine, CaretPosition - _buffer.GetLineStartOffset(CaretLine));
          // The column is measured on the block's first line, so all lines get the character at
          // one column.
          nVirtColumn = this._buffer.GetVirtualWidth(nLine1, CaretPosition - _buffer.GetLineStartOffset(nLine1));

          for (int nLine = sel.StartLine; nLine <= sel.EndLine; nLine++)
            _buffer.InsertAtColumn(nLine, nVirtColumn, ch.ToString());

        }
        finally
        {
          _buffer.EndCompoundAction();
        }
        _buffer.TokenMarker.AfterUserInput(this, ch);
        return;
      }

      try
      {
        // A compound action is only opened for overwrite or auto-indent, where one keystroke makes
        // several buffer changes that must undo together.
        if (bInsertAndIndent)
          _buffer.BeginCompoundAction();

        // Overwrite removes the character under the caret first, but never the line end.
        if (_bOverwrite && _nCaret < _buffer.GetLineEndOffset(_nCaretLine) - 1)
          _buffer.Remove(_nCaret, 1);
        _buffer.Insert(_nCaret, ch.ToString());
        if (strAutoIndent != null)
        {
          // After a newline the new line is indented by the buffer's rules.
          _buffer.IndentLine(_nCaretLine, true, true);

          // When auto-indent text exists it is inserted after the caret together with a line
          // break, and the caret is put back so that text ends up after it.
          int nCaretPos = _nCaret;
          // Caret at line end? Try to append the next lines start intendation!
          if (strAutoIndent.Length > 0)
          {
            _buffer.Insert(_nCaret, Environment.NewLine + strAutoIndent);
            // Hack to get place the caret also fully complete
            MoveCaretPosition(nCaretPos);
          }
        }
      }
      finally
      {
        if (bInsertAndIndent)
          _buffer.EndCompoundAction();
      }
      _buffer.TokenMarker.AfterUserInput(this, ch);
    }

    /// <summary />
    public bool Overwrite
    {
      get { return _bOverwrite; }
      set
      {
        // Restarting the blink timer, only once a window handle exists, and invalidating the caret
        // line make the change show right away.
        _bBlink = true;
        _bOverwrite = value;
        if (_bIsHandleExisting)
        {
          _caretTimer.Stop();
          _caretTimer.Start();
        }
        InvalidateLine(_nCaretLine);
      }
    }

    /// <summary />
    public void ToggleOverwrite()
    {
      // Goes through the property so the caret redraw logic runs.
      Overwrite = !Overwrite;
    }


    /// <summary />
    public void Backspace()
    {
      if (!_buffer.Modifiable)
        return;

      if (_selection.Count != 0)
      {
        if (_selection[0] is RectSelection)
        {
          RectSelection selOne = (RectSelection)_selection[0];
          // In a started rectangular edit, Backspace removes the character left of the caret's
          // virtual column on every line of the block.
          if (selOne.EditStarted)
          {
            // Backspace to the start of caret line of virtual column
            if (_nCaret == 0)
              return;

            try
            {
              _buffer.BeginCompoundAction();

              // Nothing is removed when the caret is already at the block's left edge on its line.
              if (CaretPosition != selOne.GetStart(_buffer, CaretLine))
              {
                int nVirtColumn = this._buffer.GetVirtualWidth(CaretLine, CaretPosition - _buffer.GetLineStartOffset(CaretLine));
                for (int i = selOne.StartLine; i <= selOne.EndLine; i++)
                {
                  int nNoUse = 0;
                  // Columns are mapped per line, so lines with tabs or differing lengths each lose
                  // the character at the same visual column.
                  int offset = _buffer.GetLineStartOffset(i) + _buffer.FindOffsetByVirtualColumn(i, nVirtColumn - 1, out nNoUse);
                  if (offset != -1)						// Offset=-1, falls am Ende der Selektion mehrere Zeilen keine entsprechende Spalte haben
                    _buffer.Remove(offset, 1);
                }
              }
            }
            finally
            {
              _buffer.EndCompoundAction();
            }
          }
          else
          {

            try
            {
              // A not-yet-edited rectangular block is removed as a whole, then reselected as a
              // block of the new size with the caret at its start.
              _buffer.BeginCompoundAction();
              // Backspace removing selection
              selOne.SetText(_buffer, null, Operation.Backspace);

            }
            finally
            {
              _buffer.EndCompoundAction();
            }
            // Select moved lines selection again including selection caret moving offsets
            ResizeSelection(selOne.Start + selOne.ExtraStartVirt, selOne.GetEnd(_buffer, selOne.EndLine), 0, true);

            MoveCaretPosition(selOne.Start);
          }

          return;
        }
        else
        {
          // An ordinary selection is deleted by assigning null text.
          SelectedText = null;
          return;
        }
      }

      // Nothing precedes offset 0, so there is nothing to remove.
      if (_nCaret == 0)
        return;

      // Ordinary case without selection, simple Backspace
      _buffer.Remove(_nCaret - 1, 1);
    }

    /// <summary />
    public void BackspaceWord()
    {
      if (!_buffer.Modifiable)
        return;

      // With a selection, the selection is deleted instead of a word.
      if (_selection.Count != 0)
      {
        SelectedText = null;
        return;
      }

      int lineStart = _buffer.GetLineStartOffset(_nCaretLine);
      int caretOffset = _nCaret - lineStart;
      string line = _buffer.GetLineText(_nCaretLine);
      string noWordSep = _buffer.TokenMarker.NoWordSep;

      // At a line start the line break before it is removed; e.g. lineStart 20 and caret 20 make
      // caretOffset -1, so Remove(19, 1) runs. At buffer offset 0 nothing happens.
      if (caretOffset == 0)
      {
        if (lineStart == 0)
          return;

        caretOffset--;
      }
      else
        caretOffset = TextUtilities.FindWordStart(line, caretOffset - 1, noWordSep);

      // Removes from the found word start up to the caret, converted back to absolute offsets.
      _buffer.Remove(caretOffset + lineStart, _nCaret - caretOffset - lineStart);
    }


    /// <summary />
    public void Delete()
    {
      if (!_buffer.Modifiable)
        return;

      if (_selection.Count != 0)
      {
        if (_selection[0] is RectSelection)
        {
          RectSelection selOne = (RectSelection)_selection[0];
          // In a started rectangular edit, Delete removes the character at the caret's virtual
          // column on every line of the block.
          if (selOne.EditStarted)
          {
            // Delete to the end of caret line of virtual column
            if (_nCaret == _buffer.Length)
              return;

            try
            {
              _buffer.BeginCompoundAction();

              // Nothing is removed when the caret is already at the block's right edge on its
              // line.
              if (CaretPosition != selOne.GetEnd(_buffer, CaretLine))
              {
                int nVirtColumn = this._buffer.GetVirtualWidth(CaretLine, CaretPosition - _buffer.GetLineStartOffset(CaretLine));
                for (int i = selOne.StartLine; i <= selOne.EndLine; i++)
                {
                  int nNoUse = 0;
                  int offset = _buffer.GetLineStartOffset(i) + _buffer.FindOffsetByVirtualColumn(i, nVirtColumn, out nNoUse);
                  if (offset != -1)						// Offset=-1, falls am Ende der Selektion mehrere Zeilen keine entsprechende Spalte haben
                    _buffer.Remove(offset, 1);
                }
              }
            }
            finally
            {
              _buffer.EndCompoundAction();
            }
          }
          else
          {
            // Delete removing selection
            try
            {
              _buffer.BeginCompoundAction();
              // A not-yet-edited block is removed as a whole, then reselected and the caret put at
              // its start, as in Backspace.
              selOne.SetText(_buffer, null, Operation.Delete);
            }
            finally
            {
              _buffer.EndCompoundAction();
            }
            // Select moved lines selection again including selection caret moving offsets
            ResizeSelection(selOne.Start + selOne.ExtraStartVirt, selOne.GetEnd(_buffer, selOne.EndLine), 0, true);

            MoveCaretPosition(selOne.Start);
          }

          return;
        }
        else
        {
          SelectedText = null;
          return;
        }
      }

      // Nothing follows the buffer end.
      if (_nCaret == _buffer.Length)
        return;

      // Ordinary case without selection, simple Delete
      _buffer.Remove(_nCaret, 1);
    }


    /// <summary />
    public void DeleteToEndOfLine()
    {
      if (!_buffer.Modifiable)
        return;

      // The minus one keeps the line end; e.g. caret 2 with line end offset 5 removes 2
      // characters.
      _buffer.Remove(_nCaret, _buffer.GetLineEndOffset(_nCaretLine) - _nCaret - 1);
    }


    /// <summary />
    public void DeleteLine()
    {
      if (!_buffer.Modifiable)
        return;

      int nCaretLineStart = _buffer.GetLineStartOffset(_nCaretLine);
      // Normally the range covers the line and its line end, so following lines move up.
      int nCaretLineEnd = _buffer.GetLineEndOffset(_nCaretLine);
      // at the last line there will be a caret on the last column, no line end, so deleting the last line will leave a new line
      if (nCaretLineEnd > _buffer.Length)
      {
        if (nCaretLineStart > 0) // in an empty buffer, the start will be 0, don't allow it to become -1
          nCaretLineStart--;
        nCaretLineEnd--;
      }
      // keep current column
      int nVirtual = ((System.Drawing.Point)OffsetToXY(_nCaretLine, _nCaret - nCaretLineStart)).X;
      try
      {
        _buffer.BeginCompoundAction();
        _buffer.Remove(nCaretLineStart, nCaretLineEnd - nCaretLineStart);
      }
      finally
      {
        _buffer.EndCompoundAction();
      }
      // When the caret line is now the buffer's last line, the position is measured from that
      // line's start; otherwise from the removed range's start, where the following line now
      // begins, using the x taken before removal.
      int nLastLine = _buffer.LineCount - 1;
      if (_nCaretLine == nLastLine)
        CaretPosition = _buffer.GetLineStartOffset(nLastLine) + XToOffset(_nCaretLine, nVirtual);
      else
        CaretPosition = nCaretLineStart + XToOffset(_nCaretLine, nVirtual);
    }

    /// <summary />
    public void DeleteParagraph()
    {
      if (!_buffer.Modifiable)
        return;

      // Defaults span the whole buffer, used when no blank line bounds the paragraph on one side.
      int nStartOffset = 0;
      int nEndOffset = _buffer.Length;
      int nLine = _nCaretLine - 1;
      bool bNonBlankFound = false;

      // Scans upward for the nearest line holding only spaces and tabs or nothing; that line's
      // start becomes the start. Hidden lines are not skipped here.
      for (; nLine >= 0; nLine--)
      {
        string strLine = _buffer.GetLineText(nLine);
        bNonBlankFound = false;
        // continue inside the switch moves on to the next character; any other character marks the
        // line as non-blank.
        foreach (var item in strLine)
        {
          switch (item)
          {
            case '\t':
            case ' ':
              continue;
          }

          bNonBlankFound = true;
        }
        if (!bNonBlankFound)
        {
          nStartOffset = _buffer.GetLineStartOffset(nLine);
          break;
        }
      }

      // Scans downward for the nearest blank line; the range ends before that line's line end, so
      // the blank lines themselves are removed too.
      for (int i = _nCaretLine + 1; i < _buffer.LineCount; i++)
      {
        string strLine = _buffer.GetLineText(i);
        bNonBlankFound = false;
        foreach (var item in strLine)
        {
          switch (item)
          {
            case '\t':
            case ' ':
              continue;
          }
          bNonBlankFound = true;
        }

        if (!bNonBlankFound)
        {
          nEndOffset = _buffer.GetLineEndOffset(i) - 1;
          break;
        }
      }

      _buffer.Remove(nStartOffset, nEndOffset - nStartOffset);
    }


    /// <summary />
    public void DeleteToStartOfLine()
    {
      if (!_buffer.Modifiable)
        return;

      int lineStart = _buffer.GetLineStartOffset(_nCaretLine);

      // Removes everything from the line start up to the caret; at the line start the length is 0.
      _buffer.Remove(lineStart, _nCaret - lineStart);
    }


    /// <summary />
    public void DeleteWord()
    {
      if (!_buffer.Modifiable)
        return;

      // With a selection, the selection is deleted instead of a word.
      if (_selection.Count != 0)
      {
        SelectedText = null;
        return;
      }

      int lineStart = _buffer.GetLineStartOffset(_nCaretLine);
      int caretOffset = _nCaret - lineStart;
      string line = _buffer.GetLineText(_nCaretLine);

      // At the line end the line break is removed; e.g. caret 10 at the end of a 10-character line
      // starting at 0 gives caretOffset 11 and Remove(10, 1). At the buffer end nothing happens.
      if (caretOffset == line.Length)
      {
        if (lineStart + caretOffset == _buffer.Length)
          return;
        caretOffset++;
      }
      else
        caretOffset = TextUtilities.FindWordEnd(line, caretOffset + 1, _buffer.TokenMarker.NoWordSep);

      _buffer.Remove(_nCaret, caretOffset + lineStart - _nCaret);
    }


    /// <summary />
    public bool MultiSelect
    {
      // When set, movement commands keep existing selections and SelectFold adds to them rather
      // than replacing them.
      get { return _bMultiSelect; }
      set
      {
        _bMultiSelect = value;
      }
    }


    /// <summary />
    public void ToggleMultiSelect()
    {
      MultiSelect = !MultiSelect;
    }


    /// <summary />
    public void GotoParentFold()
    {
      int level = _buffer.GetFoldLevel(_nCaretLine);

      // find the previous line with a lower fold level
      int parent = -1;
      // The parent is the nearest line above whose fold level is lower than the caret line's; with
      // none the caret stays.
      for (int i = _nCaretLine - 1; i >= 0; i--)
      {
        if (_buffer.GetFoldLevel(i) < level)
        {
          parent = i;
          break;
        }
      }

      if (parent == -1)
        return;

      int nMagicX = _nMagicCaret;
      // The caret lands on the parent line at the remembered x, and the magic x is stored again
      // after the move.
      int parentEnd = _buffer.GetLineStartOffset(parent) + XToOffset(parent, nMagicX + 1);
      if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(parentEnd);
      _nMagicCaret = nMagicX;
    }

    /// <summary />
    public void GotoNextFold(bool bSelect)
    {
      // jump to next selection if active
      if (HandleSelectionModeSwitchForward(bSelect))
        return;

      int next = -1;
      // Looks below the caret for the first line that starts a fold and is visible; with none the
      // command does nothing.
      for (int i = _nCaretLine + 1; i < _buffer.LineCount; i++)
      {
        if (_buffer.IsFoldStart(i) && _fvm.IsLineVisible(i))
        {
          next = i;
          break;
        }
      }

      if (next == -1)
        return;

      int nMagicX = _nMagicCaret;
      int nextEnd = _buffer.GetLineStartOffset(next) + XToOffset(next, nMagicX + 1);
      if (bSelect)
        ExtendSelection(_nCaret, nextEnd);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(nextEnd);
      _nMagicCaret = nMagicX;
    }

    /// <summary />
    public void GotoPrevFold(bool bSelect)
    {
      // jump to previous selection if active
      if (HandleSelectionModeSwitchBackward(bSelect))
        return;

      int prev = -1;
      // Looks above the caret for the nearest visible fold start.
      for (int i = _nCaretLine - 1; i >= 0; i--)
      {
        if (_buffer.IsFoldStart(i) && _fvm.IsLineVisible(i))
        {
          prev = i;
          break;
        }
      }

      if (prev == -1)
        return;
      int nMagicX = _nMagicCaret;
      int prevEndOffset = _buffer.GetLineStartOffset(prev) + XToOffset(prev, nMagicX + 1);
      if (bSelect)
        ExtendSelection(_nCaret, prevEndOffset);
      else if (!_bMultiSelect)
        SelectNone();
      MoveCaretPosition(prevEndOffset);
      _nMagicCaret = nMagicX;
    }

    /// <summary />
    public void CollapseFold()
    {
      // The caret x is taken before collapsing, because afterwards the caret line may be hidden.
      int magicX = ((System.Drawing.Point)OffsetToXY(_nCaretLine, _nCaret - _buffer.GetLineStartOffset(_nCaretLine))).X;
      _fvm.CollapseFold(_nCaretLine);
      // If collapsing hid the caret line, the caret moves to the previous visible line at the same
      // x.
      if (!_fvm.IsLineVisible(_nCaretLine))
      {
        int prevVisibleLine = _fvm.GetPrevVisibleLine(_nCaretLine);
        if (!_bMultiSelect)
          SelectNone();
        MoveCaretPosition(_buffer.GetLineStartOffset(prevVisibleLine) + XToOffset(prevVisibleLine, magicX));
      }
    }

    /// <summary />
    public void ExpandFold(bool bFully)
    {
      int nMagicX = ((System.Drawing.Point)OffsetToXY(_nCaretLine, _nCaret - _buffer.GetLineStartOffset(_nCaretLine))).X;
      // -1 means nothing was expanded; after a partial expand the caret goes to the returned line
      // at the old x, while a full expand leaves the caret where it is.
      int expanded = _fvm.ExpandFold(_nCaretLine, bFully);
      if (!bFully && expanded != -1)
      {
        if (!_bMultiSelect)
          SelectNone();
        MoveCaretPosition(_buffer.GetLineStartOffset(expanded) + XToOffset(expanded, nMagicX));
      }
    }


    /// <summary />
    public void SelectFold()
    {
      SelectFold(_nCaretLine);
    }

    /// <summary />
    public void SelectFold(int nLine)
    {
      int start, end;
      // The fold containing the line gives a first and last line; the selection covers both whole
      // lines up to before the last line's line end, and the caret goes to its end.
      _buffer.GetFoldAtLine(nLine, out start, out end);

      int selEnd = _buffer.GetLineEndOffset(end) - 1;
      Selection selAdd = new RangeSelection(_buffer.GetLineStartOffset(start), selEnd);
      if (_bMultiSelect)
        AddToSelection(selAdd);
      else
        SetSelection(selAdd);

      MoveCaretPosition(selEnd);
    }


    /// <summary />
    public void NarrowToFold()
    {
      int start, end;
      _buffer.GetFoldAtLine(_nCaretLine, out start, out end);
      // Narrowing is skipped when the fold already spans every line of the buffer.
      if (start == 0 && end == _buffer.LineCount - 1)
        return;
      _fvm.Narrow(start, end);
    }

    /// <summary />
    public void NarrowToSelection()
    {
      // Only one selection can define the range; its start and end lines become the narrowed range
      // and the selection is then cleared.
      if (_selection.Count != 1)
        return;
      Selection sel = _selection[0];
      _fvm.Narrow(sel.StartLine, sel.EndLine);
      SelectNone();
    }
  }
}
