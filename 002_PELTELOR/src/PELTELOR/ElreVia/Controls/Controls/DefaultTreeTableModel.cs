/*
 * Keeps the top-level rows as the children of a private sentinel node and the column definitions
 * in a list, and reports every change to listeners through the Raise methods. Row calls go to the
 * sentinel, which edits its child list and then calls back into this model to raise Inserted,
 * Removed or StructureChanged. Those root-level events carry null as the parent node. Column calls
 * edit the list and raise ColumnsChanged. Sort reorders the children of one node, or of every node
 * below it, and raises a single StructureChanged only when something moved.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class DefaultTreeTableModel : ITreeTableModel
	{
		/// <summary>
		/// Owns the root rows. Its Parent is null, and the events it raises name no parent node.
		/// </summary>
		private SentinelTreeTableNode _sentinel;
		public DefaultTreeTableModel ()
		{
			// The sentinel gets this model so that its child edits can raise the model's events.
			_sentinel = new SentinelTreeTableNode (this);
		}
		
		#region ITreeTableModel Members

		public virtual ITreeTableNode Sentinel { 
			get {
				return _sentinel; 
			}
		}

		/// <summary>
		/// Returns the position the node was appended at: with three root rows, the new one gets 2…
		/// rather, the count before adding, so three rows give index 3.
		/// </summary>
		public virtual int AddRootNode (ITreeTableNode node)
		{
			return _sentinel.AddChild (node);
		}
		
		public virtual void InsertRootNode (int nIndex, ITreeTableNode node)
		{
			_sentinel.InsertChild (nIndex, node);
		}
		
		/// <summary>
		/// A node that is not a root row is ignored, and no event is raised.
		/// </summary>
		public virtual void RemoveRootNode (ITreeTableNode node)
		{
			_sentinel.RemoveChild (node);
		}
		
		public virtual void RemoveRootNode (int nIndex)
		{
			_sentinel.RemoveChild (nIndex);
		}
		
		/// <summary>
		/// Raises one StructureChanged with index -1 instead of a Removed event for each row.
		/// </summary>
		public virtual void ClearRootNodes ()
		{
			_sentinel.ClearChildren ();
		}
		
		public virtual int ColumnCount	{
			get {
				return _columns.Count;
			}
		}
		
		public virtual string GetColumnName (int nColumnIndex)
		{
			return GetColumn (nColumnIndex).Name;
		}
		
		public virtual HorizontalAlignment GetColumnAlignment (int nColumnIndex)
		{
			return GetColumn (nColumnIndex).Alignment;
		}

		public virtual ITreeTableViewRenderer GetColumnRenderer (int nColumnIndex)
		{
			return GetColumn (nColumnIndex).Renderer;
		}
		
		public virtual ITreeTableViewEditor GetColumnEditor (int nColumnIndex)
		{
			return GetColumn (nColumnIndex).Editor;
		}
		
		public virtual bool IsColumnEditable (int nColumnIndex)
		{
			return GetColumn (nColumnIndex).Editable;
		}
			
		public TreeTableViewColumn GetColumn (int nColumnIndex)
		{
			return (_columns [nColumnIndex]);
		}		

		/// <summary>
		/// Returns the column count before adding, so with two columns the new one gets index 2.
		/// ColumnsChanged is raised after the list changes, so handlers already see the new count.
		/// </summary>
		public virtual int AddColumn (string stName, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
		{
			int nIndex = _columns.Count;
			TreeTableViewColumn col = new TreeTableViewColumn (stName, alignment, renderer, editor, bEditable);
			_columns.Add (col);
			RaiseColumnsChanged ();
			return nIndex;
		}
		
		public virtual void InsertColumn (int nColumnIndex, string stName, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool bEditable)
		{
			TreeTableViewColumn col = new TreeTableViewColumn (stName, alignment, renderer, editor, bEditable);
			_columns.Insert (nColumnIndex, col);
			RaiseColumnsChanged ();
		}
		
		/// <summary>
		/// Columns after the removed one move down by one index.
		/// </summary>
		public virtual void RemoveColumn (int nColumnIndex)
		{
			_columns.RemoveAt (nColumnIndex);
			RaiseColumnsChanged ();
		}
		
		/// <summary>
		/// A null root sorts the root rows. A null comparer falls back to
		/// SortUtil.DEFAULT_COMPARER. The event's node is null for the sentinel, which follows the
		/// null-parent rule of the sentinel's own events.
		/// </summary>
		public void Sort (ITreeTableNode rootNode, bool bRecursive, IComparer comparer)
		{
			if (rootNode == null) {
				rootNode = _sentinel;
			}
			if (comparer == null) {
				comparer = SortUtil.DEFAULT_COMPARER;
			}
			if (InternalSort (rootNode, bRecursive, comparer)) {
				TreeTableModelEventArgs args = new TreeTableModelEventArgs (rootNode != _sentinel ? rootNode : null, -1, null);
				RaiseStructureChanged (args);
			}
		}

		/// <summary>
		/// Returns true if this node's children or any descendant's children were reordered. The
		/// range passed to QuickSort is 0 to ChildCount - 1, so four children give 0..3. Childless
		/// nodes are skipped, so an empty range is never passed. The |= lets recursion go on into
		/// later children after an earlier one already reported a change.
		/// </summary>
		private bool InternalSort (ITreeTableNode rootNode, bool bRecursive, IComparer comparer)
		{
			bool bResult = false;
			if (rootNode.ChildCount > 0) {
				if (SortUtil.QuickSort (rootNode, comparer, 0, (rootNode.ChildCount - 1))) {
					bResult = true;
				}
				if (bRecursive) {
					for (int i = 0; i < rootNode.ChildCount; i++) {
						ITreeTableNode child = rootNode.GetChild (i);
						bResult |= InternalSort (child, true, comparer);
					}
				}
			}
			return bResult;
		}
		
		/// <summary>
		/// The field stays null while nothing is subscribed, hence the check. The model itself is
		/// passed as the sender.
		/// </summary>
		public virtual void RaiseChanged (TreeTableModelEventArgs e)
		{
			if (_ehChanged != null) {
				_ehChanged.Invoke (new object [] { this, e });
			}
		}
		
		public virtual void RaiseInserted (TreeTableModelEventArgs e)
		{
			if (_ehInserted != null) {
				_ehInserted.Invoke (new object [] { this, e });
			}
		}
		
		public virtual void RaiseRemoved (TreeTableModelEventArgs e)
		{
			if (_ehRemoved != null) {
				_ehRemoved.Invoke (new object [] { this, e });
			}
		}
		
		public virtual void RaiseStructureChanged (TreeTableModelEventArgs e)
		{
			if (_ehStructureChanged != null) {
				_ehStructureChanged.Invoke (new object [] { this, e });
			}
		}
		
		public virtual void RaiseColumnsChanged ()
		{
			if (_ehColumnsChanged != null) {
				_ehColumnsChanged.Invoke (new object [] { this, EventArgs.Empty });
			}
		}
		
		/// <summary>
		/// Add and remove rebuild the field through WeakMulticastDelegate. Each of the five events
		/// below works the same way.
		/// </summary>
		private WeakMulticastDelegate _ehChanged;
		public event TreeTableModelEventHandler Changed {
			add { _ehChanged = WeakMulticastDelegate.CombineUnique (_ehChanged, value);  }
			remove { _ehChanged = WeakMulticastDelegate.Remove (_ehChanged, value); }
		}
		
		private WeakMulticastDelegate _ehInserted;
		public event TreeTableModelEventHandler Inserted {
			add { _ehInserted = WeakMulticastDelegate.CombineUnique(_ehInserted, value); }
			remove { _ehInserted = WeakMulticastDelegate.Remove(_ehInserted, value);	}
		}
		
		private WeakMulticastDelegate _ehRemoved;
		public event TreeTableModelEventHandler Removed	{
			add { _ehRemoved = WeakMulticastDelegate.CombineUnique(_ehRemoved, value);	}
			remove { _ehRemoved = WeakMulticastDelegate.Remove(_ehRemoved, value);	}
		}
		
		private WeakMulticastDelegate _ehStructureChanged;
		public event TreeTableModelEventHandler StructureChanged {
			add { _ehStructureChanged = WeakMulticastDelegate.CombineUnique (_ehStructureChanged, value); }
			remove { _ehStructureChanged = WeakMulticastDelegate.Remove (_ehStructureChanged, value); }
		}
		
		private WeakMulticastDelegate _ehColumnsChanged;
		public event EventHandler ColumnsChanged {
			add { _ehColumnsChanged = WeakMulticastDelegate.CombineUnique (_ehColumnsChanged, value); }
			remove { _ehColumnsChanged = WeakMulticastDelegate.Remove (_ehColumnsChanged, value); }
		}

		/// <summary>
		/// Column definitions in display order. A column's position here is the index every column
		/// getter takes.
		/// </summary>
		LList<TreeTableViewColumn> _columns = new LList<TreeTableViewColumn> ();
		#endregion

		#region SentinelTreeTableNode
		/// <summary>
		/// Holds children only. Cell value and edit queries throw, so callers must never ask it for
		/// cell data.
		/// </summary>
		private class SentinelTreeTableNode : ITreeTableNode3
		{
			ITreeTableModel _model;
			LList<ITreeTableNode> _children = new LList<ITreeTableNode> ();

			public SentinelTreeTableNode (ITreeTableModel model)
			{
				if (model == null) {
					throw new ArgumentNullException ("model");
				}
				_model = model;
			}
			

			#region ITreeTableNode Members
			
			public bool HasChildren { 
				get { 
					return _children.Count > 0;
				} 
			}
			
			public int ChildCount {
				get {
					return _children.Count; 
				}
			}
			
			public ITreeTableNode GetChild (int nIndex)
			{
				return _children [nIndex];
			}
			
			/// <summary>
			/// A null parent marks the top of the tree.
			/// </summary>
			public ITreeTableNode Parent {
				get {
					return null;
				}
			}
			
			public int GetIndex (ITreeTableNode node)
			{
				return _children.IndexOf (node);
			}
			
			public bool IsEditable (int nColumnIndex)
			{
				throw new InvalidOperationException ("Cannot query the sentinel node.");
			}
			
			public object GetValue (int nColumnIndex)
			{
				throw new InvalidOperationException ("Cannot query the sentinel node.");
			}
			
			public void SetValue (int nColumnIndex, object value)
			{
				throw new InvalidOperationException ("Cannot modify the sentinel node.");
			}

			/// <summary>
			/// A null parent in the event tells listeners that the row is at root level.
			/// </summary>
			public int AddChild (ITreeTableNode node)
			{
				if (node == null) {
					throw new ArgumentNullException ("node");
				}
				int nIndex = _children.Count;
				_children.Add (node);
				TreeTableModelEventArgs args = new TreeTableModelEventArgs (null, nIndex, node);
				_model.RaiseInserted (args);
				return nIndex;
			}
			
			public void InsertChild (int nIndex, ITreeTableNode node)
			{
				if (node == null) {
					throw new ArgumentNullException ("node");
				}
				_children.Insert (nIndex, node);
				TreeTableModelEventArgs args = new TreeTableModelEventArgs (null, nIndex, node);
				_model.RaiseInserted (args);
			}
			
			/// <summary>
			/// Sends the node to the index overload, so both removal paths raise the same Removed
			/// event.
			/// </summary>
			public void RemoveChild (ITreeTableNode node)
			{
				if (node == null) {
					throw new ArgumentNullException ("node");
				}
				int nIndex = _children.IndexOf (node);
				if (nIndex >= 0) {
					RemoveChild (nIndex);
				}
			}
			
			public void RemoveChild (int nIndex)
			{
				// The node is read before removal so that the event can carry it.
				ITreeTableNode old = _children [nIndex];
				_children.RemoveAt (nIndex);
				TreeTableModelEventArgs args = new TreeTableModelEventArgs(null, nIndex, old);
				_model.RaiseRemoved (args);
			}
			
			public void ClearChildren ()
			{
				_children.Clear ();
				TreeTableModelEventArgs args = new TreeTableModelEventArgs (null, -1, null);
				_model.RaiseStructureChanged (args);
			}
			
			/// <summary>
			/// Raises no event. Callers that reorder children this way must notify listeners
			/// themselves, as Sort does.
			/// </summary>
			public void SwapChildren (int nIndex1, int nIndex2)
			{
				ITreeTableNode child = _children [nIndex1];
				_children [nIndex1] = _children [nIndex2];
				_children [nIndex2] = child;
			}
			
			public string GetToolTipText (int nColumnIndex)
			{
				return string.Empty;
			}

			/// <summary>
			/// An index outside 0..Count-1 is ignored without an event. A null child is accepted
			/// here, unlike in AddChild.
			/// </summary>
			public void SetChild (int nIndex, ITreeTableNode child)
			{
				if (nIndex >= 0 && nIndex < _children.Count) {
					_children [nIndex] = child;
				}
			}
			#endregion
		}
		#endregion SentinelTreeTableNode
	}
}
