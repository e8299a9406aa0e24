/*
 * Paints a margin control with, for each screen line, a fold marker, a bracket highlight bar, the
 * line number and the output of margin extensions; it reads the line layout from the owner's
 * ChunkCache. It depends on its owner: setting Owner builds the brushes, pens and GDI font from
 * the owner's properties, PropertiesChanged and ZoomFactorChanged rebuild them, and OnPaint does
 * nothing without an owner. Key presses and window messages are passed on to the owner after
 * default processing. A resize asks the owner to recompute its layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Draw;
using TextRenderer = PELTELOR.ElreVia.Controls.Draw.TextRenderer;
using PELTELOR.ElreVia.PInvoke;
using System.ComponentModel;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Dieses Control zeigt an der Seite Fold - Marker, Zeilennummer und Icons ("Decorations") an.
	/// </summary>
	public class Margin : UserControl
	{
		internal SynEdControl				_owner;

		bool								_bDisposed					= false;
		/// <summary>
		/// Set in OnHandleDestroyed; once it is set, PropertiesChanged and ZoomFactorChanged skip
		/// their work.
		/// </summary>
		bool								_bHandleDestroyed			= false;

		Brush								_backBrush;
		Brush								_bracketHighlightBrush;
		Pen									_forePen;
		Pen									_focusBorderPen;
		Pen									_noFocusBorderPen;
		/// <summary>
		/// GDI font handle made from the margin font; it is deleted with Gdi32.DeleteObject when
		/// replaced and on Dispose.
		/// </summary>
		IntPtr								_fontHandle					= IntPtr.Zero;

		/// <summary>
		/// Unzoomed pixel sizes; FoldMarkerSize and DecorationWidth scale them by the owner's
		/// ZoomFactor.
		/// </summary>
		private const int					FOLD_MARKER_SIZE			= 12;
		private const int					DECORATION_SIZE				= 16;

		private ToolTip						_toolTip;
		private System.ComponentModel.IContainer components;

		internal ExtensionManager			_extensionMgr				= new ExtensionManager();


		#region Constructors

		public Margin()
		{
			InitializeComponent();
			this.TabStop = false;

			// Painting is done entirely in OnPaint with double buffering.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
		}

		#endregion

		#region Properties

		public int CollapsedWidth
		{
			// Mixes the unzoomed marker size with the zoomed decoration width; at zoom 1 this
			// gives 12 + 16 + 3 = 31.
			get { return FOLD_MARKER_SIZE + DecorationWidth + 3; }
		}

		public int ExpandedWidth
		{
			get
			{
                // Without a window handle there is no Graphics to measure with, so a fixed 10 is
                // returned. Otherwise the width adds room for five digits in the margin font.
                if (!IsHandleCreated)
                    return 10;
				using(Graphics g = CreateGraphics())
				{
					return CollapsedWidth + TextRenderer.GetWidth(g, _fontHandle, "12345");
				}
			}
		}

		public int DecorationWidth
		{
			// Truncates toward zero: zoom 1.5 gives 24. Reads _owner, so it needs the owner to be
			// set.
			get { return (int)(DECORATION_SIZE * _owner.ZoomFactor); }
		}

		public int FoldMarkerSize
		{
			get { return (int)(FOLD_MARKER_SIZE * _owner.ZoomFactor); }
		}

		#endregion

		#region Extension
		/// <summary>
		/// Repaints margin
		/// </summary>
		public void Repaint()
		{
			Invalidate();
		}
		/// <summary>
		/// Repaints an region of margin
		/// </summary>
		public void Repaint(int x, int y, int nWidth, int nHeight)
		{
			// Mono does not clip the area to the control, so rows above the top are cut off here.
			Invalidate(Rectangle.Intersect(new Rectangle(x, y, nWidth, nHeight), ClientRectangle));
		}

		/// <summary>
		/// Adds a margin extension at layer 0
		/// </summary>
		/// <param name="extension"></param>
		public void AddExtension(TextAreaExtension extension)
		{
			// Every change to the extension set repaints the whole margin.
			_extensionMgr.AddExtension(0, extension);
			Repaint();
		}
		/// <summary>
		/// Adds a margin extension at specified layer
		/// </summary>
		/// <param name="nLayer">layer</param>
		/// <param name="extension">Extension to add</param>
		public void AddExtension(int nLayer, TextAreaExtension extension)
		{
			_extensionMgr.AddExtension(nLayer, extension);
			Repaint();
		}
		/// <summary>
		/// Removes a margin extension
		/// </summary>
		/// <param name="extension">Extension to remove</param>
		public void RemoveExtension(TextAreaExtension extension)
		{
			_extensionMgr.RemoveExtension(extension);
			Repaint();
		}

		public TextAreaExtension[] Extensions
		{
			get { return _extensionMgr.Extensions; }
		}


		public string GetToolTipText(MouseEventArgs e)
		{
			return _extensionMgr.GetToolTipText(e.X, e.Y);
		}
		#endregion

		internal SynEdControl Owner
		{
			get { return _owner; }
			set 
			{ 
				// Rebuilding here gives the zoom- and property-dependent brushes, pens and font
				// their first values, since they cannot exist before an owner is known.
				_owner = value;
				// ist der owner noch nicht bekannt werden ZoomFactor - abhängige cached Objekte noch nicht initialisiert
				UpdateCachedGraphicObjects();
			}
		}

		#region Event Handling

		protected override void Dispose(bool bDisposing)
		{
			// _bDisposed makes later calls do nothing, so the font handle is not deleted twice and
			// base.Dispose runs once.
			if (!_bDisposed)
			{
				if (bDisposing && components != null)
					components.Dispose();

				if (_toolTip != null)
				{
					_toolTip.Dispose();
					_toolTip = null;
				}
				if (_backBrush != null)
				{
					_backBrush.Dispose();
					_backBrush = null;
				}
				if (_bracketHighlightBrush != null)
				{
					_bracketHighlightBrush.Dispose();
					_bracketHighlightBrush = null;
				}
				if (_forePen != null)
				{
					_forePen.Dispose();
					_forePen = null;
				}
				if (_focusBorderPen != null)
				{
					_focusBorderPen.Dispose();
					_focusBorderPen = null;
				}
				if (_noFocusBorderPen != null)
				{
					_noFocusBorderPen.Dispose();
					_noFocusBorderPen = null;
				}
				if (_fontHandle != IntPtr.Zero)
				{
					Gdi32.DeleteObject(_fontHandle);
					_fontHandle = IntPtr.Zero;
				}
				base.Dispose (bDisposing);
			}
			_bDisposed = true;
		}

		#region Input Handling
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if (_owner != null && !IsDisposed)
			{
				_owner.HandleKeyDown(e);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			if (_owner != null && !IsDisposed)
			{
				_owner.HandleKeyPress(e);
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Default processing comes first; then the owner sees every message.
			base.WndProc (ref m);
			if (_owner != null)
			{
				_owner.HandleWndProc(ref m);
			}
		}

		protected override bool IsInputChar(char c)
		{
			// Every character counts as input, so key presses reach OnKeyPress and, through it,
			// the owner.
			return true;
		}

		protected override bool IsInputKey(Keys key)
		{
			// Tab, Enter and Escape, with or without Shift, count as input only when the owner
			// accepts them or there is no owner. All other keys always count as input.
			switch (key)
			{
				case Keys.Tab | Keys.Shift:
				case Keys.Tab:
					return _owner == null || _owner.AcceptsTab;
				case Keys.Enter | Keys.Shift:
				case Keys.Enter:
					return _owner == null || _owner.AcceptsEnter;
				case Keys.Escape:
				case Keys.Escape | Keys.Shift:
					return _owner == null || _owner.AcceptsEscape;
				default:
					return true;
			}
		}
		#endregion

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			// The layout is recomputed only when the owner has a handle and is not in
			// DuringUpdateScrollBars.
			if (_owner != null && _owner.IsHandleCreated && !_owner.DuringUpdateScrollBars)
			{
				_owner.RecalculateVisibleLines();
				_owner.RecalculateLastPhysicalLine();
				_owner.PropertiesChanged();
				_owner.SetScrollBarsInitialized();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (_owner == null)
			{
				return;
			}
			e.Graphics.FillRectangle(_backBrush, e.ClipRectangle);
			int nLineHeight = _owner.TextArea.LineHeight;
			int nStartLine = e.ClipRectangle.Y / nLineHeight;
			int nEndLine = (e.ClipRectangle.Y + e.ClipRectangle.Height - 1) / nLineHeight;
			int nStartY = e.ClipRectangle.Y - e.ClipRectangle.Y % nLineHeight;
			
			// LineInfo must be current up to the last painted screen line before PaintLine reads
			// it.
			_owner.ChunkCache.UpdateChunksUpTo(nEndLine);
			
			e.Graphics.FillRectangle(_backBrush, this.Width - DecorationWidth, 0, DecorationWidth, this.Height);
			for (int i = nStartLine; i <= nEndLine; i ++)
			{
				PaintLine(e.Graphics, i, nStartY);
				nStartY += nLineHeight;
			}
			// The border sits 2 pixels left of the decoration column, with its colour chosen by
			// whether focus is inside the owner.
			int border = 2;
			if (_owner.ContainsFocus)
			{
				e.Graphics.DrawLine(_focusBorderPen, this.Width - border - DecorationWidth , 0, this.Width - border - DecorationWidth, this.Height);
			}
			else
			{
				e.Graphics.DrawLine(_noFocusBorderPen, this.Width - border - DecorationWidth , 0, this.Width - border - DecorationWidth, this.Height);
			}
		}

		private void PaintLine(Graphics g, int nLine, int y)
		{
			// Screen lines beyond LineInfo are skipped.
			if (nLine >= _owner.ChunkCache.LineInfo.Length) // sollte nie passieren
			{
				return;
			}
			Buffer buffer = _owner.Buffer;
			int nLineHeight = _owner.TextArea.LineHeight;

			LineInfo lineInfo = _owner.ChunkCache.LineInfo[nLine];
			System.Diagnostics.Debug.Assert(lineInfo.ChunksValid);
			int nPhysicalLine = lineInfo.PhysicalLine;

			// A PhysicalLine of -1 marks a screen line without text. Extensions paint it through
			// PaintInvalidLine, and nothing else is drawn for it.
			if (nPhysicalLine != -1)
			{
				int nPaintFrom = this.Width - DecorationWidth;
				int nPaintTo = this.Width -1;
				// jeweils anwendbare Extension zeichnen
				_extensionMgr.PaintValidLine(g, nLine, nPhysicalLine, nPaintFrom, nPaintTo, y);
			}
			else
			{
				// jeweils anwendbare Extension zeichnen
				_extensionMgr.PaintInvalidLine(g, nLine, y);
			}

			if (nPhysicalLine == -1)
			{
				return;
			}
			
			// A fold marker goes only on the first subregion of a fold start line that is not the
			// buffer's last line. It is a box of 8 pixels times zoom with a horizontal bar; a
			// vertical bar is added when the next line is hidden.
			if (lineInfo.FirstSubregion && nPhysicalLine != buffer.LineCount -1 && buffer.IsFoldStart(nPhysicalLine))
			{
				g.DrawRectangle(_forePen, 2, y + (nLineHeight - 8 * _owner.ZoomFactor) / 2, 8 * _owner.ZoomFactor, 8* _owner.ZoomFactor);
				g.DrawLine(_forePen, 2, y + nLineHeight / 2, 2 + 8 * _owner.ZoomFactor, y + nLineHeight / 2);
				if (!_owner.FoldVisibilityManager.IsLineVisible(nPhysicalLine + 1))
				{
					g.DrawLine(_forePen, 2 + 8 * _owner.ZoomFactor / 2, y + (nLineHeight - 8 * _owner.ZoomFactor) / 2, 2 + 8 * _owner.ZoomFactor / 2, y + (nLineHeight + 8 * _owner.ZoomFactor) / 2);
				}
			}
			else if (_owner.Properties.MarginBracketHighlight)
			{
				int nBracketLine = _owner.BracketLine;
				int nCaretLine = _owner.CaretLine;
				// The bracket bar covers the physical lines between the caret line and the bracket
				// line.
				if (_owner.BracketHighlightVisible && nPhysicalLine >= Math.Min(nCaretLine, nBracketLine) && nPhysicalLine <= Math.Max(nCaretLine, nBracketLine))
				{
					int nScreenLine1;
					// A line past the owner's LastPhysicalLine is treated as the largest screen
					// line, so the bar runs down to the bottom edge.
					if (nCaretLine > _owner.LastPhysicalLine)
					{
						nScreenLine1 = Int32.MaxValue;
					}
					else
					{
						nScreenLine1 = _owner.FindScreenLineByOffset(_owner.CaretPosition);
					}
					int nScreenLine2;
					if (nBracketLine > _owner.LastPhysicalLine)
					{
						nScreenLine2 = Int32.MaxValue;
					}
					else
					{
						nScreenLine2 = _owner.ChunkCache.FindScreenLineByOffset(nBracketLine, _owner.BracketPosition);
					}
					// After the swap, nScreenLine1 is the upper end. No bar is drawn when both
					// ends fall on the same screen line.
					if (nScreenLine1 > nScreenLine2)
					{
						int nTmp = nScreenLine1;
						nScreenLine1 = nScreenLine2;
						nScreenLine2 = nTmp;
					}
					if (nScreenLine2 != nScreenLine1)
					{
						if (nLine == nScreenLine1)
						{
							// The upper end draws a short tick and the lower half of the vertical
							// bar, the lower end draws the upper half and a tick, and lines in
							// between draw the full bar.
							g.FillRectangle(_bracketHighlightBrush, 5, y + nLineHeight / 2, 5, 2);
							g.FillRectangle(_bracketHighlightBrush, 5, y + nLineHeight / 2, 2, nLineHeight / 2);
						}
						else if (nLine == nScreenLine2)
						{
							g.FillRectangle(_bracketHighlightBrush, 5, y, 2, nLineHeight / 2);
							g.FillRectangle(_bracketHighlightBrush, 5, y + nLineHeight / 2, 5, 2);
						}
						else if (nLine > nScreenLine1 && nLine < nScreenLine2)
						{
							g.FillRectangle(_bracketHighlightBrush, 5, y, 2, nLineHeight);
						}
					}
				}
			}

			// Line numbers are 1-based and drawn only on a line's first subregion. Since alignment
			// is fixed to Right, curX is the number column's width less one pixel.
			if (lineInfo.FirstSubregion && _owner.Properties.MarginLineNumbers)
			{
				string lineNumberStr = (nPhysicalLine + 1).ToString();
				Alignment alignment = Alignment.Right;
				int curX;				
				switch (alignment)
				{
					case Alignment.Left:
						curX = 0;
						break;
					case Alignment.Center:
						curX = (ExpandedWidth - CollapsedWidth) / 2;
						break;
					case Alignment.Right:
					default:
						curX = ExpandedWidth - CollapsedWidth - 1;
						break;
				}
				// The caret line's number uses the highlight colour only when no text is selected.
				bool bHighlightLineNumber = _owner.Properties.MarginHighlightCurrentLine && _owner.Selection.Length == 0;
				Color color = nPhysicalLine == _owner.CaretLine && bHighlightLineNumber ? _owner.Properties.MarginHighlightColor : _owner.Properties.MarginForegroundColor;
				TextRenderer.Draw(g, FOLD_MARKER_SIZE + curX, y, alignment, _fontHandle, color, lineNumberStr);
			}

		}

		#endregion

		#region Non - Event Handling
		protected override void OnHandleDestroyed(EventArgs e)
		{
			_bHandleDestroyed = true;
			base.OnHandleDestroyed (e);
		}

		/// <summary>
		/// Rebuilds the cached objects, tells each extension, and repaints. Nothing is done before
		/// the handle exists or after it is destroyed.
		/// </summary>
		internal void PropertiesChanged()
		{
			if (!IsHandleCreated)
			{
				return;
			}
			if (_bHandleDestroyed)
			{
				return;
			}
			UpdateCachedGraphicObjects();
			foreach (TextAreaExtension extension in Extensions)
			{
				extension.PropertiesChanged();
			}
			Repaint();
		}

		/// <summary>
		/// Only rebuilds the cached objects; it does not repaint.
		/// </summary>
		internal void ZoomFactorChanged()
		{
			if (!IsHandleCreated)
			{
				return;
			}
			if (_bHandleDestroyed)
			{
				return;
			}
			UpdateCachedGraphicObjects();
		}

		/// <summary>
		/// Needs _owner to be set. Each old brush, pen and font handle is disposed before its
		/// replacement is made.
		/// </summary>
		private void UpdateCachedGraphicObjects()
		{
			if (_backBrush != null)
			{
				_backBrush.Dispose();
				_backBrush = null;
			}
			if (_bracketHighlightBrush != null)
			{
				_bracketHighlightBrush.Dispose();
				_bracketHighlightBrush = null;
			}
			if (_forePen != null)
			{
				_forePen.Dispose();
				_forePen = null;
			}
			if (_focusBorderPen != null)
			{
				_focusBorderPen.Dispose();
				_focusBorderPen = null;
			}
			if (_noFocusBorderPen != null)
			{
				_noFocusBorderPen.Dispose();
				_noFocusBorderPen = null;
			}

			_backBrush = new SolidBrush(_owner.Properties.MarginBackgroundColor);
			_bracketHighlightBrush = new SolidBrush(_owner.Properties.MarginBracketHighlightColor);
			_forePen = new Pen(_owner.Properties.MarginForegroundColor, 1);
			_focusBorderPen = new Pen(_owner.Properties.MarginFocusBorderColor, 2);
			_noFocusBorderPen = new Pen(_owner.Properties.MarginNoFocusBorderColor, 2);
			if (_fontHandle != IntPtr.Zero)
			{
				Gdi32.DeleteObject(_fontHandle);
				_fontHandle = IntPtr.Zero;
			}
			Font font = new Font(_owner.Properties.MarginFont, _owner.Properties.ZoomedMarginFontSize, _owner.Properties.MarginFontStyle);
			_fontHandle = TextRenderer.ToHfont(font);
		}

		#endregion

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Margin";
		}
	}
}
