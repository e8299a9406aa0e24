using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Defines a single table cell.
	/// </summary>
	public class TableCell : Component, ICloneable
	{
		/// <summary>
		/// The method that will handle the <see cref="PropertyChanged"/> event of a <see cref="TableCell"/> instance.
		/// </summary>
		public delegate void PropertyChangedHandler(object sender, PropertyChangedEventArgs e);

		/// <summary>
		/// Initializes a new instance of the <see cref="TableCell"/> class with the default settings.
		/// </summary>
		/// <param name="container">The component container to which the new instance will be added.</param>
		public TableCell(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableCell"/> class with the default settings.
		/// </summary>
		public TableCell()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the end user may edit this table cell.
		/// </summary>
		public bool NoEdit
		{
			get { return _bNoEdit; }
			set { _bNoEdit = value; }
		}

		/// <summary>
		/// Gets or sets a custom renderer for this table cell.
		/// </summary>
		/// <value>The table cell renderer. If it is <see langword="null"/>, then the <see cref="ITableCellRenderer"/> of the <see cref="TableColumnHeader"/> is used.</value>
		public ITableCellRenderer Renderer
		{
			get { return _renderer; }
			set
			{
				if (value != _renderer)
				{
					_renderer = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Renderer"));
				}
			}
		}

		/// <summary>
		/// Gets the effective renderer for this table cell.
		/// </summary>
		/// <value>The effective renderer for this table cell.</value>
		internal ITableCellRenderer	                    EffectiveRenderer { get { return _renderer != null ? _renderer : ColumnHeader != null ? ColumnHeader.EffectiveRenderer : null; } }

		/// <summary>
		/// Gets or sets a custom editor for this table cell.
		/// </summary>
		/// <value>The table cell editor. If it is <see langword="null"/>, then the <see cref="ITableCellEditor"/> of the <see cref="TableColumnHeader"/> is used.</value>
		public ITableCellEditor Editor
		{
			get { return _editor; }
			set
			{
				if (value != _editor)
				{
					_editor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Editor"));
				}
			}
		}

		/// <summary>
		/// Gets the effective editor for this table cell.
		/// </summary>
		/// <value>The effective editor for this table cell.</value>
		[Browsable(false)]
		internal ITableCellEditor					EffectiveEditor
		{
			get
			{
				if (NoEdit)
					return null;
				TableColumnHeader columnHeader = ColumnHeader;
				if (columnHeader == null || columnHeader.NoEdit)
					return null;
				return _editor != null ? _editor : columnHeader.EffectiveEditor;
			}
		}
            
		/// <summary>
		/// Gets the <see cref="TableView"/> to which this cell belongs.
		/// </summary>
		/// <value>The <see cref="TableView"/>.</value>
		[Browsable(false)]
		public TableView							TableView { get { return _tableView; } }

		/// <summary>
		/// Sets the table view.
		/// </summary>
		/// <param name="tableView">The table view.</param>
		/// <exception cref="InvalidOperationException">This TableCell is already associated with another TableView.</exception>
		internal void								SetTableView(TableView tableView)
		{
			if (_tableView != null && tableView != null)
				throw new InvalidOperationException("This TableCell is already associated with another TableView.");
			_tableView = tableView;
		}

		/// <summary>
		/// Gets the row number of this <see cref="TableCell"/> within its associated <see cref="TableView"/>.
		/// </summary>
		/// <value>The zero-based index of the row in the associated <see cref="TableView.Rows"/> collection containing this cell.</value>
		[Browsable(false)]
		public int									Row
		{
			get
			{
				int rowIndex, columnIndex;
				if (_tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex))
					return rowIndex;
				return -1;
			}
		}

		/// <summary>
		/// Gets the column number of this <see cref="TableCell"/> within its associated <see cref="TableView"/>.
		/// </summary>
		/// <value>The zero-based index of the column containing this cell.</value>
		[Browsable(false)]
		public int									Column
		{
			get
			{
				int rowIndex, columnIndex;
				if (_tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex))
					return columnIndex;
				return -1;
			}
		}

		/// <summary>
		/// Gets or sets the general-purpose value stored by this cell.
		/// </summary>
		/// <value>The general-purpose value object stored by this cell.</value>
		[Browsable(false)]
		public object								Value
		{
			get { return _value; }
			set
			{
				_value = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Value"));
			}
		}

		/// <summary>
		/// Gets or sets a general-purpose value stored by this cell.
		/// </summary>
		/// <value>The general-purpose value object stored by this cell.</value>
		[Browsable(false)]
		public object Tag
		{
			get { return _tag; }
			set
			{
				_tag = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Tag"));
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of this table cell.
		/// </summary>
		/// <value>The foreground color of this table cell.</value>
		/// <remarks>The renderer might ignore this setting.</remarks>
		[Category("Appearance")]
		[Description("The foreground color of this table cell. The renderer might ignore this setting.")]
		[DefaultValue(typeof(Color), "WindowText")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (value != _foreColor)
				{
					_foreColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color of this table cell.
		/// </summary>
		/// <value>The background color of this table cell.</value>
		/// <remarks>The renderer might ignore this setting.</remarks>
		[Category("Appearance")]
		[Description("The background color of this table cell. The renderer might ignore this setting.")]
		[DefaultValue(typeof(Color), "Window")]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				if (value != _backColor)
				{
					_backColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the font of this table cell.
		/// </summary>
		/// <value>The font of this table cell.</value>
		/// <remarks>The renderer might ignore this setting.</remarks>
		[Category("Appearance")]
		[Description("The font of this table cell. The renderer might ignore this setting.")]
		[DefaultValue(null)]
		public Font Font
		{
			get { return _font; }
			set
			{
				if (value != _font)
				{
					_font = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Font"));
				}
			}
		}

		/// <summary>
		/// Gets the bounding rectangle of this table cell.
		/// </summary>
		/// <value>The bounding rectangle of this table cell.</value>
		[Browsable(false)]
		public Rectangle							Bounds
		{
			get
			{
				int rowIndex, columnIndex;
				if (_tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex))
					return _tableView.GetCellBounds(rowIndex, columnIndex);
				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this table cell is selected.
		/// </summary>
		/// <value><see langword="true"/> if this table cell is selected, otherwise <see langword="false"/>.</value>
		[Browsable(false)]
		public bool									Selected
		{
			get
			{
				int rowIndex, columnIndex;
				return _tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex) &&
					_tableView.IsSelected(rowIndex, columnIndex);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this table cell has the focus.
		/// </summary>
		/// <value><see langword="true"/> if this table cell has the focus, otherwise <see langword="false"/>.</value>
		[Browsable(false)]
		public bool									Focused
		{
			get
			{
				int rowIndex, columnIndex;
				return _tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex) &&
					_tableView.IsFocused(rowIndex, columnIndex);
			}
		}

		/// <summary>
		/// Ensures that the table cell is visible, scrolling the contents of the tableview if necessary.
		/// </summary>
		public void									EnsureVisible()
		{
			int rowIndex, columnIndex;
			if (_tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex))
				_tableView.EnsureVisible(rowIndex, columnIndex);
		}

		/// <summary>
		/// Commences an editing session of this table cell.
		/// </summary>
		/// <returns><see langword="true"/> if editing starts successfully; otherwise <see langword="false"/>.</returns>
		public bool									BeginEdit()
		{
			int rowIndex, columnIndex;
			return _tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex) &&
				_tableView.BeginEdit(rowIndex, columnIndex);
		}

		/// <summary>
		/// Forces this table cell to invalidate its client area and immediately redraw itself and any child controls.
		/// </summary>
		public void									Invalidate()
		{
			int rowIndex, columnIndex;
			if (_tableView != null && _tableView.Cells.FindCell(this, out rowIndex, out columnIndex))
				_tableView.Invalidate(rowIndex, columnIndex);
		}

		/// <summary>
		/// Gets the <see cref="TableColumnHeader"/> associated with this cell.
		/// </summary>
		/// <value>The <see cref="TableColumnHeader"/> associated with this cell.</value>
		internal TableColumnHeader ColumnHeader
		{
			get { return _tableView == null ? null : _tableView.Columns[Column]; }
		}

		#region ICloneable Members

		public object Clone()
		{
			return new TableCell()
			{
				Value = this.Value is ICloneable ? ((ICloneable)this.Value).Clone() : this.Value,
				Tag = this.Tag is ICloneable ? ((ICloneable)this.Tag).Clone() : this.Tag,
				NoEdit = this.NoEdit,
				Renderer = this.Renderer,
				Editor = this.Editor,
				ForeColor = this.ForeColor,
				BackColor = this.BackColor,
				Font = this.Font
			};
		}

		#endregion

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_ehPropertyChanged != null)
				_ehPropertyChanged.Invoke(new object[] { this, e });
		}

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Raised after a property value has changed.
		/// </summary>
		public event PropertyChangedHandler PropertyChanged
		{
			add { _ehPropertyChanged = WeakMulticastDelegate.CombineUnique(_ehPropertyChanged, value); }
			remove { _ehPropertyChanged = WeakMulticastDelegate.Remove(_ehPropertyChanged, value); }
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		private TableView								_tableView = null;
		private ITableCellRenderer						_renderer = null;
		private ITableCellEditor						_editor = null;
		private object									_value = null;
		private object									_tag = null;
		private bool									_bNoEdit = false;
		private Color									_foreColor = SystemColors.WindowText;
		private Color									_backColor = SystemColors.Window;
		private Font									_font = null;
		private WeakMulticastDelegate					_ehPropertyChanged = null;
	}
}
