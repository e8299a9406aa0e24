/*
 * The canvas of the graphics cells: a scrollable control that holds the top-level cells, keeps the
 * selection and the focused cell, paints the cells in three layers and routes mouse and key input
 * to them. Cells work in canvas coordinates; the control shifts them by its scroll position. The
 * middle mouse button pans the canvas, a left drag on empty canvas selects the cells inside the
 * dragged area, a left drag on a cell that the user can move moves it and one on an edge of a cell
 * that the user can resize moves that edge, and the arrow keys move the focus to the nearest cell
 * in that direction. The UI Automation provider is created only when WM_GETOBJECT asks for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// A scrollable canvas for graphics cells.
	/// </summary>
	public class GfxEdControl : ScrollableControl
	{
		public GfxEdControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.Selectable, true);
			BackColor = Color.White;
			AutoScroll = true;
			_cells = new GfxCellCollection(this);
		}

		#region Cells

		/// <summary>
		/// Gets the cells placed immediately on the canvas.
		/// </summary>
		public GfxCellCollection Cells
		{
			get { return _cells; }
		}

		/// <summary>
		/// Gets whether the canvas has cells.
		/// </summary>
		public new bool HasChildren
		{
			get { return _cells.Count > 0; }
		}

		internal void RaiseCellAdded(GfxCellEventArgs e)
		{
			// Called before the cell joins Cells.
			InvalidateCell(e.Cell);
			UpdateCanvasSize(e.Cell, null);
			if (CellAdded != null)
				CellAdded(this, e);
		}

		internal void RaiseCellRemoved(GfxCellEventArgs e)
		{
			// Called while the cell is still in Cells; it and its children leave focus and selection.
			GfxCell cell = e.Cell;
			InvalidateCell(cell);
			if (_focusedCell != null && (_focusedCell == cell || cell.Contains(_focusedCell, true)))
				FocusedCell = null;
			foreach (GfxCell selected in _selectedCells.ToArray())
			{
				if (selected == cell || cell.Contains(selected, true))
					SelectCell(selected, false);
			}
			if (_hoverCell != null && (_hoverCell == cell || cell.Contains(_hoverCell, true)))
				_hoverCell = null;
			if (_pressedCell != null && (_pressedCell == cell || cell.Contains(_pressedCell, true)))
				_pressedCell = null;
			UpdateCanvasSize(null, cell);
			if (CellRemoved != null)
				CellRemoved(this, e);
		}

		/// <summary>
		/// Occurs after a cell is placed on the canvas.
		/// </summary>
		public event GfxCellEventHandler CellAdded;

		/// <summary>
		/// Occurs when a cell is taken from the canvas.
		/// </summary>
		public event GfxCellEventHandler CellRemoved;

		#endregion

		#region Selection and Focus

		/// <summary>
		/// Gets the selected cells, in the order they were selected.
		/// </summary>
		public GfxCellCollection SelectedCells
		{
			get { return new GfxCellCollection(_selectedCells.FindAll(c => c.Control == this)); }
		}

		public bool IsCellSelected(GfxCell cell)
		{
			return _selectedCells.Contains(cell);
		}

		/// <summary>
		/// Adds the cell to the selection or takes it out.
		/// </summary>
		public void SelectCell(GfxCell cell, bool bSelect)
		{
			if (cell == null)
				throw new ArgumentNullException("cell");
			if (bSelect == _selectedCells.Contains(cell))
				return;
			if (bSelect)
			{
				if (cell.Control != this)
					throw new ArgumentException("The cell is not on this canvas.", "cell");
				_selectedCells.Add(cell);
			}
			else
				_selectedCells.Remove(cell);
			cell.RaiseSelectedChanged(EventArgs.Empty);
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		private void ClearSelection(GfxCell except)
		{
			foreach (GfxCell cell in _selectedCells.ToArray())
			{
				if (cell != except)
					SelectCell(cell, false);
			}
		}

		/// <summary>
		/// Occurs when a cell is selected or unselected.
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Gets or sets the cell that receives the keys.
		/// </summary>
		public GfxCell FocusedCell
		{
			get { return (_focusedCell != null && _focusedCell.Control == this) ? _focusedCell : null; }
			set
			{
				if (value != null && value.Control != this)
					throw new ArgumentException("The cell is not on this canvas.", "value");
				GfxCell old = FocusedCell;
				if (value == old)
					return;
				if (old != null)
					old.RaiseLeave(EventArgs.Empty);
				if (value != null)
					value.RaiseEnter(EventArgs.Empty);
				_focusedCell = value;
				// The old cell and those of its parents that no longer hold the focus lose it; the
				// new cell and those of its parents that did not hold it gain it.
				for (GfxCell c = old; c != null; c = c.Parent)
				{
					if (c == old || !c.ContainsFocus)
						c.RaiseLostFocus(EventArgs.Empty);
				}
				for (GfxCell c = value; c != null; c = c.Parent)
				{
					if (c == value || old == null || (c != old && !c.Contains(old, true)))
						c.RaiseGotFocus(EventArgs.Empty);
				}
				if (FocusChanged != null)
					FocusChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when another cell gets the focus.
		/// </summary>
		public event EventHandler FocusChanged;

		/// <summary>
		/// The selectable cell for a hit: the cell itself or its nearest selectable parent.
		/// </summary>
		private static GfxCell SelectableCell(GfxCell cell)
		{
			for (; cell != null; cell = cell.Parent)
			{
				if (cell.UserCanSelect && cell.Enabled)
					return cell;
			}
			return null;
		}

		#endregion

		#region Coordinates

		public Point PointToCell(GfxCell cell, Point point)
		{
			Point location = cell.AbsoluteLocation;
			return new Point(point.X - location.X, point.Y - location.Y);
		}

		public Point PointToCanvas(GfxCell cell, Point point)
		{
			Point location = cell.AbsoluteLocation;
			return new Point(point.X + location.X, point.Y + location.Y);
		}

		public Rectangle RectangleToCell(GfxCell cell, Rectangle rectangle)
		{
			return new Rectangle(PointToCell(cell, rectangle.Location), rectangle.Size);
		}

		public Rectangle RectangleToCanvas(GfxCell cell, Rectangle rectangle)
		{
			return new Rectangle(PointToCanvas(cell, rectangle.Location), rectangle.Size);
		}

		/// <summary>
		/// Converts a rectangle from canvas to client coordinates.
		/// </summary>
		public Rectangle RectangleToControl(Rectangle rectangle)
		{
			rectangle.Offset(AutoScrollPosition);
			return rectangle;
		}

		private Point ControlToCanvas(Point point)
		{
			return new Point(point.X - AutoScrollPosition.X, point.Y - AutoScrollPosition.Y);
		}

		/// <summary>
		/// The deepest visible cell at a canvas point; the last cell in the collection, which Print
		/// draws on top, wins.
		/// </summary>
		private GfxCell CellAt(Point point)
		{
			for (int i = _cells.Count - 1; i >= 0; i--)
			{
				GfxCell cell = _cells[i];
				if (cell.LocalVisible && cell.Bounds.Contains(point))
				{
					GfxCell child = cell.GetChildAt(new Point(point.X - cell.Left, point.Y - cell.Top));
					return (child != null && child.Visible) ? child : cell;
				}
			}
			return null;
		}

		/// <summary>
		/// Sizes the scrollable area to the cells, with a cell that is being added and without one
		/// that is being removed.
		/// </summary>
		private void UpdateCanvasSize(GfxCell added, GfxCell removed)
		{
			int nWidth = 0, nHeight = 0;
			List<GfxCell> cells = new List<GfxCell>(_cells);
			if (added != null && added.Parent == null)
				cells.Add(added);
			foreach (GfxCell cell in cells)
			{
				if (cell == removed || !cell.LocalVisible)
					continue;
				Rectangle r = cell.DisplayRectangle;
				r.Offset(cell.Location);
				nWidth = Math.Max(nWidth, r.Right);
				nHeight = Math.Max(nHeight, r.Bottom);
			}
			Size size = new Size(nWidth + CANVAS_MARGIN, nHeight + CANVAS_MARGIN);
			if (size != AutoScrollMinSize)
				AutoScrollMinSize = size;
		}

		private void ScrollCellIntoView(GfxCell cell)
		{
			Rectangle r = RectangleToControl(cell.AbsoluteBounds);
			Rectangle client = ClientRectangle;
			Point position = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
			if (r.Right > client.Right)
				position.X += r.Right - client.Right;
			if (r.Left < client.Left)
				position.X -= client.Left - r.Left;
			if (r.Bottom > client.Bottom)
				position.Y += r.Bottom - client.Bottom;
			if (r.Top < client.Top)
				position.Y -= client.Top - r.Top;
			if (position != new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y))
			{
				AutoScrollPosition = position;
				Invalidate();
			}
		}

		#endregion

		#region Painting

		/// <summary>
		/// Invalidates the area the cell shows on the canvas.
		/// </summary>
		public void InvalidateCell(GfxCell cell)
		{
			if (cell == null)
				throw new ArgumentNullException("cell");
			Rectangle r = cell.DisplayRectangle;
			r.Offset(cell.AbsoluteLocation);
			// Focus rectangles are drawn just outside the cell.
			r.Inflate(2, 2);
			Invalidate(RectangleToControl(r));
			UpdateCanvasSize(null, null);
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Point offset = AutoScrollPosition;
			Rectangle clip = e.ClipRectangle;
			clip.Offset(-offset.X, -offset.Y);
			GraphicsState state = e.Graphics.Save();
			e.Graphics.TranslateTransform(offset.X, offset.Y);
			Print(new PaintEventArgs(e.Graphics, clip));
			if (_bandStart.HasValue)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, _band);
			}
			e.Graphics.Restore(state);
			base.OnPaint(e);
		}

		/// <summary>
		/// Paints the cells in canvas coordinates onto the given graphics: first the layer below
		/// the cells of every cell, then the cell layers, then the layers above the cells. Only cells
		/// that meet the clip rectangle (in canvas coordinates) are painted.
		/// </summary>
		public void Print(PaintEventArgs e)
		{
			List<GfxCell> cells = new List<GfxCell>();
			CollectCells(_cells, e.ClipRectangle, cells);
			foreach (GfxCell cell in cells)
				cell.RaisePaintBelowCellLayer(e);
			foreach (GfxCell cell in cells)
				cell.RaisePaintCellLayer(e);
			foreach (GfxCell cell in cells)
				cell.RaisePaintAboveCellLayer(e);
		}

		private static void CollectCells(GfxCellCollection cells, Rectangle clip, List<GfxCell> result)
		{
			foreach (GfxCell cell in cells)
			{
				if (!cell.LocalVisible)
					continue;
				Rectangle r = cell.DisplayRectangle;
				r.Offset(cell.AbsoluteLocation);
				r.Inflate(2, 2);
				if (r.IntersectsWith(clip))
					result.Add(cell);
				CollectCells(cell.Cells, clip, result);
			}
		}

		#endregion

		#region Mouse

		private MouseEventArgs ToCanvas(MouseEventArgs e)
		{
			Point point = ControlToCanvas(e.Location);
			return new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!Focused)
				Focus();
			if (e.Button == MouseButtons.Middle)
			{
				_panning = new PanningInfo(e.Location, new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y));
				Cursor = Cursors.SizeAll;
				return;
			}
			MouseEventArgs ce = ToCanvas(e);
			GfxCell hit = CellAt(ce.Location);
			_pressedCell = hit;
			if (e.Button == MouseButtons.Left)
			{
				GfxCell target = SelectableCell(hit);
				bool bCtrl = (ModifierKeys & Keys.Control) != 0;
				bool bShift = (ModifierKeys & Keys.Shift) != 0;
				if (target == null)
				{
					if (!bCtrl && !bShift)
						ClearSelection(null);
					_bandStart = ce.Location;
					_band = new Rectangle(ce.Location, Size.Empty);
				}
				else if (bCtrl)
					SelectCell(target, !IsCellSelected(target));
				else if (bShift)
					SelectCell(target, true);
				else
				{
					ClearSelection(target);
					SelectCell(target, true);
				}
				// A press on a selected cell drags its edges where the user can resize it, else the
				// whole cell where the user can move it.
				if (target != null && IsCellSelected(target))
				{
					_dragEdges = ResizeEdges(target, ce.Location);
					if (_dragEdges != AnchorStyles.None || target.UserCanMove)
					{
						_draggedCell = target;
						_dragStart = ce.Location;
						_dragStartBounds = target.Bounds;
					}
				}
			}
			if (hit != null)
				hit.RaiseMouseDown(ce);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_panning != null)
			{
				AutoScrollPosition = new Point(
					_panning.StartAutoScrollPosition.X - (e.X - _panning.StartClickPoint.X),
					_panning.StartAutoScrollPosition.Y - (e.Y - _panning.StartClickPoint.Y));
				Invalidate();
				return;
			}
			MouseEventArgs ce = ToCanvas(e);
			if (_draggedCell != null)
				DragCell(ce.Location);
			if (_bandStart.HasValue)
			{
				Invalidate(RectangleToControl(Rectangle.Inflate(_band, 1, 1)));
				Point start = _bandStart.Value;
				_band = Rectangle.FromLTRB(Math.Min(start.X, ce.X), Math.Min(start.Y, ce.Y),
					Math.Max(start.X, ce.X), Math.Max(start.Y, ce.Y));
				Invalidate(RectangleToControl(Rectangle.Inflate(_band, 1, 1)));
			}
			GfxCell over = CellAt(ce.Location);
			if (over != _hoverCell)
			{
				if (_hoverCell != null)
					_hoverCell.RaiseMouseLeave(EventArgs.Empty);
				_hoverCell = over;
				if (over != null)
					over.RaiseMouseEnter(EventArgs.Empty);
				Cursor cursor = (over != null) ? over.Attributes[StandardCellAttributes.CURSOR] as Cursor : null;
				Cursor = cursor ?? Cursors.Default;
			}
			// A pressed cell keeps getting the moves until the button is released.
			GfxCell target = _pressedCell ?? over;
			if (target != null)
				target.RaiseMouseMove(ce);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_panning != null)
			{
				if (e.Button == MouseButtons.Middle)
				{
					_panning = null;
					Cursor = Cursors.Default;
				}
				return;
			}
			MouseEventArgs ce = ToCanvas(e);
			if (e.Button == MouseButtons.Left)
				_draggedCell = null;
			if (_bandStart.HasValue && e.Button == MouseButtons.Left)
			{
				_bandStart = null;
				Invalidate(RectangleToControl(Rectangle.Inflate(_band, 1, 1)));
				if (_band.Width > 0 && _band.Height > 0)
					SelectCells(new DanglingCellsArea(_band, true), _cells);
			}
			GfxCell pressed = _pressedCell;
			_pressedCell = null;
			GfxCell hit = CellAt(ce.Location);
			if (pressed != null)
				pressed.RaiseMouseUp(ce);
			if (e.Button == MouseButtons.Left && pressed == hit)
			{
				// The cell hears the click before it gets the focus, so a click on the focused cell
				// differs from the click that focuses it.
				if (hit != null)
					hit.RaiseClick(EventArgs.Empty);
				FocusedCell = SelectableCell(hit);
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			GfxCell hit = CellAt(ControlToCanvas(e.Location));
			if (hit != null)
				hit.RaiseDoubleClick(EventArgs.Empty);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (_hoverCell != null)
			{
				_hoverCell.RaiseMouseLeave(EventArgs.Empty);
				_hoverCell = null;
			}
		}

		/// <summary>
		/// The edges of a cell that the user can resize that lie under a canvas point.
		/// </summary>
		private static AnchorStyles ResizeEdges(GfxCell cell, Point point)
		{
			AnchorStyles edges = AnchorStyles.None;
			Rectangle r = (cell != null && cell.UserCanResize) ? cell.AbsoluteBounds : Rectangle.Empty;
			if (!r.Contains(point))
				return edges;
			if (point.X < r.Left + RESIZE_GRIP)
				edges |= AnchorStyles.Left;
			else if (point.X >= r.Right - RESIZE_GRIP)
				edges |= AnchorStyles.Right;
			if (point.Y < r.Top + RESIZE_GRIP)
				edges |= AnchorStyles.Top;
			else if (point.Y >= r.Bottom - RESIZE_GRIP)
				edges |= AnchorStyles.Bottom;
			return edges;
		}

		/// <summary>
		/// Moves the dragged cell, or its dragged edges, by the distance the mouse went since the
		/// press, through the cell's bounds, which repaint it and raise its change events. A
		/// dragged edge stops MIN_CELL_SIZE short of the opposite edge.
		/// </summary>
		private void DragCell(Point point)
		{
			int dx = point.X - _dragStart.X, dy = point.Y - _dragStart.Y;
			Rectangle r = _dragStartBounds;
			if (_dragEdges == AnchorStyles.None)
			{
				_draggedCell.Location = new Point(r.X + dx, r.Y + dy);
				return;
			}
			int nLeft = r.Left, nTop = r.Top, nRight = r.Right, nBottom = r.Bottom;
			if ((_dragEdges & AnchorStyles.Left) != 0)
				nLeft = Math.Min(r.Left + dx, r.Right - MIN_CELL_SIZE);
			if ((_dragEdges & AnchorStyles.Right) != 0)
				nRight = Math.Max(r.Right + dx, r.Left + MIN_CELL_SIZE);
			if ((_dragEdges & AnchorStyles.Top) != 0)
				nTop = Math.Min(r.Top + dy, r.Bottom - MIN_CELL_SIZE);
			if ((_dragEdges & AnchorStyles.Bottom) != 0)
				nBottom = Math.Max(r.Bottom + dy, r.Top + MIN_CELL_SIZE);
			_draggedCell.Bounds = Rectangle.FromLTRB(nLeft, nTop, nRight, nBottom);
		}

		/// <summary>
		/// Selects the selectable cells within the area.
		/// </summary>
		private void SelectCells(DanglingCellsArea area, GfxCellCollection cells)
		{
			foreach (GfxCell cell in cells)
			{
				if (!cell.LocalVisible)
					continue;
				Rectangle r = cell.AbsoluteBounds;
				bool bInside = area.MustFullyContain ? area.Rectangle.Contains(r) : area.Rectangle.IntersectsWith(r);
				if (bInside && cell.UserCanSelect && cell.Enabled)
					SelectCell(cell, true);
				SelectCells(area, cell.Cells);
			}
		}

		#endregion

		#region Keys

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// The focused cell hears the key first, then each of its parents until one handles it.
			for (GfxCell c = FocusedCell; c != null && !e.Handled; c = c.Parent)
				c.RaiseKeyDown(e);
			if (e.Handled)
				return;

			GfxCellBoundsList list = new GfxCellBoundsList();
			AddKeyboardCells(list, _cells);
			GfxCell next;
			switch (e.KeyCode)
			{
				case Keys.Left: next = list.FindLeft(FocusedCell); break;
				case Keys.Right: next = list.FindRight(FocusedCell); break;
				case Keys.Up: next = list.FindTop(FocusedCell); break;
				case Keys.Down: next = list.FindBottom(FocusedCell); break;
				default: return;
			}
			if (next == null)
				return;
			if (!e.Shift)
				ClearSelection(next);
			SelectCell(next, true);
			FocusedCell = next;
			ScrollCellIntoView(next);
			e.Handled = true;
		}

		private static void AddKeyboardCells(GfxCellBoundsList list, GfxCellCollection cells)
		{
			foreach (GfxCell cell in cells)
			{
				if (!cell.LocalVisible || !cell.Enabled)
					continue;
				if (cell.UserCanSelectByKeyboard)
					list.Add(cell);
				AddKeyboardCells(list, cell.Cells);
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			for (GfxCell c = FocusedCell; c != null && !e.Handled; c = c.Parent)
				c.RaiseKeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			for (GfxCell c = FocusedCell; c != null && !e.Handled; c = c.Parent)
				c.RaiseKeyPress(e);
		}

		#endregion

		#region UI Automation

		private const int WM_GETOBJECT = 0x003D;
		private const int UiaRootObjectId = -25;

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_GETOBJECT && (int)(long)m.LParam == UiaRootObjectId)
			{
				m.Result = ReturnUiaProvider(m.WParam, m.LParam);
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Kept apart from WndProc so the UI Automation types load only when a client asks.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IntPtr ReturnUiaProvider(IntPtr wParam, IntPtr lParam)
		{
			if (_uiaProvider == null)
				_uiaProvider = new GfxEdControlUiaProvider(this);
			return System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(
				Handle, wParam, lParam, (GfxEdControlUiaProvider)_uiaProvider);
		}

		#endregion

		#region Fields

		private const int CANVAS_MARGIN = 20;
		/// <summary>
		/// How far inside a resizable cell its edges can be grabbed.
		/// </summary>
		private const int RESIZE_GRIP = 4;
		private const int MIN_CELL_SIZE = 3 * RESIZE_GRIP;

		private readonly GfxCellCollection _cells;
		private readonly List<GfxCell> _selectedCells = new List<GfxCell>();
		private GfxCell _focusedCell;
		private GfxCell _hoverCell;
		private GfxCell _pressedCell;
		private PanningInfo _panning;
		private Point? _bandStart;
		private Rectangle _band;
		private GfxCell _draggedCell;
		private AnchorStyles _dragEdges;
		private Point _dragStart;
		private Rectangle _dragStartBounds;
		/// <summary>
		/// The provider, typed object so that the UI Automation types are not loaded with the control.
		/// </summary>
		private object _uiaProvider;

		#endregion
	}
}
