/*
 * Hosts a ListViewEx in details view and keeps it in step with two models: a
 * TableColumnHeaderCollection and a TableCellMatrix. Events from the column collection add and
 * remove list view columns and matrix columns at matching indices. Events from the matrix add and
 * remove list view items and hook or unhook each cell's PropertyChanged, so a cell's "Value"
 * change surfaces as CellValueChanged. BeginEdit asks a cell's editor for a control that is laid
 * over the cell. EndEdit accepts or cancels that edit, raises AfterCellEdit and writes the value
 * back. A message filter turns Return and Escape into EndEdit calls, and right clicks or the Apps
 * key raise ContextMenuTrigger.
 */
using PELTELOR.ElreVia.Controls.Collections;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.PInvoke;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// UserControl that implements a table.
	/// </summary>
	public class TableView : UserControl, IMessageFilter
	{
		#region Fields

		/// <summary>
		/// Holds the editor control laid over the cell being edited, and is non-null only while an
		/// edit is open. Together with _nEditingRow and _nEditingColumn it tells EndEdit and
		/// PreFilterMessage which cell is in edit. Both indices are reset to -1 whenever the edit
		/// closes.
		/// </summary>
		private Control _editControl = null;
		private ListViewEx _listViewEx;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// These collections are the model. The constructor subscribes to their change events, and
		/// the handlers reshape the list view to match, so callers change the table through Columns
		/// and Cells rather than through the list view.
		/// </summary>
		private TableColumnHeaderCollection _columns = new TableColumnHeaderCollection();
		private TableCellMatrix _cells = new TableCellMatrix();
		private int _nEditingRow = -1;
		private int _nEditingColumn = -1;

		#endregion // *** end of region Fields ***


		#region Types

		/// <summary>
		/// The delegate that describes the signature of functions that are to handle 
		/// the PropertyChanged event of this TableView.
		/// </summary>
		public delegate void PropertyChangedHandler(object sender, PropertyChangedEventArgs e);

		/// <summary>
		/// The delegate that describes the signature of functions that are to handle the 
		/// CellChanged event of this TableView.
		/// </summary>
		public delegate void CellValueChangedHandler(object sender, CellValueChangedEventArgs e);

		/// <summary>
		/// The delegate that describes the signature of functions that are to handle 
		/// the ContextMenuTrigger event of this TableView.
		/// </summary>
		public delegate void ContextMenuHandler(object sender, TableViewExContextMenuEventArgs e);

		/// <summary>
		/// The delegate that describes the signature of functions that are to handle 
		/// the BeforeCellEdit event of this TableView.
		/// </summary>
		public delegate void BeforeCellEditHandler(object sender, CellEditEventArgs e);

		/// <summary>
		/// The delegate that describes the signature of functions that are to handle 
		/// the AfterCellEdit event of this TableView.
		/// </summary>
		public delegate void AfterCellEditHandler(object sender, CellEditEventArgs e);

		#endregion // *** end of region Types ***


		#region Events

		/// <summary>
		/// Indicates that one of the properties owned by this TableView has changed.
		/// </summary>
		public event PropertyChangedHandler PropertyChanged
		{
			// Every event below keeps its handlers in a WeakMulticastDelegate field, built by
			// CombineUnique and Remove, rather than in an ordinary delegate. The matching On...
			// method invokes the field with an object array of sender and arguments.
			add => _ehPropertyChanged = WeakMulticastDelegate.CombineUnique(_ehPropertyChanged, value);
			remove => _ehPropertyChanged = WeakMulticastDelegate.Remove(_ehPropertyChanged, value);
		}

		/// <summary>
		/// Indicates that one of the cell values changed.
		/// </summary>
		public event CellValueChangedHandler CellValueChanged
		{
			add => _ehCellValueChanged = WeakMulticastDelegate.CombineUnique(_ehCellValueChanged, value);
			remove => _ehCellValueChanged = WeakMulticastDelegate.Remove(_ehCellValueChanged, value);
		}

		/// <summary>
		/// Indicates that the context menu should be shown.
		/// </summary>
		public event ContextMenuHandler ContextMenuTrigger
		{
			add => _ehContextMenuTrigger = WeakMulticastDelegate.CombineUnique(_ehContextMenuTrigger, value);
			remove => _ehContextMenuTrigger = WeakMulticastDelegate.Remove(_ehContextMenuTrigger, value);
		}

		/// <summary>
		/// Indicates that an edit operation is about to begin.
		/// </summary>
		public event BeforeCellEditHandler BeforeCellEdit
		{
			add => _ehBeforeCellEdit = WeakMulticastDelegate.CombineUnique(_ehBeforeCellEdit, value);
			remove => _ehBeforeCellEdit = WeakMulticastDelegate.Remove(_ehBeforeCellEdit, value);
		}

		/// <summary>
		/// Indicates that an edit operation is finished.
		/// </summary>
		public event AfterCellEditHandler AfterCellEdit
		{
			add => _ehAfterCellEdit = WeakMulticastDelegate.CombineUnique(_ehAfterCellEdit, value);
			remove => _ehAfterCellEdit = WeakMulticastDelegate.Remove(_ehAfterCellEdit, value);
		}

		/// <summary>
		/// Indicates that the selected rows in this TableView have changed.
		/// </summary>
		public event EventHandler SelectedIndexChanged
		{
			add => _ehSelectedIndexChanged = WeakMulticastDelegate.CombineUnique(_ehSelectedIndexChanged, value);
			remove => _ehSelectedIndexChanged = WeakMulticastDelegate.Remove(_ehSelectedIndexChanged, value);
		}
		#endregion // *** end of region Events ***


		#region Fields

		/// <summary>
		/// Each field is null until a handler is first added, and every raising method checks for
		/// null before invoking.
		/// </summary>
		private WeakMulticastDelegate _ehPropertyChanged = null;
		private WeakMulticastDelegate _ehCellValueChanged = null;
		private WeakMulticastDelegate _ehContextMenuTrigger = null;
		private WeakMulticastDelegate _ehBeforeCellEdit = null;
		private WeakMulticastDelegate _ehAfterCellEdit = null;
		private WeakMulticastDelegate _ehSelectedIndexChanged = null;

		#endregion  // *** end of region Fields ***


		#region Construction & Destruction

		/// <summary>
		/// Initializes a new instance of the TableView class.
		/// </summary>
		public TableView()
		{
			// InitializeComponent must run first because it creates _listViewEx. SetTableView then
			// gives the list view a reference back to this control.
			InitializeComponent();
			_listViewEx.SetTableView(this);

			// Assigning through the overriding setters copies the list view's colour and image
			// onto this control and pushes them back to the list view, so both surfaces paint
			// alike. No PropertyChanged handler can exist yet at this point.
			BackColor = _listViewEx.BackColor;
			BackgroundImage = _listViewEx.BackgroundImage;

			// From here on, inserting, removing or replacing columns, rows or cells in the models
			// drives the handlers in the EventHandlers region.
			_columns.Clearing += OnColumnsClearing;
			_columns.Inserted += OnColumnsInserted;
			_columns.Removed += OnColumnsRemoved;
			_cells.Changed += OnCellsChanged;
			_cells.Inserted += OnCellsInserted;
			_cells.Removed += OnCellsRemoved;
			_listViewEx.SelectedIndexChanged += new System.EventHandler(this._listViewEx_SelectedIndexChanged);
		}

		#endregion // *** end of region Construction & Destruction ***


		#region Generated

		/// <summary>
		/// Destroys this instance freeing all registered resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// The filter registered in OnLoad would otherwise keep the disposed view alive.
			if (disposing)
				Application.RemoveMessageFilter(this);
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._listViewEx = new ListViewEx();
			this.SuspendLayout();
			// 
			// _listViewEx
			// 
			this._listViewEx.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listViewEx.FullRowSelect = true;
			this._listViewEx.Name = "_listViewEx";
			this._listViewEx.Size = new System.Drawing.Size(320, 240);
			this._listViewEx.TabIndex = 0;
			this._listViewEx.View = System.Windows.Forms.View.Details;
			this._listViewEx.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnListViewEx_MouseUp);
			this._listViewEx.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnListViewEx_KeyUp);
			// 
			// TableView
			// 
			this.Controls.Add(this._listViewEx);
			this.Name = "TableView";
			this.Size = new System.Drawing.Size(320, 240);
			this.ResumeLayout(false);
		}

		#endregion // *** end of region Generated ***


		#region Methods

		/// <summary>
		/// Called when the control is loaded; registers this instance as message filter.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Registers for application-wide message filtering, so PreFilterMessage sees key-down
			// messages before they are dispatched.
			Application.AddMessageFilter(this);
		}

		#endregion // *** end of region Methods ***


		#region Properties

		/// <summary>
		/// The collection of all columns that appear in this TableView.
		/// </summary>
		[Category("Behavior")]
		[Description("The collection of all column headers that appear in the control")]
		[Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TableColumnHeaderCollection Columns => _columns;

		/// <summary>
		/// The collection of all cells that appear in this TableView.
		/// </summary>
		[Browsable(false)]
		public TableCellMatrix Cells => _cells;

		/// <summary>
		/// The background color of this TableView.
		/// </summary>
		public override Color BackColor
		{
			get => base.BackColor;
			set
			{
				// Only a real change is applied, mirrored to the list view and announced, so
				// assigning the current value raises no PropertyChanged. The remaining appearance
				// and behavior properties follow the same rule.
				if (value != BackColor)
				{
					base.BackColor = value;
					_listViewEx.BackColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));
				}
			}
		}

		/// <summary>
		/// The background image of this TableView.
		/// </summary>
		public override Image BackgroundImage
		{
			get => base.BackgroundImage;
			set
			{
				if (value != BackgroundImage)
				{
					base.BackgroundImage = value;
					_listViewEx.BackgroundImage = value;
					OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImage"));
				}
			}
		}

		/// <summary>
		/// The border style of this TableView.
		/// </summary>
		[Category("Appearance")]
		[Description("Border style of the control")]
		[DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			// The state lives only in the list view, so this property has no backing field of its
			// own. GridLines, HideSelection, MultiSelect and HeaderStyle work the same way.
			get => _listViewEx.BorderStyle;
			set
			{
				if (value != _listViewEx.BorderStyle)
				{
					_listViewEx.BorderStyle = value;
					OnPropertyChanged(new PropertyChangedEventArgs("BorderStyle"));
				}
			}
		}

		/// <summary>
		/// Grid lines flag of this TableView.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether grid lines appear between the rows and columns containing the cells in the control")]
		[DefaultValue(false)]
		public bool GridLines
		{
			get => _listViewEx.GridLines;
			set
			{
				if (value != _listViewEx.GridLines)
				{
					_listViewEx.GridLines = value;
					OnPropertyChanged(new PropertyChangedEventArgs("GridLines"));
				}
			}
		}

		/// <summary>
		/// Hide selection flag of this TableView.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the selected item in the control remains highlighted when the control loses focus")]
		[DefaultValue(true)]
		public bool HideSelection
		{
			get => _listViewEx.HideSelection;
			set
			{
				if (value != _listViewEx.HideSelection)
				{
					_listViewEx.HideSelection = value;
					OnPropertyChanged(new PropertyChangedEventArgs("HideSelection"));
				}
			}
		}

		/// <summary>
		/// Multi-select flag of this TableView.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether multiple rows can be selected")]
		[DefaultValue(true)]
		public bool MultiSelect
		{
			get => _listViewEx.MultiSelect;
			set
			{
				if (value != _listViewEx.MultiSelect)
				{
					_listViewEx.MultiSelect = value;
					OnPropertyChanged(new PropertyChangedEventArgs("MultiSelect"));
				}
			}
		}

		/// <summary>
		/// Header style of this TableView.
		/// </summary>
		[Category("Behavior")]
		[Description("The column header style")]
		[DefaultValue(ColumnHeaderStyle.Clickable)]
		public ColumnHeaderStyle HeaderStyle
		{
			get => _listViewEx.HeaderStyle;
			set
			{
				if (value != _listViewEx.HeaderStyle)
				{
					_listViewEx.HeaderStyle = value;
					OnPropertyChanged(new PropertyChangedEventArgs("HeaderStyle"));
				}
			}
		}

		#endregion // *** end of region Properties ***


		#region Methods

		/// <summary>
		/// Returns the bounding rectangle of a cell.
		/// </summary>
		/// <param name="nRow">The index of the row we check.</param>
		/// <param name="nColumn">The index of the column we check.</param>
		/// <returns>The bounding rectangle of a cell.</returns>
		public Rectangle GetCellBounds(int nRow, int nColumn)
		{
			// Takes the row's rectangle from the list view, then narrows it to one column by
			// summing the widths of the columns before it. With widths 80, 120 and 60, column 2
			// starts 200 pixels right of the item's X and is 60 wide.
			Rectangle rect = _listViewEx.GetItemRect(nRow);
			rect.Width = _columns[nColumn].Width;
			for (int i = 0; i < nColumn; ++i)
			{
				rect.X += _columns[i].Width;
			}
			return rect;
		}

		/// <summary>
		/// Returns the index of the cell at a given position.
		/// </summary>
		/// <param name="x">x position.</param>
		/// <param name="y">y position.</param>
		/// <param name="nRow">The index of the row at the given position or -1.</param>
		/// <param name="nColumn">The index of the column at the given position or -1.</param>
		/// <returns>true if successful.</returns>
		public bool GetCellAt(int x, int y, out int nRow, out int nColumn)
		{
			// The list view finds the row. The column is then found by testing each column's
			// bounds in turn, so a point right of the last column yields false even when it is on
			// a row.
			ListViewItem item = _listViewEx.GetItemAt(x, y);
			if (item != null)
			{
				nRow = item.Index;
				for (int i = 0; i < _columns.Count; ++i)
				{
					if (GetCellBounds(nRow, i).Contains(x, y))
					{
						nColumn = i;
						return true;
					}
				}
			}
			// Both outputs are -1 whenever no cell is hit.
			nRow = nColumn = -1;
			return false;
		}

		/// <summary>
		/// Returns whether the specified cell is selected.
		/// </summary>
		/// <param name="nRow">The cell's row.</param>
		/// <param name="nColumn">The cell's column.</param>
		public bool IsSelected(int nRow, int nColumn) => _listViewEx.IsSelected(nRow, nColumn);

		/// <summary>
		/// Returns whether the specified cell is focused.
		/// </summary>
		/// <param name="nRow">The cell's row.</param>
		/// <param name="nColumn">The cell's column.</param>
		public bool IsFocused(int nRow, int nColumn) => _listViewEx.IsFocused(nRow, nColumn);

		/// <summary>
		/// The currently focused cell.
		/// </summary>
		public TableCell FocusedCell => _listViewEx.FocusedCell;

		/// <summary>
		/// Starts editing of a cell.
		/// </summary>
		/// <param name="nRow">The cell's row.</param>
		/// <param name="nColumn">The cell's column.</param>
		/// <returns>true if editing has started; false if it is not possible.</returns>
		public bool BeginEdit(int nRow, int nColumn)
		{
			// Any open edit is committed first, so at most one editor control exists at a time,
			// even when the same cell is requested again.
			EndEdit(false);
			// An empty slot, a cell marked NoEdit, or one with no effective editor, cannot be
			// edited, and false is returned before any event is raised.
			if (Cells[nRow, nColumn] == null || Cells[nRow, nColumn].NoEdit)
				return false;

			TableCell cell = _cells[nRow, nColumn];
			ITableCellEditor editor = cell.EffectiveEditor;
			if (editor == null)
				return false;

			// BeforeCellEdit handlers may set CancelEdit, which stops the edit before the editor
			// creates any control.
			CellEditEventArgs args = new CellEditEventArgs(cell, cell.Value);
			OnBeforeCellEdit(args);
			if (args.CancelEdit)
				return false;

			bool needGrid = false;
			// The editor builds the control and may set needGrid. A null control means the editor
			// declined, and the table state is left untouched.
			Control editControl = editor.BeginEdit(this, nRow, nColumn, ref needGrid);
			if (editControl != null)
			{
				// Records the cell, then hosts the control inside the list view at exactly the
				// cell's rectangle and gives it focus.
				_editControl = editControl;
				_nEditingRow = nRow;
				_nEditingColumn = nColumn;
				_editControl.Visible = true;
				_listViewEx.Controls.Add(_editControl);
				_editControl.Bounds = GetCellBounds(nRow, nColumn);
				_editControl.Focus();

				// When the editor sets needGrid, the just-hosted control is closed again through
				// EndEdit(false), which runs the accept path, and the caller gets false.
				if (needGrid)
				{
					EndEdit(false);
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Ends editing of a cell.
		/// </summary>
		/// <param name="bCancel">true to cancel editing; false to finish editing.</param>
		public void EndEdit(bool bCancel)
		{
			// Without an open editor this method does nothing, which is why BeginEdit can call it
			// unconditionally.
			if (_editControl != null)
			{
				CellEditEventArgs args = null;
				TableCell cell = _cells[_nEditingRow, _nEditingColumn];
				ITableCellEditor editor = cell.EffectiveEditor;
				if (editor != null)
				{
					if (!bCancel)
					{
						try
						{
							// The editor reads the edited value out of its control. Any exception
							// it throws is treated as input the user must correct.
							Object value = editor.AcceptEdit(this, _nEditingRow, _nEditingColumn, _editControl);
							args = new CellEditEventArgs(cell, value);
						}
						catch (Exception e)
						{
							// The indices are saved because EndEdit(true) resets them to -1. The
							// edit is cancelled, the message is shown, and the same cell is
							// reopened so the user can try again. Returning here skips
							// AfterCellEdit.
							int nRow = _nEditingRow;
							int nColumn = _nEditingColumn;
							EndEdit(true);
							MessageBox.Show(this, e.Message);
							BeginEdit(nRow, nColumn);
							return;
						}
					}
					else
					{
						// A cancelled edit carries a null value, and the write-back check below
						// never applies it.
						args = new CellEditEventArgs(cell, null);
					}
				}
				else
				{
					args = new CellEditEventArgs(cell, null);
				}

				// Focus is moved back to the list view before the editor is removed, so it returns
				// to the table rather than staying on a control that leaves the form. Where the
				// focus has gone to another control already, it stays there.
				if (_editControl.ContainsFocus)
					_listViewEx.Focus();
				_listViewEx.Controls.Remove(_editControl);
				_editControl = null;
				// Editing state is cleared before AfterCellEdit is raised, so handlers see no open
				// edit and may start a new one.
				_nEditingRow = -1;
				_nEditingColumn = -1;

				// AfterCellEdit handlers can veto the value through CancelEdit. A null value is
				// never written, so this path cannot set a cell to null. Writing cell.Value can
				// reach CellValueChanged through OnCellPropertyChanged when the cell reports a
				// "Value" change.
				OnAfterCellEdit(args);
				if (!bCancel && !args.CancelEdit && args.Value != null)
				{
					cell.Value = args.Value;
				}
			}
		}

		/// <summary>
		/// Inserts a BeginUpdate call into the underlying ListView.
		/// </summary>
		public void BeginUpdate() => _listViewEx.BeginUpdate();

		/// <summary>
		/// Inserts an EndUpdate call into the underlying ListView.
		/// </summary>
		public void EndUpdate() => _listViewEx.EndUpdate();

		/// <summary>
		/// Ensures that the cell is visible.
		/// </summary>
		/// <param name="nRow">The cell's row.</param>
		/// <param name="nColumn">The cell's column.</param>
		public void EnsureVisible(int nRow, int nColumn) => _listViewEx.ScrollToCell(nRow, nColumn);

		/// <summary>
		/// Checks the 1-Click-Edit flag of a cell.
		/// </summary>
		/// <param name="nRow">The cell's row.</param>
		/// <param name="nColumn">The cell's column.</param>
		/// <returns>true if One-Click-Edit is allowed for the cell; false otherwise.</returns>
		public bool AllowOneClickEdit(int nRow, int nColumn)
		{
			// Returns false for an empty cell or one without an effective editor. Otherwise the
			// editor's OneClickEdit flag decides.
			TableCell cell = Cells[nRow, nColumn];
			if (cell == null)
				return false;
			ITableCellEditor editor = cell.EffectiveEditor;
			if (editor == null)
				return false;
			return editor.OneClickEdit;
		}

		/// <summary>
		/// The indices of the rows that are currently selected.
		/// </summary>
		public int[] SelectedRows
		{
			get => _listViewEx.SelectedRows;
			set => _listViewEx.SelectedRows = value;
		}

		/// <summary>
		/// Selects a single row.
		/// </summary>
		/// <param name="nRow">The index to select.</param>
		public void SelectRow(int nRow) => SelectedRows = new int[] { nRow };

		/// <summary>
		/// Invalidates a cell.
		/// </summary>
		/// <param name="nRow">The cell's row.</param>
		/// <param name="nColumn">The cell's column.</param>
		public void Invalidate(int nRow, int nColumn)
		{
			// Repaints only the cell's rectangle instead of the whole list view.
			Rectangle rect = GetCellBounds(nRow, nColumn);
			_listViewEx.Invalidate(rect);
		}

		internal void UpdateColumnHeaderWidths()
		{
			// Copies widths from the list view columns, for example after the user drags a header,
			// back into the column models. The indices match because attach and detach keep both
			// column lists aligned.
			for (int i = 0; i < _columns.Count; ++i)
			{
				ColumnHeader header = _listViewEx.Columns[i];
				_columns[i].Width = header.Width;
			}
		}

		/// <summary>
		/// Raises the AfterCellEdit event.
		/// </summary>
		/// <param name="e">A CellEditEventArgs containing the data.</param>
		protected virtual void OnAfterCellEdit(CellEditEventArgs e)
		{
			// Handlers receive this TableView as sender, and they may set CancelEdit on the shared
			// arguments to influence EndEdit.
			if (_ehAfterCellEdit != null)
				_ehAfterCellEdit.Invoke(new object[] { this, e });
		}

		/// <summary>
		/// Raises the BeforeCellEdit event.
		/// </summary>
		/// <param name="e">A CellEditEventArgs containing the data.</param>
		protected virtual void OnBeforeCellEdit(CellEditEventArgs e)
		{
			// The same argument object is read back by BeginEdit after all handlers ran, so any
			// handler setting CancelEdit stops the edit.
			if (_ehBeforeCellEdit != null)
				_ehBeforeCellEdit.Invoke(new object[] { this, e });
		}

		/// <summary>
		/// Raises the ContextMenuTrigger event.
		/// </summary>
		/// <param name="e">A TableViewExContextMenuEventArgs containing the data.</param>
		protected virtual void OnContextMenuTrigger(TableViewExContextMenuEventArgs e)
		{
			// A null Cell in the arguments means the position is not over any cell.
			if (_ehContextMenuTrigger != null)
				_ehContextMenuTrigger.Invoke(new object[] { this, e });
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="e">A PropertyChangedEventArgs containing the data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_ehPropertyChanged != null)
				_ehPropertyChanged.Invoke(new object[] { this, e });
		}

		/// <summary>
		/// Called when any cell property changed.
		/// </summary>
		protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			TableCell cell = sender as TableCell;
			// Every property change repaints the cell once the list is shown. Only "Value" changes
			// of attached cells are forwarded, wrapped in a CellValueChangedEventArgs.
			if (cell != null && _listViewEx.IsHandleCreated)
				cell.Invalidate();
			if (e.PropertyName.Equals("Value") && cell != null && _ehCellValueChanged != null)
				_ehCellValueChanged.Invoke(new object[] { this, new CellValueChangedEventArgs(cell) });
		}

		#endregion // *** end of region Methods ***


		#region EventHandlers

		/// <summary>
		/// Called when the columns are being cleared.
		/// </summary>
		private void OnColumnsClearing()
		{
			// Before the columns are cleared, every attached cell in the current grid is unhooked
			// so none keeps a reference to this view.
			for (int nRow = _cells.RowCount - 1; nRow >= 0; --nRow)
			{
				for (int nColumn = _columns.Count - 1; nColumn >= 0; --nColumn)
				{
					TableCell oldCell = _cells[nRow, nColumn];
					if (oldCell != null)
						DetachCell(nRow, nColumn, oldCell);
				}
			}

			// Columns are detached from the last index down, so each RemoveAt in
			// DetachColumnHeader hits an index that still exists.
			for (int i = _columns.Count - 1; i >= 0 ; --i)
			{
				DetachColumnHeader(i, _columns[i]);
			}
		}

		/// <summary>
		/// Called when a column is inserted to the collection.
		/// </summary>
		/// <param name="nIndex">The index at which the new element is inserted.</param>
		/// <param name="value">The value to insert.</param>
		private void OnColumnsInserted(int nIndex, object value)
		{
			AttachColumnHeader(nIndex, (TableColumnHeader)value);
		}

		/// <summary>
		/// Called when a column is removed from the collection.
		/// </summary>
		/// <param name="nIndex">The index at which the element is removed.</param>
		/// <param name="value">The value to remove.</param>
		private void OnColumnsRemoved(int nIndex, object value)
		{
			// The removed column's cells are unhooked in every row before the list view column and
			// matrix column are dropped.
			for (int nRow = _cells.RowCount - 1; nRow >= 0; --nRow)
			{
				TableCell oldCell = _cells[nRow, nIndex];
				if (oldCell != null)
					DetachCell(nRow, nIndex, oldCell);
			}

			// The header is passed in because it is no longer in _columns at this point.
			DetachColumnHeader(nIndex, (TableColumnHeader)value);
		}

		/// <summary>
		/// Called when a cell of the matrix is replaced.
		/// </summary>
		private void OnCellsChanged(int nRow, int nColumn, TableCell oldCell, TableCell newCell)
		{
			// Replacing a cell unhooks the old one and hooks the new one. Either may be null when
			// a slot is emptied or first filled.
			if (oldCell != null)
				DetachCell(nRow, nColumn, oldCell);

			if (newCell != null)
				AttachCell(nRow, nColumn, newCell);
		}

		/// <summary>
		/// Called when a new row is inserted to the matrix.
		/// </summary>
		/// <param name="nRow">The index of the new row.</param>
		private void OnCellsInserted(int nRow)
		{
			// A new row gets a list view item at the same index, with one empty text slot per
			// current column, so items and matrix rows stay aligned.
			ListViewItem item = new ListViewItem(new string[_columns.Count]);
			_listViewEx.Items.Insert(nRow, item);
		}

		/// <summary>
		/// Called when a row is removed from the matrix.
		/// </summary>
		/// <param name="nRow">The index of the row being removed.</param>
		/// <param name="cells">The cells of that row.</param>
		private void OnCellsRemoved(int nRow, TableCell[] cells)
		{
			// The removed row's cells arrive as an array indexed by column. Each non-null one is
			// unhooked before the matching item is removed.
			for (int nColumn = _columns.Count - 1; nColumn >= 0; --nColumn)
			{
				if (cells[nColumn] != null)
					DetachCell(nRow, nColumn, cells[nColumn]);
			}
			_listViewEx.Items.RemoveAt(nRow);
		}

		/// <summary>
		/// Called when any column header property changes.
		/// </summary>
		private void OnColumnHeaderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any header property change copies text, alignment and width to the list view column
			// at the header's index, whichever property changed, and repaints the cells, which
			// may draw through the header's renderer.
			TableColumnHeader header = (TableColumnHeader)sender;
			ColumnHeader item = _listViewEx.Columns[header.Index];
			item.Text = header.Text;
			item.TextAlign = header.TextAlign;
			item.Width = header.Width;
			_listViewEx.Invalidate();
		}

		/// <summary>
		/// Called when key is up.
		/// </summary>
		private void OnListViewEx_KeyUp(object sender, KeyEventArgs e)
		{
			// The Apps (context menu) key raises ContextMenuTrigger at the centre of the focused
			// cell. Bounds of (100, 40, 80, 20) give the point (140, 50). Without a focused cell
			// nothing is raised.
			if (e.KeyData == Keys.Apps)
			{
				TableCell focusedCell = _listViewEx.FocusedCell;
				if (focusedCell != null)
				{
					Point pos = focusedCell.Bounds.Location;
					pos.Offset(focusedCell.Bounds.Width / 2, focusedCell.Bounds.Height / 2);
					OnContextMenuTrigger(new TableViewExContextMenuEventArgs(pos, focusedCell));
				}
			}
		}

		/// <summary>
		/// Called when mouse button is up.
		/// </summary>
		private void OnListViewEx_MouseUp(object sender, MouseEventArgs e)
		{
			// Only a plain right click, with no modifier keys held, raises the event.
			if (e.Button == MouseButtons.Right && (ModifierKeys == 0))
			{
				int nRow;
				int nColumn;
				TableCell cell = null;
				// The event is raised even off any cell, with a null Cell, so handlers can offer a
				// table-wide menu. The position is the mouse point in list view coordinates.
				if (GetCellAt(e.X, e.Y, out nRow, out nColumn))
				{
					cell = Cells[nRow, nColumn];
				}
				Point pos = new Point(e.X, e.Y);
				OnContextMenuTrigger(new TableViewExContextMenuEventArgs(pos, cell));
			}
		}

		/// <summary>
		/// Attaches a column header to this TableView.
		/// </summary>
		/// <param name="nIndex">The index at which the column header will be inserted.</param>
		/// <param name="column">The column header.</param>
		private void AttachColumnHeader(int nIndex, TableColumnHeader column)
		{
			// Links the header to this view and listens for its changes. It then inserts the list
			// view column and the matrix column at the same index, keeping the two column lists
			// parallel.
			column.SetTableView(this);
			column.PropertyChanged += OnColumnHeaderPropertyChanged;
			_listViewEx.Columns.Insert(nIndex, column.Text, column.Width, column.TextAlign);
			_cells.InsertColumn(nIndex);
		}

		/// <summary>
		/// Detaches a column header from this TableView.
		/// </summary>
		/// <param name="nIndex">The index of the column header to detach.</param>
		/// <param name="column">The column header.</param>
		private void DetachColumnHeader(int nIndex, TableColumnHeader column)
		{
			// Reverses AttachColumnHeader: the subscription and the back reference are dropped
			// before the list view column and matrix column at that index are removed.
			column.PropertyChanged -= OnColumnHeaderPropertyChanged;
			column.SetTableView(null);
			_listViewEx.Columns.RemoveAt(nIndex);
			_cells.RemoveColumn(nIndex);
		}

		/// <summary>
		/// Attaches a cell to this TableView.
		/// </summary>
		/// <param name="nRow">The row index of the cell.</param>
		/// <param name="nColumn">The column index of the cell.</param>
		/// <param name="cell">The cell to attach.</param>
		private void AttachCell(int nRow, int nColumn, TableCell cell)
		{
			// Once attached, the cell refers to this view and its property changes reach
			// OnCellPropertyChanged. DetachCell undoes both.
			cell.SetTableView(this);
			cell.PropertyChanged += OnCellPropertyChanged;
		}

		/// <summary>
		/// Detaches a cell from this TableView.
		/// </summary>
		/// <param name="nRow">The row index of the cell.</param>
		/// <param name="nColumn">The column index of the cell.</param>
		/// <param name="cell">The cell to detach.</param>
		private void DetachCell(int nRow, int nColumn, TableCell cell)
		{
			cell.SetTableView(null);
			cell.PropertyChanged -= OnCellPropertyChanged;
		}

		private void _listViewEx_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The event is forwarded with the list view as sender, not this TableView.
			if (_ehSelectedIndexChanged != null)
				_ehSelectedIndexChanged.Invoke(new object[] { sender, e });
		}
		#endregion // ** end of region EventHandlers ***


		#region IMessageFilter members

		/// <summary>
		/// Filters out a message before it is dispatched.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			// Only key-down messages are handled, and only while an editor is open and has the
			// focus, so they are addressed to it. The IsDisposed check matters because the filter
			// sees messages for the whole application.
			if (m.Msg == (int)WindowsMessages.WM_KEYDOWN && !IsDisposed && _editControl != null && _editControl.ContainsFocus)
			{
				// The low 16 bits of WParam carry the virtual-key code, which maps directly onto
				// Keys.
				Keys key = (Keys)((int)(m.WParam.ToInt64() & 0xffff));
				switch (key)
				{
					// Return commits the edit and Escape cancels it. Returning true consumes the
					// message so no control receives it. Any other key passes through.
					case Keys.Return:
						EndEdit(false);
						return true;
					case Keys.Escape:
						EndEdit(true);
						return true;
				}
			}
			return false;
		}

		#endregion // *** end of region IMessageFilter members ***
	}

	/// <summary>
	/// Class containing event arguments for TableView.CellValueChangedHandler.
	/// </summary>
	public class CellValueChangedEventArgs
	{
		#region Attributes
		/// <summary>
		/// Holds the cell whose value changed, as passed by OnCellPropertyChanged.
		/// </summary>
		protected TableCell _cell;
		#endregion	// *** end of region Attributes ***

		#region Construction

		/// <summary>
		/// Initializes a new instance of the CellValueChangedEventArgs class.
		/// </summary>
		/// <param name="cell">The Cell.</param>
		public CellValueChangedEventArgs(TableCell cell)
		{
			_cell = cell;
		}

		#endregion	// ** end of Construction region ***


		#region Access

		/// <summary>
		/// The Cell.
		/// </summary>
		public TableCell Cell => _cell;

		#endregion // *** end of region Access ***
	}

	/// <summary>
	/// Class containing event arguments for TableView.BeforeCellEditHandler 
	/// and TableView.AfterCellEditHandler.
	/// </summary>
	public class CellEditEventArgs
	{
		#region Attributes
		/// <summary>
		/// Holds the edited cell, the value it would receive (null for BeforeCellEdit's initial
		/// value or after a cancel), and a veto flag shared with handlers.
		/// </summary>
		protected TableCell _cell;
		protected object _value;
		protected bool _cancel;
		#endregion	// *** end of region Attributes ***


		#region Construction

		/// <summary>
		/// Initializes a new instance of the CellEditEventArgs class.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="newValue">The value.</param>
		public CellEditEventArgs(TableCell cell, object newValue)
		{
			// CancelEdit starts false. In BeforeCellEdit it prevents the editor from opening, and
			// in AfterCellEdit it keeps the value from being written.
			_cell = cell;
			_value = newValue;
		}

		#endregion	// ** end of Construction region ***


		#region Access

		/// <summary>
		/// The Cell.
		/// </summary>
		public TableCell Cell => _cell;

		/// <summary>
		/// The edited value.
		/// </summary>
		public object Value => _value;

		/// <summary>
		/// Whether the edit operation is about to be cancelled.
		/// </summary>
		public bool CancelEdit
		{
			get => _cancel;
			set => _cancel = value;
		}
		#endregion	// *** end of region Access ***
	}

	/// <summary>
	/// Class containing event arguments for TableView.ContextMenuHandler.
	/// </summary>
	public class TableViewExContextMenuEventArgs
	{
		#region Attributes
		/// <summary>
		/// Holds the cell under the trigger point, which is null off any cell, and the point where
		/// a menu should appear.
		/// </summary>
		protected TableCell _cell;
		protected System.Drawing.Point _clientPosition;
		#endregion	// *** end of region Attributes ***


		#region Construction

		/// <summary>
		/// Initializes a new instance of the TableViewExContextMenuEventArgs class.
		/// </summary>
		/// <param name="position">The clicked position.</param>
		/// <param name="cell">The cell located at that position.</param>
		public TableViewExContextMenuEventArgs(System.Drawing.Point position, TableCell cell)
		{
			_cell = cell;
			_clientPosition = position;
		}

		#endregion	// ** end of Construction region ***


		#region Access

		/// <summary>
		/// The cell located at the position that was clicked or null.
		/// </summary>
		public TableCell Cell => _cell;

		/// <summary>
		/// The position in client coordinates.
		/// </summary>
		public System.Drawing.Point ClientPosition => _clientPosition;

		#endregion // *** end of region Access ***
	}
}
