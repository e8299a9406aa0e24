/*
 * Keeps per-line bookkeeping for a text buffer in parallel arrays indexed by line: each line's end
 * offset, fold level, flag bits and a context object, plus a list of marked ranges. Edits arrive
 * through ContentInserted and ContentRemoved. These shift the arrays and record the length change
 * as a pending gap instead of rewriting every following offset, and GetLineEndOffset adds the gap
 * back when reading. Fold levels and contexts of lines at or past the gap count as invalid, and
 * writing a line's real offset also clears its cached fold level and context.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	internal class OffsetManager
	{
		/// <summary>
		/// Bit set stored per line in _flags; Visible feeds VirtualLineCount, and the two Valid
		/// bits say whether the cached fold level and context may be used.
		/// </summary>
		[Flags]
		private enum Flags : byte
		{
			Visible = (byte)1,
			FoldLevelValid = (byte)2,
			ContextValid = (byte)4,
			/// <summary>
			/// Specifies, if this line was explicitly collapsed by the user. 
			/// </summary>
			ExplicitlyCollapsed = (byte)8
		}

		private Buffer _buffer;
		/// <summary>
		/// Lazy offset shift: every line at or above _nGapLine reads its stored end offset plus
		/// _nGapWidth, and _nGapLine == -1 means no pending shift.
		/// </summary>
		private int _nGapWidth;
		private int _nGapLine;
		private int _nLineCount;
		/// <summary>
		/// Number of lines with the Visible flag, kept in step by ContentInserted and
		/// ContentRemoved; the public setter can overwrite it.
		/// </summary>
		private int _nVirtualLineCount;

		/// <summary>
		/// End offset + 1.
		/// </summary>
		private int[] _endOffsets;
		private short[] _foldLevels;
		private Flags[] _flags;
		private object[] _lineContext;

		private LList<MarkRange> _marks;

		public OffsetManager(Buffer buffer)
		{
			_buffer = buffer;
			// Starts with one empty line whose stored end is 1, since stored ends are one past the
			// line's last offset.
			_endOffsets = new int[] { 1 };
			_foldLevels = new short[1];
			_flags = new Flags[] { Flags.Visible };
			_lineContext = new object[1];
			_nLineCount = 1;
			_nVirtualLineCount = 1;
			_nGapLine = -1;
			_marks = new LList<MarkRange>();
		}

		public int LineCount
		{
			get
			{
				return _nLineCount;
			}
		}

		public int VirtualLineCount { get { return _nVirtualLineCount; } set { _nVirtualLineCount = value;} }
		
		public int FindLineByOffset(int nOffset)
		{
			int nStart = 0;
			int nEnd = _nLineCount - 1;
			while(true)
			{
				switch(nEnd - nStart)
				{
				case 0:
					if(GetLineEndOffset(nStart) <= nOffset)
					{
						return nStart + 1;
					}
					else
					{
						return nStart;
					}
				case 1:
					if(GetLineEndOffset(nStart) <= nOffset)
					{
						if(GetLineEndOffset(nEnd) <= nOffset)
						{
							return nEnd + 1;
						}
						else
						{
							return nEnd;
						}
					}
					else
					{
						return nStart;
					}
				}
				int nMiddle = (nStart + nEnd) / 2;
				int nEndOffset = GetLineEndOffset(nMiddle);
				if(nEndOffset == nOffset)
				{
					return nMiddle + 1;
				}
				else if(nEndOffset < nOffset)
				{
					nStart = nMiddle + 1;
				}
				else
				{
					nEnd = nMiddle - 1;
				}
			}
		}

		/// <summary>
		/// Adds the gap width only for lines at or past _nGapLine, whose stored values lag behind
		/// the real text.
		/// </summary>
		public int GetLineEndOffset(int nLine)
		{
			int nEnd = _endOffsets[nLine];
			if(_nGapLine != -1 && nLine >= _nGapLine)
			{
				return nEnd + _nGapWidth;
			}
			else
			{
				return nEnd;
			}
		}


		/// <summary>
		/// Lines at or past the gap report invalid whatever their flag says.
		/// </summary>
		public bool IsFoldLevelValid(int nLine)
		{
			if(_nGapLine != -1 && nLine >= _nGapLine)
			{
				return false;
			}
			else
			{
				return (_flags[nLine] & Flags.FoldLevelValid) != 0;
			}
		}

		/// <summary>
		/// Clears the bit from nLine through the whole array capacity, not only up to _nLineCount.
		/// </summary>
		public void InvalidateFoldLevel(int nLine)
		{
			for(int nIndex = nLine; nIndex < _flags.Length; nIndex++)
			{
				_flags[nIndex] &= ~Flags.FoldLevelValid;
			}
		}

		public int GetFoldLevel(int nLine)
		{
			return _foldLevels[nLine];
		}

		public void SetFoldLevel(int nLine, int nLevel)
		{
			if(_nGapLine != -1 && nLine >= _nGapLine)
			{
				// Commits the gap through nLine so its stored offset is final; that commit clears
				// the Valid bits, so the flag must be set afterwards.
				MoveGap(nLine + 1, 0);
			}
			_foldLevels[nLine] = (short)nLevel;
			_flags[nLine] |= Flags.FoldLevelValid;
		}

		public bool IsLineVisible(int nLine)
		{
			return (_flags[nLine] & Flags.Visible) != 0;
		}

		public void SetLineVisible(int nLine, bool bVisible)
		{
			if(bVisible)
			{
				_flags[nLine] |= Flags.Visible;
			}
			else
			{
				_flags[nLine] &= ~Flags.Visible;
			}
		}

		public bool IsExplicitlyCollapsed(int line)
		{
			return (_flags[line] & Flags.ExplicitlyCollapsed) != 0;
		}

		public void SetExplicitlyCollapsed(int line, bool explicitlyCollapsed)
		{
			if(explicitlyCollapsed)
			{
				_flags[line] |= Flags.ExplicitlyCollapsed;
			}
			else
			{
				_flags[line] &= ~Flags.ExplicitlyCollapsed;
			}
		}

		public bool IsLineContextValid(int nLine)
		{
			if(_nGapLine != -1 && nLine >= _nGapLine)
			{
				return false;
			}
			else
			{
				return (_flags[nLine] & Flags.ContextValid) != 0;
			}
		}

		public void InvalidateLineContext(int nLine)
		{
			for(int nIndex = nLine; nIndex < _flags.Length; nIndex++)
			{
				_flags[nIndex] &= ~Flags.ContextValid;
			}
		}

		public object GetLineContext(int nLine)
		{
			return _lineContext[nLine];
		}

		public void SetLineContext(int nLine, object context)
		{
			if(_nGapLine != -1 && nLine >= _nGapLine)
			{
				MoveGap(nLine + 1, 0);
			}
			_lineContext[nLine] = context;
			_flags[nLine] |= Flags.ContextValid;
		}

		/// <summary>
		/// New lines go in at nStartLine, endOffsetList holds their ends relative to nOffset, and
		/// nLength is the total inserted length. The local nLineCount is the first line after the
		/// inserted block, not the field.
		/// </summary>
		public void ContentInserted(int nStartLine, int nOffset, int nNumLines, int nLength, System.Collections.Generic.IList<int> endOffsetList )
		{
			int nLineCount = nStartLine + nNumLines;
			Debug.Assert(_foldLevels.Length == _endOffsets.Length);
			Debug.Assert(_flags.Length == _endOffsets.Length);
			Debug.Assert(_lineContext.Length == _endOffsets.Length);
			if(nNumLines > 0)
			{
				// Commits every pending shift so the raw array copies below move real offsets.
				MoveGap(-1, 0);
				_nLineCount += nNumLines;
				// All four arrays grow together to 2 * count + 1 when no spare slot would remain;
				// e.g. 1 line plus 3 new gives capacity 9.
				if(_endOffsets.Length <= _nLineCount)
				{
					int[] newOffsets = new int[2 * _nLineCount + 1];
					Array.Copy(_endOffsets, 0, newOffsets, 0, _endOffsets.Length);
					_endOffsets = newOffsets;

					short[] newFoldLevels = new short[2 * _nLineCount + 1];
					Array.Copy(_foldLevels, 0, newFoldLevels, 0, _foldLevels.Length);
					_foldLevels = newFoldLevels;

					Flags[] newFlags = new Flags[2 * _nLineCount + 1];
					Array.Copy(_flags, 0, newFlags, 0, _flags.Length);
					_flags = newFlags;

					object[] newLineContext = new object[2 * _nLineCount + 1];
					Array.Copy(_lineContext, 0, newLineContext, 0, _lineContext.Length);
					_lineContext = newLineContext;
				}

				// Moves entries from nStartLine up by nNumLines; Array.Copy handles the
				// overlapping ranges.
				Array.Copy(_endOffsets, nStartLine, _endOffsets, nLineCount, _nLineCount - nLineCount);
				Array.Copy(_foldLevels, nStartLine, _foldLevels, nLineCount, _nLineCount - nLineCount);
				Array.Copy(_flags, nStartLine, _flags, nLineCount, _nLineCount - nLineCount);
				Array.Copy(_lineContext, nStartLine, _lineContext, nLineCount, _nLineCount - nLineCount);

				int nFoldLevel = _buffer.GetFoldLevel(nStartLine);
				bool bVisible = true;
				for(int nIndex = nStartLine; nIndex > 0; nIndex--)
				{
					if(_buffer.GetFoldLevel(nIndex) < nFoldLevel)
					{
						bVisible = (_flags[nIndex] & Flags.Visible) != 0;
						break;
					}
				}
				
				for(int nIndex = 0; nIndex < nNumLines; nIndex++)
				{
					// Stores absolute end plus one. Only the Visible bit is set on these slots;
					// their other flags are left as they are.
					_endOffsets[nStartLine + nIndex] = endOffsetList[nIndex] + nOffset + 1;
					if(bVisible)
					{
						_flags[nStartLine + nIndex] |= Flags.Visible;
					}
				}
				if(bVisible)
				{
					_nVirtualLineCount += nNumLines;
				}
			}
			// Records nLength as a pending shift from nLineCount on, so later lines read moved
			// offsets without being rewritten; with no new lines this includes the edited line
			// itself.
			MoveGap(nLineCount, nLength);
			UpdateMarksForInsert(nOffset, nLength);
		}

		/// <summary>
		/// Visible removed lines are counted before the arrays close over them.
		/// </summary>
		public void ContentRemoved(int nStartLine, int nOffset, int nNumLines, int nLength)
		{
			for(int nLine = 0; nLine < nNumLines; nLine++)
			{
				if((_flags[nStartLine + nLine] & Flags.Visible) != 0)
				{					
					_nVirtualLineCount--;
				}
			}
			if(nNumLines > 0)
			{
				MoveGap(-1, 0);
				_nLineCount -= nNumLines;
				Array.Copy(_endOffsets, nStartLine + nNumLines, _endOffsets, nStartLine, _nLineCount - nStartLine);
				Array.Copy(_foldLevels, nStartLine + nNumLines, _foldLevels, nStartLine, _nLineCount - nStartLine);
				Array.Copy(_flags, nStartLine + nNumLines, _flags, nStartLine, _nLineCount - nStartLine);
				Array.Copy(_lineContext, nStartLine + nNumLines, _lineContext, nStartLine, _nLineCount - nStartLine);
			}
			// Applies the removed length as a negative pending shift from nStartLine onward.
			MoveGap(nStartLine, -nLength);
			UpdateMarksForRemove(nOffset, nLength);
		}

		public void LineInfoChangedFrom(int nStartLine)
		{
			MoveGap(nStartLine, 0);
		}

		public MarkRange[] Marks
		{
			get
			{
				return _marks.ToArray();
			}
		}

		public MarkRange AddMark(int nOffset, int nLength)
		{
			MarkRange mark = new MarkRange(_buffer, nOffset, nLength);
			_marks.Add(mark);
			return mark;
		}

		/// <summary>
		/// Removes every mark with exactly this offset and length; iterating backward keeps
		/// RemoveAt from skipping entries.
		/// </summary>
		public void RemoveMark(int nOffset, int nLength)
		{
			for(int nIndex = _marks.Count - 1; nIndex >= 0; nIndex--)
			{
				MarkRange mark = _marks[nIndex];
				if(mark.Offset == nOffset && mark.Length == nLength)
				{
					_marks.RemoveAt(nIndex);
				}
			}
		}

		public void ClearMarks()
		{
			_marks.Clear();
		}

		private void UpdateMarksForInsert(int nOffset, int nLength)
		{
			foreach(MarkRange mark in _marks)
			{
				mark.ContentInserted(nOffset, nLength);
			}
		}

		/// <summary>
		/// Marks shrunk to zero length by the removal are dropped.
		/// </summary>
		private void UpdateMarksForRemove(int nOffset, int nLength)
		{
			for(int nIndex = _marks.Count - 1; nIndex >= 0; nIndex--)
			{
				MarkRange mark = _marks[nIndex];
				mark.ContentRemoved(nOffset, nLength);
				if(mark.Length == 0)
				{
					_marks.RemoveAt(nIndex);
				}
			}
		}

		private void SetLineEndOffset(int nLine, int nEnd)
		{
			_endOffsets[nLine] = nEnd;
			_flags[nLine] &= ~(Flags.FoldLevelValid | Flags.ContextValid);
		}

		/// <summary>
		/// Moves the boundary of the pending shift. Stored offsets of lines the boundary crosses
		/// are rewritten so they read the same as before, and nNewGapWidth is added for lines from
		/// the new boundary on; -1 commits the whole gap.
		/// </summary>
		private void MoveGap(int nNewGapLine, int nNewGapWidth)
		{
			if(_nGapLine == -1)
			{
				_nGapWidth = nNewGapWidth;
			}
			else
			{
				if(nNewGapLine == -1)
				{
					for(int nLine = _nGapLine; nLine < _nLineCount; nLine++)
					{
						SetLineEndOffset(nLine, GetLineEndOffset(nLine));
					}
					_nGapWidth = nNewGapWidth;
				}
				else if(nNewGapLine < _nGapLine)
				{
					// These lines join the shifted range, so the current width is taken off first.
					// Example: width 4, new width 2, stored 20 becomes 16 and then reads 16 + 6 =
					// 22, its old value plus 2.
					for(int nLine = nNewGapLine; nLine < _nGapLine; nLine++)
					{
						SetLineEndOffset(nLine, GetLineEndOffset(nLine) - _nGapWidth);
					}
					_nGapWidth += nNewGapWidth;
				}
				else
				{
					// These lines leave the shifted range, so their shifted value is stored
					// permanently.
					for(int nLine = _nGapLine; nLine < nNewGapLine; nLine++)
					{
						SetLineEndOffset(nLine, GetLineEndOffset(nLine));
					}
					_nGapWidth += nNewGapWidth;
				}
			}
			// A boundary at _nLineCount shifts no line, so it is recorded as no gap.
			if(nNewGapLine == _nLineCount)
			{
				_nGapLine = -1;
			}
			else
			{
				_nGapLine = nNewGapLine;
			}
		}
	}
}
