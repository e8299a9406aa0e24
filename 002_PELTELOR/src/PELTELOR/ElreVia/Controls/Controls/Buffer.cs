using System;
using System.Drawing;
using System.Threading;

using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls.Controls.SynEd;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class Buffer
	{
		[Flags]
		private enum Flags
		{
			Dirty			= 1,
			ReadOnly		= 2,
			UndoInProgress	= 4,
			InsideInsert	= 8
		}

		internal Buffer(Properties properties)
			: base()
		{
			_properties = properties;
			_offsetMgr = new OffsetManager(this);
			_undoMgr = new UndoManager(this);
			_regionManager = new RegionManager(this);
		}

		#region Properties

		internal SynEdControl SynEdControl
		{
			get { return _synEdControl; }
			set { _synEdControl = value; }
		}

		internal Properties Properties
		{
			get { return _properties; }
		}

		#endregion

		#region State

		/// <summary>
		/// Gets or sets a value indicating whether any contents of this buffer
		/// were changed since the last save or the initial load.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return GetFlag(Flags.Dirty);
			}
			set
			{
				if (value != GetFlag(Flags.Dirty))
				{
					SetFlag(Flags.Dirty, value);
					if (value == false)
						_undoMgr.BufferSaved();
					if (SynEdControl != null)
						SynEdControl.NotifyDirtyChanged();
				}
			}
		}

		/// <summary>
		/// Changes the read-only status of the buffer.
		/// </summary>
		/// <remarks>
		/// When a buffer is read only, any attempts to modify
		/// the contents will fail. This will also disable
		/// Undo and Redo.
		/// </remarks>
		public bool ReadOnly
		{
			get
			{
				return GetFlag(Flags.ReadOnly);
			}
			set
			{
				SetFlag(Flags.ReadOnly, value);
			}
		}

		/// <summary>
		/// Returns whether or not the buffer can be modified.
		/// </summary>
		public bool Modifiable
		{
			get
			{
				return !ReadOnly && (SynEdControl == null
					|| SynEdControl.NotifyContentModifying());
			}
		}

		#endregion

		#region Locking

		/// <summary>
		/// Acquires a reader lock on this buffer.
		/// </summary>
		/// <remarks>
		/// Applications have to use this method when working with more
		/// than one character that has to stay the same.
		/// I've omitted locking for simple operations like <c>Length</c> or
		/// <c>GetCharAt(int)</c> because locking is quite expensive
		/// (the whole Buffer class only has to perform 400k lock operations
		/// when loading a 1MB file...).
		/// <para>It is safe to call this method multiple times.
		/// To release the lock, call <see cref="ReadUnlock"/> as often
		/// as you've called this method.
		/// This can be simplified using the try/finally statement:
		/// <example>
		/// buffer.ReadLock();
		/// try {
		///		// do work
		/// } finally {
		///		buffer.ReadUnlock();
		/// }
		/// </example>
		/// </para>
		/// </remarks>
		/// <seealso cref="ReadUnlock()"/>
		public void ReadLock()
		{
			_lock.AcquireReaderLock(-1);
		}

		/// <summary>
		/// Frees one level of a reader lock.
		/// </summary>
		/// <remarks>
		/// Any one thread may hold a reader lock on a resource more than once
		/// (Recursive locking);
		/// The reader lock is freed when it is released as often as it was
		/// acquired. 
		/// </remarks>
		/// <seealso cref="ReadLock()"/>
		public void ReadUnlock()
		{
			_lock.ReleaseReaderLock();
		}

		/// <summary>
		/// Acquires a writer lock on this buffer.
		/// </summary>
		/// <remarks>
		/// Applications have to use this method when working with more
		/// than one character that has to stay the same.
		/// I've omitted locking for simple operations like <c>Length</c> or
		/// <c>GetCharAt(int)</c> because locking is quite expensive
		/// (the whole Buffer class only has to perform 400k lock operations
		/// when loading a 1MB file...).
		/// <para>It is safe to call this method multiple times.
		/// To release the lock, call <see cref="WriteUnlock"/> as often
		/// as you've called this method.
		/// This can be simplified using the try/finally statement:
		/// <example>
		/// buffer.WriteLock();
		/// try {
		///		// do work
		/// } finally {
		///		buffer.WriteUnlock();
		/// }
		/// </example>
		/// </para>
		/// </remarks>
		/// <seealso cref="WriteUnlock()"/>
		public void WriteLock()
		{
			_lock.AcquireWriterLock(-1);
		}

		/// <summary>
		/// Frees one level of a writer lock.
		/// </summary>
		/// <remarks>
		/// Any one thread may hold a writer lock on a resource more than once
		/// (Recursive locking);
		/// The writer lock is freed when it is released as often as it was
		/// acquired. 
		/// </remarks>
		/// <seealso cref="WriteLock()"/>
		public void WriteUnlock()
		{
			_lock.ReleaseWriterLock();
		}

		#endregion

		#region Text Access

		/// <summary>
		/// Gets the total length of the buffer.
		/// </summary>
		public int Length
		{
			get { return _contentMgr.Length; }
		}

		/// <summary>
		/// Gets the number of lines in this buffer.
		/// </summary>
		public int LineCount
		{
			get { return _offsetMgr.LineCount; }
		}

		/// <summary>
		/// Returns the number of the line located at (or around) offset
		/// <paramref name="nOffset"/>.
		/// </summary>
		/// <remarks>
		/// If you provide an offset that is a line end delimiter ('\n'),
		/// it will be handled as being on the last position of the current line.
		/// </remarks>
		public int FindLineByOffset(int nOffset)
		{
			try
			{
				ReadLock();
				if (nOffset < 0)
					nOffset = 0;
				if (nOffset > Length)
					nOffset = Length;
				return _offsetMgr.FindLineByOffset(nOffset);
			}
			finally
			{
				ReadUnlock();
			}
		}

		/// <summary>
		/// Returns the zero-based offset of the line with the specified line number.
		/// </summary>
		public int GetLineStartOffset(int nLine)
		{
			try
			{
				ReadLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
					throw new ArgumentOutOfRangeException("nLine");
				if (nLine == 0)
					return 0;
				return _offsetMgr.GetLineEndOffset(nLine - 1);
			}
			finally
			{
				ReadUnlock();
			}
		}

		/// <summary>
		/// Returns the zero-based offset of the character <b>after</b>
		/// the line terminator of the specified line.
		/// </summary>
		public int GetLineEndOffset(int nLine)
		{
			try
			{
				ReadLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
					throw new ArgumentOutOfRangeException("nLine");
				return _offsetMgr.GetLineEndOffset(nLine);
			}
			finally
			{
				ReadUnlock();
			}
		}

		/// <summary>
		/// Returns the length of the specified line in characters.
		/// </summary>
		/// <remarks>
		/// The length does NOT include the line terminator.
		/// This is a slight exception to the EndOffset and StartOffset
		/// methods, where the offset to the
		/// line terminator has to be considered.
		/// </remarks>
		public int GetLineLength(int nLine)
		{
			try
			{
				ReadLock();
				return GetLineEndOffset(nLine)
					- GetLineStartOffset(nLine)
					- 1;
			}
			finally
			{
				ReadUnlock();
			}
		}

		/// <summary>
		/// Returns all characters of the line denoted by <paramref name="nLine"/>.
		/// </summary>
		public string GetLineText(int nLine)
		{
			try
			{
				ReadLock();
				return GetText(GetLineStartOffset(nLine), GetLineLength(nLine));
			}
			finally
			{
				ReadUnlock();
			}
		}

		/// <summary>
		/// Returns <paramref name="nLength"/> characters starting from position
		/// <paramref name="nStart"/>.
		/// </summary>
		public string GetText(int nStart, int nLength)
		{
			try
			{
				ReadLock();
				if (nStart < 0 || nLength < 0 || (nStart + nLength) > _contentMgr.Length)
					throw new ArgumentOutOfRangeException("nStart, nLength");
				return _contentMgr.GetText(nStart, nLength);
			}
			finally
			{
				ReadUnlock();
			}
		}

		#endregion

		#region Modifying Text

		/// <summary>
		/// Inserts <paramref name="stText"/> at position <paramref name="nOffset"/>
		/// and returns the number of characters inserted.
		/// </summary>
		/// <remarks>
		/// Line terminators are normalized to '\n'. In single line mode only
		/// the first line of <paramref name="stText"/> is inserted.
		/// </remarks>
		public int Insert(int nOffset, string stText)
		{
			//use '\n' as new line delimiters so we know
			//how many lines and where exactly the text was inserted
			if (stText == null)
				return 0;
			stText = stText.Replace("\r\n", "\n");
			stText = stText.Replace("\r",			"\n");
			//if single line, remove all but first line
			if (_bSingleLine)
				stText = stText.Split('\n')[0];
			int nTextLength = stText.Length;
			if (nTextLength == 0)
				return nTextLength;
			if (!Modifiable)
			{
				throw new InvalidOperationException("Buffer is not modifiable.");
			}
			try
			{
				WriteLock();
				if (nOffset < 0 || nOffset > _contentMgr.Length)
					throw new ArgumentOutOfRangeException("nOffset");
				_contentMgr.Insert(nOffset, stText);
				_tempList.Clear();
				for (int index = 0; index < nTextLength; ++index)
					if (stText[index] == '\n')
						_tempList.Add(index);
				// undo info
				if (!GetFlag(Flags.UndoInProgress))
				{ // don't create undo info if we undo something (circular undo/redo info :-|)
					_undoMgr.ContentInserted(nOffset, nTextLength, stText, !GetFlag(Flags.Dirty));
				}
				ContentInserted(nOffset, nTextLength, _tempList);
				return nTextLength;
			}
			finally
			{
				WriteUnlock();
			}
		}

		/// <summary>
		/// Deletes <paramref name="nLength"/> characters at (or after)
		/// the position <paramref name="nOffset"/>.
		/// </summary>
		public void Remove(int nOffset, int nLength)
		{
			if (nLength == 0)
				return;
			if (!Modifiable)
			{
				throw new InvalidOperationException("Buffer is not modifiable.");
			}
			try
			{
				WriteLock();
				if (nOffset < 0 || nLength < 0 || (nOffset + nLength) > _contentMgr.Length)
					throw new ArgumentOutOfRangeException("nOffset, nLength");
				int nStartLine = _offsetMgr.FindLineByOffset(nOffset);
				string stText = _contentMgr.GetText(nOffset, nLength);
				int nChangedLines = 0;
				for (int i = 0; i < stText.Length; ++i)
					if (stText[i] == '\n')
						++nChangedLines;
				// undo info
				if (!GetFlag(Flags.UndoInProgress))
				{
					// don't create undo info if we undo something (circular undo/redo info :-|)
					_undoMgr.ContentRemoved(nOffset, nLength, stText, !GetFlag(Flags.Dirty));
				}
				_contentMgr.Remove(nOffset, nLength);
				_offsetMgr.ContentRemoved(nStartLine, nOffset, nChangedLines, nLength);
				if (nChangedLines > 0 && _fvm != null)
				{
					// must invalidate all folding information after the actual change
					_fvm.Invalidate(nStartLine);
				}
				if (SynEdControl != null)
					SynEdControl.NotifyContentRemoved(
						nStartLine, nOffset, nChangedLines, nLength);
				Dirty = true;
				_regionManager.Validate(nStartLine);
			}
			finally
			{
				WriteUnlock();
			}
		}

		#endregion

		#region Undo

		/// <summary>
		/// Gets a value indicating whether it is possible to undo the
		/// last modification to the buffer.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return !ReadOnly && _undoMgr.CanUndo;
			}
		}

		/// <summary>
		/// Gets a value indicating whether it is possible to redo the
		/// last modification to the buffer.
		/// </summary>
		public bool CanRedo
		{
			get
			{
				return !ReadOnly && _undoMgr.CanRedo;
			}
		}

		/// <summary>
		/// Undoes the most recent transaction.
		/// </summary>
		public int Undo()
		{
			if (!Modifiable)
				return -1;
			try
			{
				WriteLock();
				SetFlag(Flags.UndoInProgress, true);
				int ret = _undoMgr.Undo();
				if (SynEdControl != null)
					SynEdControl.TransactionComplete();
				return ret;
			}
			finally
			{
				SetFlag(Flags.UndoInProgress, false);
				WriteUnlock();
			}
		}

		/// <summary>
		/// Redoes the most recent transaction.
		/// </summary>
		public int Redo()
		{
			if (!Modifiable)
				return -1;
			try
			{
				WriteLock();
				SetFlag(Flags.UndoInProgress, true);
				int ret = _undoMgr.Redo();
				if (SynEdControl != null)
					SynEdControl.TransactionComplete();
				return ret;
			}
			finally
			{
				SetFlag(Flags.UndoInProgress, false);
				WriteUnlock();
			}
		}

		/// <summary>
		/// Gets a value indicating whether an atomar action (for example an undo operation) is in progress.
		/// </summary>
		public bool TransactionInProgress
		{
			get { return GetFlag(Flags.UndoInProgress) || InsideCompoundAction; }
		}

		/// <summary>
		/// Marks the beginning of a compound action that
		/// should be undone together with a single undo command.
		/// </summary>
		public void BeginCompoundAction()
		{
			try
			{
				WriteLock();
				_undoMgr.BeginCompoundAction();
			}
			finally
			{
				WriteUnlock();
			}
		}

		/// <summary>
		/// Ends a compound action started my BeginCompoundAction.
		/// </summary>
		public void EndCompoundAction()
		{
			try
			{
				WriteLock();
				_undoMgr.EndCompoundAction();
				if (!InsideCompoundAction)
					if (SynEdControl != null)
						SynEdControl.TransactionComplete();
			}
			finally
			{
				WriteUnlock();
			}
		}

		/// <summary>
		/// Gets a value indicating whether there is an unclosed compound action (BeginCompoundAction
		/// without EndCompoundAction).
		/// </summary>
		public bool InsideCompoundAction
		{
			get { return _undoMgr.InsideCompoundAction; }
		}

		/// <summary>
		/// Clears the buffer's undo/redo history.
		/// </summary>
		public void ClearUndoHistory()
		{
			_undoMgr.Clear();
		}

		#endregion

		#region Handlers

		/// <summary>
		/// Sets or retrieves the token marker of this buffer.
		/// </summary>
		public ITokenMarker TokenMarker
		{
			get { return _tokenMarker; }
			set
			{
				if (!ReferenceEquals(value, _tokenMarker))
				{
					if (value == null)
						_tokenMarker = new DefaultTokenMarker();
					else
						_tokenMarker = value;
					_offsetMgr.LineInfoChangedFrom(0);
					if (SynEdControl != null)
						SynEdControl.PropertiesChanged();
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the fold handler of this buffer.
		/// </summary>
		public IFoldHandler FoldHandler
		{
			get { return _foldHandler; }
			set
			{
				if (!Object.ReferenceEquals(value, _foldHandler))
				{
					if (value == null)
						_foldHandler = new DummyFoldHandler();
					else
						_foldHandler = value;
					_offsetMgr.LineInfoChangedFrom(0);
					if (SynEdControl != null)
						SynEdControl.PropertiesChanged();
				}
			}
		}

		#endregion

		#region Multithreading

		/// <summary>
		/// Updates the text marker for a single line. You can use a Visitor pattern to transfer the marked tokens to another object.
		/// </summary>
		/// <param name="nLine">The line to mark.</param>
		/// <param name="tokenHandler">The token handler to interpret the marked line.</param>
		/// <param name="graphics">The graphics used to measure text (required for some token markers).</param>
		public void MarkTokens(int nLine, ITokenHandler tokenHandler,
			Graphics graphics)
		{
			try
			{
				WriteLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
					throw new ArgumentOutOfRangeException("nLine");
				// search the last line with a valid context or take the first line
				int nStart = 0;
				for (int nSearch = nLine - 1; nSearch >= 0; --nSearch)
					if (_offsetMgr.IsLineContextValid(nSearch))
					{
						nStart = nSearch;
						break;
					}
				for (int i = nStart; i <= nLine; ++i)
				{
					string stLine = GetLineText(i);
					object context = null;
					object previousContext = _offsetMgr.GetLineContext(i);
					if (i != 0 && _offsetMgr.IsLineContextValid(i - 1))
						context = _offsetMgr.GetLineContext(i - 1);
					object newContext = _tokenMarker.MarkTokens(
						context, previousContext,
						// only if <c>i</c> is the correct line,
						// let the handler actually handle the tokens.
						// otherwise skip calls to the token handler.
						(i == nLine ? tokenHandler : s_dummyTokenHandler),
						i, stLine, graphics, out _bNextLineRequested);
					_offsetMgr.SetLineContext(i, newContext);
					if (_bNextLineRequested)
					{
						_offsetMgr.InvalidateLineContext(i + 1);
						if (_synEdControl != null)
							_synEdControl.TextArea.Invalidate();
					}
				}
			}
			finally
			{
				WriteUnlock();
			}
		}

		/// <summary>
		/// To be called from the main thread.
		/// </summary>
		public bool GetAndResetNextLineRequested()
		{
			bool bRet = _bNextLineRequested;
			_bNextLineRequested = false;
			return bRet;
		}

		#endregion

		#region Block Operations

		/// <summary>
		/// Delete's all trailing whitespace in the specified lines.
		/// </summary>
		/// <param name="lines">An array containing the line numbers to modify.</param>
		public void RemoveTrailingWhitespace(int[] lines)
		{
			try
			{
				BeginCompoundAction();
				for (int i = 0; i < lines.Length; ++i)
				{
					string line = GetLineText(lines[i]);
					if (line.Length == 0)
						continue;
					int trailingWhiteSpace = line.Length - 1;
					for (; trailingWhiteSpace >= 0; --trailingWhiteSpace)
						if (!Char.IsWhiteSpace(line[trailingWhiteSpace]))
							break;
					int linelength = line.Length - trailingWhiteSpace - 1;
					if (linelength > 0)
						Remove(GetLineEndOffset(lines[i]) - linelength - 1,
							linelength);
				}
			}
			finally
			{
				EndCompoundAction();
			}
		}

		/// <summary>
		/// Shift's the left indent of all specified lines to the left by one indent width.
		/// </summary>
		/// <param name="lines">An array containing the line indices to modify.</param>
		public void ShiftIndentLeft(int[] lines)
		{
			try
			{
				BeginCompoundAction();
				for (int i = 0; i < lines.Length; ++i)
				{
					int lineStart = GetLineStartOffset(lines[i]);
					string line = GetLineText(lines[i]);
					int leadingWhitespace = TextUtilities.GetLeadingWhitespace(line);
					if (leadingWhitespace > 0)
					{
						// calculate new indentation
						int tabsize = _properties.TabSize;
						int indentsize = _properties.IndentSize;
						bool noTabs = _properties.NoTabs;
						int lineWidth = Math.Max(0,
							TextUtilities.GetLeadingWhitespaceWidth(line, tabsize)
							- indentsize);
						// Insert the new whitespace
						Insert(lineStart + leadingWhitespace,
							TextUtilities.CreateWhitespace(lineWidth, noTabs ? 0 : tabsize));
						Remove(lineStart, leadingWhitespace);
					}
				}
			}
			finally
			{
				EndCompoundAction();
			}
		}

		/// <summary>
		/// Shift's the left indent of all specified lines to the right by one indent width.
		/// </summary>
		/// <param name="lines">An array containing the line indices to modify.</param>
		public void ShiftIndentRight(int[] lines)
		{
			try
			{
				BeginCompoundAction();
				for (int i = 0; i < lines.Length; ++i)
				{
					int lineStart = GetLineStartOffset(lines[i]);
					string line = GetLineText(lines[i]);
					int leadingWhitespace = TextUtilities.GetLeadingWhitespace(line);
					// calculate new indentation
					int tabsize = _properties.TabSize;
					int indentsize = _properties.IndentSize;
					bool noTabs = _properties.NoTabs;
					int lineWidth = TextUtilities.GetLeadingWhitespaceWidth(
						line, tabsize) + indentsize;
					// Insert the new whitespace
						Insert(lineStart + leadingWhitespace,
							TextUtilities.CreateWhitespace(lineWidth, noTabs ? 0 : tabsize));
						Remove(lineStart, leadingWhitespace);
				}
			}
			finally
			{
				EndCompoundAction();
			}
		}

		/// <summary>
		/// Moves the indent of the specified line to the appropriate level determined by
		/// the token marker. If the indent is already expected, this is a no-op.
		/// </summary>
		public bool IndentLine(int nLine, bool bCanIncreaseIndent,
			bool bCanDecreaseIndent)
		{
			string sLine = GetLineText(nLine);
			int nCurrentIndent = 0, nCurrentWidth = 0;
			int nTabsize =  _properties.TabSize;
			bool bNoTabs = _properties.NoTabs;
			for (int i = 0; i < sLine.Length; ++i)
			{
				if (sLine[i] == ' ')
				{
					++nCurrentIndent;
					++nCurrentWidth;
				}
				else if (sLine[i] == '\t')
				{
					++nCurrentIndent;
					nCurrentWidth += nTabsize - (nCurrentWidth % nTabsize);
				}
				else
					break;
			}
			int nWantedWidth = GetIndentForLine(nLine);
			if (nWantedWidth == -1 || (!bCanDecreaseIndent && nWantedWidth <= nCurrentWidth)
				|| (!bCanIncreaseIndent && nWantedWidth >= nCurrentWidth)
				|| nWantedWidth == nCurrentWidth)
				return false;
			try
			{
				BeginCompoundAction();
				int nLineOffset = GetLineStartOffset(nLine);
				Remove(nLineOffset, nCurrentIndent);
				Insert(nLineOffset, TextUtilities.CreateWhitespace(
					nWantedWidth, bNoTabs ? 0 : nTabsize));
				return true;
			}
			finally
			{
				EndCompoundAction();
			}
		}

		/// <summary>
		/// Moves the indent of the specified lines to the appropriate level determined by
		/// the active token marker.
		/// </summary>
		public void IndentLines(int nStart, int nEnd)
		{
			try
			{
				BeginCompoundAction();
				for (int i = nStart; i <= nEnd; ++i)
					IndentLine(i, true, true);
			}
			finally
			{
				EndCompoundAction();
			}
		}

		/// <summary>
		/// Moves the indent of the specified lines to the appropriate level determined by
		/// the active token marker.
		/// </summary>
		public void IndentLines(int[] lines)
		{
			try
			{
				BeginCompoundAction();
				for (int i = 0; i < lines.Length; ++i)
					IndentLine(lines[i], true, true);
			}
			finally
			{
				EndCompoundAction();
			}
		}

		/// <summary>
		/// Returns the indent width the <paramref name="nLine"/> should be indented by.
		/// </summary>
		public int GetIndentForLine(int nLine)
		{
			if (_synEdControl != null)
				return _tokenMarker.GetIndentForLine(_synEdControl, nLine);
			return -1;
		}

		#endregion

		/// <summary>
		/// Converts the specified internal offset of a line into a virtual width.
		/// </summary>
		/// <param name="nLine">Line index</param>
		/// <param name="nColumn">Internal offset</param>
		/// <returns>The virtual width of the text from the beginning of the line
		/// to begin at the position denoted by the offset.</returns>
		public int GetVirtualWidth(int nLine, int nColumn)
		{
			try
			{
				ReadLock();
				return TextUtilities.GetVirtualWidth(GetText(
					GetLineStartOffset(nLine), nColumn), _properties.TabSize);
			}
			finally
			{
				ReadUnlock();
			}
		}


		/// <summary>
		/// Converts an offset into a virtual column.
		/// </summary>
		/// <remarks>
		/// An offset is the number of characters from the beginning of the line,
		/// where the beginning corresponds to offset 0.
		/// A column, however, is a number of characters measured from the beginning
		/// of the line that do not nescessarily correspond to an equal number of
		/// offsets, because tabs may have any width.
		/// </remarks>
		/// <param name="nLine">The line index</param>
		/// <param name="nColumn">The distance from the beginning of the line in characters
		/// to begin at the position the column refers to</param>
		/// <param name="nTotalVirtualWidth">The virtual width of the whole line</param>
		/// <returns>An integer value of the offset corresponding to the passed virtual column</returns>
		public int FindOffsetByVirtualColumn(int nLine, int nColumn, out int nTotalVirtualWidth)
		{
			try
			{
				ReadLock();
				return TextUtilities.FindOffsetByVirtualColumn(GetLineText(nLine),
					_properties.TabSize, nColumn, out nTotalVirtualWidth);
			}
			finally
			{
				ReadUnlock();
			}
		}


		/// <summary>
		/// Gets a virtual column from a regular column (an actual offset in characters
		/// measured from the beginning of the line).
		/// </summary>
		/// <param name="nLine">The line of the position to convert</param>
		/// <param name="nColumn">An offset in the line measured in characters from the beginning
		/// of the line</param>
		/// <returns>The corresponding virtual column</returns>
		public int GetVirtualColumn(int nLine, int nColumn)
		{
			try
			{
				ReadLock();
				return TextUtilities.GetVirtualColumn(GetLineText(nLine),
					_properties.TabSize, nColumn);
			}
			finally
			{
				ReadUnlock();
			}
		}


		/// <summary>
		/// Returns a value that tells wether the specified column is an intermediate
		/// position, meaning it is within a character like a tab or a non-single-width character.
		/// Note that you need to pass <b>column</b> virtual column here if you don't know the
		/// virtual column yet.
		/// </summary>
		/// <param name="alternativeColumn">An actual virtual column that should be checked</param>
		/// <param name="referenceColumn">The virtual column that should be used as
		/// reference point (i.e. the wanted/saved virtual column)</param>
		public bool IsAtIntermediatePosition(int alternativeColumn, int referenceColumn)
		{
			try
			{
				ReadLock();
				return Math.Abs(alternativeColumn - referenceColumn) < _properties.TabSize;
			}
			finally
			{
				ReadUnlock();
			}
		}


		/// <summary>
		/// Appends text at the specified virtual column of the specified line.
		/// If the specified line is too short, it will be filled with white space
		/// until the specified column is reached.
		/// </summary>
		public void InsertAtColumn(int nLine, int nColumn, string stText)
		{
			try
			{
				WriteLock();
				int totalVirtualWidth;
				int offset = FindOffsetByVirtualColumn(nLine, nColumn, out totalVirtualWidth);
				if (offset == -1)
				{
					offset = GetLineEndOffset(nLine) - 1;
					stText = TextUtilities.CreateWhitespace(
						nColumn - totalVirtualWidth, 0) + stText;
				}
				else
					offset += GetLineStartOffset(nLine);
				Insert(offset, stText);
			}
			finally
			{
				WriteUnlock();
			}
		}

		/// <summary>
		/// Tells the caller wether <paramref name="nLine"/> denotes a line that starts
		/// a foldable block.
		/// </summary>
		public bool IsFoldStart(int nLine)
		{
			return nLine != LineCount - 1 && GetFoldLevel(nLine) < GetFoldLevel(nLine + 1);
		}

		/// <summary>
		/// Finds the start of the foldable block defined by <paramref name="nLine"/>.
		/// </summary>
		/// <returns>Line number of block start line, or <c>0</c> if not inside block.</returns>
		public int GetFoldStart(int nLine)
		{
			for (int i = nLine - 1; i >= 0; --i)
				if (GetFoldLevel(i) < GetFoldLevel(i + 1))
					return i;
			return 0;
		}

		/// <summary>
		/// Lets the buffer invalidate all cached fold level information.
		/// The next call of <c>GetFoldLevel(int)</c> will recalculate them.
		/// </summary>
		public void InvalidateCachedFoldLevels()
		{
			_offsetMgr.LineInfoChangedFrom(0);
			if (_fvm != null)
				_fvm.Invalidate(0);
			if (SynEdControl != null)
				SynEdControl.NotifyFoldLevelChanged(0, LineCount);
		}

		/// <summary>
		/// Returns the fold level of <paramref name="nLine"/>
		/// as retrieved from the buffer's fold handler.
		/// </summary>
		public int GetFoldLevel(int nLine)
		{
			/* locked because we access the fold handler.
			 * Fold handlers are not thread safe, because they (usually) cannot be accessed
			 * from multiple threads: what would happen if two different lines consecutively
			 * wanted to access the fold level? Both of them would update the line info -
			 * doh. We cannot make assumptions what kind of implementations the handler uses,
			 * so we have to exclude multiple threads from accessing the fold level. */
			try
			{
				WriteLock();
				if (nLine < 0 || nLine >= _offsetMgr.LineCount)
					throw new ArgumentOutOfRangeException("nLine");
				if (_offsetMgr.IsFoldLevelValid(nLine))
					return _offsetMgr.GetFoldLevel(nLine);

				// search first valid fold-level
				int start = 0;
				for (int nSearch = nLine - 1; nSearch >= 0; --nSearch)
					if (_offsetMgr.IsFoldLevelValid(nSearch)) {
						start = nSearch + 1; break;  }
				int level = 0;
				bool levelChanged = false;
				for (int i = start; i <= nLine; ++i)
				{
					level = _foldHandler.GetFoldLevel(this, i);
					if (level != _offsetMgr.GetFoldLevel(i))
						levelChanged = true;
					_offsetMgr.SetFoldLevel(i, level);
				}
				if (levelChanged && !GetFlag(Flags.InsideInsert))
					if (SynEdControl != null)
						SynEdControl.NotifyFoldLevelChanged(start, nLine);
				return level;
			}
			finally
			{
				WriteUnlock();
			}
		}

		/// <summary>
		/// Retrieves the start and end of the foldable block <paramref name="nLine"/>
		/// is inside.
		/// Includes lines with negative fold level.
		/// </summary>
		public void GetFoldAtLine(int nLine, out int nStartLine, out int nEndLine)
		{
			if (IsFoldStart(nLine))
			{
				nStartLine = nLine;
				int iStartFoldLevel = GetFoldLevel(nLine);
				++nLine;
				while (GetFoldLevel(nLine) > iStartFoldLevel)
				{
					++nLine;
					if (nLine == LineCount)
						break;
				}
				nEndLine = nLine - 1;
			}
			else
			{
				nStartLine = nEndLine = nLine;
				int foldLevel = GetFoldLevel(nLine);
				for (; GetFoldLevel(nStartLine) >= foldLevel; --nStartLine)
					if (nStartLine == 0)
						break;
				while (GetFoldLevel(nEndLine) >= foldLevel)
				{
					++nEndLine;
					if (nEndLine == LineCount)
						break;
				}
				--nEndLine;
			}
			for (; GetLineLength(nEndLine) == 0 && nEndLine > nStartLine; --nEndLine)
			{}
		}

		#region Marking ranges

		/// <summary>
		/// Returns the array of marked ranges
		/// </summary>
		public MarkRange[] Marks
		{
			get
			{
				return _offsetMgr.Marks;
			}
		}

		/// <summary>
		/// Adds a range that should be marked
		/// </summary>
		public MarkRange AddMark(int nOffset, int nLength)
		{
			MarkRange ret = _offsetMgr.AddMark(nOffset, nLength);
			if (SynEdControl != null)
				SynEdControl.NotifyMarkInserted(nOffset, nLength);
			return ret;
		}

		/// <summary>
		/// Deletes a previously added range to mark
		/// </summary>
		public void RemoveMark(int nOffset, int nLength)
		{
			_offsetMgr.RemoveMark(nOffset, nLength);
			if (SynEdControl != null)
				SynEdControl.NotifyMarkRemoved(nOffset, nLength);
		}

		/// <summary>
		/// Deletes all marks added
		/// </summary>
		public void ClearMarks()
		{
			MarkRange[] marks = _offsetMgr.Marks;
			_offsetMgr.ClearMarks();
			if (SynEdControl != null)
				foreach (MarkRange mr in marks)
					SynEdControl.NotifyMarkRemoved(mr.Offset, mr.Length);
		}

		#endregion

		#region Advanced features

		/// <summary>
		/// Gets or sets whether or not this buffer may only contain one line of text.
		/// </summary>
		public bool SingleLine
		{
			get { return _bSingleLine; }
			set
			{
				_bSingleLine = value;
				if (_bSingleLine)
				{
					// Force to single line
					string stText = GetText(0, Length);
					Remove(0, Length);
					Insert(0, stText);
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets/Sets the fold visibility manager of this buffer.
		/// </summary>
		internal FoldVisibilityManager FoldVisibilityManager
		{
			get { return _fvm; }
			set { _fvm = value; }
		}

		/// <summary>
		/// Gets the offset manager of this buffer.
		/// </summary>
		internal OffsetManager OffsetManager
		{
			get { return _offsetMgr; }
		}

		private bool GetFlag(Flags flag)
		{
			return (_flags & flag) != 0;
		}

		private void SetFlag(Flags flag, bool bValue)
		{
			if (bValue)
				_flags |= flag;
			else
				_flags &= ~flag;
		}
		private void ContentInserted(int nOffset, int nLength,
			System.Collections.Generic.IList<int> endOffsetList)
		{
			bool isModifiable = false;
			if (SynEdControl != null)
				isModifiable = !SynEdControl.NotifyContentModifying();
			if (isModifiable)
				return;
			try
			{
				SetFlag(Flags.InsideInsert, true);
				int line = _offsetMgr.FindLineByOffset(nOffset);
				// Expand parent fold if folded
				if (_fvm != null)
					if (!_fvm.IsLineVisible(line + 1))	// else it's already visible
						_fvm.ExpandFold(line, false);

				int changedLines = endOffsetList.Count;
				_offsetMgr.ContentInserted(line, nOffset, changedLines, nLength, endOffsetList);
				if (changedLines > 0 && _fvm != null)
				{// must invalidate all folding information after the actual change
					_fvm.Invalidate(line);
				}

				Dirty = true;
				if (SynEdControl != null && !SynEdControl.IsDisposed)
					SynEdControl.NotifyContentInserted(line, nOffset, changedLines, nLength);
			}
			finally
			{
				SetFlag(Flags.InsideInsert, false);
			}
		}
		#region Advanced region management

		/// <summary>
		/// Returns the open regions for the specified line.
		/// </summary>
		public int GetOpenRegions(int nLine)
		{
			return _regionManager.GetOpenRegions(nLine);
		}

		public RegionManager RegionManager
		{
			get { return _regionManager; }
		}

		#endregion

		private ReaderWriterLock _lock = new System.Threading.ReaderWriterLock();

		private ContentManager _contentMgr = new ContentManager();
		private OffsetManager _offsetMgr;
		private RegionManager _regionManager;

		private UndoManager _undoMgr;

		private ITokenMarker _tokenMarker = new DefaultTokenMarker();
		private IFoldHandler _foldHandler = new DummyFoldHandler();

		private static DummyTokenHandler s_dummyTokenHandler = new DummyTokenHandler();

		// <summary>State flags</summary>
		private Flags _flags;

		// <summary>The parent that controls this buffer.</summary>
		private SynEdControl _synEdControl;

		private bool _bNextLineRequested = false;

		// Whenever insert/delete functions need a list of offset, they can use this
		// temporary list.
		private LList<int> _tempList = new LList<int>();

		// <summary>Properties, may be shared by several buffers.</summary>
		private Properties _properties;

		private FoldVisibilityManager _fvm;

		// <summary>If true, use single line mode (use only first line that is inserted).</summary>
		private bool _bSingleLine;
	}
}
