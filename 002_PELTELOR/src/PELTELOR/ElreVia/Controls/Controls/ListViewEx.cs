/*
 * The inner list of a TableView: a details ListView with one item per matrix row, selected by
 * whole rows, with a focused column on top of the ListView's focused item so one cell has the
 * focus. Every cell is owner-drawn by its effective renderer. Left and Right move the focused
 * column, F2 and Enter edit the focused cell, Space edits a one-click cell; a click focuses the
 * cell under the mouse and edits it when it was focused already (so the second click of a double
 * click edits) or its editor edits on one click. An edit ends when the focus leaves its editor for
 * another control. Column widths dragged by the user go back into the TableView's headers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// The ListView a <see cref="TableView"/> shows its cells through.
	/// </summary>
	internal class ListViewEx : ListView
	{
		private TableView _tableView;
		private int _nFocusedColumn;

		public ListViewEx()
		{
			OwnerDraw = true;
		}

		/// <summary>
		/// Links this list to the view whose cells it shows.
		/// </summary>
		public void SetTableView(TableView tableView)
		{
			_tableView = tableView;
		}

		/// <summary>
		/// Rows are selected whole, so a cell is selected when its row is.
		/// </summary>
		public bool IsSelected(int nRow, int nColumn)
		{
			return nRow >= 0 && nRow < Items.Count && Items[nRow].Selected;
		}

		public bool IsFocused(int nRow, int nColumn)
		{
			return nColumn == _nFocusedColumn && nRow == FocusedRow;
		}

		/// <summary>
		/// The cell at the focused row and column, or null.
		/// </summary>
		public TableCell FocusedCell
		{
			get
			{
				int nRow = FocusedRow;
				if (_tableView == null || nRow < 0 || _nFocusedColumn >= _tableView.Columns.Count)
					return null;
				return _tableView.Cells[nRow, _nFocusedColumn];
			}
		}

		private int FocusedRow
		{
			get { return FocusedItem != null ? FocusedItem.Index : -1; }
		}

		public void ScrollToCell(int nRow, int nColumn)
		{
			if (nRow >= 0 && nRow < Items.Count)
				Items[nRow].EnsureVisible();
		}

		public int[] SelectedRows
		{
			get
			{
				int[] rows = new int[SelectedIndices.Count];
				SelectedIndices.CopyTo(rows, 0);
				Array.Sort(rows);
				return rows;
			}
			set
			{
				BeginUpdate();
				// The focus moves first, so SelectedIndexChanged sees the new focused row.
				if (value.Length > 0)
					FocusedItem = Items[value[0]];
				foreach (ListViewItem item in Items)
					item.Selected = Array.IndexOf(value, item.Index) >= 0;
				EndUpdate();
			}
		}

		/// <summary>
		/// Moves the focus to a cell: its row becomes the focused and only selected row.
		/// </summary>
		private void FocusCell(int nRow, int nColumn)
		{
			int nOldRow = FocusedRow;
			_nFocusedColumn = nColumn;
			if (nRow != nOldRow)
				SelectedRows = new int[] { nRow };
			InvalidateRow(nOldRow);
			InvalidateRow(nRow);
			ScrollToCell(nRow, nColumn);
		}

		private void InvalidateRow(int nRow)
		{
			if (nRow >= 0 && nRow < Items.Count)
				Invalidate(GetItemRect(nRow));
		}

		private bool EditFocusedCell(bool bOneClickOnly)
		{
			int nRow = FocusedRow;
			if (FocusedCell == null || (bOneClickOnly && !_tableView.AllowOneClickEdit(nRow, _nFocusedColumn)))
				return false;
			return _tableView.BeginEdit(nRow, _nFocusedColumn);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_tableView != null && FocusedRow >= 0)
			{
				switch (e.KeyData)
				{
					case Keys.Left:
						if (_nFocusedColumn > 0)
							FocusCell(FocusedRow, _nFocusedColumn - 1);
						e.Handled = true;
						break;
					case Keys.Right:
						if (_nFocusedColumn < _tableView.Columns.Count - 1)
							FocusCell(FocusedRow, _nFocusedColumn + 1);
						e.Handled = true;
						break;
					case Keys.F2:
					case Keys.Return:
						e.Handled = EditFocusedCell(false);
						break;
					case Keys.Space:
						e.Handled = EditFocusedCell(true);
						break;
				}
			}
			if (!e.Handled)
				base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			int nRow, nColumn;
			if (_tableView != null && e.Button == MouseButtons.Left && _tableView.GetCellAt(e.X, e.Y, out nRow, out nColumn))
			{
				_tableView.EndEdit(false);
				bool bWasFocused = IsFocused(nRow, nColumn) && SelectedIndices.Count == 1;
				FocusCell(nRow, nColumn);
				base.OnMouseDown(e);
				if (bWasFocused)
					EditFocusedCell(false);
				else
					EditFocusedCell(true);
				return;
			}
			base.OnMouseDown(e);
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			if (_tableView != null && Columns.Count == _tableView.Columns.Count)
			{
				_tableView.UpdateColumnHeaderWidths();
				Invalidate();
			}
		}

		/// <summary>
		/// Keeps an editor the view lays over a cell above the list's own parts, and ends its edit
		/// when the focus leaves it.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (_tableView != null)
			{
				e.Control.BringToFront();
				e.Control.Leave += OnEditorLeave;
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			e.Control.Leave -= OnEditorLeave;
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// Once the focus has moved (Mono raises Leave before it does), an editor that is still open
		/// and has lost the focus has its edit accepted.
		/// </summary>
		private void OnEditorLeave(object sender, EventArgs e)
		{
			Control editor = (Control)sender;
			BeginInvoke((Action)(() =>
			{
				if (editor.Parent == this && !editor.ContainsFocus)
					_tableView.EndEdit(false);
			}));
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		/// <summary>
		/// Draws the whole row, cell by cell, through each cell's effective renderer; empty cells
		/// get the list's background.
		/// </summary>
		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			base.OnDrawItem(e);
			if (_tableView == null || e.ItemIndex < 0 || e.ItemIndex >= _tableView.Cells.RowCount)
				return;
			Graphics g = e.Graphics;
			// The cell bounds are in list coordinates; where the item is drawn elsewhere (an
			// inner surface) the drawing is moved by the difference.
			Point ptItem = GetItemRect(e.ItemIndex).Location;
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			g.TranslateTransform(e.Bounds.X - ptItem.X, e.Bounds.Y - ptItem.Y);
			for (int nColumn = 0; nColumn < _tableView.Columns.Count; nColumn++)
			{
				TableCell cell = _tableView.Cells[e.ItemIndex, nColumn];
				ITableCellRenderer renderer = cell != null ? cell.EffectiveRenderer : null;
				if (renderer != null)
					renderer.Draw(g, _tableView, e.ItemIndex, nColumn);
				else
					using (Brush brush = new SolidBrush(BackColor))
						g.FillRectangle(brush, _tableView.GetCellBounds(e.ItemIndex, nColumn));
			}
			g.Restore(state);
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			// OnDrawItem has drawn every cell of the row.
			base.OnDrawSubItem(e);
		}
	}
}
