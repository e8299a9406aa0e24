/*
 * Describes one column of a TableView: its caption, alignment, width, sort state, an arbitrary
 * Value, and the renderer and editor used for its cells. Each setter that changes a value raises
 * PropertyChanged through a WeakMulticastDelegate, so the owning view can react. The view attaches
 * itself through SetTableView, after which Index reports the column's position in its Columns
 * list. The internal EffectiveRenderer and EffectiveEditor resolve what cells actually use,
 * falling back to string defaults when nothing is set and withholding the editor when NoEdit is
 * true.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class TableColumnHeader : Component, ICloneable
	{
		/// <summary>
		/// Owning view; null until SetTableView attaches it, and the only link Index relies on.
		/// </summary>
		private TableView _tableView;
		private HorizontalAlignment _textAlign;
		private object _value;
		private bool _bNoEdit;
		private IComparer _sorter;
		private SortOrder _sorting;
		private ITableCellRenderer _renderer;
		private ITableCellEditor _editor;
		private System.ComponentModel.Container components;
		
		/// <summary>
		/// Registers with the given container before initializing, so the container tracks this
		/// component alongside its others.
		/// </summary>
		public TableColumnHeader(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}
		
		public TableColumnHeader()
		{
			InitializeComponent();
		}

		[Browsable(false)]
		public TableView TableView // Readonly
		{
			get
			{
				return _tableView;
			}
		}

		/// <summary>
		/// Attaching succeeds only when no view is set yet, or when detaching with null; going from
		/// view A straight to view B throws, so B can only be set after a null detach.
		/// </summary>
		internal void SetTableView(TableView tableView)
		{
			if (_tableView != null && tableView != null)
			{
				throw new InvalidOperationException("This TableColumnHeader is already associated with another TableView.");
			}
			_tableView = tableView;
		}

		[Browsable(false)]
		public int Index // Readonly
		{
			// Returns -1 when detached; IndexOf also gives -1 if the view's Columns no longer
			// holds this header.
			get
			{
				if (_tableView == null)
					return -1;
				return _tableView.Columns.IndexOf(this);
			}
		}

		[Category("Appearance")]
		[Description("The text displayed in the column header")]
		[DefaultValue("Column")] 
		public string Text
		{
			get
			{
				return _stText;
			}
			set
			{
				// Raises PropertyChanged only on a real change; string != compares contents, not
				// references.
				if (value != _stText)
				{
					_stText = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Text"));
				}
			}
		}
		private string _stText		= "Column";
		
		[Category("Appearance")]
		[Description("The horizontal alignment of the text displayed in the column header")] 
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return _textAlign;
			}
			set
			{
				if (value != _textAlign)
				{
					_textAlign = value;
					// Rebuilds the fallback renderer so that columns without an explicit Renderer
					// draw their text with the new alignment.
					_defaultRenderer = new StringTableCellRenderer(value);
					OnPropertyChanged(new PropertyChangedEventArgs("TextAlign"));
				}
			}
		}

		[Category("Appearance")]
		[Description("The width of the column")] 
		[DefaultValue(90)]
		public int Width
		{
			get
			{
				return _nWidth;
			}
			set
			{
				if (value != _nWidth)
				{
					_nWidth = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Width"));
				}
			}
		}
		private int _nWidth					= 90;

		[Browsable(false)]
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Unlike the other setters, this raises PropertyChanged even when the same value
				// is assigned again.
				_value = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Value"));
			}
		}
		
		[Browsable(false)]
		public IComparer Sorter
		{
			get
			{
				return _sorter;
			}
			set
			{
				if (value != _sorter)
				{
					_sorter = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Sorter"));
				}
			}
		}

		[Category("Behavior")]
		[Description("The sort order of this column header")] 
		[DefaultValue(SortOrder.None)]
		public SortOrder Sorting
		{
			get
			{
				return _sorting;
			}
			set
			{
				if (value != _sorting)
				{
					_sorting = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Sorting"));
				}
			}
		}
		
		[Category("Behavior")]
		[Description("If true, the column is not editable")]
		[DefaultValue(false)]
		public bool NoEdit
		{
			get
			{
				return _bNoEdit;
			}
			set
			{
				if (value != _bNoEdit)
				{
					_bNoEdit = value;
					OnPropertyChanged(new PropertyChangedEventArgs("NoEdit"));
				}
			}
		}
		
		private ITableCellRenderer	_defaultRenderer 
			= new StringTableCellRenderer(HorizontalAlignment.Left);
		public ITableCellRenderer Renderer
		{
			get
			{
				return _renderer;
			}
			set
			{
				if (value != _renderer)
				{
					_renderer		= value;
					OnPropertyChanged(new PropertyChangedEventArgs("Renderer"));
				}			
			}
		}
		/// <summary>
		/// Cells should use this rather than Renderer: a null Renderer means the string renderer
		/// kept in step with TextAlign.
		/// </summary>
		internal ITableCellRenderer EffectiveRenderer
		{
			get
			{
				if (_renderer == null)
					return _defaultRenderer;
				return _renderer;
			}
		}
		
		private ITableCellEditor	_defaultEditor	= new StringTableCellEditor();
		public ITableCellEditor Editor
		{
			get
			{
				return _editor;
			}
			set
			{
				if (value != _editor)
				{
					_editor			= value;
					OnPropertyChanged(new PropertyChangedEventArgs("Editor"));
				}			
			}
		}
		internal ITableCellEditor EffectiveEditor
		{
			get
			{
				// NoEdit overrides any assigned editor; a null result tells callers the column
				// cannot be edited.
				if (NoEdit)
					return null;
				if (_editor == null)
					return _defaultEditor;
				return _editor;
			}
		}

		public void Sort()
		{
		}

		/// <summary>
		/// Erstellt eine Kopie der Spalte
		/// </summary>
		/// <returns>Kopie der Spalte</returns>
		public object Clone()
		{
			// The copy is a new header with no TableView attached. Value is cloned when it
			// implements ICloneable and shared otherwise, while the Sorter, Renderer and Editor
			// references are shared with the source. Assigning TextAlign rebuilds the copy's
			// default renderer whenever it differs from Left.
			return new TableColumnHeader()
				{
					Text		= Text,
					TextAlign	= TextAlign,
					Width		= Width,
					Value		= (Value is ICloneable ? (Value as ICloneable).Clone() : Value),
					Sorter		= Sorter,
					Sorting		= Sorting,
					NoEdit		= NoEdit,
					Renderer	= Renderer,
					Editor		= Editor
				};
		}

		public delegate void PropertyChangedHandler(object sender, PropertyChangedEventArgs e);
		private WeakMulticastDelegate _ehPropertyChanged;
		[Category("Property Changed")]
		[Description("Occurs when the property changed")] 
		public event PropertyChangedHandler PropertyChanged
		{
			add
			{
				// Handlers are kept in a WeakMulticastDelegate instead of a plain delegate field.
				_ehPropertyChanged	= WeakMulticastDelegate.CombineUnique(_ehPropertyChanged, value);
			}
			remove
			{
				_ehPropertyChanged	= WeakMulticastDelegate.Remove(_ehPropertyChanged, value); 
			}
		}
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Nothing is raised until at least one handler has been added.
			if (_ehPropertyChanged != null) 
				_ehPropertyChanged.Invoke(this, e);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
