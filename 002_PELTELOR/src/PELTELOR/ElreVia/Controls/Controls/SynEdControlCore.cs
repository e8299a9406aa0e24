/*
 * The state part of SynEdControl: the fields the other parts share, the constructor that wires
 * buffer, properties, fold manager, chunk cache, text area, margin, scroll bars and zoom button,
 * the notifications the buffer sends, the clipboard and undo commands, scrolling and layout, and
 * the events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.ControlsContrib.CommandBar;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public partial class SynEdControl : UserControl
	{
		#region Fields

		private const string BLOCK_SELECTION_MARKER = "\0BLOCKSELECTION";
		private const int WM_GETOBJECT = 0x003D;

		private Buffer _buffer;
		private FoldVisibilityManager _fvm;
		private ChunkCache _chunkCache;
		private TextArea _textArea;
		private Margin _margin;
		private MyVScrollBar _vertScrollBar;
		private MyHScrollBar _horzScrollBar;
		private Button _zoomButton;
		private Label _zoomValue;
		private CommandBarContextMenu _zoomContextMenu;
		private Timer _caretTimer;

		private readonly LList<Selection> _selection = new LList<Selection>();
		private readonly LList<QueuedJob> _queuedJobs = new LList<QueuedJob>();
		private ICollection<int> _coveredLines = new LHashSet<int>();

		private int _nCaret;
		private int _nCaretLine;
		private int _nCaretScreenLine = -1;
		private int _nMagicCaret = -1;
		private int _nDndCaret = -1;
		private int _nFirstLine;
		private int _nFirstPhysicalLine;
		private int _nLastPhysicalLine = -1;
		private int _nLastScreenLine;
		private int _nVisibleLineCount;
		private bool _bLastLinePartial;
		private int _nHorizontalOffset;
		private int _nMaxHorizontalScrollWidth;
		private int _nCharWidth = 7;
		private int _nBracketLine = -1;
		private int _nBracketPosition = -1;
		private int _nBracketLength = -1;
		private int _nSubsequentHome;
		private int _nSubsequentEnd;
		private int _nRecentlyChangedLine = -1;
		private int _intellisensePosition = -1;
		private int _zoomValueWidth = -1;
		private float _fZoomFactor = 1f;
		private Folding _folding;

		private bool _bMultiSelect;
		private bool _bOverwrite;
		private bool _bBlink = true;
		private bool _bSingleLine;
		private bool _bControlReturnForNewline;
		private bool _bSuppressNextKeyEvent;
		private bool _bIsHandleExisting;
		private bool _bBufferChanging;
		private bool _bQueuedScrollTo;
		private bool _bQueuedScrollToElectric;
		private bool _bQueuedFireCaretEvent;
		private bool _bShowZoomButtons = true;
		private bool _bDuringUpdateScrollBars;
		private bool _bAcceptsTab = true;
		private bool _bAcceptsEnter = true;
		private bool _bAcceptsEscape = true;

		private WeakMulticastDelegate _ehCaretUpdate;
		private WeakMulticastDelegate _ehScrollVertically;
		private WeakMulticastDelegate _ehScrollHorizontally;
		private WeakMulticastDelegate _ehFoldLevelChanged;
		private WeakMulticastDelegate _ehVisiblePartChanged;
		private WeakMulticastDelegate _ehZoomFactorChanged;
		private WeakMulticastDelegate _ehTextAreaBeginDragDrop;
		private WeakMulticastDelegate _ehTextAreaQueryTextToDrop;
		private WeakMulticastDelegate _ehIntellisenseRecentComponentRegistry;
		private WeakMulticastDelegate _ehContentChanged;
		private WeakMulticastDelegate _ehContentModifying;
		private WeakMulticastDelegate _ehDirtyChanged;
		private WeakMulticastDelegate _ehMarkChanged;
		private WeakMulticastDelegate _ehLineChangeCommitted;
		private WeakMulticastDelegate _ehContextMenuRequested;

		/// <summary>The zoom menu's entries, largest first, as the menu lists them.</summary>
		public static readonly Dictionary<string, float> DefaultZoomValues = new Dictionary<string, float>
		{
			{ "400%", 4f }, { "200%", 2f }, { "150%", 1.5f }, { "125%", 1.25f }, { "100%", 1f },
			{ "75%", 0.75f }, { "50%", 0.5f }, { "25%", 0.25f }
		};

		#endregion

		#region Construction

		public SynEdControl()
		{
			_properties = new Properties();
			_properties.SynEdControl = this;
			_folding = _properties.Folding;
			_buffer = new Buffer(_properties);
			_buffer.SynEdControl = this;
			_buffer.FoldHandler = CreateFoldHandler(_folding);
			_fvm = new FoldVisibilityManager(_buffer, _buffer.OffsetManager, this);
			_buffer.FoldVisibilityManager = _fvm;
			_chunkCache = new ChunkCache(this);
			_chunkCache.RecalculateVisibleLines();

			SuspendLayout();
			_caretTimer = new Timer();
			_textArea = new TextArea();
			_textArea.Owner = this;
			_textArea.AddExtension(0, new LineBackground(_textArea));
			_textArea.AddExtension(1, new Mark(_textArea));
			_textArea.AddExtension(2, new PaintSelection(_textArea));
			_textArea.AddExtension(3, new IndentationGuideExtension(_textArea));
			_textArea.AddExtension(3, new WhitespaceExtension(_textArea));
			_textArea.AddExtension(4, new BracketHighlight(_textArea));
			_textArea.AddExtension(4, new WrapGuide(_textArea));

			_margin = new Margin();
			_margin.Owner = this;
			_margin.MouseDown += OnMarginMouseDown;

			_vertScrollBar = new MyVScrollBar();
			_vertScrollBar.Scroll += (s, e) => { if (!_bDuringUpdateScrollBars) FirstLine = e.NewValue; };
			_horzScrollBar = new MyHScrollBar();
			_horzScrollBar.Scroll += (s, e) => { if (!_bDuringUpdateScrollBars) HorizontalOffset = -e.NewValue; };

			_zoomContextMenu = new CommandBarContextMenu();
			_zoomButton = new Button();
			_zoomButton.Text = "\u25BE";
			_zoomButton.Padding = Padding.Empty;
			_zoomButton.TabStop = false;
			_zoomButton.Click += OnZoomButtonClick;
			_zoomValue = new Label();
			_zoomValue.TextAlign = ContentAlignment.MiddleRight;
			_zoomValue.BackColor = SystemColors.Control;

			Controls.Add(_zoomButton);
			Controls.Add(_zoomValue);
			Controls.Add(_textArea);
			Controls.Add(_margin);
			Controls.Add(_vertScrollBar);
			Controls.Add(_horzScrollBar);
			ResumeLayout(false);

			_caretTimer.Interval = 500;
			_caretTimer.Tick += (s, e) => BlinkCaret();

			ZoomFactor = _fZoomFactor;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_caretTimer.Dispose();
				_zoomContextMenu.Dispose();
				CloseQuickTip();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Parts the painters and partials read

		/// <summary>The text of the editor.</summary>
		[Browsable(false)]
		public Buffer Buffer
		{
			get { return _buffer; }
		}

		[Browsable(false)]
		public Properties Properties
		{
			get { return _properties; }
		}

		[Browsable(false)]
		public TextArea TextArea
		{
			get { return _textArea; }
		}

		[Browsable(false)]
		public Margin MarginControl
		{
			get { return _margin; }
		}

		internal ChunkCache ChunkCache
		{
			get { return _chunkCache; }
		}

		internal FoldVisibilityManager FoldVisibilityManager
		{
			get { return _fvm; }
		}

		/// <summary>The first virtual (unfolded) line on screen.</summary>
		[Browsable(false)]
		public int FirstLine
		{
			get { return _nFirstLine; }
			set
			{
				int nLine = Math.Max(0, Math.Min(value, _fvm.VirtualLineCount - 1));
				_nFirstLine = nLine;
				_nFirstPhysicalLine = _fvm.VirtualToPhysical(nLine);
				_chunkCache.SetFirstLine(_nFirstLine, _nFirstPhysicalLine, false);
				RecalculateLastPhysicalLine();
				UpdateScrollBars();
				UpdateQuickTip(false);
				_textArea.Repaint();
				_margin.Repaint();
				FireScrollEvent(true);
			}
		}

		[Browsable(false)]
		public int FirstPhysicalLine
		{
			get { return _nFirstPhysicalLine; }
		}

		[Browsable(false)]
		public int LastPhysicalLine
		{
			get { return _nLastPhysicalLine; }
		}

		[Browsable(false)]
		public int VisibleLineCount
		{
			get { return _nVisibleLineCount; }
		}

		/// <summary>Soft wrap with no line length wraps at the text area's width.</summary>
		[Browsable(false)]
		public bool WrapToWidth
		{
			get { return _properties.Wrap == Wrap.Soft && _properties.MaxLineLength <= 0; }
		}

		/// <summary>The x position, in pixels from the text start, where lines wrap; 0 for none.</summary>
		[Browsable(false)]
		public int WrapMargin
		{
			get
			{
				if (WrapToWidth)
					return Math.Max(_nCharWidth, _textArea.Width - Chunk.LEFT_OFFSET - _nCharWidth);
				return _properties.MaxLineLength > 0 ? _properties.MaxLineLength * _nCharWidth : 0;
			}
		}

		/// <summary>The horizontal scroll position, 0 or negative.</summary>
		[Browsable(false)]
		public int HorizontalOffset
		{
			get { return _nHorizontalOffset; }
			set
			{
				value = Math.Min(0, value);
				if (value != _nHorizontalOffset)
				{
					_nHorizontalOffset = value;
					UpdateScrollBars();
					UpdateQuickTip(false);
					_textArea.Repaint();
					FireScrollEvent(false);
				}
			}
		}

		[Browsable(false)]
		public int CharWidth
		{
			get { return _nCharWidth; }
		}

		/// <summary>The physical lines <see cref="CodeCoverage"/> shades.</summary>
		[Browsable(false)]
		public ICollection<int> CoveredLines
		{
			get { return _coveredLines; }
			set
			{
				_coveredLines = value ?? new LHashSet<int>();
				_textArea.Repaint();
			}
		}

		public bool AcceptsTab
		{
			get { return _bAcceptsTab; }
			set { _bAcceptsTab = value; }
		}

		public bool AcceptsEnter
		{
			get { return _bAcceptsEnter; }
			set { _bAcceptsEnter = value; }
		}

		public bool AcceptsEscape
		{
			get { return _bAcceptsEscape; }
			set { _bAcceptsEscape = value; }
		}

		public bool SingleLine
		{
			get { return _bSingleLine; }
			set
			{
				_bSingleLine = value;
				_buffer.SingleLine = value;
			}
		}

		internal bool DuringUpdateScrollBars
		{
			get { return _bDuringUpdateScrollBars; }
		}

		internal void SetScrollBarsInitialized()
		{
			UpdateScrollBars();
		}

		#endregion

		#region Buffer notifications

		/// <summary>Asks the ContentModifying handlers; false stops the change.</summary>
		internal bool NotifyContentModifying()
		{
			if (_ehContentModifying == null)
				return true;
			CancelEventArgs e = new CancelEventArgs();
			_ehContentModifying.Invoke(this, e);
			return !e.Cancel;
		}

		internal void NotifyContentInserted(int nStartLine, int nOffset, int nChangedLines, int nLength)
		{
			_bBufferChanging = true;
			try
			{
				foreach (Selection s in _selection)
				{
					if (s.Start >= nOffset)
						s.Start += nLength;
					if (s.End > nOffset)
						s.End += nLength;
					s.StartLine = _buffer.FindLineByOffset(s.Start);
					s.EndLine = _buffer.FindLineByOffset(s.End);
				}
				if (_intellisensePosition > nOffset)
					_intellisensePosition += nLength;
				RefreshChangedLines(nStartLine, nChangedLines);
				int nNewCaret = _nCaret >= nOffset ? _nCaret + nLength : _nCaret;
				_nCaretLine = _buffer.FindLineByOffset(_nCaret);
				_nRecentlyChangedLine = nStartLine + nChangedLines;
				MoveCaretPosition(nNewCaret);
			}
			finally
			{
				_bBufferChanging = false;
			}
			if (_ehContentChanged != null)
				_ehContentChanged.Invoke(this, new ContentChangedEventArgs(nStartLine, nChangedLines, nOffset, nLength));
			UpdateIntelliSense();
		}

		internal void NotifyContentRemoved(int nStartLine, int nOffset, int nChangedLines, int nLength)
		{
			_bBufferChanging = true;
			try
			{
				for (int i = _selection.Count - 1; i >= 0; i--)
				{
					Selection s = _selection[i];
					s.Start = ShiftForRemoval(s.Start, nOffset, nLength);
					s.End = ShiftForRemoval(s.End, nOffset, nLength);
					if (s.Start == s.End && !(s is RectSelection))
					{
						_selection.RemoveAt(i);
						continue;
					}
					s.StartLine = _buffer.FindLineByOffset(s.Start);
					s.EndLine = _buffer.FindLineByOffset(s.End);
				}
				RefreshChangedLines(nStartLine, nChangedLines);
				int nNewCaret = ShiftForRemoval(_nCaret, nOffset, nLength);
				_nCaret = Math.Min(_nCaret, _buffer.Length);
				_nCaretLine = _buffer.FindLineByOffset(_nCaret);
				_nRecentlyChangedLine = nStartLine;
				MoveCaretPosition(nNewCaret);
			}
			finally
			{
				_bBufferChanging = false;
			}
			if (_ehContentChanged != null)
				_ehContentChanged.Invoke(this, new ContentChangedEventArgs(nStartLine, -nChangedLines, nOffset, -nLength));
			UpdateIntelliSense();
		}

		private static int ShiftForRemoval(int nPos, int nOffset, int nLength)
		{
			if (nPos <= nOffset)
				return nPos;
			return Math.Max(nOffset, nPos - nLength);
		}

		/// <summary>Drops the rows from the changed line on and repaints them.</summary>
		private void RefreshChangedLines(int nStartLine, int nChangedLines)
		{
			if (_nFirstPhysicalLine >= _buffer.LineCount || !_fvm.IsLineVisible(_nFirstPhysicalLine))
			{
				_nFirstLine = Math.Max(0, Math.Min(_nFirstLine, _fvm.VirtualLineCount - 1));
				_nFirstPhysicalLine = _fvm.VirtualToPhysical(_nFirstLine);
				_chunkCache.SetFirstLine(_nFirstLine, _nFirstPhysicalLine, true);
			}
			if (nStartLine <= _nFirstPhysicalLine)
				_chunkCache.InvalidateAll();
			else
				_chunkCache.InvalidateChunksFromPhysicalLine(nStartLine);
			if (nChangedLines != 0)
			{
				RecalculateLastPhysicalLine();
				UpdateScrollBars();
			}
			_nBracketLine = -1;
			_textArea.Repaint();
			_margin.Repaint();
		}

		internal void NotifyDirtyChanged()
		{
			if (_ehDirtyChanged != null)
				_ehDirtyChanged.Invoke(this, EventArgs.Empty);
		}

		internal void NotifyMarkInserted(int nOffset, int nLength)
		{
			InvalidateMark(nOffset, nLength);
		}

		internal void NotifyMarkRemoved(int nOffset, int nLength)
		{
			InvalidateMark(nOffset, nLength);
		}

		private void InvalidateMark(int nOffset, int nLength)
		{
			InvalidateLineRange(_buffer.FindLineByOffset(nOffset), _buffer.FindLineByOffset(nOffset + nLength));
			if (_ehMarkChanged != null)
				_ehMarkChanged.Invoke(this, new MarkChangedEventArgs(nOffset, nLength));
		}

		/// <summary>Runs the caret jobs queued while the buffer was inside a transaction.</summary>
		internal void TransactionComplete()
		{
			QueuedJob[] jobs = _queuedJobs.ToArray();
			_queuedJobs.Clear();
			foreach (QueuedJob job in jobs)
				job();
			UpdateIntelliSense();
		}

		/// <summary>Rebuilds everything that depends on the properties and repaints.</summary>
		internal void PropertiesChanged()
		{
			if (_fvm == null)
				return;
			if (_folding != _properties.Folding)
			{
				_folding = _properties.Folding;
				_buffer.FoldHandler = CreateFoldHandler(_folding);
				_buffer.InvalidateCachedFoldLevels();
				_fvm.ExpandAllFolds();
			}
			if (!_bIsHandleExisting)
				return;
			_textArea.PropertiesChanged();
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
				_nCharWidth = Math.Max(1, PELTELOR.ElreVia.Controls.Draw.TextRenderer.GetWidth(g, _properties.SyntaxStyles[Token.NULL].FontHandle, "x"));
			_chunkCache.InvalidateAll();
			_margin.PropertiesChanged();
			DoLayout();
			RecalculateLastPhysicalLine();
			UpdateScrollBars();
			_textArea.Repaint();
			_margin.Repaint();
		}

		private static IFoldHandler CreateFoldHandler(Folding folding)
		{
			switch (folding)
			{
				case Folding.Indent:
					return new IndentFoldHandler();
				case Folding.Explicit:
					return new ExplicitFoldHandler();
				default:
					return new DummyFoldHandler();
			}
		}

		/// <summary>Fires LineChangeCommitted for the line changed last, once the caret has left it.</summary>
		internal void NotifyLineChangeCommitted(int nLineCount)
		{
			int nLine = _nRecentlyChangedLine;
			_nRecentlyChangedLine = -1;
			if (nLine >= 0 && _ehLineChangeCommitted != null)
				_ehLineChangeCommitted.Invoke(this, new ContentInsertedEventArgs(nLine, nLineCount));
		}

		#endregion

		#region Clipboard and undo

		[Browsable(false)]
		public bool CanCopy
		{
			get { return _selection.Count != 0; }
		}

		[Browsable(false)]
		public bool CanCut
		{
			get { return _selection.Count != 0 && _buffer.Modifiable; }
		}

		[Browsable(false)]
		public bool CanPaste
		{
			get { return _buffer.Modifiable && Clipboard.ContainsText(); }
		}

		[Browsable(false)]
		public bool CanDelete
		{
			get { return _buffer.Modifiable && (_selection.Count != 0 || _nCaret < _buffer.Length); }
		}

		[Browsable(false)]
		public bool CanUndo
		{
			get { return _buffer.CanUndo; }
		}

		[Browsable(false)]
		public bool CanRedo
		{
			get { return _buffer.CanRedo; }
		}

		/// <summary>Copies the selected text; a rectangular selection keeps its block marker.</summary>
		public void Copy()
		{
			string stText = GetSelectedText("\n");
			if (!string.IsNullOrEmpty(stText))
				Clipboard.SetText(stText);
		}

		public void Cut()
		{
			if (!CanCut)
				return;
			Copy();
			Selection[] selections = Selection;
			if (selections.Length == 1 && selections[0] is RectSelection)
			{
				RectSelection rsel = (RectSelection)selections[0];
				try
				{
					_buffer.BeginCompoundAction();
					rsel.SetText(_buffer, null, Operation.None);
				}
				finally
				{
					_buffer.EndCompoundAction();
				}
				SelectNone();
				MoveCaretPosition(rsel.Start);
			}
			else
			{
				SelectedText = null;
			}
		}

		/// <summary>
		/// Pastes the clipboard text. Text copied from a rectangular selection goes in as a block, one
		/// line below the other at the caret's column.
		/// </summary>
		public void Paste()
		{
			if (!_buffer.Modifiable || !Clipboard.ContainsText())
				return;
			string stText = Clipboard.GetText().Replace("\r\n", "\n");
			if (!stText.EndsWith(BLOCK_SELECTION_MARKER))
			{
				SelectedText = stText;
				return;
			}
			stText = stText.Substring(0, stText.Length - BLOCK_SELECTION_MARKER.Length);
			if (_selection.Count == 1 && _selection[0] is RectSelection)
			{
				SetSelectedText(_selection[0], stText);
				SelectNone();
				return;
			}
			if (_selection.Count != 0)
				SelectedText = null;
			string[] lines = stText.Split('\n');
			int nLine = _nCaretLine;
			int nColumn = _buffer.GetVirtualWidth(nLine, _nCaret - _buffer.GetLineStartOffset(nLine));
			try
			{
				_buffer.BeginCompoundAction();
				for (int i = 0; i < lines.Length; i++)
				{
					if (nLine + i >= _buffer.LineCount)
						_buffer.Insert(_buffer.Length, "\n");
					_buffer.InsertAtColumn(nLine + i, nColumn, lines[i]);
				}
				int nEnd = _buffer.FindOffsetByVirtualColumn(nLine + lines.Length - 1, nColumn + lines[lines.Length - 1].Length, out _);
				if (nEnd < 0)
					nEnd = _buffer.GetLineLength(nLine + lines.Length - 1);
				MoveCaretPosition(_buffer.GetLineStartOffset(nLine + lines.Length - 1) + nEnd);
			}
			finally
			{
				_buffer.EndCompoundAction();
			}
		}

		public void Undo()
		{
			int nCaret = _buffer.Undo();
			if (nCaret >= 0)
			{
				SelectNone();
				MoveCaretPosition(nCaret);
			}
		}

		public void Redo()
		{
			int nCaret = _buffer.Redo();
			if (nCaret >= 0)
			{
				SelectNone();
				MoveCaretPosition(nCaret);
			}
		}

		#endregion

		#region Folds

		/// <summary>Toggles the fold that starts at <paramref name="nLine"/>.</summary>
		public void ToggleFold(int nLine, bool bFully)
		{
			if (!_buffer.IsFoldStart(nLine))
				return;
			if (_fvm.IsLineVisible(nLine + 1))
			{
				_fvm.CollapseFold(nLine);
				if (!_fvm.IsLineVisible(_nCaretLine))
					SetCaretPosition(_buffer.GetLineStartOffset(nLine), true);
			}
			else
				_fvm.ExpandFold(nLine, bFully);
		}

		private void OnMarginMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			int nScreenLine = e.Y / _textArea.LineHeight;
			if (nScreenLine > _nVisibleLineCount)
				return;
			int nLine = FindPhysicalLineByScreenLine(nScreenLine);
			if (nLine == -1)
				return;
			ClickAction action;
			Keys modifiers = ModifierKeys;
			if ((modifiers & Keys.Shift) != 0)
				action = _properties.MarginShiftClickAction;
			else if ((modifiers & Keys.Control) != 0)
				action = _properties.MarginControlClickAction;
			else if ((modifiers & Keys.Alt) != 0)
				action = _properties.MarginAltClickAction;
			else
				action = _properties.MarginClickAction;
			switch (action)
			{
				case ClickAction.SelectFold:
					SelectFold(nLine);
					break;
				case ClickAction.ToggleFold:
					ToggleFold(nLine, false);
					break;
				case ClickAction.ToggleFoldFully:
					ToggleFold(nLine, true);
					break;
			}
			_textArea.Focus();
		}

		#endregion

		#region Scrolling and layout

		public void ScrollUpLine()
		{
			FirstLine = _nFirstLine - 1;
		}

		public void ScrollDownLine()
		{
			if (_nFirstLine + 1 < _fvm.VirtualLineCount)
				FirstLine = _nFirstLine + 1;
		}

		public void ScrollUpPage()
		{
			FirstLine = _nFirstLine - Math.Max(1, _nVisibleLineCount);
		}

		public void ScrollDownPage()
		{
			FirstLine = Math.Min(_nFirstLine + Math.Max(1, _nVisibleLineCount), Math.Max(0, _fvm.VirtualLineCount - _nVisibleLineCount));
		}

		public void ScrollToCaret(bool bDoElectricScroll)
		{
			ScrollTo(_nCaretLine, _nCaret - _buffer.GetLineStartOffset(_nCaretLine), bDoElectricScroll);
		}

		/// <summary>
		/// Sets range and position of the vertical scroll bar from the visible lines, and of the
		/// horizontal one from the widest painted row and the horizontal offset.
		/// </summary>
		public void UpdateScrollBars()
		{
			if (!_bIsHandleExisting || _bDuringUpdateScrollBars)
				return;
			UpdateMaxHorizontalScrollWidth();
			_bDuringUpdateScrollBars = true;
			try
			{
				int nLarge = Math.Max(1, _nVisibleLineCount);
				int nMax = Math.Max(0, _fvm.VirtualLineCount - 1) + nLarge - 1;
				_vertScrollBar.Minimum = 0;
				_vertScrollBar.Maximum = nMax;
				_vertScrollBar.LargeChange = nLarge;
				_vertScrollBar.SmallChange = 1;
				_vertScrollBar.Value = Math.Max(0, Math.Min(_nFirstLine, nMax));
				_horzScrollBar.Value = Math.Max(0, Math.Min(-_nHorizontalOffset, _horzScrollBar.Maximum));
			}
			finally
			{
				_bDuringUpdateScrollBars = false;
			}
		}

		internal void SetHorzScrollBarValues(int nValue, int nLargeChange, int nMinimum, int nMaximum)
		{
			if (_bDuringUpdateScrollBars)
				return;
			_bDuringUpdateScrollBars = true;
			try
			{
				_horzScrollBar.Minimum = nMinimum;
				_horzScrollBar.Maximum = Math.Max(nMinimum, nMaximum);
				_horzScrollBar.LargeChange = Math.Max(1, nLargeChange);
				_horzScrollBar.SmallChange = Math.Max(1, _nCharWidth);
				_horzScrollBar.Value = Math.Max(_horzScrollBar.Minimum, Math.Min(nValue, _horzScrollBar.Maximum));
			}
			finally
			{
				_bDuringUpdateScrollBars = false;
			}
		}

		/// <summary>Puts the zoom button and the zoom value at the bottom right corner.</summary>
		internal void UpdateZoomBottonsBounds()
		{
			_zoomButton.Bounds = ZoomButtonBounds;
			_zoomValue.Bounds = ZoomValueBounds;
			_zoomButton.BringToFront();
			_zoomValue.BringToFront();
		}

		/// <summary>Margin at the left, scroll bars at the right and bottom, the text area in between.</summary>
		internal void DoLayout()
		{
			if (_margin == null)
				return;
			Size client = ClientSize;
			int nScrollWidth = SystemInformation.VerticalScrollBarWidth;
			int nScrollHeight = SystemInformation.HorizontalScrollBarHeight;
			int nMarginWidth = _properties.MarginLineNumbers ? _margin.ExpandedWidth : _margin.CollapsedWidth;
			int nTextHeight = Math.Max(0, client.Height - nScrollHeight);
			_margin.SetBounds(0, 0, nMarginWidth, nTextHeight);
			_textArea.SetBounds(nMarginWidth, 0, Math.Max(0, client.Width - nMarginWidth - nScrollWidth), nTextHeight);
			_vertScrollBar.SetBounds(client.Width - nScrollWidth, 0, nScrollWidth, nTextHeight);
			_horzScrollBar.SetBounds(0, nTextHeight, Math.Max(0, client.Width - nScrollWidth), nScrollHeight);
			UpdateZoomBottonsBounds();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			DoLayout();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			DoLayout();
		}

		protected override void OnParentVisibleChanged(EventArgs e)
		{
			base.OnParentVisibleChanged(e);
			DoLayout();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			_bIsHandleExisting = true;
			PropertiesChanged();
			RecalculateVisibleLines();
			FirstLine = _nFirstLine;
			_caretTimer.Start();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			_bIsHandleExisting = false;
			_caretTimer.Stop();
			CloseQuickTip();
			base.OnHandleDestroyed(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			_textArea.Focus();
		}

		internal void HandleMouseWheel(MouseEventArgs e)
		{
			FirstLine = Math.Min(_nFirstLine - e.Delta / 120 * SystemInformation.MouseWheelScrollLines,
				Math.Max(0, _fvm.VirtualLineCount - _nVisibleLineCount));
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_GETOBJECT && UiaProviderAvailable)
			{
				if (HandleGetObject(ref m))
					return;
			}
			base.WndProc(ref m);
		}

		private static bool UiaProviderAvailable
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Type.GetType("Mono.Runtime") == null; }
		}

		/// <summary>Answers WM_GETOBJECT with the UI Automation provider; only called on Windows.</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool HandleGetObject(ref Message m)
		{
			if ((int)(long)m.LParam != System.Windows.Automation.Provider.AutomationInteropProvider.RootObjectId)
				return false;
			m.Result = System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(
				Handle, m.WParam, m.LParam, new SynEdControlUiaProvider(this));
			return true;
		}

		#endregion

		#region Drag and drop, context menu

		internal int DndCaret
		{
			get { return _nDndCaret; }
			set
			{
				if (value != _nDndCaret)
				{
					_nDndCaret = value;
					_textArea.Repaint();
				}
			}
		}

		internal void RaiseBeginDragDrop(BeginDragDropEventArgs e)
		{
			OnBeginDragDrop(e);
		}

		internal string RaiseQueryTextToDrop(string stText, int nOffset, IDataObject data)
		{
			QueryTextToDropEventArgs2 e = new QueryTextToDropEventArgs2(stText, nOffset, data);
			OnTextAreaQueryTextToDrop(e);
			return e.TextToDrop;
		}

		internal void RaiseContextMenuRequested(bool bInvokedByKeyboard)
		{
			if (_ehContextMenuRequested != null)
				_ehContextMenuRequested.Invoke(this, new ContextMenuEventArgs(bInvokedByKeyboard));
		}

		#endregion

		#region Events

		/// <summary>Fires when the caret or the selection changes.</summary>
		public event CaretUpdateEventHandler CaretUpdate
		{
			add { _ehCaretUpdate = WeakMulticastDelegate.CombineUnique(_ehCaretUpdate, value); }
			remove { _ehCaretUpdate = WeakMulticastDelegate.Remove(_ehCaretUpdate, value); }
		}

		public event EventHandler ScrollVertically
		{
			add { _ehScrollVertically = WeakMulticastDelegate.CombineUnique(_ehScrollVertically, value); }
			remove { _ehScrollVertically = WeakMulticastDelegate.Remove(_ehScrollVertically, value); }
		}

		public event EventHandler ScrollHorizontally
		{
			add { _ehScrollHorizontally = WeakMulticastDelegate.CombineUnique(_ehScrollHorizontally, value); }
			remove { _ehScrollHorizontally = WeakMulticastDelegate.Remove(_ehScrollHorizontally, value); }
		}

		public event FoldLevelChangedEventHandler FoldLevelChanged
		{
			add { _ehFoldLevelChanged = WeakMulticastDelegate.CombineUnique(_ehFoldLevelChanged, value); }
			remove { _ehFoldLevelChanged = WeakMulticastDelegate.Remove(_ehFoldLevelChanged, value); }
		}

		/// <summary>Fires after text was inserted (positive lengths) or removed (negative lengths).</summary>
		public event EventHandler<ContentChangedEventArgs> ContentChanged
		{
			add { _ehContentChanged = WeakMulticastDelegate.CombineUnique(_ehContentChanged, value); }
			remove { _ehContentChanged = WeakMulticastDelegate.Remove(_ehContentChanged, value); }
		}

		/// <summary>Fires before a change; cancelling it keeps the text as it is.</summary>
		public event ContentModifyingEventHandler ContentModifying
		{
			add { _ehContentModifying = WeakMulticastDelegate.CombineUnique(_ehContentModifying, value); }
			remove { _ehContentModifying = WeakMulticastDelegate.Remove(_ehContentModifying, value); }
		}

		public event DirtyChangedEventHandler DirtyChanged
		{
			add { _ehDirtyChanged = WeakMulticastDelegate.CombineUnique(_ehDirtyChanged, value); }
			remove { _ehDirtyChanged = WeakMulticastDelegate.Remove(_ehDirtyChanged, value); }
		}

		public event EventHandler<MarkChangedEventArgs> MarkChanged
		{
			add { _ehMarkChanged = WeakMulticastDelegate.CombineUnique(_ehMarkChanged, value); }
			remove { _ehMarkChanged = WeakMulticastDelegate.Remove(_ehMarkChanged, value); }
		}

		/// <summary>Fires when the caret leaves a line that was changed.</summary>
		public event EventHandler<LineChangeCommittedEventArgs> LineChangeCommitted
		{
			add { _ehLineChangeCommitted = WeakMulticastDelegate.CombineUnique(_ehLineChangeCommitted, value); }
			remove { _ehLineChangeCommitted = WeakMulticastDelegate.Remove(_ehLineChangeCommitted, value); }
		}

		/// <summary>Fires on a right click or the context menu key in the text area.</summary>
		public event EventHandler<ContextMenuEventArgs> ContextMenuRequested
		{
			add { _ehContextMenuRequested = WeakMulticastDelegate.CombineUnique(_ehContextMenuRequested, value); }
			remove { _ehContextMenuRequested = WeakMulticastDelegate.Remove(_ehContextMenuRequested, value); }
		}

		#endregion
	}
}
