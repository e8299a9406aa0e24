/*
 * Translates between physical buffer lines and virtual lines, where the virtual lines are the
 * physical lines the offset manager marks visible. It also changes that visibility to collapse,
 * expand or narrow folds. Fold ranges come from the buffer's fold levels: a fold's body is the run
 * of following lines with a deeper level, and the fold's start line stays visible. The lookup and
 * fold methods run under the buffer's read or write lock. Methods that change visibility keep
 * _offsetMgr.VirtualLineCount equal to the number of visible lines and then call
 * FoldStructureChanged. PhysicalToVirtual and VirtualToPhysical share one cached pair of matching
 * line numbers, so a lookup near the previous one only walks the lines in between.
 */
using System;
using PELTELOR.ElreVia.Controls.Draw;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Zuständig für den Wechsel zwischen physikalischen Zeilen und virtuellen Zeilen
	/// (ein- und ausgeklappte Folds) und umgekehrt.
	/// </summary>
	internal class FoldVisibilityManager
	{
		Buffer				_buffer;
		OffsetManager		_offsetMgr;
		SynEdControl		_control;
		/// <summary>
		/// Set to true by Narrow and set to false again by ExpandAllFolds and ExpandFolds.
		/// </summary>
		bool				_bNarrowed;

		/// <summary>
		/// Cached pair from the last PhysicalToVirtual or VirtualToPhysical call: a physical line
		/// and its virtual index. -1 in both means nothing is cached, and FoldStructureChanged and
		/// Invalidate reset them to that state.
		/// </summary>
		int					_nLastPhysicalLine = -1;
		int					_nLastVirtualLine = -1;

		public FoldVisibilityManager(Buffer buffer, OffsetManager offsetMgr, SynEdControl control)
		{
			_buffer	= buffer;
			_offsetMgr	= offsetMgr;
			_control = control;
		}

		public bool IsNarrowed
		{
			get { return _bNarrowed; }
		}

		public int VirtualLineCount
		{
			get { return _offsetMgr.VirtualLineCount; }
		}

		/// <summary>
		/// An out-of-range line yields false instead of an exception, unlike the lookup methods
		/// below.
		/// </summary>
		public bool IsLineVisible(int nLine)
		{
			try
			{
				_buffer.ReadLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
				{
					return false;
				}

				return _offsetMgr.IsLineVisible(nLine);

			}
			finally
			{
				_buffer.ReadUnlock();
			}
		}

		public int FirstVisibleLine
		{
			get
			{
				try
				{
					_buffer.ReadLock();
					// Linear scan from the top; returns -1 when no line is visible, for example in
					// an empty buffer.
					for (int i = 0; i < _buffer.LineCount; i++)
					{
						if (_offsetMgr.IsLineVisible(i))
						{
							return i;
						}
					}
					return -1;
				}
				finally
				{
					_buffer.ReadUnlock();
				}
			}
		}

		public int LastVisibleLine
		{
			get
			{
				try
				{
					_buffer.ReadLock();
					// Same scan run from the bottom up, so it returns the highest visible line or
					// -1.
					for (int i = _buffer.LineCount -1; i >= 0; i--)
					{
						if (_offsetMgr.IsLineVisible(i))
						{
							return i;
						}
					}
					return -1;
				}
				finally
				{
					_buffer.ReadUnlock();
				}
			}
		}

		public int GetNextVisibleLine(int nLine)
		{
			try
			{
				_buffer.ReadLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
				{
					throw new ArgumentOutOfRangeException("nLine");
				}
				// The search starts strictly after nLine, so a visible nLine is not returned for
				// itself; returns -1 when nothing visible follows.
				for (int i = nLine + 1; i < _buffer.LineCount; i++)
				{
					if (_offsetMgr.IsLineVisible(i))
					{
						return i;
					}
				}
				return -1;
			}
			finally
			{
				_buffer.ReadUnlock();
			}
		}

		public int GetPrevVisibleLine(int nLine)
		{
			try
			{
				_buffer.ReadLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
				{
					throw new ArgumentOutOfRangeException("nLine");
				}
				// Searches strictly before nLine; returns -1 when no visible line precedes it.
				for (int i = nLine - 1; i >= 0; i--)
				{
					if (_offsetMgr.IsLineVisible(i))
					{
						return i;
					}
				}
				return -1;
			}
			finally
			{
				_buffer.ReadUnlock();
			}
		}


		/// <summary>
		/// Returns the virtual index of a physical line. The result is reused as the new cached
		/// pair, so consecutive lookups close to each other cost only the distance between them.
		/// </summary>
		public int PhysicalToVirtual(int nLine)
		{
			try
			{
				_buffer.ReadLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
				{
					throw new ArgumentOutOfRangeException("nLine");
				}

				// With no line hidden the mapping is the identity, and the cache is left alone.
				if (VirtualLineCount == _buffer.LineCount)
				{
					return nLine;
				}

				// A hidden line maps to the nearest visible line above it, so a line inside a
				// collapsed fold maps to that fold's visible start line.
				while (!_offsetMgr.IsLineVisible(nLine) && nLine > 0)
				{
					nLine--;
				}

				// If no line at or above it is visible, the result is 0.
				if (nLine == 0 && !_offsetMgr.IsLineVisible(nLine))
				{
					return 0;
				}

				if (_nLastPhysicalLine != nLine)
				{
					if (_nLastPhysicalLine != -1 && nLine > _nLastPhysicalLine)
					{
						while (true)
						{
							if (_nLastPhysicalLine == nLine)
							{
								break;
							}
							if (_offsetMgr.IsLineVisible(_nLastPhysicalLine))
							{
								_nLastVirtualLine ++;
							}
							if (_nLastPhysicalLine == _buffer.LineCount -1)
							{
								break;
							}
                            _nLastPhysicalLine ++;
						}
					}
					else if (nLine < _nLastPhysicalLine && _nLastPhysicalLine - nLine > nLine)  // liegt näher am Anfang?
					{
						// Taken when nLine is below the cached line by more than nLine itself. The
						// walk moves back and subtracts one for each visible line passed, counting
						// the cached line and not nLine.
						while (true)
						{
							if (_nLastPhysicalLine == nLine)
							{
								break;
							}
							if (_offsetMgr.IsLineVisible(_nLastPhysicalLine))
							{
								_nLastVirtualLine --;
							}
							if (_nLastPhysicalLine == 0)
							{
								break;
							}
							_nLastPhysicalLine --;
						}
					}
					else
					{
						_nLastPhysicalLine = 0;
						while (!_offsetMgr.IsLineVisible(_nLastPhysicalLine))
						{
							_nLastPhysicalLine ++;
						}
						_nLastVirtualLine = 0;
						while (true)
						{
							if (_nLastPhysicalLine == nLine)
							{
								break;
							}
							if (_offsetMgr.IsLineVisible(_nLastPhysicalLine))
							{
								_nLastVirtualLine ++;
							}
							
							if (_nLastPhysicalLine == _buffer.LineCount -1)
							{
								break;
							}
							_nLastPhysicalLine ++;
						}
					}
				}

				if (_nLastVirtualLine < 0 || _nLastVirtualLine >= _offsetMgr.VirtualLineCount)
				{
					throw new IndexOutOfRangeException("_nLastVirtualLine");
				}

				return _nLastVirtualLine;
			}
			finally
			{
				_buffer.ReadUnlock();
			}
		}


		public int VirtualToPhysical(int nLine)
		{
			try
			{
				_buffer.ReadLock();
				if (nLine < 0 || nLine >= _offsetMgr.VirtualLineCount)
				{
					throw new ArgumentOutOfRangeException("nLine");
				}

				// Identity when nothing is hidden; the cache is not touched.
				if (VirtualLineCount == _buffer.LineCount)
				{
					return nLine;
				}

				if (_nLastVirtualLine != nLine)
				{
					if (_nLastVirtualLine != -1 && nLine > _nLastVirtualLine)
					{
						while (true)
						{
							if (_offsetMgr.IsLineVisible(_nLastPhysicalLine))
							{
								if (_nLastVirtualLine == nLine)
								{
									break;
								}
								_nLastVirtualLine ++;
							}
							if (_nLastPhysicalLine == _buffer.LineCount -1)
							{
								break;
							}
                            _nLastPhysicalLine ++;
						}
					}
					else if (nLine < _nLastVirtualLine && _nLastVirtualLine - nLine > nLine)  // liegt näher am Anfang?
					{
						while (true)
						{
							if (_offsetMgr.IsLineVisible(_nLastPhysicalLine))
							{
								if (_nLastVirtualLine == nLine)
								{
									break;
								}
								_nLastVirtualLine --;
							}
							if (_nLastPhysicalLine == 0)
							{
								break;
							}
							_nLastPhysicalLine --;
						}
					}
					else
					{
						_nLastPhysicalLine = 0;
						while (!_offsetMgr.IsLineVisible(_nLastPhysicalLine))
						{
							_nLastPhysicalLine ++;
						}
						_nLastVirtualLine = 0;
						while (true)
						{
							if (_offsetMgr.IsLineVisible(_nLastPhysicalLine))
							{
								if (_nLastVirtualLine == nLine)
								{
									break;
								}
								_nLastVirtualLine ++;
							}
							if (_nLastPhysicalLine == _buffer.LineCount -1)
							{
								break;
							}
							_nLastPhysicalLine ++;
						}
					}
				}

				if (_nLastPhysicalLine < 0 || _nLastPhysicalLine >= _buffer.LineCount)
				{
					throw new IndexOutOfRangeException("_nLastPhysicalLine");
				}
				return _nLastPhysicalLine;
			}
			finally
			{
				_buffer.ReadUnlock();
			}
		}

		/// <summary>
		/// Hides the body of the fold that starts at nLine, or, when nLine is not a fold start, the
		/// body of the innermost fold containing it. The start line stays visible and is marked
		/// explicitly collapsed. Afterwards the view scrolls up if its top line is now below that
		/// start line.
		/// </summary>
		public void CollapseFold(int nLine)
		{
			int  nStartLine = 0;
			int  nEndLine = _buffer.LineCount -1;
			int nFirstVirtualLine;
			try
			{
				_buffer.WriteLock();
				// When nLine is a fold start whose next line is already hidden, the search below
				// begins one line higher instead.
				if (nLine != 0 && nLine != _offsetMgr.LineCount -1 && _buffer.IsFoldStart(nLine) && !_offsetMgr.IsLineVisible(nLine + 1)) 
				{
					// Wenn ein Fold kollabiert werden soll, in dem eine oder mehr CPCollapsedFoldStart - Zeilen enthalten sind, diese
					// Zeilen aber invisible sind, das Fold mit der innersten CPCollapsedFoldStart - Zeile expandieren
                   nLine --;
				}
				int nFoldLevel = _buffer.GetFoldLevel(nLine);
				if (nLine != _buffer.LineCount -1 && _buffer.GetFoldLevel(nLine +1) > nFoldLevel)
				{
					nStartLine = nLine + 1;
					// Ende des Folds suchen
					for (int i = nLine + 1; i < _buffer.LineCount; i ++)
					{
						if (_buffer.GetFoldLevel(i) <= nFoldLevel)
						{
							nEndLine = i -1;
							break;
						}
					}
				}
				else
				{
					// Otherwise the start is the nearest line above with a lower level, and the
					// body ends before the next line below with a lower level. With no lower line
					// above, nLine is at top level and the method returns with no change and no
					// notification.
					bool bFound = false;
					for (int i = nLine - 1; i >= 0; i --)
					{
						if (_buffer.GetFoldLevel(i) < nFoldLevel)
						{
							nStartLine = i + 1;
							bFound = true;
							break;
						}
					}
					if (!bFound)
					{
						return;
					}
					for (int i = nLine + 1; i < _buffer.LineCount; i ++)
					{
						if (_buffer.GetFoldLevel(i) < nFoldLevel)
						{
							nEndLine = i - 1;
							break;
						}
					}
				}
				// Only lines that were still visible are subtracted, so a nested fold that is
				// already collapsed is not counted twice.
				int nNewVirtualLineCount = nEndLine - nStartLine + 1;
				for (int i = nStartLine; i <= nEndLine; i ++)
				{
					if (_offsetMgr.IsLineVisible(i))
					{
						_offsetMgr.SetLineVisible(i, false);
					}
					else
					{
						nNewVirtualLineCount --;
					}
				}

				_offsetMgr.SetExplicitlyCollapsed(nStartLine -1, true);

				_offsetMgr.VirtualLineCount -= nNewVirtualLineCount;
			}
			finally
			{
				_buffer.WriteUnlock();
			}

			FoldStructureChanged();
			// nStartLine is hidden now, so this yields the virtual index of the fold's start line.
			// If the view's top is past it, the view scrolls to ElectricBorders lines above it.
			nFirstVirtualLine = PhysicalToVirtual(nStartLine);
			if (_control.FirstLine > nFirstVirtualLine)
			{
				_control.FirstLine = nFirstVirtualLine - _control.Properties.ElectricBorders ;
			}
		}

		/// <summary>
		/// Shows the body of the fold at nLine, or of the collapsed fold enclosing a hidden nLine.
		/// Returns the first nested fold start met in that body, or -1. With bFully false, nested
		/// folds stay closed when their start line is explicitly collapsed or hidden; with bFully
		/// true, all of them open.
		/// </summary>
		public int ExpandFold(int nLine, bool bFully)
		{
			int nInnerCollapsedFoldStart = -1; // die am weitesten innen versteckte CPCollapsedFoldStart - Zeile

			int nNewVirtualLines = 0;
			int nStartLine = 0;
			int nEndLine = _buffer.LineCount -1;
			try
			{
				_buffer.WriteLock();

				_offsetMgr.SetExplicitlyCollapsed(nLine, false);
				int nFoldLevel = _buffer.GetFoldLevel(nLine);
				// Case of a visible fold start whose next line is hidden and deeper; the body is
				// found as in CollapseFold.
				if (nLine != _buffer.LineCount -1 && _offsetMgr.IsLineVisible(nLine) && !_offsetMgr.IsLineVisible(nLine +1) && _buffer.GetFoldLevel(nLine +1) > nFoldLevel)
				{
					nStartLine = nLine + 1;
					// Ende des Folds suchen
					for (int i = nLine + 1; i < _buffer.LineCount; i ++)
					{
						if (_buffer.GetFoldLevel(i) <= nFoldLevel)
						{
							nEndLine = i - 1;
							break;
						}
					}
				}
				else
				{
					// Otherwise the enclosing fold's start is the nearest visible line above with
					// a lower level. If there is none, nLine is in no collapsed fold and -1 is
					// returned.
					bool bFound = false;
					for (int i = nLine - 1; i >= 0; i --)
					{
						if (_offsetMgr.IsLineVisible(i) && _buffer.GetFoldLevel(i) < nFoldLevel)
						{
							nStartLine = i + 1;
							bFound = true;
							break;
						}
					}
					if (!bFound)
					{
						// innermost fold? -> not expandable
						return -1;
					}
					for (int i = nLine + 1; i < _buffer.LineCount; i ++)
					{
						// The && binds tighter than ||, so the body ends before the next visible
						// shallower line, or else before the last visible line.
						if (_offsetMgr.IsLineVisible(i) && _buffer.GetFoldLevel(i) < nFoldLevel || i == LastVisibleLine)
						{
							nEndLine = i - 1;
							break;
						}
					}
				}

				// Lines at the body's own level are always shown; deeper lines belong to nested
				// folds. Because lines are shown in order, a nested fold start that this loop has
				// just shown already counts as visible for the lines that follow it.
				nFoldLevel = _buffer.GetFoldLevel(nStartLine);
				for (int i = nStartLine; i <= nEndLine; i ++)
				{
					if (_buffer.GetFoldLevel(i) > nFoldLevel) // Fold Points verstecken und explizite Collapsed - Markierungen löschen
					{
						if (nInnerCollapsedFoldStart == -1 && i != 0 && _buffer.IsFoldStart(i - 1))
						{
							nInnerCollapsedFoldStart = i -1;
						}
						int	nFoldStart = _buffer.GetFoldStart(i);
						// wurde diese Zeile explizit ausgeklappt?
						bool	bExplicitlyCollapsed = _offsetMgr.IsExplicitlyCollapsed(nFoldStart) || !_offsetMgr.IsLineVisible(nFoldStart);
						// versteckte Zeilen einblending falls nicht explizit ausgeklappt wurde
						if (!_offsetMgr.IsLineVisible(i) && (bFully || !bExplicitlyCollapsed))
						{
							nNewVirtualLines ++;
							_offsetMgr.SetLineVisible(i, true);
						}
					}
					else
					{
						if (!_offsetMgr.IsLineVisible(i))
						{
							nNewVirtualLines ++;
							_offsetMgr.SetLineVisible(i, true);
						}
					}
				}

				_offsetMgr.VirtualLineCount += nNewVirtualLines;

				// nLine still hidden means it lies in a nested fold. The nested call opens the
				// next level while this call still holds the write lock, and it does its own
				// notification and scrolling, so this call returns without repeating them.
				if (!bFully && !_offsetMgr.IsLineVisible(nLine))
				{
					// sollte die Zeile weiterhin versteckt sein, Fold rekursiv solange expandieren, bis sichtbar
					ExpandFold(nLine, false);
					return nInnerCollapsedFoldStart;
				}
			}
			finally
			{
				_buffer.WriteUnlock();
			}

			FoldStructureChanged();

			int nFirstVirtualLine = PhysicalToVirtual(nStartLine);

			int nFirstLine	= _control.FirstLine;
			int nVisibleLineCount = _control.VisibleLineCount;
			// Scrolls down only when the shown block ends at or below the view's bottom and fits
			// in the view. For example, FirstLine 10, 20 visible lines, block start 25 with 8 new
			// lines: 33 >= 30 and 8 < 19, so FirstLine becomes 25 + 8 - 20 + 1 = 14.
			if (nFirstVirtualLine + nNewVirtualLines >= nFirstLine + nVisibleLineCount && nNewVirtualLines < nVisibleLineCount - 1)
			{
				_control.FirstLine = nFirstVirtualLine + nNewVirtualLines - nVisibleLineCount + 1;
			}

			return nInnerCollapsedFoldStart;
		}

		public void ExpandAllFolds()
		{
			try
			{
				_buffer.WriteLock();
				_bNarrowed = false;
				// If every line is already visible, the method returns here, leaving the explicit
				// collapse marks and the cached pair unchanged.
				if (_offsetMgr.VirtualLineCount == _buffer.LineCount)
				{
					return;
				}
				_offsetMgr.VirtualLineCount = _buffer.LineCount;
				for (int i = 0; i < _buffer.LineCount; i ++)
				{
					_offsetMgr.SetLineVisible(i, true);
					_offsetMgr.SetExplicitlyCollapsed(i, false);
				}
				// Unlike the other fold methods, this one notifies while it still holds the write
				// lock.
				FoldStructureChanged();
			}
			finally
			{
				_buffer.WriteUnlock();
			}
		}

		/// <summary>
		/// nFoldLevel: angegebene Anzahl nächstgelegener Falds expandieren, 1 = äußerstes Fold
		/// </summary>
		public void ExpandFolds(int nFoldLevel)
		{
			try
			{
				_buffer.WriteLock();
				_bNarrowed = false;
				_offsetMgr.VirtualLineCount = _buffer.LineCount;

				nFoldLevel = (nFoldLevel -1) * _buffer.Properties.IndentSize + 1;
				int nVirtLineCount = 0;
				bool bFirstLine = false;
				for (int i = 0; i < _buffer.LineCount; i ++)
				{
					if (!bFirstLine || _buffer.GetFoldLevel(i) < nFoldLevel)
					{
						bFirstLine = true;
						_offsetMgr.SetLineVisible(i, true);
						nVirtLineCount ++;
					}
					else
					{
						_offsetMgr.SetLineVisible(i, false);
					}
				}
				_offsetMgr.VirtualLineCount = nVirtLineCount;
			}
			finally
			{
				_buffer.WriteUnlock();
			}
			FoldStructureChanged();
		}

		/// <summary>
		/// Restricts the visible lines to nStartLine..nEndLine. Folds that are collapsed inside the
		/// range stay collapsed.
		/// </summary>
		public void Narrow(int nStartLine, int nEndLine)
		{
			try
			{
				_buffer.WriteLock();
				if (nStartLine > nEndLine || nStartLine < 0 || nEndLine >= _offsetMgr.LineCount)
				{
					throw new ArgumentOutOfRangeException("nStartLine, nEndLine");
				}
				// A range reaching past the visible span first opens all folds. Otherwise, only a
				// collapsed fold starting at nStartLine is opened.
				if (nStartLine < FirstVisibleLine || nEndLine > LastVisibleLine)
				{
					ExpandAllFolds();
				}
				else if (nStartLine != _offsetMgr.LineCount -1 && !_offsetMgr.IsLineVisible(nStartLine +1))
				{
					ExpandFold(nStartLine, false);
				}

				// The count starts from the state after that expansion, so only lines hidden here
				// are subtracted.
				int nNewLineCount = _offsetMgr.VirtualLineCount;
				for (int i = 0; i < nStartLine; i ++)
				{
					if (_offsetMgr.IsLineVisible(i))
					{
						nNewLineCount --;
						_offsetMgr.SetLineVisible(i, false);
					}
				}
				for (int i = nEndLine + 1; i < _buffer.LineCount; i ++)
				{
					if (_offsetMgr.IsLineVisible(i))
					{
						nNewLineCount --;
						_offsetMgr.SetLineVisible(i, false);
					}
				}
				_offsetMgr.VirtualLineCount = nNewLineCount;
				// Set only now, because the ExpandAllFolds call above sets it to false.
				_bNarrowed = true;
			}
			finally
			{
				_buffer.WriteUnlock();
			}
			FoldStructureChanged();
		}

		/// <summary>
		/// Invalidiert die Information über Folds
		/// </summary>
		public void Invalidate(int nStartLine)
		{
			// An edit at or before the cached physical line can change its virtual index, so the
			// pair is dropped. An edit after it leaves the pair valid.
			if (_nLastPhysicalLine >= nStartLine)
			{
				_nLastPhysicalLine = -1;
				_nLastVirtualLine = -1;
			}
			_offsetMgr.InvalidateFoldLevel(nStartLine);
		}

		private void FoldStructureChanged()
		{
			// Any change in visibility makes the cached pair stale, so it is cleared before the
			// control is told.
			_nLastPhysicalLine = -1;
			_nLastVirtualLine = -1;
			_control.FoldStructureChanged();
		}

	}
}
