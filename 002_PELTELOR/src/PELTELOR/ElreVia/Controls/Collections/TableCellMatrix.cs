/*
 * Holds table cells as a list of row lists that all share one column count, so every row has the
 * same width and unset cells stay null. Inserting a row, removing a row and replacing a cell each
 * raise a before event and an after event through weak multicast delegates. Both removal events
 * get the removed row's cells. Columns are changed only by the owner, through internal methods
 * that raise no events and keep every row's width equal to the shared count.
 */
using System.Collections;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.Controls.Collections
{
	/// <summary>
	/// This class represents a two-dimensional matrix where
	/// rows can be added and removed by demand. Rows of
	/// varying sizes can be added.
	/// See also <see cref="GfxTableBox"/>.
	/// </summary>
	public class TableCellMatrix: IEnumerable
	{
		/// <summary>
		/// Each element is an ArrayList of TableCell references, one per column, padded with null
		/// so its length always equals _nColumnCount.
		/// </summary>
		private ArrayList _rows = new ArrayList();
		/// <summary>
		/// Shared width of all rows; it starts at zero, so rows added before any AddColumn call
		/// have no cells.
		/// </summary>
		private int _nColumnCount;

		/// <summary>
		/// The number of rows.
		/// </summary>
		public int RowCount
		{
			get { return _rows.Count; }
		}

		/// <summary>
		/// Appends a new row with no cells.
		/// </summary>
		/// <returns>The index of the new row.</returns>
		public int AddRow()
		{
			// The new row is filled with _nColumnCount nulls so any column of it can be indexed at
			// once; with 3 columns the row holds three nulls.
			ArrayList alRow = new ArrayList(new TableCell[_nColumnCount]);
			int nRow = _rows.Count;
			// Inserting reports the index the row is about to get, which is the current count,
			// before the list changes.
			this.OnInserting(nRow);
			_rows.Add(alRow);
			this.OnInserted(nRow);
			return nRow;
		}

		/// <summary>
		/// Inserts a new row with no cells at the specified position.
		/// </summary>
		public void InsertRow(int nRow)
		{
			// nRow may equal RowCount to append; any index beyond that range makes
			// ArrayList.Insert throw ArgumentOutOfRangeException before Inserted is raised.
			ArrayList alRow = new ArrayList(new TableCell[_nColumnCount]);
			this.OnInserting(nRow);
			_rows.Insert(nRow, alRow);
			this.OnInserted(nRow);
		}

		/// <summary>
		/// Removes the array elements of the specified row.
		/// Shifts subsequent rows up.
		/// </summary>
		public void RemoveRow(int nRow)
		{
			// The row's cells are copied into an array before removal so handlers of both Removing
			// and Removed can still see them after the row is gone.
			TableCell[] cells = new TableCell[_nColumnCount];
			for (int nColumn = 0; nColumn < _nColumnCount; nColumn++)
				cells[nColumn] = this[nRow,nColumn];
			this.OnRemoving(nRow,cells);
			_rows.RemoveAt(nRow);
			this.OnRemoved(nRow,cells);
		}

		/// <summary>
		/// Removes all rows with all cells.
		/// Raises the <see cref="Removing"/> and <see cref="Removed"/>
		/// events for each individual row.
		/// </summary>
		public void Clear()
		{
			// Removing from the last row backwards means no later rows shift, and each event
			// reports the index the row really had when it was removed.
			while (_rows.Count > 0)
				RemoveRow(_rows.Count - 1);
		}

		/// <summary>
		/// Allows to set and get an individual <see cref="TableCell"/>
		/// at the specified row and column.
		/// If the specified cell is not set, null is returned.
		/// The column count is the same for all rows.
		/// </summary>
		public TableCell this[int nRow, int nColumn]
		{
			// Out-of-range indices throw from ArrayList; a cell that was never set returns null.
			get { return (TableCell)((ArrayList)_rows[nRow])[nColumn]; }
			set
			{
				// Assigning the cell already stored raises no events and changes nothing.
				TableCell cell = this[nRow,nColumn];
				if (value != cell)
				{
					// Changing fires before the store and Changed after it, both with the old and
					// the new cell, so handlers can react before and after the update.
					this.OnChanging(nRow,nColumn,cell,value);
					((ArrayList)_rows[nRow])[nColumn] = value;
					this.OnChanged(nRow,nColumn,cell,value);
				}
			}
		}

		/// <summary>
		/// Locates the specified cell in the matrix,
		/// regardless of its position.
		/// If found, true is returned and the
		/// row and column indices are returned.
		/// Otherwise false is returned.
		/// </summary>
		public bool FindCell(TableCell cell, out int nRow, out int nColumn)
		{
			// Scans row by row, left to right, and returns the first match; passing null finds the
			// first empty cell.
			for (int i = 0; i < _rows.Count; i++)
			{
				for (int j = 0; j < _nColumnCount; j++)
				{
					if (this[i,j] == cell)
					{
						nRow = i;
						nColumn = j;
						return true;
					}
				}
			}
			// Both indices are -1 when the cell is not found.
			nRow = -1;
			nColumn = -1;
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			// Non-null cells are copied into a new list in row order, so the matrix can change
			// while this enumerator is in use without affecting it.
			ArrayList list = new ArrayList();
			foreach (ArrayList row in _rows)
				foreach (TableCell cell in row)
					if (cell != null)
						list.Add(cell);
			return list.GetEnumerator();
		}

		/// <summary>
		/// Allows this matrix to provide a placeholder column.
		/// Increases the column count of all rows by one and
		/// adds a null element to each row. Raises no events.
		/// Intended to be called intentionally by the owner.
		/// See also <see cref="GfxTableBox.TableColumnHeaders"/>.
		/// </summary>
		/// <returns>The index of the first column added to each
		/// row. This can also be used to remove that column.</returns>
		internal int AddColumn()
		{
			// Every existing row gets a null at its end; rows added later take the new width from
			// _nColumnCount.
			foreach (ArrayList row in _rows)
				row.Add(null);
			// The returned index is the old count; with columns 0 and 1 present, the new column is
			// 2.
			int nColumn = _nColumnCount;
			_nColumnCount++;
			return nColumn;
		}

		/// <summary>
		/// Allows this matrix to provide a placeholder column.
		/// Increases the column count of all rows by one and
		/// adds a null element to each row at the provided index. Raises no events.
		/// Intended to be called intentionally by the owner.
		/// See also <see cref="GfxTableBox.TableColumnHeaders"/>.
		/// </summary>
		internal void InsertColumn(int nColumn)
		{
			// Inserting at nColumn shifts the later cells one column to the right in every row.
			foreach (ArrayList row in _rows)
				row.Insert(nColumn, null);
			_nColumnCount++;
		}

		/// <summary>
		/// Allows this matrix to remove a placeholder column.
		/// Reduces the column count of all rows by one and
		/// removes a null element from each row. Raises no events.
		/// Intended to be called intentionally by the owner.
		/// See also <see cref="GfxTableBox.TableColumnHeaders"/>.
		/// </summary>
		/// <param name="nColumn">The index of the column to be removed.
		/// Use the index returned by <see cref="AddColumn"/>.</param>
		internal void RemoveColumn(int nColumn)
		{
			// Whatever sits at nColumn in each row is removed, not only nulls, and the later cells
			// shift left.
			foreach (ArrayList row in _rows)
				row.RemoveAt(nColumn);
			_nColumnCount--;
		}

		//-- Events -----------------------------------------------------

		/// <summary>
		/// Occurs before a row is inserted.
		/// </summary>
		public event InsertHandler Inserting
		{
			// Handlers are kept in a WeakMulticastDelegate field and called by the matching On
			// method below; the same pattern holds for all six events.
			add { _ehInserting = WeakMulticastDelegate.CombineUnique(_ehInserting, value); }
			remove { _ehInserting = WeakMulticastDelegate.Remove(_ehInserting, value); }
		}
		WeakMulticastDelegate _ehInserting;

		/// <summary>
		/// Occurs after a row has been inserted.
		/// </summary>
		public event InsertHandler Inserted
		{
			add { _ehInserted = WeakMulticastDelegate.CombineUnique(_ehInserted, value); }
			remove { _ehInserted = WeakMulticastDelegate.Remove(_ehInserted, value); }
		}
		WeakMulticastDelegate _ehInserted;

		/// <summary>
		/// Occurs before a row is removed.
		/// </summary>
		public event RemoveHandler Removing
		{
			add { _ehRemoving = WeakMulticastDelegate.CombineUnique(_ehRemoving, value); }
			remove { _ehRemoving = WeakMulticastDelegate.Remove(_ehRemoving, value); }
		}
		WeakMulticastDelegate _ehRemoving;

		/// <summary>
		/// Occurs after a row has been removed.
		/// </summary>
		public event RemoveHandler Removed
		{
			add { _ehRemoved = WeakMulticastDelegate.CombineUnique(_ehRemoved, value); }
			remove { _ehRemoved = WeakMulticastDelegate.Remove(_ehRemoved, value); }
		}
		WeakMulticastDelegate _ehRemoved;

		/// <summary>
		/// Occurs before a cell is changed.
		/// </summary>
		public event ChangeHandler Changing
		{
			add { _ehChanging = WeakMulticastDelegate.CombineUnique(_ehChanging, value); }
			remove { _ehChanging = WeakMulticastDelegate.Remove(_ehChanging, value); }
		}
		WeakMulticastDelegate _ehChanging;

		/// <summary>
		/// Occurs after a cell has been changed.
		/// </summary>
		public event ChangeHandler Changed
		{
			add { _ehChanged = WeakMulticastDelegate.CombineUnique(_ehChanged, value); }
			remove { _ehChanged = WeakMulticastDelegate.Remove(_ehChanged, value); }
		}
		WeakMulticastDelegate _ehChanged;

		/// <summary>
		/// InsertHandler gets the row index, RemoveHandler also gets the row's cells, and
		/// ChangeHandler gets the cell position with the old and new cells.
		/// </summary>
		public delegate void InsertHandler(int nRow);
		public delegate void RemoveHandler(int nRow, TableCell[] cells);
		public delegate void ChangeHandler(int nRow, int nColumn, TableCell oldCell, TableCell newCell);

		/// <summary>
		/// Conventional event raiser for <see cref="Inserting"/>.
		/// Can be overridden by derived classes.
		/// </summary>
		protected virtual void OnInserting(int nRow)
		{
			// Arguments are boxed into an object array whose order must match the delegate's
			// parameters, here a single row index.
			if (_ehInserting != null)
				_ehInserting.Invoke(new object[] { nRow });
		}

		/// <summary>
		/// Conventional event raiser for <see cref="Inserted"/>.
		/// Can be overridden by derived classes.
		/// </summary>
		protected virtual void OnInserted(int nRow)
		{
			if (_ehInserted != null)
				_ehInserted.Invoke(new object[] { nRow });
		}

		/// <summary>
		/// Conventional event raiser for <see cref="Removing"/>.
		/// Can be overridden by derived classes.
		/// </summary>
		protected virtual void OnRemoving(int nRow, TableCell[] cells)
		{
			// The same cells array goes to Removing and Removed, so a change made to it by one
			// handler is seen by the later ones.
			if (_ehRemoving != null)
				_ehRemoving.Invoke(new object[] { nRow, cells });
		}

		/// <summary>
		/// Conventional event raiser for <see cref="Removed"/>.
		/// Can be overridden by derived classes.
		/// </summary>
		protected virtual void OnRemoved(int nRow, TableCell[] cells)
		{
			if (_ehRemoved != null)
				_ehRemoved.Invoke(new object[] { nRow, cells });
		}

		/// <summary>
		/// Conventional event raiser for <see cref="Changing"/>.
		/// Can be overridden by derived classes.
		/// </summary>
		protected virtual void OnChanging(int nRow, int nColumn, TableCell oldCell, TableCell newCell)
		{
			// The order nRow, nColumn, oldCell, newCell must match ChangeHandler's parameters.
			if (_ehChanging != null)
				_ehChanging.Invoke(new object[] { nRow, nColumn, oldCell, newCell });
		}

		/// <summary>
		/// Conventional event raiser for <see cref="Changed"/>.
		/// Can be overridden by derived classes.
		/// </summary>
		protected virtual void OnChanged(int nRow, int nColumn, TableCell oldCell, TableCell newCell)
		{
			if (_ehChanged != null)
				_ehChanged.Invoke(new object[] { nRow, nColumn, oldCell, newCell });
		}

	} // class TableCellMatrix
}
