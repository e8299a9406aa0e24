/*
 * The text pane of SynEdControl: paints the visible rows through the chunk cache and the text area
 * extensions, draws the caret, selects with the mouse (Alt for a rectangle) and drags and drops text.
 * Its extensions, keys, window messages and size changes go through Margin, the editor's other pane.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class TextArea : Margin, ITabExpander
	{
		private int _nLineHeight = 13;

		// mouse selection and drag state
		private int _nAnchor = -1;
		private bool _bRectSelect;
		private bool _bMouseSelecting;
		private bool _bDragCandidate;
		private Point _dragStart;
		private bool _bDragging;
		private ScrollOnDragMode _scrollOnDragMode = ScrollOnDragMode.None;
		private Timer _scrollOnDragTimer;

		public TextArea()
		{
			TabStop = true;
			AllowDrop = true;
			Cursor = Cursors.IBeam;
			SetStyle(ControlStyles.Selectable, true);
			_scrollOnDragTimer = new Timer();
			_scrollOnDragTimer.Interval = 50;
			_scrollOnDragTimer.Tick += OnScrollOnDragTimer;
		}

		#region Properties

		public new SynEdControl Owner
		{
			get { return _owner; }
			internal set
			{
				base.Owner = value;
				UpdateLineHeight();
			}
		}

		/// <summary>The height of one screen row in pixels.</summary>
		public int LineHeight
		{
			get { return _nLineHeight; }
		}

		#endregion

		#region ITabExpander

		/// <summary>The x of the next tab stop after x, measured from the line start.</summary>
		public int GetNextTabStop(int x, int nOffset)
		{
			int nTabWidth = Math.Max(1, _owner.Properties.TabSize * _owner.CharWidth);
			return (x / nTabWidth + 1) * nTabWidth;
		}

		#endregion

		internal new void PropertiesChanged()
		{
			UpdateLineHeight();
			base.PropertiesChanged();
			if (IsHandleCreated)
				BackColor = _owner.Properties.SyntaxStyles[Token.NULL].BackgroundColor;
		}

		private void UpdateLineHeight()
		{
			if (_owner == null)
				return;
			Properties properties = _owner.Properties;
			using (Font font = new Font(properties.Font, properties.ZoomedFontSize))
				_nLineHeight = Math.Max(1, font.Height);
		}

		#region Painting

		/// <summary>Paints the rows; Margin's own painting is not this pane's.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_owner == null)
				return;
			Graphics g = e.Graphics;
			Properties properties = _owner.Properties;
			Color backColor = properties.SyntaxStyles[Token.NULL].BackgroundColor;
			using (Brush back = new SolidBrush(backColor))
				g.FillRectangle(back, e.ClipRectangle);

			ChunkCache cache = _owner.ChunkCache;
			if (cache.LineInfo == null)
				return;
			int nStartLine = Math.Max(0, e.ClipRectangle.Y / _nLineHeight);
			int nEndLine = Math.Min(cache.LineInfo.Length - 1, (e.ClipRectangle.Bottom - 1) / _nLineHeight);
			cache.UpdateChunksUpTo(nEndLine);
			Buffer buffer = _owner.Buffer;
			for (int i = nStartLine; i <= nEndLine; i++)
			{
				int y = i * _nLineHeight;
				LineInfo li = cache.LineInfo[i];
				if (!li.ChunksValid)
					cache.UpdateChunksUpTo(i);
				if (li.PhysicalLine == -1)
				{
					_extensionMgr.PaintInvalidLine(g, i, y);
					continue;
				}
				int nStart = buffer.GetLineStartOffset(li.PhysicalLine) + li.Offset;
				_extensionMgr.PaintValidLine(g, i, li.PhysicalLine, nStart, nStart + li.Length, y);
				// Chunks fill only where their style's background differs from the text area's, so
				// the line backgrounds the extensions painted stay visible.
				li.Width = Chunk.PaintChunkList(buffer.GetLineText(li.PhysicalLine), li.Chunks, g, _owner.HorizontalOffset, y,
					_nLineHeight, backColor);
			}
			// the horizontal scroll bar spans the widest row painted
			_owner.UpdateMaxHorizontalScrollWidth();
			PaintCaret(g, _owner.CaretPosition, _owner.CaretVisible, false);
			if (_owner.DndCaret >= 0)
				PaintCaret(g, _owner.DndCaret, true, true);
		}

		private void PaintCaret(Graphics g, int nOffset, bool bVisible, bool bDnd)
		{
			if (!bVisible)
				return;
			object pos = _owner.OffsetToXY(Math.Min(nOffset, _owner.Buffer.Length));
			if (!(pos is Point))
				return;
			Point pt = (Point)pos;
			Color color = _owner.Properties.CaretColor;
			using (Brush brush = new SolidBrush(color))
			{
				if (bDnd)
				{
					using (Pen pen = new Pen(color) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
						g.DrawLine(pen, pt.X, pt.Y, pt.X, pt.Y + _nLineHeight - 1);
				}
				else if (_owner.Properties.BlockCaret)
				{
					using (Brush block = new SolidBrush(Color.FromArgb(96, color)))
						g.FillRectangle(block, pt.X, pt.Y, _owner.CharWidth, _nLineHeight);
				}
				else if (_owner.Overwrite)
					g.FillRectangle(brush, pt.X, pt.Y + _nLineHeight - 3, _owner.CharWidth, 3);
				else
					g.FillRectangle(brush, pt.X, pt.Y, 2, _nLineHeight);
			}
		}

		#endregion

		#region Input Handling

		/// <summary>The open completion list and the context menu keys come first, then Margin's handling.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_owner != null && !IsDisposed)
			{
				if (_owner.ForwardKeyToIntelliSense(e.KeyData))
				{
					e.Handled = true;
					e.SuppressKeyPress = true;
					return;
				}
				if (e.KeyData == Keys.Apps || e.KeyData == (Keys.F10 | Keys.Shift))
				{
					_owner.RaiseContextMenuRequested(true);
					e.Handled = true;
					return;
				}
			}
			base.OnKeyDown(e);
			if (_owner != null && !IsDisposed)
				_owner.UpdateIntelliSense();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (_owner != null && !_owner.IsDisposed && !_owner.Disposing)
			{
				_owner.InvalidateSelectedLines();
				_owner.MarginControl.Repaint();
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if (_owner != null && !_owner.IsDisposed && !_owner.Disposing)
			{
				_owner.InvalidateSelectedLines();
				_owner.MarginControl.Repaint();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Ctrl+wheel goes on to the owner, which zooms (Mono hands every turn on to the parent)
			if ((ModifierKeys & Keys.Control) != 0)
				return;
			if (_owner != null)
				_owner.HandleMouseWheel(e);
			// handled here, so the owner does not get the same turn again
			if (e is HandledMouseEventArgs)
				((HandledMouseEventArgs)e).Handled = true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (_owner == null)
				return;
			_owner.ForwardMouseDownToIntelliSense();
			int nOffset = _owner.XYToOffset(e.X, e.Y);
			if (nOffset < 0)
				return;
			if (e.Button == MouseButtons.Right)
			{
				if (_owner.GetSelectionAtOffset(nOffset) == null)
					_owner.CaretPosition = nOffset;
				_owner.RaiseContextMenuRequested(false);
				return;
			}
			if (e.Button != MouseButtons.Left)
				return;
			Keys modifiers = ModifierKeys;
			if (e.Clicks == 2)
			{
				_owner.CaretPosition = nOffset;
				_owner.SelectWord();
				return;
			}
			Selection hit = _owner.GetSelectionAtOffset(nOffset);
			if (hit != null && (modifiers & (Keys.Shift | Keys.Alt)) == 0 && nOffset != hit.Start && nOffset != hit.End)
			{
				_bDragCandidate = true;
				_dragStart = e.Location;
				return;
			}
			_bRectSelect = (modifiers & Keys.Alt) != 0;
			if ((modifiers & Keys.Shift) != 0)
			{
				if (_nAnchor < 0 || _owner.SelectionCount == 0)
					_nAnchor = _owner.CaretPosition;
				SelectTo(nOffset);
			}
			else
			{
				_nAnchor = nOffset;
				if ((modifiers & Keys.Control) != 0 && _owner.MultiSelect)
					_owner.MoveCaretPosition(nOffset);
				else
					_owner.CaretPosition = nOffset;
			}
			_bMouseSelecting = true;
			Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_owner == null)
				return;
			if (_bDragCandidate && e.Button == MouseButtons.Left)
			{
				Size drag = SystemInformation.DragSize;
				if (Math.Abs(e.X - _dragStart.X) > drag.Width || Math.Abs(e.Y - _dragStart.Y) > drag.Height)
				{
					_bDragCandidate = false;
					StartDrag();
				}
				return;
			}
			if (!_bMouseSelecting || e.Button != MouseButtons.Left)
				return;
			UpdateScrollOnDragMode(e.Location);
			int nOffset = _owner.XYToOffset(Math.Max(0, Math.Min(e.X, Width - 1)), Math.Max(0, Math.Min(e.Y, Height - 1)));
			if (nOffset >= 0)
				SelectTo(nOffset);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_scrollOnDragMode = ScrollOnDragMode.None;
			_scrollOnDragTimer.Stop();
			Capture = false;
			if (_bDragCandidate && _owner != null)
			{
				// a click into the selection without dragging places the caret
				_bDragCandidate = false;
				int nOffset = _owner.XYToOffset(e.X, e.Y);
				if (nOffset >= 0)
					_owner.CaretPosition = nOffset;
			}
			_bMouseSelecting = false;
		}

		/// <summary>Selects from the anchor to <paramref name="nOffset"/> and moves the caret there.</summary>
		private void SelectTo(int nOffset)
		{
			int nStart = Math.Min(_nAnchor, nOffset);
			int nEnd = Math.Max(_nAnchor, nOffset);
			Selection sel;
			if (_bRectSelect)
				sel = new RectSelection(nStart, nEnd);
			else
				sel = new RangeSelection(nStart, nEnd);
			if (nStart == nEnd)
				_owner.SelectNone();
			else
				_owner.SetSelection(sel);
			_owner.MoveCaretPosition(nOffset);
		}

		private void UpdateScrollOnDragMode(Point pt)
		{
			ScrollOnDragMode mode = ScrollOnDragMode.None;
			if (pt.Y < 0)
				mode = ScrollOnDragMode.Top;
			else if (pt.Y >= Height)
				mode = ScrollOnDragMode.Bottom;
			else if (pt.X < 0)
				mode = ScrollOnDragMode.Left;
			else if (pt.X >= Width)
				mode = ScrollOnDragMode.Right;
			_scrollOnDragMode = mode;
			if (mode == ScrollOnDragMode.None)
				_scrollOnDragTimer.Stop();
			else
				_scrollOnDragTimer.Start();
		}

		private void OnScrollOnDragTimer(object sender, EventArgs e)
		{
			switch (_scrollOnDragMode)
			{
				case ScrollOnDragMode.Top:
					_owner.ScrollUpLine();
					break;
				case ScrollOnDragMode.Bottom:
					_owner.ScrollDownLine();
					break;
				case ScrollOnDragMode.Left:
					_owner.HorizontalOffset += _owner.CharWidth;
					break;
				case ScrollOnDragMode.Right:
					_owner.HorizontalOffset -= _owner.CharWidth;
					break;
				default:
					_scrollOnDragTimer.Stop();
					break;
			}
		}

		#endregion

		#region Drag and drop

		private void StartDrag()
		{
			string stText = _owner.SelectedText;
			if (string.IsNullOrEmpty(stText))
				return;
			DataObject data = new DataObject(DataFormats.UnicodeText, stText);
			_owner.RaiseBeginDragDrop(new BeginDragDropEventArgs(data));
			_bDragging = true;
			DragDropEffects effect = DragDropEffects.None;
			try
			{
				effect = DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
			}
			finally
			{
				// Mono may deliver a drop on this area after DoDragDrop returns: while the drop caret
				// still stands here, that drop is yet to come and OnDragDrop ends the drag.
				if (effect == DragDropEffects.None || _owner.DndCaret < 0)
				{
					_bDragging = false;
					_owner.DndCaret = -1;
				}
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			if (_owner == null || !_owner.Buffer.Modifiable || !e.Data.GetDataPresent(DataFormats.UnicodeText, true))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			Point pt = PointToClient(new Point(e.X, e.Y));
			UpdateScrollOnDragMode(pt);
			e.Effect = _bDragging && (e.KeyState & 8) == 0 ? DragDropEffects.Move : DragDropEffects.Copy;
			int nOffset = _owner.XYToOffset(pt.X, pt.Y);
			if (nOffset >= 0)
				_owner.DndCaret = nOffset;
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			_scrollOnDragTimer.Stop();
			if (_owner != null)
				_owner.DndCaret = -1;
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			_scrollOnDragTimer.Stop();
			int nOffset = _owner.DndCaret;
			bool bMove = _bDragging && e.Effect == DragDropEffects.Move;
			_bDragging = false;
			_owner.DndCaret = -1;
			if (nOffset < 0)
				return;
			string stText = (string)e.Data.GetData(DataFormats.UnicodeText, true);
			stText = _owner.RaiseQueryTextToDrop(stText, nOffset, e.Data);
			if (string.IsNullOrEmpty(stText))
				return;
			Buffer buffer = _owner.Buffer;
			try
			{
				buffer.BeginCompoundAction();
				if (bMove)
				{
					Selection sel = _owner.GetSelectionAtOffset(_owner.CaretPosition) ?? (_owner.SelectionCount > 0 ? _owner.Selection[0] : null);
					if (sel != null)
					{
						if (nOffset > sel.Start && nOffset < sel.End)
							return;
						if (nOffset >= sel.End)
							nOffset -= sel.End - sel.Start;
						buffer.Remove(sel.Start, sel.End - sel.Start);
					}
				}
				_owner.SelectNone();
				buffer.Insert(nOffset, stText);
				_owner.SetSelection(new RangeSelection(nOffset, nOffset + stText.Replace("\r\n", "\n").Length));
			}
			finally
			{
				buffer.EndCompoundAction();
			}
			Focus();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_scrollOnDragTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
