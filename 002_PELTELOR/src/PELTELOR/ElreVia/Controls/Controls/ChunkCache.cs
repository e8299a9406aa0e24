/*
 * Caches the layout of the rows currently on screen. Each LineInfo entry ties one row to a
 * physical line, the offset and length of the part of that line it shows, and the token chunks
 * used to draw it. Rows are filled lazily by UpdateChunksUpTo, which continues below the last
 * filled row and steps through visible lines with the fold manager. SetFirstLine shifts or drops
 * rows on scrolling, and the Invalidate methods mark rows stale. With soft wrap one physical line
 * can span several rows; otherwise each visible line takes one row. FindScreenLineByOffset maps a
 * line and offset to a row and keeps a one-entry memo that shifts and invalidations reset.
 */
using System.Diagnostics;

using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
    internal class ChunkCache
    {
        /// <summary>
        /// Owning control; it supplies the buffer, the fold manager, the wrap setting, the text
        /// area and the first and last physical lines currently shown.
        /// </summary>
        private SynEdControl _control;
        /// <summary>
        /// Virtual (fold-adjusted) line number shown on row 0; it is updated at the end of
        /// SetFirstLine.
        /// </summary>
        private int _nFirstLine;				
        /// <summary>
        /// One entry per screen row, with index 0 the top row; it stays null until
        /// RecalculateVisibleLines runs.
        /// </summary>
        private LineInfo[] _lineInfo;
        /// <summary>
        /// Memo of the last soft-wrap FindScreenLineByOffset hit, paired with
        /// _nLastScreenLinePhysical; both are -1 when no memo is held and are reset whenever rows
        /// move or are invalidated.
        /// </summary>
        private int _nLastScreenLine;
        private int _nLastScreenLinePhysical;
        /// <summary>
        /// Set by UpdateChunksUpTo when a refilled row no longer matches what it held before, and
        /// cleared by GetAndResetNeedFullRepaint.
        /// </summary>
        private bool _bNeedFullRepaint;
        /// <summary>
        /// The token handlers are shared by all lines, so LineToChunkList re-initializes them with
        /// Init before each line is marked.
        /// </summary>
        private DisplayTokenHandler _displayTokenHandler = new DisplayTokenHandler();
        private SoftWrapTokenHandler _softWrapTokenHandler = new SoftWrapTokenHandler();
        /// <summary>
        /// Scratch list shared by UpdateChunksUpTo, SetFirstLine and GetLineInfosForPhysicalLine;
        /// each clears it first, so none of them may run while another is still using it.
        /// </summary>
        private LList<Chunk> _tempList = new LList<Chunk>();

        public ChunkCache(SynEdControl control)
        {
            _control = control;
        }
        
        public LineInfo[] LineInfo
        {
            get
            {
                return _lineInfo;
            }
        }

        /// <summary>
        /// Widest Width among rows whose chunks are valid; stale rows are ignored, and the result
        /// is 0 when no row is valid.
        /// </summary>
        public int MaxHorizontalScrollWidth
        {
            get
            {
                int nMaxWidth = 0;
                for (int i = 0; i < _lineInfo.Length; i++)
                {
                    LineInfo info = _lineInfo[i];
                    if (info.ChunksValid && info.Width > nMaxWidth)
                    {
                        nMaxWidth = info.Width;

                    }
                }

                return nMaxWidth;
            }
        }

        /// <summary>
        /// Return screen line for given offset in given document, or -1 if line@offset 
        /// is not visible.
        /// </summary>
        /// <param name="nLine">Physical line</param>
        /// <param name="nOffset">Offset in line</param>
        /// <returns>Screen line</returns>
        public int FindScreenLineByOffset(int nLine, int nOffset)
        {
            // Lines outside the range the control reports as shown have no row.
            if (nLine < _control.FirstPhysicalLine || nLine > _control.LastPhysicalLine)
            {
                return -1;
            }

            if (_control.Properties?.Wrap != Wrap.Soft)
            {
                int nVirtualLine = _control.Buffer.FoldVisibilityManager
                    .PhysicalToVirtual(nLine);
                Debug.Assert(nVirtualLine >= _nFirstLine);

                return nVirtualLine - _nFirstLine;
            }

            int nTargetLine;

            //quick search
            if (nLine == _nLastScreenLinePhysical)
            {
                // Quick path: if the same physical line was found last time and the offset lies in
                // that row's subregion, the row is reused after making sure its chunks are filled.
                LineInfo cachedInfo = _lineInfo[_nLastScreenLine];
                if ( nOffset >= cachedInfo.Offset && nOffset < cachedInfo.Offset + cachedInfo.Length)
                {
                    UpdateChunksUpTo(_nLastScreenLine);
                    return _nLastScreenLine;
                }
            }
            // Slow path: rows are filled top-down until one holds the offset. Example: a
            // 70-character line wrapped at 40 gives rows Offset 0/Length 40 and Offset 40/Length
            // 31, so offset 55 lands in the second row. Offset 70 (end of line) also fits there,
            // because of the extra 1 in the last Length.
            nTargetLine = -1;

            for (int i = 0; i < _lineInfo.Length; i++)
            {
                 UpdateChunksUpTo(i);

                 LineInfo info = _lineInfo[i];
                 Debug.Assert(info.ChunksValid);

                 // Passing the target line without a matching subregion means the offset belongs
                 // to the row just above; if row 0 already lies past the line, row 0 is used.
                 if (info.PhysicalLine > nLine)
                 {
                     // if we're before the first line, set it to the first line
                     if (i == 0)
                     {
                         nTargetLine = 0;
                         break;
                     }

                     // our target should be the line before this one, as we've just missed it
                     nTargetLine = i - 1;
                     break;
                 }
                 else if (info.PhysicalLine == nLine)
                 {
                     // seek the subregion at offset
                     if (nOffset >= info.Offset
                        && nOffset < info.Offset + info.Length)
                     {
                        nTargetLine = i;
                        break;
                     }
                 }
            }

            // A value of -1 here means every row was scanned without reaching or passing the line.
            if (nTargetLine == -1)
            {
                // did not find given offset in cache (or some other error occured)
                // a full search is required
                return -1;
            }

            // Remember this hit for the quick path on the next call.
            _nLastScreenLinePhysical = nLine;
            _nLastScreenLine = nTargetLine;

            return nTargetLine;
        }

        /// <summary>
        /// Replaces every row with a fresh invalid entry, VisibleLineCount plus one in number, so
        /// all rows are rebuilt on the next UpdateChunksUpTo; the memo is cleared because old row
        /// indexes no longer apply.
        /// </summary>
        public void RecalculateVisibleLines()
        {
            _lineInfo = new LineInfo[_control.VisibleLineCount + 1];

            for (int i = 0; i < _lineInfo.Length; i++)
            {
                _lineInfo[i] = new LineInfo();
            }

            _nLastScreenLine = -1;
            _nLastScreenLinePhysical = -1;
        }
        
        
        /// <summary> 
        /// Sets the first screen line
        /// </summary>
        public void SetFirstLine(int nFirstLine, int nFirstPhysicalLine, bool bBufferSwitch)
        {
            // Before the first RecalculateVisibleLines only _nFirstLine is recorded. Rows are
            // dropped wholesale on a buffer switch, with soft wrap when the new top line lies
            // beyond the last shown line, and without wrap when the jump is at least one
            // screenful; otherwise they shift with the scroll direction, and an unchanged first
            // line moves nothing.
            if (_lineInfo != null)
            {
                // shift the chunkcache
                if (bBufferSwitch || (_control.Properties.Wrap == Wrap.Soft && nFirstPhysicalLine > _control.LastPhysicalLine)
                          || (_control.Properties.Wrap != Wrap.Soft
                              && System.Math.Abs(nFirstLine - _nFirstLine) >= _lineInfo.Length)) 
                {
                    // if we're switching files, or the visible lines do not intersect with
                    // the physical lines, then invalidate all lines
                    foreach (LineInfo info in _lineInfo)
                    {
                        info.ChunksValid = false;
                    }
                }
                else if (nFirstLine > _nFirstLine)
                {
                    // if we've scrolled down
                    bool invalidate = false;
                    // Scrolling down: find the first row that already shows the new top physical
                    // line; reaching an unfilled row first means the old rows do not reach it, so
                    // everything is invalidated.
                    int nNewStart = 0;
                    for (int i = 0; i < _lineInfo.Length; i++)
                    {
                        if (!_lineInfo[i].ChunksValid)
                        {
                            invalidate = true;
                            break;
                        }
                        else if (_lineInfo[i].PhysicalLine == nFirstPhysicalLine)
                        {
                            nNewStart = i;
                            break;
                        }
                    }

                    if (invalidate)
                    {
                        // we've scrolled off the screen
                        InvalidateAll();
                    }
                    else
                    {
                        // invalidate the broken lines, and shift the array
                        for (int i = _lineInfo.Length - 1; i >= 0; i--)
                        {
                            // Bottom rows holding only part of a wrapped line are invalidated,
                            // walking up to the first row that ends its physical line, so the
                            // partial line is rebuilt later.
                            if (_lineInfo[i].LastSubregion) break;
                            _lineInfo[i].ChunksValid = false;
                        }

                        if (nNewStart != _lineInfo.Length)
                        {
                            System.Array.Copy(_lineInfo, nNewStart, _lineInfo, 0,
                                               _lineInfo.Length - nNewStart);
                        }


                        for (int i = _lineInfo.Length - nNewStart; i < _lineInfo.Length; i++)
                        {
                            _lineInfo[i] = new LineInfo();
                        }
                    }
                }
                else if (_nFirstLine > nFirstLine)
                {
                    // if we've scrolled up
                    LList<LineInfo> list = new LList<LineInfo>();
                    // Scrolling up: build filled rows for each virtual line newly scrolled into
                    // view, stopping past the last virtual line or once a screenful is collected;
                    // a line with no chunks still yields one row through the null placeholder.
                    for (int i = nFirstLine; i < _nFirstLine; i++)
                    {
                        if (i >= _control.FoldVisibilityManager.VirtualLineCount)
                            break;
                        if (list.Count >= _lineInfo.Length)
                            break;

                        int nPhysicalLine = _control.FoldVisibilityManager
                            .VirtualToPhysical(i);

                        _tempList.Clear();
                        LineToChunkList(nPhysicalLine, _tempList);

                        if (_tempList.Count == 0)
                            _tempList.Add(null);

                        GetLineInfosForPhysicalLine(nPhysicalLine, _tempList, list);
                    }

                    if (list.Count < _lineInfo.Length)
                    {
                        // copy those lines which are still usable at the end of the list
                        System.Array.Copy(_lineInfo, 0, _lineInfo, 
                            list.Count, _lineInfo.Length - list.Count);
                    }

                    System.Math.Min(list.Count, _lineInfo.Length);
                    for (int i = 0; i < _lineInfo.Length && i < list.Count; i++)
                    {
                        _lineInfo[i] = list[i];
                    }
                }
            }

            // Row indexes have moved, so the quick-search memo is dropped in every case.
            _nLastScreenLine = -1;
            _nLastScreenLinePhysical = -1;

            _nFirstLine = nFirstLine;
        }
        
        /// <summary>
        /// Clears rows from the top and stops at the first invalid one, treating the filled rows as
        /// a prefix of the array, which matches how UpdateChunksUpTo fills them.
        /// </summary>
        public void InvalidateAll()
        {
            for (int i = 0; i < _lineInfo.Length; i++)
            {
                if (!_lineInfo[i].ChunksValid)
                    break;

                _lineInfo[i].ChunksValid = false;
            }
            _nLastScreenLine = -1;
            _nLastScreenLinePhysical = -1;
        }

        /// <summary>
        /// Invalidates the given row and every row below it; an index past the end invalidates
        /// nothing but still clears the memo.
        /// </summary>
        public void InvalidateChunksFromScreenLine(int nScreenLine)
        {
            for (int i = nScreenLine; i < _lineInfo.Length; i++)
                _lineInfo[i].ChunksValid = false;
            _nLastScreenLine = -1;
            _nLastScreenLinePhysical = -1;
        }
        
        public void InvalidateChunksFromPhysicalLine(int nPhysicalLine)
        {
            for (int i = 0; i < _lineInfo.Length; i++)
            {
                if (!_lineInfo[i].ChunksValid)
                   break;

                if (_lineInfo[i].PhysicalLine >= nPhysicalLine)
                {
                    InvalidateChunksFromScreenLine(i);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Fills the list with one physical line's chunks. With soft wrap the wrap handler appends
        /// them itself, and UpdateChunksUpTo reads each element as the start of one row at its
        /// Offset. Otherwise the single display chunk is added unless it is null, so the list may
        /// stay empty.
        /// </summary>
        public void LineToChunkList(int nPhysicalLine, System.Collections.Generic.IList<Chunk> listToFill) 
        {
            if (_control.Properties.Wrap == Wrap.Soft)
            {
                TextArea textArea = _control.TextArea;
                Buffer doc = _control.Buffer;
                string lineText = doc.GetLineText(nPhysicalLine);

                _softWrapTokenHandler.Init(lineText, _control.Properties.SyntaxStyles, textArea, listToFill, _control.WrapMargin);
                // Tokens are marked only once the text area has a window handle, because
                // MarkTokens is given a Graphics created from it; before that the handler keeps
                // only what Init set up.
                if (textArea != null && textArea.IsHandleCreated)
                {
                    using (System.Drawing.Graphics g = textArea.CreateGraphics())
                    {
                        doc.MarkTokens(nPhysicalLine, _softWrapTokenHandler, g);
                    }
                }
            }
            else
            {
                Chunk chunks = LineToChunkList(nPhysicalLine);
                if (chunks != null)
                {
                    listToFill.Add(chunks);
                }
            }
        }
        /// <summary>
        /// Returns a chunk list (with a non-default break handler) for the given physical line
        /// </summary>
        /// <param name="nPhysicalLine">The physical line number</param>
        /// <returns>The chunk list</returns>
        public Chunk LineToChunkList(int nPhysicalLine)
        {
            // Produces the unwrapped display chunk for a line through the shared display handler;
            // the caller gets whatever the handler's Chunks holds after this line is processed.
            TextArea textArea = _control.TextArea;
            Buffer doc = _control.Buffer;
            string lineText = doc.GetLineText(nPhysicalLine);

            _displayTokenHandler.Init(lineText, _control.Properties.SyntaxStyles, textArea);
            if (textArea != null && textArea.IsHandleCreated)
            {
                using (System.Drawing.Graphics g = textArea.CreateGraphics())
                {
                    doc.MarkTokens(nPhysicalLine, _displayTokenHandler, g);
                }
            }
            return _displayTokenHandler.Chunks;
        }
        
        
        /// <summary> 
        /// Updates syntax marker information.
        /// </summary>
        public void UpdateChunksUpTo(int nLastScreenLine)
        {
            // avoid an array error (which has been occured if size is setted to 0)
            if (_lineInfo == null) return;
            
            // A target past the last row is clamped to that row.
            nLastScreenLine = System.Math.Min(nLastScreenLine, _lineInfo.Length - 1);
            
            Debug.Assert(nLastScreenLine < _lineInfo.Length);
            
            // A target row that is already filled needs no work.
            if (_lineInfo[nLastScreenLine].ChunksValid) 
                return;
            
            // Filling resumes just below the nearest filled row above the target, or at row 0 if
            // none is filled.
            int nStartLine = 0;
            for (int i = nLastScreenLine; i >= 0; i--) 
            {
                if (_lineInfo[i].ChunksValid) 
                {
                    nStartLine = i + 1;
                    break;
                }
            }

            // Row 0 starts at the control's first physical line; otherwise filling starts at the
            // next visible line after the last filled row's line, and -1 (past the end) stays -1.
            int nPhysicalLine;
            if (nStartLine == 0) 
                nPhysicalLine = _control.FirstPhysicalLine;
            else 
            {
                int nLastValidLine = _lineInfo[nStartLine - 1].PhysicalLine;
                if (nLastValidLine == -1) nPhysicalLine = -1;
                else nPhysicalLine = _control.FoldVisibilityManager.GetNextVisibleLine(nLastValidLine);
            }

            _tempList.Clear();
            int nOffset = 0;
            int nLength = 0;
            
            // _tempList holds the subregion chunks of the current physical line that still need
            // rows. When it is empty, the next visible line is fetched, except on the first pass,
            // where nPhysicalLine was already chosen above.
            for (int i = nStartLine; i <= nLastScreenLine; i++) 
            {
                Chunk markers;
                if (_tempList.Count == 0) 
                {
                    if (nPhysicalLine != -1 && i != nStartLine) 
                        nPhysicalLine = _control.FoldVisibilityManager
                            .GetNextVisibleLine(nPhysicalLine);
                    
                    // With no more lines, the row is marked filled but empty, with physical line
                    // -1.
                    if (nPhysicalLine == -1) 
                    {
                        _lineInfo[i].Chunks = null;
                        _lineInfo[i].ChunksValid = true;
                        _lineInfo[i].PhysicalLine = -1;
                        continue;
                    } 
                    else 
                    {
                        LineToChunkList(nPhysicalLine, _tempList);
                    }
                    
                    _lineInfo[i].FirstSubregion = true;
                    
                    // A line with no chunks gets one row with offset 0 and length 1, so its only
                    // caret position still falls inside a row.
                    if (_tempList.Count == 0) 
                    {
                        markers = null;
                        nOffset = 0;
                        nLength = 1;
                    } 
                    else 
                    {
                        markers = _tempList[0];
                        _tempList.RemoveAt(0);
                        nOffset = 0;					
                        if (_tempList.Count != 0) 
                        {
                            // Each row runs up to the next subregion's offset; the last one runs
                            // to the line end plus 1, so the end-of-line offset falls inside it.
                            // Example: a 70-character line with subregions at 0 and 40 gives
                            // lengths 40 and 31.
                            nLength = _tempList[0].Offset - nOffset;
                        } 
                        else 
                        {
                            nLength = _control.Buffer.GetLineLength(nPhysicalLine) - nOffset + 1;
                        }
                    }
                } 
                else 
                {
                    // A continuation row of a wrapped line starts at its own chunk's offset.
                    _lineInfo[i].FirstSubregion = false;
                    markers = _tempList[0];
                    _tempList.RemoveAt(0);
                    nOffset = markers.Offset;
                    if (_tempList.Count != 0) 
                    {
                        nLength = _tempList[0].Offset - nOffset;
                    } 
                    else 
                    {
                        nLength = _control.Buffer.GetLineLength(nPhysicalLine) - nOffset + 1;
                    }
                }
                
                // True when this row shows the end of its physical line.
                bool bLastSubregion = _tempList.Count == 0;

                // At the target row (unless it is the bottom row), the row's old values decide
                // whether to continue. A different line or end flag means rows below are out of
                // date, so filling goes one row further and a full repaint is requested. Leftover
                // subregions also extend filling so the wrapped line is completed.
                if (i == nLastScreenLine && nLastScreenLine != _lineInfo.Length - 1)
                {
                    if (_lineInfo[i].PhysicalLine != nPhysicalLine
                        || _lineInfo[i].LastSubregion != bLastSubregion)
                    {
                        nLastScreenLine++;
                        _bNeedFullRepaint = true;
                    }
                    else if (_tempList.Count != 0)
                    {
                        nLastScreenLine++;
                    }
                }
                // These assignments must follow the comparison above, which needs the old values.
                _lineInfo[i].PhysicalLine = nPhysicalLine;
                _lineInfo[i].LastSubregion = bLastSubregion;
                _lineInfo[i].Offset = nOffset;
                _lineInfo[i].Length = nLength;
                _lineInfo[i].Chunks = markers;
                _lineInfo[i].ChunksValid = true;
            }
        }
        
        /// <summary>
        /// Returns an array of line@offset infos for a given physical line
        /// </summary>
        /// <param name="nPhysicalLine">Physical line</param>
        /// <returns>Array of line@offset infos</returns>
        public LineInfo[] GetLineInfosForPhysicalLine(int nPhysicalLine)
        {
            // Builds standalone rows for one physical line that are not stored in the cache; the
            // null placeholder gives a chunkless line one row at offset 0. This uses the shared
            // scratch list.
            _tempList.Clear();
            LineToChunkList(nPhysicalLine, _tempList);
            if (_tempList.Count == 0)
                _tempList.Add(null);

            LList<LineInfo> list = new LList<LineInfo>(_tempList.Count);
            GetLineInfosForPhysicalLine(nPhysicalLine, _tempList, list);

            LineInfo[] retPtr = new LineInfo[list.Count];
            list.CopyTo(retPtr);
            return retPtr;
        }

        /// <summary>
        /// Reading the flag clears it, so each full-repaint request is reported once.
        /// </summary>
        public bool GetAndResetNeedFullRepaint()
        {
            bool b = _bNeedFullRepaint;
            _bNeedFullRepaint = false;
            return b;
        }

        /// <summary>
        /// Converts list of chunks to list of line infos
        /// </summary>
        /// <param name="nPhysicalLine"></param>
        /// <param name="inList"></param>
        /// <param name="outList"></param>
        private void GetLineInfosForPhysicalLine(int nPhysicalLine,
            System.Collections.Generic.IList<Chunk> inList, System.Collections.Generic.IList<LineInfo> outList)
        {
            // The first row always starts at offset 0, so its chunk may be the null placeholder;
            // later rows take their chunk's Offset, and each row except the last ends where the
            // next begins.
            for (int i = 0; i < inList.Count; i++)
            {
                Chunk chunk = inList[i];
                LineInfo info = new LineInfo();
                info.PhysicalLine = nPhysicalLine;

                if (i == 0)
                {
                    info.FirstSubregion = true;
                    info.Offset = 0;
                }
                else
                {
                    info.Offset = chunk.Offset;
                }

                // The last row runs to the line end plus 1, so the caret position after the last
                // character belongs to it.
                if (i == inList.Count - 1)
                {
                    info.LastSubregion = true;
                    info.Length = _control.Buffer.GetLineLength(nPhysicalLine) 
                                  - info.Offset + 1;
                }
                else
                {
                    info.Length = inList[i + 1].Offset - info.Offset;
                }

                info.ChunksValid = true;
                info.Chunks = chunk;
                outList.Add(info);
            }
        }	

    }
}
