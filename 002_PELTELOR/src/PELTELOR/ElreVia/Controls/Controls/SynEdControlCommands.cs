/*
 * Provides the editing commands, keyboard and window-message handling, and the caret, selection,
 * scrolling and bracket bookkeeping of the SynEdControl partial class. Every public editing
 * command first checks _buffer.Modifiable, and most multi-step edits sit between
 * BeginCompoundAction and EndCompoundAction inside try/finally, so the pair always matches.
 * HandleKeyDown and HandleKeyPress turn key combinations and typed characters into navigation,
 * editing, clipboard and undo calls, and they report to the buffer's TokenMarker around that work.
 * Caret moves end in FinishCaretUpdate, which runs QueuedJobMethod at once or parks it in
 * _queuedJobs while a buffer transaction is open. _AddToSelection keeps _selection ordered by
 * start offset and merges overlapping ranges.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.PInvoke;
using System.Windows.Automation.Provider;
using System.Windows.Automation;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// A text editor control.
    /// </summary>
    public partial class SynEdControl : UserControl
    {
        #region user functions

        /// <summary>
        /// Converts all occurrences of spaces to tabs, where
        /// possible.
        /// </summary>
        public void SpacesToTabs()
        {
            if (!_buffer.Modifiable)
                return;
            try
            {
                // The compound action covers every replacement made below. The finally block makes
                // sure EndCompoundAction runs even if a conversion throws.
                _buffer.BeginCompoundAction();
                int nTabSize = _properties.TabSize;
                // With no selection, the whole Text is converted in one step. Otherwise each
                // selection is rewritten on its own, all with the same tab size read once above.
                if (_selection.Count == 0)
                {
                    Text = PELTELOR.ElreVia.Utilities.TextUtilities.SpacesToTabs(Text, nTabSize);
                }
                else
                {
                    // The loop runs over an array snapshot, so changes that SetSelectedText may
                    // make to _selection cannot disturb the iteration.
                    foreach (Selection s in _selection.ToArray())
                    {
                        SetSelectedText(s, PELTELOR.ElreVia.Utilities.TextUtilities.SpacesToTabs(GetSelectedText(s), nTabSize));
                    }
                }
            }
            finally
            {
                _buffer.EndCompoundAction();
            }
        }


        /// <summary>
        /// Converts all occurrences of tabs to spaces.
        /// </summary>
        public void TabsToSpaces()
        {
            if (!_buffer.Modifiable)
                return;
            try
            {
                // This mirrors SpacesToTabs: one compound action, with either the whole Text or
                // each selection converted.
                _buffer.BeginCompoundAction();
                int nTabSize = _properties.TabSize;
                if (_selection.Count == 0)
                {
                    Text = PELTELOR.ElreVia.Utilities.TextUtilities.TabsToSpaces(Text, nTabSize);
                }
                else
                {
                    // The loop iterates a snapshot of _selection, as in SpacesToTabs.
                    foreach (Selection s in _selection.ToArray())
                    {
                        SetSelectedText(s, PELTELOR.ElreVia.Utilities.TextUtilities.TabsToSpaces(GetSelectedText(s), nTabSize));
                    }
                }
            }
            finally
            {
                _buffer.EndCompoundAction();
            }
        }


        /// <summary>
        /// Converts the entire selection to upper case.
        /// </summary>
        public void ToUpperCase()
        {
            if (!_buffer.Modifiable)
                return;
            try
            {
                _buffer.BeginCompoundAction();
                Selection[] aSel;
                int nCaretPosition;
                // Clones of the selections and the caret offset are saved before any text is
                // replaced, and RestoreSelection re-adds them afterwards. With nothing selected
                // the array is empty, the loop does nothing, and only the caret is put back.
                RememberSelection(out aSel, out nCaretPosition);
                for (int i = 0; i < aSel.Length; i++)
                {
                    // The saved clones, not the live list, are the targets, so the number of
                    // passes is fixed at the number of selections present on entry.
                    SetSelectedText(aSel[i], GetSelectedText(aSel[i]).ToUpper());
                }
                // The restore runs inside the compound action, before EndCompoundAction in the
                // finally block.
                RestoreSelection(aSel, nCaretPosition);
            }
            finally
            {
                _buffer.EndCompoundAction();
            }
        }


        /// <summary>
        /// Converts the entire selection to lower case.
        /// </summary>
        public void ToLowerCase()
        {
            if (!_buffer.Modifiable)
                return;
            try
            {
                _buffer.BeginCompoundAction();
                Selection[] aSel;
                int nCaretPosition;
                // This uses the same save, rewrite and restore pattern as ToUpperCase, with
                // ToLower instead.
                RememberSelection(out aSel, out nCaretPosition);
                for (int i = 0; i < aSel.Length; i++)
                {
                    SetSelectedText(aSel[i], GetSelectedText(aSel[i]).ToLower());
                }
                RestoreSelection(aSel, nCaretPosition);
            }
            finally
            {
                _buffer.EndCompoundAction();
            }
        }


        /// <summary>
        /// Fills s with the result of Clone for each entry of _selection, in list order, and
        /// records CaretPosition. An empty selection list yields a zero-length array. Pair it with
        /// RestoreSelection.
        /// </summary>
        private void RememberSelection(out Selection[] s, out int nCaretPosition)
        {
            s = new Selection[_selection.Count];
            nCaretPosition = CaretPosition;
            for (int i = 0; i < _selection.Count; i++)
            {
                s[i] = (Selection)_selection[i].Clone();
            }
        }


        /// <summary>
        /// Re-adds the saved selections through AddToSelection and then moves the caret, using the
        /// values captured by RememberSelection.
        /// </summary>
        private void RestoreSelection(Selection[] s, int nCaretPosition)
        {
            AddToSelection(s);
            MoveCaretPosition(nCaretPosition);
        }


        /// <summary>
        /// Removes all trailing whitespace.  If there is a selection, then
        /// remove all trailing whitespace from each line in the selection.
        /// Otherwise, remove all trailing whitespace from each line in the
        /// buffer.
        /// </summary>
        public void RemoveTrailingWhitespace()
        {
            if (!_buffer.Modifiable)
                return;
            // Which lines are cleaned depends on SelectedLines. The buffer does the work, and no
            // compound action is opened here.
            _buffer.RemoveTrailingWhitespace(SelectedLines);
        }


        /// <summary>
        /// Inserts a newline and indents the caret's line.
        /// </summary>
        public void InsertEnterAndIndent()
        {
            if (!_buffer.Modifiable)
                return;
            try
            {
                _buffer.BeginCompoundAction();
                // Assigning SelectedText puts the newline in place of any selection. The
                // indentation that follows is applied to _nCaretLine within the same compound
                // action, so both edits are grouped.
                SelectedText = "\n";
                _buffer.IndentLine(_nCaretLine, true, false);
            }
            finally
            {
                _buffer.EndCompoundAction();
            }
        }


        /// <summary>
        /// Indents the caret's line if there is no selection and the caret is
        /// within the leading whitespace of the line; otherwise inserts a tab,
        /// or the appropriately equivalent amount of spaces if Properties.NoTabs is set.
        /// </summary>
        public void InsertTabAndIndent()
        {
            if (!_buffer.Modifiable)
                return;
            if (_selection.Count == 0)
            {
                string sLine = _buffer.GetLineText(_nCaretLine);
                int nLineStart = _buffer.GetLineStartOffset(_nCaretLine);
                int nWhitespace = PELTELOR.ElreVia.Utilities.TextUtilities.GetLeadingWhitespace(sLine);
                // The caret counts as inside the leading whitespace when its column is at most the
                // whitespace length. For example, for the line "    x" starting at offset 100,
                // nWhitespace is 4, so caret offsets 100 to 104 qualify and 105 does not.
                if (_nCaret - nLineStart <= nWhitespace)
                {
                    // The method stops only when IndentLine reports true. A false result, a caret
                    // past the whitespace, or any selection all fall through to typing a tab.
                    if (_buffer.IndentLine(_nCaretLine, true, false))
                        return;
                }
            }
            UserInput('\t');
        }


        /// <summary>
        /// Indents the currently selected lines or, if there are no lines
        /// selected, the line the caret is placed on.
        /// </summary>
        public void IndentSelectedLines()
        {
            if (!_buffer.Modifiable)
                return;
            _buffer.IndentLines(SelectedLines);
            // The selection is cleared once the lines are indented.
            SelectNone();
        }


        /// <summary>
        /// Shifts a rectangular selection and/or all selected lines, or the caret's line,
        /// one indent to the left, if possible, relative to the first selected column/line for rectangular selections.
        /// </summary>
        public void ShiftIndentLeft()
        {
            if (!_buffer.Modifiable)
                return;
            // Only a single rectangular selection gets the column-relative shift. Any other case,
            // including several selections, uses the buffer's line-based ShiftIndentLeft.
            if (_selection.Count == 1 && _selection[0] is RectSelection)
            {
                RectSelection sel = null;
                try
                {
                    _buffer.BeginCompoundAction();
                    int nStart = ((RectSelection)_selection[0]).StartLine;
                    int nStartCol = ((RectSelection)_selection[0]).Start;
                    int nEnd = ((RectSelection)_selection[0]).EndLine;
                    int nEndCol = ((RectSelection)_selection[0]).End;
                    // This converts the rectangle's start offset within its first line to a
                    // virtual (tab-expanded) column, so that every line is shifted at the same
                    // visual column whatever tabs precede it.
                    int nFirstColumn = _buffer.GetVirtualWidth(nStart, nStartCol - _buffer.GetLineStartOffset(nStart));
                    // One indent unit is built from TabSize, with the second argument set to zero
                    // when NoTabs is on. The same unit is used by the check and by the removal
                    // below.
                    string sWhitespace = PELTELOR.ElreVia.Utilities.TextUtilities.CreateWhitespace(_properties.TabSize, _properties.NoTabs ? 0 : _properties.TabSize);

                    // unindent, but only if whitespace is found in all lines
                    // of selection

                    bool bCanUnindent = true;
                    // This first pass only inspects the lines. Each line from nStart to nEnd must
                    // reach nFirstColumn (a negative offset means it does not), and its text
                    // before that column must end with sWhitespace. A single failing line cancels
                    // the whole shift, so the rectangle is never shifted on only some lines.
                    for (int i = nStart; i <= nEnd; i++)
                    {
                        int nPhysicalColumn;
                        int nNewOffset = _buffer.FindOffsetByVirtualColumn(i, nFirstColumn, out nPhysicalColumn);
                        if (nNewOffset < 0)
                        {
                            bCanUnindent = false;
                            break;
                        }
                        string sLine = _buffer.GetLineText(i);
                        string sBeforeStart = sLine.Substring(0, nNewOffset);
                        if (!sBeforeStart.EndsWith(sWhitespace))
                        {
                            bCanUnindent = false;
                            break;
                        }
                    }
                    if (bCanUnindent)
                    {
                        // The second pass removes one indent just before the column on each line.
                        // Here the in-line offset from FindOffsetByVirtualColumn is turned into a
                        // buffer offset by adding the line start.
                        for (int i = nStart; i <= nEnd; i++)
                        {
                            int nPhysicalColumn;
                            int nNewOffset = _buffer.GetLineStartOffset(i) + _buffer.FindOffsetByVirtualColumn(i, nFirstColumn, out nPhysicalColumn);
                            _buffer.Remove(nNewOffset - sWhitespace.Length, sWhitespace.Length);
                        }
                    }

                    int nShift = bCanUnindent ? sWhitespace.Length : 0;
                    sel = new RectSelection(nStart, nStartCol - nShift, nEnd, nEndCol - (nShift * ((nEnd - nStart) + 1)));
                }
                finally
                {
                    _buffer.EndCompoundAction();
                }
                // The new rectangle is applied after EndCompoundAction has run.
                if (Selection != null)
                {
                    SetSelection(sel);
                }
            }
            else
            {
                _buffer.ShiftIndentLeft(SelectedLines);
            }
        }


        /// <summary>
        /// Shifts a rectangular selection and/or all selected lines, or the caret's line,
        /// one indent to the right, relative to the first selected column/line for rectangular selections.
        /// </summary>
        public void ShiftIndentRight()
        {
            if (!_buffer.Modifiable)
                return;
            if (_selection.Count == 1 && _selection[0] is RectSelection)
            {
                RectSelection sel = null;
                try
                {
                    _buffer.BeginCompoundAction();
                    int nStart = ((RectSelection)_selection[0]).StartLine;
                    int nStartCol = ((RectSelection)_selection[0]).Start;
                    int nEnd = ((RectSelection)_selection[0]).EndLine;
                    int nEndCol = ((RectSelection)_selection[0]).End;
                    int nFirstColumn = _buffer.GetVirtualWidth(nStart, nStartCol - _buffer.GetLineStartOffset(nStart));
                    // This is the same indent unit as in ShiftIndentLeft.
                    string sWhitespace = PELTELOR.ElreVia.Utilities.TextUtilities.CreateWhitespace(_properties.TabSize, _properties.NoTabs ? 0 : _properties.TabSize);

                    // Indent, would not indent too many times because
                    // each indent removes the original column

                    for (int i = nStart; i <= nEnd; i++)
                    {
                        // InsertAtColumn places the unit at the same virtual column on every line.
                        // Unlike the left shift, there is no precheck, so every line in the range
                        // gets exactly one unit.
                        _buffer.InsertAtColumn(i, nFirstColumn, sWhitespace);
                    }

                    sel = new RectSelection(nStart, nStartCol + sWhitespace.Length, nEnd, nEndCol + (sWhitespace.Length * ((nEnd - nStart) + 1)));
                }
                finally
                {
                    _buffer.EndCompoundAction();
                }
                if (Selection != null)
                {
                    SetSelection(sel);
                }
            }
            else
            {
                _buffer.ShiftIndentRight(SelectedLines);
            }
        }


        /// <summary>
        /// Joins this line with the next one.
        /// </summary>
        public void JoinLines()
        {
            // The code treats nLineEnd - 1 as the caret line's terminator and removes it together
            // with the next line's leading whitespace. For example, "foo" at offset 0 followed by
            // "   bar" gives nLineEnd 4 and removes 4 characters from offset 3, which leaves
            // "foobar" with the caret at 3.
            int nLineEnd = _buffer.GetLineEndOffset(_nCaretLine);
            if (nLineEnd > _buffer.Length)
                return;
            // This edit is not wrapped in a compound action, and unlike the commands above,
            // JoinLines does not check Modifiable.
            _buffer.Remove(nLineEnd - 1,
                PELTELOR.ElreVia.Utilities.TextUtilities.GetLeadingWhitespace(_buffer.GetLineText(_nCaretLine + 1)) + 1);
            CaretPosition = nLineEnd - 1;
        }


        /// <summary>
        /// Gets the token at the specified offset.  (The whole line is scanned for tokens.)
        /// </summary>
        /// <param name="nPosition">The offset</param>
        public Token GetToken(int nPosition)
        {
            try
            {
                // Any exception raised while finding the line or scanning its tokens is swallowed
                // and reported as null, so an out-of-range position returns null instead of
                // throwing.
                int nPhysicalLine = this.Buffer.FindLineByOffset(nPosition);
                return GetToken(nPhysicalLine, nPosition - this.Buffer.GetLineStartOffset(nPhysicalLine));
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Gets the token at the specified line and offset.
        /// </summary>
        /// <param name="nPhysicalLine">The zero based line, ignoring folded parts</param>
        /// <param name="nOffset">The offset</param>
        public Token GetToken(int nPhysicalLine, int nOffset)
        {
            // Walks the linked token list of the line and returns the first token whose range
            // Offset to Offset + Length, end excluded, contains nOffset. If no token matches, for
            // example an offset past the last token, it returns null.
            Token token = _chunkCache.LineToChunkList(nPhysicalLine);
            while (token != null)
            {
                if (token.Offset <= nOffset && nOffset < token.Offset + token.Length)
                    break;
                token = token.Next;
            }
            return token;
        }


        /// <summary>
        /// Invalidates all tokens in the chunkcache.
        /// </summary>
        public void InvalidateTokens()
        {
            // Every cached token and chunk is discarded. The cache rebuilds them on later lookups.
            _chunkCache.InvalidateAll();
        }
        #endregion


        #region events

        /// <summary>Raises the VisiblePartChanged event.</summary>
        /// <param name="e">An EventArgs object that holds the event data.</param>
        protected virtual void OnVisiblePartChanged(EventArgs e)
        {
            // Handlers live in a WeakMulticastDelegate and are called with an object array holding
            // the sender and the arguments.
            if (_ehVisiblePartChanged != null)
                _ehVisiblePartChanged.Invoke(new object[] { this, e });
        }

        /// <summary>
        /// Fires whenever the first physical line, last physical line, or the number of visible lines changes
        /// </summary>
        public event EventHandler VisiblePartChanged
        {
            add
            {
                // Adding and removing handlers go through WeakMulticastDelegate helpers rather
                // than a plain delegate field.
                _ehVisiblePartChanged = WeakMulticastDelegate.CombineUnique(_ehVisiblePartChanged, value);
            }
            remove
            {
                _ehVisiblePartChanged = WeakMulticastDelegate.Remove(_ehVisiblePartChanged, value);
            }
        }
        #endregion

        #region methods


        /// <summary>
        /// Delegates the indent computation for nLine to the buffer's TokenMarker.
        /// </summary>
        private string AutoIndent(int nLine)
        {
            return _buffer.TokenMarker.AutoIndent(this, nLine);
        }



        internal void HandleKeyDown(KeyEventArgs e)
        {
            // These flags start true and are cleared only by Home or End, with or without Shift.
            // Any other key resets the matching run counter after the switch, so Home, Home leaves
            // _nSubsequentHome at 2, while Home, Right, Home leaves it at 1.
            bool unmodified_home = true;
            bool unmodified_end = true;
            // Handled is set up front, and only the default case clears it, so every listed
            // combination is consumed.
            e.Handled = true;
            switch (e.KeyData)
            {
                case Keys.Space | Keys.Control:
                    // Control+Space also sets _bSuppressNextKeyEvent, so HandleKeyPress does not
                    // type the space character that follows this key-down.
                    _buffer.TokenMarker.OpenIntellisenseOnUserInput(this);
                    _bSuppressNextKeyEvent = true;
                    break;
                case Keys.Space | Keys.Shift | Keys.Control:
                    _buffer.TokenMarker.QueryStartQuickTip(this, CaretPosition);
                    break;
                case Keys.Up | Keys.Control:
                    ScrollUpLine();
                    break;
                case Keys.PageUp | Keys.Control:
                    ScrollUpPage();
                    break;
                case Keys.Down | Keys.Control:
                    ScrollDownLine();
                    break;
                case Keys.PageDown | Keys.Control:
                    ScrollDownPage();
                    break;
                case Keys.Right:
                    GotoNextCharacter(false, false);
                    break;
                case Keys.Right | Keys.Shift:
                    GotoNextCharacter(true, false);
                    break;
                case Keys.Right | Keys.Shift | Keys.Alt:
                    GotoNextCharacter(true, true);
                    break;
                case Keys.Down:
                    GotoNextLine(false, false);
                    break;
                case Keys.Down | Keys.Shift:
                    GotoNextLine(true, false);
                    break;
                case Keys.Down | Keys.Shift | Keys.Alt:
                    GotoNextLine(true, true);
                    break;
                case Keys.PageDown:
                    GotoNextPage(false);
                    break;
                case Keys.PageDown | Keys.Shift:
                    GotoNextPage(true);
                    break;
                case Keys.Right | Keys.Control:
                    GotoNextWord(false);
                    break;
                case Keys.Right | Keys.Shift | Keys.Control:
                    GotoNextWord(true);
                    break;
                case Keys.Left:
                    GotoPrevCharacter(false, false);
                    break;
                case Keys.Left | Keys.Shift:
                    GotoPrevCharacter(true, false);
                    break;
                case Keys.Left | Keys.Shift | Keys.Alt:
                    GotoPrevCharacter(true, true);
                    break;
                case Keys.Up:
                    GotoPrevLine(false, false);
                    break;
                case Keys.Up | Keys.Shift:
                    GotoPrevLine(true, false);
                    break;
                case Keys.Up | Keys.Shift | Keys.Alt:
                    GotoPrevLine(true, true);
                    break;
                case Keys.PageUp:
                    GotoPrevPage(false);
                    break;
                case Keys.PageUp | Keys.Shift:
                    GotoPrevPage(true);
                    break;
                case Keys.Left | Keys.Control:
                    GotoPrevWord(false);
                    break;
                case Keys.Left | Keys.Shift | Keys.Control:
                    GotoPrevWord(true);
                    break;
                case Keys.Home:
                    _nSubsequentHome++;
                    unmodified_home = false;
                    SmartHome(false);
                    break;
                case Keys.Home | Keys.Shift:
                    _nSubsequentHome++;
                    unmodified_home = false;
                    SmartHome(true);
                    break;
                case Keys.End:
                    _nSubsequentEnd++;
                    unmodified_end = false;
                    SmartEnd(false);
                    break;
                case Keys.End | Keys.Shift:
                    _nSubsequentEnd++;
                    unmodified_end = false;
                    SmartEnd(true);
                    break;
                case Keys.Home | Keys.Control:
                    GotoBufferStart(false);
                    break;
                case Keys.Home | Keys.Shift | Keys.Control:
                    GotoBufferStart(true);
                    break;
                case Keys.End | Keys.Control:
                    GotoBufferEnd(false);
                    break;
                case Keys.End | Keys.Shift | Keys.Control:
                    GotoBufferEnd(true);
                    break;
                case Keys.Insert:
                    ToggleOverwrite();
                    break;
                // Backspace with or without Shift does the same thing.
                case Keys.Back:
                case Keys.Back | Keys.Shift:
                    Backspace();
                    break;
                case Keys.Back | Keys.Control:
                    BackspaceWord();
                    break;
                case Keys.Back | Keys.Shift | Keys.Control:
                    DeleteToStartOfLine();
                    break;
                case Keys.Delete:
                    Delete();
                    break;
                case Keys.Delete | Keys.Control:
                    DeleteWord();
                    break;
                case Keys.Delete | Keys.Shift | Keys.Control:
                    DeleteToEndOfLine();
                    break;
                case Keys.Left | Keys.Alt:
                    ShiftIndentLeft();
                    break;
                case Keys.Right | Keys.Alt:
                    ShiftIndentRight();
                    break;
                // Plain Tab types a tab through UserInput. Shift+Tab and Alt+Left both unindent.
                case Keys.Tab:
                    UserInput('\t');
                    break;
                case Keys.Tab | Keys.Shift:
                    ShiftIndentLeft();
                    break;
                case Keys.Escape:
                    // The token marker is told first, with (char)27 as the input. The selection is
                    // cleared only when the caret sits in a rectangular selection, and the quick
                    // tip is closed in every case.
                    _buffer.TokenMarker.BeforeUserInput(this, (char)27);
                    Selection selAtCaret = GetSelectionAtOffset(CaretPosition);
                    if (selAtCaret != null)
                        if (selAtCaret is RectSelection)
                            SelectNone();
                    CloseQuickTip();
                    break;
                // Several combinations share one action. Ctrl+Z or Alt+Back undoes, Ctrl+Insert or
                // Ctrl+C copies, Ctrl+V or Shift+Insert pastes, and Ctrl+X or Shift+Delete cuts.
                case Keys.Z | Keys.Control:
                case Keys.Back | Keys.Alt:
                    Undo();
                    break;
                case Keys.Insert | Keys.Control:
                case Keys.C | Keys.Control:
                    Copy();
                    break;
                case Keys.V | Keys.Control:
                case Keys.Insert | Keys.Shift:
                    Paste();
                    break;
                case Keys.X | Keys.Control:
                case Keys.Delete | Keys.Shift:
                    Cut();
                    break;
                case Keys.Y | Keys.Control:
                    Redo();
                    break;

                default:
                    e.Handled = false;
                    break;
            }
            if (unmodified_home)
                _nSubsequentHome = 0;
            if (unmodified_end)
                _nSubsequentEnd = 0;
            // AfterKeyDown runs for every key, whether or not a case handled it.
            _buffer.TokenMarker.AfterKeyDown(this, e);
        }



        internal void HandleKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
            // A line feed character is typed only when _bControlReturnForNewline is set. A
            // carriage return normally types a newline.
            if (e.KeyChar == '\n' && _bControlReturnForNewline)
            {
                UserInput('\n');
            }
            else if (e.KeyChar == '\r')
            {
                // When the caret is inside a rectangular selection, the carriage return only
                // clears the selection and returns without typing.
                Selection selAtCaret = GetSelectionAtOffset(CaretPosition);
                if (selAtCaret != null)
                    if (selAtCaret is RectSelection)
                    {
                        SelectNone();
                        return;
                    }
                UserInput('\n');
            }
            else if (!char.IsControl(e.KeyChar))
            {
                // Printable characters are typed unless the preceding Control+Space set the
                // suppress flag. In that case the event is passed on as unhandled. Other control
                // characters stay marked handled, but nothing is typed.
                if (!_bSuppressNextKeyEvent)
                    UserInput(e.KeyChar);
                else
                    e.Handled = false;
            }
            // The suppress flag covers only the first key press after it was set.
            _bSuppressNextKeyEvent = false;
        }


        internal void HandleWndProc(ref Message m)
        {
            // Each listed message number runs the edit command paired with it in the cases below,
            // but only when the matching Can property allows it, and the result is set to zero
            // either way. Other messages are left untouched here.
            int nMsg = m.Msg;
            switch (nMsg)
            {
                case 0x0304:
                    if (CanUndo)
                        Undo();
                    m.Result = IntPtr.Zero;
                    break;
                case 0x0300:
                    if (CanCut)
                        Cut();
                    m.Result = IntPtr.Zero;
                    break;
                case 0x0301:
                    if (CanCopy)
                        Copy();
                    m.Result = IntPtr.Zero;
                    break;
                case 0x0302:
                    if (CanPaste)
                        Paste();
                    m.Result = IntPtr.Zero;
                    break;
                case 0x0303:
                    if (CanDelete)
                        Delete();
                    m.Result = IntPtr.Zero;
                    break;
            }
        }



        internal void FoldStructureChanged()
        {
            _chunkCache.InvalidateAll();
            _nFirstPhysicalLine = _fvm.VirtualToPhysical(Math.Min(_fvm.VirtualLineCount - 1, _nFirstLine));
            FirstLine = _fvm.PhysicalToVirtual(_nFirstPhysicalLine);
            // Scroll bars, quick tip and the last visible line are recomputed before the margin
            // and text area repaint, so the repaint sees the new layout.
            UpdateScrollBars();
            UpdateQuickTip(false);
            RecalculateLastPhysicalLine();
            _margin.Repaint();
            _textArea.Repaint();
        }



        internal bool CaretVisible
        {
            get
            {
                // True only during the visible phase of the blink and while the control or one of
                // its children has focus.
                return _bBlink && ContainsFocus;
            }
        }


        internal bool BracketHighlightVisible
        {
            get
            {
                // This requires a found bracket (a line other than -1), focus in any of the five
                // parts, and both the bracket line and the caret line unfolded.
                return _nBracketLine != -1 && HasFocus
                    && _fvm.IsLineVisible(_nBracketLine)
                    && _fvm.IsLineVisible(_nCaretLine);
            }
        }


        private bool HasFocus
        {
            get
            {
                // Focus on any of the four child parts counts as focus on the editor.
                return Focused || _margin.Focused || _textArea.Focused
                    || _vertScrollBar.Focused || _horzScrollBar.Focused;
            }
        }



        internal void UpdateMaxHorizontalScrollWidth()
        {
            int nOldScrollWidth = _nMaxHorizontalScrollWidth;
            int nNewScrollWidth = _chunkCache.MaxHorizontalScrollWidth;
            // The scroll bar is reset only when the widest line changed. Its first argument is
            // -_nHorizontalOffset clamped to 0 through content width plus one character minus area
            // width. For example, with width 1000, char 8, area 400 and offset -700, the value is
            // min(608, 700) = 608.
            if (nNewScrollWidth != nOldScrollWidth)
            {
                _nMaxHorizontalScrollWidth = nNewScrollWidth;
                SetHorzScrollBarValues(
                    Math.Max(
                        0,
                        Math.Min(_nMaxHorizontalScrollWidth + _nCharWidth - _textArea.Width,
                                 -_nHorizontalOffset)),
                    _textArea.Width,
                    0,
                    _nMaxHorizontalScrollWidth + _nCharWidth
                    );
            }
            // The zoom buttons are repositioned on every call, whether or not the width changed.
            UpdateZoomBottonsBounds();
        }


        internal void RecalculateVisibleLines()
        {
            int nTextAreaHeight = _textArea.Height;
            int nTextAreaLineHeight = _textArea.LineHeight;
            // Integer division counts only fully shown lines, and a nonzero remainder marks a
            // partly shown last line. For example, height 100 and line height 16 give 6 lines,
            // with the partial flag true because of the remainder 4.
            _nVisibleLineCount = (nTextAreaHeight / nTextAreaLineHeight);
            _bLastLinePartial = ((nTextAreaHeight % nTextAreaLineHeight) != 0);

            // Update document, so all Chunks that are partial under the new condition of
            // the LastLine are deleted.
            _chunkCache.RecalculateVisibleLines();

            // The cache is updated first. PropertiesChanged is skipped until the window handle
            // exists.
            if (!_bIsHandleExisting)
                return;
            PropertiesChanged();
        }



        private int FindSubregionByOffset(int nOffset, LineInfo[] lineInfo)
        {
            // Returns the index of the LineInfo whose range Offset to Offset + Length, end
            // excluded, holds nOffset, or -1 when none does.
            for (int i = 0; i < lineInfo.Length; i++)
            {
                if (nOffset >= lineInfo[i].Offset &&
                    nOffset < lineInfo[i].Offset + lineInfo[i].Length)
                    return i;
            }
            return -1;
        }


        private int XToSubregionOffset(LineInfo lineInfo, int x, bool bRound)
        {
            // x is corrected by the horizontal scroll before the lookup. A miss (-1), or a hit
            // exactly at the subregion end, is clamped to its last character. For example, Offset
            // 20 and Length 10 give 29.
            int nOffset = Chunk.XToOffset(lineInfo.Chunks, x - _nHorizontalOffset, bRound);
            if (nOffset == -1 || nOffset == lineInfo.Offset + lineInfo.Length)
                nOffset = lineInfo.Offset + lineInfo.Length - 1;
            return nOffset;
        }


        private int SubregionOffsetToX(LineInfo lineInfo, int nOffset)
        {
            // This is the inverse of XToSubregionOffset: the chunk x position plus the horizontal
            // scroll.
            return _nHorizontalOffset + Chunk.OffsetToX(lineInfo.Chunks, nOffset);
        }


        private int GetSubregionStartOffset(int nLine, int nSubregion)
        {
            LineInfo[] lineInfo = _chunkCache.GetLineInfosForPhysicalLine(nLine);
            // The buffer offset is the start of the subregion's physical line plus its offset
            // within that line. nSubregion must be a valid index into the returned array.
            return _buffer.GetLineStartOffset(lineInfo[nSubregion].PhysicalLine) + lineInfo[nSubregion].Offset;
        }


        private void _AddToSelection(Selection addMe)
        {
            // A reversed range throws. Empty ranges are ignored, except a rectangular selection
            // whose ExtraEndVirt is not zero.
            if (addMe.Start > addMe.End)
            {
                throw new ArgumentOutOfRangeException("addMe.Start, addMe.End");
            }
            if (addMe.Start == addMe.End)
            {
                if (addMe is RangeSelection)
                    return;
                if (addMe is RectSelection)
                    if (((RectSelection)addMe).ExtraEndVirt == 0)
                        return;
            }
            // End is clamped to the buffer length before any merging.
            if (addMe.End > _buffer.Length)
                addMe.End = _buffer.Length;

            // find all selections that overlap the new one and delete them
            for (int i = 0; i < _selection.Count; i++)
            {
                Selection s = _selection[i];
                // Each overlapping selection is removed and absorbed, so addMe grows as the loop
                // runs, and later checks use the grown range. i-- revisits the index that a later
                // element shifted into. For example, if [5,10] and [20,30] both overlap [8,22],
                // the result is [5,30].
                if (s.Overlaps(addMe))
                {
                    addMe.Start = Math.Min(s.Start, addMe.Start);
                    addMe.End = Math.Max(s.End, addMe.End);
                    _selection.RemoveAt(i);
                    i--;
                }
            }
            // The start and end lines are computed after merging, because the range may have
            // grown.
            addMe.StartLine = _buffer.FindLineByOffset(addMe.Start);
            addMe.EndLine = _buffer.FindLineByOffset(addMe.End);

            // add the new selection
            bool bAddedSel = false;
            for (int i = 0; i < _selection.Count; i++)
            {
                Selection s = _selection[i];
                // The selection is inserted before the first entry that starts after it, or
                // appended, which keeps _selection ordered by Start.
                if (addMe.Start < s.Start)
                {
                    _selection.Insert(i, addMe);
                    bAddedSel = true;
                    break;
                }
            }
            if (!bAddedSel)
                _selection.Add(addMe);
            // The merged line range is invalidated so that the lines repaint.
            InvalidateLineRange(addMe.StartLine, addMe.EndLine);
        }


        private void FinishCaretUpdate(bool bDoElectricScroll, bool bFireCaretEvent)
        {
            // The requests are ORed into the queued flags, so a later call can only add scrolling
            // or event firing, never cancel them, until the job runs.
            _bQueuedScrollToElectric |= bDoElectricScroll;
            _bQueuedFireCaretEvent |= bFireCaretEvent;

            // A job is already pending, and it will pick up the flags just merged.
            if (_bQueuedScrollTo)
                return;

            QueuedJob qj = new QueuedJob(QueuedJobMethod);
            // During a buffer transaction the job is stored in _queuedJobs, and _bQueuedScrollTo
            // marks it pending. Outside a transaction it runs immediately.
            if (_buffer.TransactionInProgress)
            {
                _bQueuedScrollTo = true;
                _queuedJobs.Add(qj);
            }
            else
            {
                qj();
            }
        }



        private void QueuedJobMethod()
        {
            // Forcing the blink phase on and restarting the timer keeps the caret visible right
            // after it moves.
            _bBlink = true;
            if (_bIsHandleExisting)
            {
                _caretTimer.Stop();
                _caretTimer.Start();

                // Scrolling and the bracket update need a window handle.
                ScrollToCaret(_bQueuedScrollToElectric);
                UpdateBracketHighlight();
            }
            if (_bQueuedFireCaretEvent)
                FireCaretEvent();
            // The flags are cleared so that the next FinishCaretUpdate can queue or run a new job.
            _bQueuedScrollTo = false;
            _bQueuedScrollToElectric = false;
            _bQueuedFireCaretEvent = false;

            // The quick tip is updated even without a handle.
            UpdateQuickTip(true);
        }


        private void FireCaretEvent()
        {
            if (_ehCaretUpdate != null)
            {
                // Handlers receive the control and EventArgs.Empty.
                _ehCaretUpdate.Invoke(new object[] { this, EventArgs.Empty });
            }
        }


        private void FireScrollEvent(bool bVertical)
        {
            // The vertical and horizontal scrolls raise separate handler lists.
            if (bVertical)
            {
                if (_ehScrollVertically != null)
                {
                    _ehScrollVertically.Invoke(new object[] { this, EventArgs.Empty });
                }
            }
            else
            {
                if (_ehScrollHorizontally != null)
                {
                    _ehScrollHorizontally.Invoke(new object[] { this, EventArgs.Empty });
                }
            }
        }


        private void InsertTab()
        {
            if (_properties.NoTabs)
            {
                int nLineStart = _buffer.GetLineStartOffset(_nCaretLine);
                int nTabSize = _properties.TabSize;
                string sText = _buffer.GetText(nLineStart, _nCaret - nLineStart);
                // Without tabs, this finds the caret's column within the current tab stop: a tab
                // resets it to 0, and other characters advance it and wrap at TabSize. With
                // TabSize 4, "ab" gives 2 so 2 spaces are inserted, "abcd" gives 0 so 4 spaces are
                // inserted, and "a\tb" gives 1 so 3 spaces are inserted.
                int nCurrentColumn = 0;
                for (int i = 0; i < sText.Length; i++)
                {
                    if (sText[i] == '\t')
                    {
                        nCurrentColumn = 0;
                    }
                    else
                    {
                        if (++nCurrentColumn >= nTabSize)
                            nCurrentColumn = 0;
                    }
                }

                SelectedText = PELTELOR.ElreVia.Utilities.TextUtilities.CreateWhitespace(_properties.TabSize - nCurrentColumn, 0);
            }
            else
            {
                SelectedText = "\t";
            }
        }


        /// <summary>
        /// Do word wrap. This function must be called before "there is room for insertion!!!"
        /// </summary>
        private bool DoWordWrap(bool bSpaceInserted)
        {
            //No wordwrap, if deactivated
            if (_properties.Wrap != Wrap.Hard || _properties.MaxLineLength <= 0)
                return false;

            // get line text
            string sLineText = _buffer.GetLineText(_nCaretLine);
            int nLineStart = _buffer.GetLineStartOffset(_nCaretLine);
            // nLineEnd is the line length relative to the line start, minus one for the
            // terminator, and it serves as the bound of the scan below.
            int nLineEnd = _buffer.GetLineEndOffset(_nCaretLine) - nLineStart - 1;

            // position of the cursor on the line
            int nPos = _nCaret - nLineStart;

            //Saw this in insertion of comments in the middle of a declaration without this everything below gets broken into lines
            for (int i = nPos; i < nLineEnd; i++)
            {
                // Any non-blank character after the caret means the caret is not at the end of the
                // line content, so no wrap happens.
                if (sLineText[i] != ' ' && sLineText[i] != '\t')
                    return false;
            }

            bool lineBreak = false;

            // get wrap settings
            int tabSize = _properties.TabSize;
            int maxLineLength = _properties.MaxLineLength;
            string wordBreakChars = _buffer.TokenMarker.WordBreakChars;

            // virtualPos is the visual column with tabs expanded. lastVirtualPos holds the
            // character index of the last usable break, or -1. space records whether the previous
            // character was a break.
            int virtualPos = 0;
            int lastVirtualPos = -1;
            bool space = true;
            for (int i = 0; i < nPos; i++)
            {
                char ch = sLineText[i];
                switch (ch)
                {
                    case '\t':
                        // A tab advances to the next stop. For example, column 5 with tab size 4
                        // becomes 8.
                        virtualPos += tabSize - (virtualPos % tabSize);
                        // A break is recorded only for the first break character after a word, and
                        // only if it still fits within maxLineLength.
                        if (!space && virtualPos <= maxLineLength)
                        {
                            lastVirtualPos = i;
                            space = true;
                        }
                        break;
                    case ' ':
                        ++virtualPos;
                        if (!space && virtualPos <= maxLineLength)
                        {
                            lastVirtualPos = i;
                            space = true;
                        }
                        break;
                    default:
                        if (wordBreakChars != null && wordBreakChars.IndexOf(ch) >= 0)
                        {
                            virtualPos++;
                            if (!space && virtualPos <= maxLineLength)
                            {
                                lastVirtualPos = i;
                                space = true;
                            }
                        }
                        else
                        {
                            virtualPos++;
                            space = false;
                        }
                        break;
                }
                int offset;
                // Wrapping happens at the caret when a space was just inserted and the last
                // character reaches the limit exactly, and this is the only case that returns
                // true. Otherwise wrapping happens at the last break once the column reaches the
                // limit. For example, with limit 10 and "hello world", the newline goes before the
                // space at index 5.
                if (bSpaceInserted && virtualPos == maxLineLength && i == nPos - 1)
                {
                    offset = nPos;
                    lineBreak = true;
                }
                else if (virtualPos < maxLineLength || lastVirtualPos == -1)
                    continue;
                else
                    offset = lastVirtualPos;

                // found where to wrap, wrap it
                try
                {
                    // The newline and the re-indent of _nCaretLine form one compound action.
                    _buffer.BeginCompoundAction();
                    _buffer.Insert(nLineStart + offset, "\n");
                    _buffer.IndentLine(_nCaretLine, true, true);
                }
                finally
                {
                    _buffer.EndCompoundAction();
                }
                // The method returns after the first wrap, so at most one newline is inserted per
                // call.
                return lineBreak;
            }
            return false;
        }


        private void UpdateBracketHighlight()
        {
            // Nothing is done unless at least one of the two bracket highlight options is on.
            if (!(_properties.BracketHighlight || _properties.MarginBracketHighlight))
                return;
            // The old highlight range is invalidated first so that it gets erased.
            if (_nBracketLine != -1)
                InvalidateLineRange(_nBracketLine, _nCaretLine);
            int lineOffset = _nCaret - _buffer.GetLineStartOffset(_nCaretLine);
            if (lineOffset >= 0)
            {
                int bracketOffset, bracketLength;
                // The search starts at the character just before the caret.
                MyTextUtilities.FindMatchingBracketFuzzy(this, _nCaretLine, lineOffset - 1,
                    true, out bracketOffset, out bracketLength);
                if (bracketOffset != -1)
                {
                    // The line, the in-line position and the length are stored. When nothing is
                    // found, all three become -1, which BracketHighlightVisible tests.
                    _nBracketLine = _buffer.FindLineByOffset(bracketOffset);
                    _nBracketPosition = bracketOffset - _buffer.GetLineStartOffset(_nBracketLine);
                    _nBracketLength = bracketLength;
                    InvalidateLineRange(_nBracketLine, _nCaretLine);
                    return;
                }
            }
            _nBracketLine = -1;
            _nBracketPosition = -1;
            _nBracketLength = -1;
        }


        internal void RecalculateLastPhysicalLine()
        {
            if (!_bIsHandleExisting)
                return;

            int nOldLastPhysicalLine = _nLastPhysicalLine;
            // With soft wrap, screen lines do not map one to one onto physical lines. So the
            // chunks are built first, and LineInfo is then scanned backward from index
            // _nVisibleLineCount, which includes the partial line, for the last screen line
            // holding a physical line (-1 marks an empty one).
            if (_properties.Wrap == Wrap.Soft)
            {
                // calculate _nLastPhysicalLine
                _chunkCache.UpdateChunksUpTo(_nVisibleLineCount);
                LineInfo[] aInfo = _chunkCache.LineInfo;
                // Without line info, the method returns and the old values and event state are
                // kept.
                if (aInfo == null)
                    return;
                for (int i = _nVisibleLineCount; i >= 0; i--)
                {
                    LineInfo info = aInfo[i];
                    if (info.PhysicalLine != -1)
                    {
                        _nLastPhysicalLine = info.PhysicalLine;
                        _nLastScreenLine = i;
                        break;
                    }
                }
            }
            else
            {
                // calculate _nLastPhysicalLine
                int nLastVirtualLine = Math.Min(_fvm.VirtualLineCount - 1, _nFirstLine + _nVisibleLineCount);
                _nLastPhysicalLine = _fvm.VirtualToPhysical(nLastVirtualLine);
                _nLastScreenLine = nLastVirtualLine - _nFirstLine;
            }
            // Listeners are notified only when the last physical line actually changed.
            if (nOldLastPhysicalLine != _nLastPhysicalLine)
                OnVisiblePartChanged(EventArgs.Empty);
        }


        internal void NotifyFoldLevelChanged(int nStart, int nEnd)
        {
            // The repaint is skipped while the buffer is changing or when nEnd is 0. The
            // invalidated range is one lower than the reported range.
            if (!_bBufferChanging && nEnd != 0)
            {
                InvalidateLineRange(nStart - 1, nEnd - 1);
            }

            if (_ehFoldLevelChanged != null)
            {
                // The event is raised whenever handlers exist, even when the repaint was skipped.
                FoldLevelChangedEventArgs args = new FoldLevelChangedEventArgs(nStart, nEnd);
                _ehFoldLevelChanged.Invoke(new object[] { this, args });
            }
        }
        #endregion
    }
}
