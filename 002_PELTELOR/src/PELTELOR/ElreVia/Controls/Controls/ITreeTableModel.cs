/*
 * Provides tree-table models that expose an invisible root (sentinel) node, a column list and
 * change events, plus a column descriptor and a helper that sorts a node's children in place.
 * AbstractTreeTableModel owns a DefaultTreeTableModel, forwards every query to it and re-raises
 * that model's events with itself as sender. VirtualTreeTableModel keeps its own column list and a
 * sentinel wrapping a copy of the root-node array, and raises only structure and column changes.
 * Its Sort walks the tree through SortUtil, which reorders children with
 * ITreeTableNode.SwapChildren and reports whether anything moved, so StructureChanged fires only
 * when the order actually changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	#region AbstractTreeTableModel

	/// <summary>
	/// Base class that delegates all data and column queries to a private DefaultTreeTableModel;
	/// subclasses change it through UnderlyingModel, and listeners of this class receive events
	/// with this instance, not the inner model, as sender.
	/// </summary>
	public abstract class AbstractTreeTableModel : ITreeTableModel
	{
		#region Implementation of ITreeTableModel
		
		/// <summary>
		/// Gets the sentinel node of the model.
		/// </summary>
		public ITreeTableNode Sentinel
		{
			get { return _defaultModel.Sentinel; }
		}

		/// <summary>
		/// Gets the number of additional columns in the model.
		/// </summary>
		public int ColumnCount
		{
			get { return _defaultModel.ColumnCount; }
		}
		
		/// <summary>
		/// Gets the name of the column model specified by nColumnIndex.
		/// </summary>
		/// <param name="nColumnIndex">Index of the column in this model, in the range [0, ColumnCount].</param>
		/// <returns>Returns the name of the column specified by nColumnIndex.</returns>
		public string GetColumnName(int nColumnIndex)
		{
			return( _defaultModel.GetColumnName(nColumnIndex) );
		}
		public TreeTableViewColumn GetColumn(int nColumnIndex)
		{
			return _defaultModel.GetColumn(nColumnIndex);
		}
		public HorizontalAlignment GetColumnAlignment(int nColumnIndex)
		{
			return( _defaultModel.GetColumnAlignment(nColumnIndex) );
		}
		public ITreeTableViewRenderer GetColumnRenderer(int nColumnIndex)
		{
			return( _defaultModel.GetColumnRenderer(nColumnIndex) );
		}
		public ITreeTableViewEditor GetColumnEditor(int nColumnIndex)
		{
			return( _defaultModel.GetColumnEditor(nColumnIndex) );
		}
		public bool IsColumnEditable(int nColumnIndex)
		{
			return( _defaultModel.IsColumnEditable(nColumnIndex) );
		}
		
		/// <summary>
		/// Sorting is done entirely by the inner model; any events it raises reach this model's
		/// listeners through the handlers wired in the constructor.
		/// </summary>
		public void Sort(ITreeTableNode rootNode, bool bRecursive, System.Collections.IComparer comparer)
		{
			_defaultModel.Sort(rootNode, bRecursive, comparer);
		}
		#endregion

		#region Inheritable event handlers

		/// <summary>
		/// Virtual so a subclass can suppress or extend notifications; the null check skips the
		/// call while the holder field is still null, and Invoke receives the sender and event args
		/// packed into an object array.
		/// </summary>
		public virtual void RaiseChanged(TreeTableModelEventArgs e)
		{
			if( _ehChanged != null )
			{
				_ehChanged.Invoke(new object[] { this, e });
			}
		}
		public virtual void RaiseInserted(TreeTableModelEventArgs e)
		{
			if( _ehInserted != null )
			{
				_ehInserted.Invoke(new object[] { this, e });
			}
		}
		public virtual void RaiseRemoved(TreeTableModelEventArgs e)
		{
			if( _ehRemoved != null )
			{
				_ehRemoved.Invoke(new object[] { this, e });
			}
		}
		public virtual void RaiseStructureChanged(TreeTableModelEventArgs e)
		{
			if( _ehStructureChanged != null )
			{
				_ehStructureChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// ColumnsChanged carries no data of its own, so EventArgs.Empty is passed as the second
		/// argument.
		/// </summary>
		public virtual void RaiseColumnsChanged()
		{
			if( _ehColumnsChanged != null )
			{
				_ehColumnsChanged.Invoke(new object[] { this, EventArgs.Empty });
			}
		}
		#endregion
		
		#region Protected methods

		/// <summary>
		/// Gives subclasses direct access to the inner model; changes made through it surface as
		/// this object's events via the subscriptions made in the constructor.
		/// </summary>
		protected DefaultTreeTableModel UnderlyingModel
		{
			get { return _defaultModel; }
		}
		#endregion
		
		#region Public Events

		public event TreeTableModelEventHandler Changed
		{
			// Handlers live in a WeakMulticastDelegate field instead of a normal event field;
			// CombineUnique and Remove return the new combined value, which then replaces the
			// field.
			add { _ehChanged = WeakMulticastDelegate.CombineUnique(_ehChanged, value); }
			remove { _ehChanged = WeakMulticastDelegate.Remove(_ehChanged, value); }
		}
		
		public event TreeTableModelEventHandler Inserted
		{
			add { _ehInserted = WeakMulticastDelegate.CombineUnique(_ehInserted, value); }
			remove { _ehInserted = WeakMulticastDelegate.Remove(_ehInserted, value); }
		}
		
		public event TreeTableModelEventHandler Removed
		{
			add { _ehRemoved = WeakMulticastDelegate.CombineUnique(_ehRemoved, value); }
			remove { _ehRemoved = WeakMulticastDelegate.Remove(_ehRemoved, value); }
		}
		
		public event TreeTableModelEventHandler StructureChanged
		{
			add { _ehStructureChanged = WeakMulticastDelegate.CombineUnique(_ehStructureChanged, value); }
			remove { _ehStructureChanged = WeakMulticastDelegate.Remove(_ehStructureChanged, value); }
		}

		public event EventHandler ColumnsChanged
		{
			add { _ehColumnsChanged = WeakMulticastDelegate.CombineUnique(_ehColumnsChanged, value); }
			remove { _ehColumnsChanged = WeakMulticastDelegate.Remove(_ehColumnsChanged, value); }
		}
		#endregion

		#region Private Attributes

		/// <summary>
		/// Each event has its own handler holder; all start null, which the Raise methods treat as
		/// having no subscribers.
		/// </summary>
		private WeakMulticastDelegate _ehChanged = null;
		private WeakMulticastDelegate _ehInserted = null;
		private WeakMulticastDelegate _ehRemoved = null;
		private WeakMulticastDelegate _ehStructureChanged = null;
		private WeakMulticastDelegate _ehColumnsChanged = null;
		/// <summary>
		/// Created with the object and never reassigned in this class, so the subscriptions made in
		/// the constructor stay attached to the same instance for the model's lifetime.
		/// </summary>
		private DefaultTreeTableModel _defaultModel = new DefaultTreeTableModel();
		#endregion
		
		#region Private Event Methods

		/// <remarks>This recieves event from the underlying model and raises its own events.</remarks>
		private void OnChanged(object sender, TreeTableModelEventArgs e)
		{
			// Goes through the virtual Raise method, so a subclass override also applies to events
			// forwarded from the inner model.
			RaiseChanged(e);
		}
		
		/// <remarks>This recieves event from the underlying model and raises its own events.</remarks>
		private void OnColumnsChanged(object sender, EventArgs e)
		{
			RaiseColumnsChanged();
		}

		/// <remarks>This recieves inserted event from the underlying model and raises its own events.</remarks>
		private void OnInserted(object sender, TreeTableModelEventArgs e)
		{
			RaiseInserted(e);
		}
		
		/// <remarks>This recieves removed event from the underlying model and raises its own events.</remarks>
		private void OnRemoved(object sender, TreeTableModelEventArgs e)
		{
			RaiseRemoved(e);
		}
		
		/// <remarks>This recieves structurechanged event from the underlying model and raises its own events.</remarks>
		private void OnStructureChanged(object sender, TreeTableModelEventArgs e)
		{
			RaiseStructureChanged(e);
		}
		#endregion

		#region Constructing
		/// <summary>
		/// Subscribes to all five inner-model events; without these, changes in the inner model
		/// would never reach listeners of this model.
		/// </summary>
		public AbstractTreeTableModel() 
		{
			_defaultModel.Changed += new TreeTableModelEventHandler(OnChanged);
			_defaultModel.ColumnsChanged += new EventHandler(OnColumnsChanged);
			_defaultModel.Inserted += new TreeTableModelEventHandler(OnInserted);
			_defaultModel.Removed += new TreeTableModelEventHandler(OnRemoved);
			_defaultModel.StructureChanged += new TreeTableModelEventHandler(OnStructureChanged);
		}
		#endregion
	}
	#endregion

	#region VirtualTreeTableModel

	/// <summary>
	/// Model whose rows are supplied as a whole through SetRootNodes rather than edited node by
	/// node; column definitions are stored locally, and only StructureChanged and ColumnsChanged
	/// can be raised through its Raise methods.
	/// </summary>
	public class VirtualTreeTableModel : ITreeTableModel
	{
		#region Private Attributes

		/// <summary>
		/// Replaced on each SetRootNodes call and set to an empty sentinel in the constructor, so
		/// Sentinel never returns null.
		/// </summary>
		private SentinelTreeTableNode _sentinel;
		private LList<TreeTableViewColumn> _columns = new LList<TreeTableViewColumn>();
		#endregion

		#region Constructing

		public VirtualTreeTableModel()
		{
			// An empty array gives ChildCount 0 and HasChildren false until SetRootNodes supplies
			// nodes.
			_sentinel = new SentinelTreeTableNode(new ITreeTableNode[0]);
		}
		#endregion

		#region Implementation of ITreeTableModel
		
		public ITreeTableNode Sentinel
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _sentinel; }
		}

		public int ColumnCount
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _columns.Count; }
		}
		
		/// <summary>
		/// Gets the name of the column specified by nColumnIndex.
		/// </summary>
		/// <param name="nColumnIndex">Index of the column in this model, in the range [0, ColumnCount].</param>
		/// <returns>Returns the name of the column specified by nColumnIndex.</returns>
		public string GetColumnName(int nColumnIndex)
		{
			// no range check needed, because list throws ArgumentOutOfRangeException
			return( _columns[nColumnIndex].Name );
		}

		public HorizontalAlignment GetColumnAlignment(int nColumnIndex)
		{
			return _columns[nColumnIndex].Alignment;
		}

		public ITreeTableViewRenderer GetColumnRenderer(int nColumnIndex)
		{
			return _columns[nColumnIndex].Renderer;
		}

		public ITreeTableViewEditor GetColumnEditor(int nColumnIndex)
		{
			return _columns[nColumnIndex].Editor;
		}

		public bool IsColumnEditable(int nColumnIndex)
		{
			// Returns false for every index without consulting the stored columns.
			return false;
		}

		/// <summary>
		/// Appends at the end and returns the new column's index; with three columns already
		/// present it returns 3. If name, renderer or editor is null the TreeTableViewColumn
		/// constructor throws before anything is added, so no ColumnsChanged event is raised.
		/// </summary>
		public virtual int AddColumn(string stName, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
		{
			TreeTableViewColumn column = new TreeTableViewColumn(stName, alignment, renderer, editor, bEditable);

			_columns.Add(column);
			RaiseColumnsChanged();
			return _columns.Count - 1;
		}

		public virtual void InsertColumn(int nColumnIndex, string stName, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
		{
			TreeTableViewColumn column = new TreeTableViewColumn(stName, alignment, renderer, editor, bEditable);
			_columns.Insert(nColumnIndex, column );
			RaiseColumnsChanged();
		}
		
		public virtual void RemoveColumn(int nColumnIndex)
		{
			_columns.RemoveAt(nColumnIndex);
			RaiseColumnsChanged();
		}

		/// <summary>
		/// A null root sorts the top-level nodes under the sentinel, and a null comparer falls back
		/// to SortUtil's default, which requires the nodes to implement IComparable.
		/// StructureChanged is raised only when some child actually moved; its parent is null when
		/// the sentinel was the root.
		/// </summary>
		public void Sort(ITreeTableNode rootNode, bool bRecursive, System.Collections.IComparer comparer)
		{
			if( rootNode == null )
			{
				rootNode = _sentinel;
			}
			if( comparer == null )
			{
				comparer = SortUtil.DEFAULT_COMPARER;
			}
			if( InternalSort( rootNode, bRecursive, comparer) )
			{
				TreeTableModelEventArgs e = new TreeTableModelEventArgs( 
					rootNode != _sentinel ? rootNode : null, -1, null);
				RaiseStructureChanged( e );
			}
		}
		
		/// <summary>
		/// Returns true if any level under rootNode was reordered. Each level is sorted before its
		/// children are visited, a node with no children returns false at once, and with bRecursive
		/// false only the immediate children are sorted.
		/// </summary>
		private bool InternalSort(ITreeTableNode rootNode, bool bRecursive, System.Collections.IComparer comparer)
		{
			bool bResult = false;

			if( rootNode.ChildCount > 0 )
			{
				// sort on current level
				if( SortUtil.QuickSort(rootNode, comparer, 0, rootNode.ChildCount - 1 ) )
				{
					bResult = true;
				}
				
				// if recursively requested, sort children
				if( bRecursive )
				{
					for( int i = 0; i < rootNode.ChildCount; i++ )
					{
						ITreeTableNode node = rootNode.GetChild(i);
						// The compound |= keeps an earlier true and, unlike ||, still runs the
						// recursive sort for every child.
						bResult |= InternalSort(node, true, comparer);
					}
				}
			}
			return bResult;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Replaces the whole tree: the sentinel copies the array, so later changes to the caller's
		/// array are not seen, and a null array yields an empty model. Listeners get
		/// StructureChanged with a null parent and child index -1.
		/// </summary>
		public void SetRootNodes(ITreeTableNode[] nodes)
		{
			_sentinel = new SentinelTreeTableNode(nodes);
			TreeTableModelEventArgs e = new TreeTableModelEventArgs(null, -1, null);
			RaiseStructureChanged(e);
		}
		#endregion

		#region Inheritable methods

		/// <summary>
		/// Changed, Inserted and Removed are rejected with InvalidOperationException, so
		/// subscribers to those three events are not notified through these Raise methods.
		/// </summary>
		public void RaiseChanged(TreeTableModelEventArgs e)
		{
			throw new InvalidOperationException("Instances of ImmutableTreeTableModel cannot be modified.");
		}
		public void RaiseInserted(TreeTableModelEventArgs e)
		{
			throw new InvalidOperationException("Instances of ImmutableTreeTableModel cannot be modified.");
		}
		public void RaiseRemoved(TreeTableModelEventArgs e)
		{
			throw new InvalidOperationException("Instances of ImmutableTreeTableModel cannot be modified.");
		}
		
		/// <summary>
		/// Routes through the protected virtual On method so a subclass can intercept the
		/// notification before subscribers are called.
		/// </summary>
		public void RaiseStructureChanged(TreeTableModelEventArgs e)
		{
			OnStructureChanged(e);
		}

		public void RaiseColumnsChanged()
		{
			OnColumnsChanged(EventArgs.Empty);
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// The null check covers the case of no subscribers, since invoking a null event would
		/// throw NullReferenceException.
		/// </summary>
		protected virtual void OnChanged(TreeTableModelEventArgs e)
		{
			if( Changed != null )
			{
				Changed(this, e);
			}
		}
		
		protected virtual void OnInserted(TreeTableModelEventArgs e)
		{
			if( Inserted != null )
			{
				Inserted(this, e);
			}
		}
		
		protected virtual void OnRemoved(TreeTableModelEventArgs e)
		{
			if( Removed != null )
			{
				Removed(this, e);
			}
		}
		
		protected virtual void OnStructureChanged(TreeTableModelEventArgs e)
		{
			if( StructureChanged != null )
			{
				StructureChanged(this, e);
			}
		}

		protected virtual void OnColumnsChanged(EventArgs e)
		{
			if( ColumnsChanged != null )
			{
				ColumnsChanged(this, e);
			}
		}
		#endregion

		#region Public Events

		public event TreeTableModelEventHandler Changed;
		
		public event TreeTableModelEventHandler Inserted;
		
		public event TreeTableModelEventHandler Removed;

		public event TreeTableModelEventHandler StructureChanged;
		
		public event EventHandler ColumnsChanged;
		#endregion

		#region SentinelTreeTableNode class

		/// <summary>
		/// Invisible root holding the top-level nodes; it has no parent and no cell values, and
		/// only its child list is usable.
		/// </summary>
		private class SentinelTreeTableNode : ITreeTableNode
		{
			#region Attributes

			ITreeTableNode[] _children;
			#endregion
			
			#region Constructing
			internal SentinelTreeTableNode(ITreeTableNode[] children)
			{
				// Clone makes a shallow copy, so SwapChildren reorders this private array without
				// touching the caller's, while the node objects themselves are shared.
				_children = children != null ? (ITreeTableNode[])children.Clone() : null;
			}
			#endregion
			
			#region ITreeTableNode Members

			public bool HasChildren
			{
				[System.Diagnostics.DebuggerStepThrough]
				get { return _children != null && _children.Length > 0; }
			}
			
			public int ChildCount
			{
				[System.Diagnostics.DebuggerStepThrough]
				get { return _children == null ? 0 : _children.Length; }
			}
			
			public ITreeTableNode GetChild(int nIndex)
			{
				// A null array is treated as having no children, so every index is out of range.
				if( _children == null )
				{
					throw new ArgumentOutOfRangeException("nIndex");
				}
				// index out of range -> exception is thrown by the array
				return _children[ nIndex ];
			}
			
			public ITreeTableNode Parent
			{
				[System.Diagnostics.DebuggerStepThrough]
				get { return null; }
			}
			
			public int GetIndex(ITreeTableNode node)
			{
				if( null == _children ) return -1;
				// Returns -1 when the node is not one of the top-level nodes.
				return Array.IndexOf(this._children, node);
			}
			
			/// <summary>
			/// The sentinel is not a displayed row, so every value query or update throws.
			/// </summary>
			public bool IsEditable(int nColumnIndex)
			{
				throw new InvalidOperationException("Cannot query the sentinel node.");
			}
			
			public object GetValue(int nColumnIndex)
			{
				throw new InvalidOperationException("Cannot query the sentinel node.");
			}
			
			public void SetValue(int nColumnIndex, object value)
			{
				throw new InvalidOperationException("Cannot query the sentinel node.");
			}
			
			/// <summary>
			/// Called by SortUtil to reorder top-level nodes; indexes are checked only by the
			/// array's own bounds.
			/// </summary>
			public void SwapChildren(int nIndex1, int nIndex2)
			{
				ITreeTableNode node = _children[nIndex1];
				_children[nIndex1] = _children[nIndex2];
				_children[nIndex2] = node;
			}
			#endregion
		}
		#endregion
	}
	#endregion
	
	#region TreeTableViewColumn
	/// <summary>
	/// Describes one column; every field except Tag is readonly and set once by the constructor.
	/// </summary>
	public class TreeTableViewColumn
	{
		#region Public Methods

		/// <summary>
		/// Gets the name of the column.
		/// </summary>
		public string Name
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _stName; }
		}
		
		public HorizontalAlignment Alignment
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _alignment; }
		}
		
		public ITreeTableViewRenderer Renderer
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _renderer; }
		}
		
		public ITreeTableViewEditor Editor
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _editor; }
		}
		
		public bool Editable
		{
			[System.Diagnostics.DebuggerStepThrough]
			get {	return _bEditable;	}
		}
		
		/// <summary>
		/// Free-form caller data; nothing in these types reads it.
		/// </summary>
		public object Tag
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _oTag; }
			set { _oTag = value; }
		}
		
		#endregion

		#region Private Attributes

		private readonly HorizontalAlignment _alignment;
		private object _oTag; // user tag.
		private readonly string _stName = string.Empty;
		private readonly ITreeTableViewRenderer _renderer = LabelTreeTableViewRenderer.NormalString;
		private readonly ITreeTableViewEditor _editor = TextBoxTreeTableViewEditor.TextBox;
		readonly bool _bEditable = true;
		
		#endregion

		#region Constructing
		/// <summary>
		/// Initializes a new instance of the TreeTableViewColumn class using the specified title, alignment, renderer, editor and editable state.
		/// </summary>
		/// <param name="stName">title.</param>
		/// <param name="alignment">alignment.</param>
		public TreeTableViewColumn(string stName, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
		{
			// Name, renderer and editor must be non-null, while an empty name, any alignment and
			// either editable value are accepted.
			if( null == stName ) throw new ArgumentNullException("stName");
			if( null == renderer ) throw new ArgumentNullException("renderer");
			if( null == editor ) throw new ArgumentNullException("editor");

			_stName = stName;
			_alignment = alignment;
			_renderer = renderer;
			_editor = editor;
			_bEditable = bEditable;
		}
		#endregion
	}
	#endregion

	#region SortUtil
	
	/// <summary>
	/// Sorting helpers that reorder a node's children in place through GetChild and SwapChildren
	/// and report whether any swap happened.
	/// </summary>
	internal static class SortUtil
	{
		#region DefaultComparer class

		private class DefaultComparer : System.Collections.IComparer
		{
			/// <summary>
			/// Throws InvalidCastException if x does not implement IComparable; x is a child node
			/// here, so the nodes themselves must be comparable.
			/// </summary>
			public int Compare(object x, object y)
			{
				// arrive here only if x, y have been checked not to be null before
				return ((System.IComparable)x).CompareTo(y);
			}
		}
		#endregion

		#region standard comparer

		internal static readonly System.Collections.IComparer DEFAULT_COMPARER = new DefaultComparer();
		#endregion

		/// <summary>
		/// Quicksort over the inclusive child range start..end that hands partitions of up to
		/// eleven elements to InsertSort; it returns true only if a swap changed the order. For
		/// eight children (start 0, end 7) the pivot is child 3.
		/// </summary>
		internal static bool QuickSort(ITreeTableNode node, System.Collections.IComparer comparer, int start, int end)
		{
			bool swapped = false;
			int lo0 = start;
			int hi0 = end;
			// The pivot is held as a node rather than an index, so swaps that move it leave the
			// comparisons against the same value.
			ITreeTableNode pivotNode = node.GetChild((start + end) / 2); //median quicksort

			do
			{
				// The bounds checks stop each scan at the range edge when no element lies on the
				// wrong side of the pivot.
				while (comparer.Compare(node.GetChild(lo0), pivotNode) < 0 && lo0 < end)
				{
					lo0++;
				}
				while (comparer.Compare(pivotNode, node.GetChild(hi0)) < 0 && hi0 > start)
				{
					hi0--;
				}

				//if indices are not crossed, swap 
				if (lo0 <= hi0)
				{
					if (lo0 != hi0)
					{
						// Elements that compare equal are not swapped, so a range whose only
						// differences are ties reports no change.
						if (0 != comparer.Compare(node.GetChild(lo0), node.GetChild(hi0)))
						{
							node.SwapChildren(lo0, hi0);
							swapped = true;
						}
					}
					// Both indices step past the pair even without a swap, which keeps the do-loop
					// moving toward its exit.
					lo0++;
					hi0--;
				}
			}
			while (lo0 <= hi0);
			// recursively sort the lesser lists.
			if (start < hi0)
			{
				// A partition start..hi0 holds hi0 - start + 1 elements, so start 0 with hi0 10
				// (eleven elements) goes to InsertSort, while hi0 11 recurses.
				if (hi0 - start > 10)
				{
					swapped = QuickSort(node, comparer, start, hi0) | swapped;
				}
				else
				{
					swapped = InsertSort(node, comparer, start, hi0) | swapped;
				}
			}
			if (lo0 < end)
			{
				if (end - lo0 > 10)
				{
					swapped = QuickSort(node, comparer, lo0, end) | swapped;
				}
				else
				{
					swapped = InsertSort(node, comparer, lo0, end) | swapped;
				}
			}
			return swapped;
		}

		/// <summary>
		/// Sorts the inclusive range nStart..nEnd by moving each element down while it is strictly
		/// smaller than its predecessor; ties stop the walk, so equal elements keep their order.
		/// For [3,1,2], 1 moves before 3, then 2 moves before 3 and stops at 1, giving [1,2,3] with
		/// swapped true.
		/// </summary>
		static private bool InsertSort(ITreeTableNode node, System.Collections.IComparer comparer, int nStart, int nEnd)
		{
			System.Diagnostics.Debug.Assert(node != null);
			System.Diagnostics.Debug.Assert(comparer != null);
			
			bool swapped = false;
			
			if (nEnd > nStart)
			{
				for (int i = nStart + 1; i <= nEnd; i++)
				{
					for (int j = i; j > nStart; j--)
					{
						if (comparer.Compare(node.GetChild(j), node.GetChild(j - 1)) >= 0)
						{
							break;
						}
						node.SwapChildren(j, j - 1);
						swapped = true;
					}
				}
			}
			return swapped;
		}
	}
	#endregion
}
