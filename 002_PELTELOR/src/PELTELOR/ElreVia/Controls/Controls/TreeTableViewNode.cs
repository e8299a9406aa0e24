/*
 * Holds one row of a tree-structured grid: its cell values, its child-node collection, and a link
 * to the collection that contains it, from which it derives its parent and view. Most queries and
 * actions (bounds, focus, selection, editing, visible-node navigation) forward to the view and
 * return empty, false or null when the node is not yet attached. Events from the child collection
 * set or clear each child's owner and tell the view about inserts, removals and replacements.
 * Expansion state is kept locally, and the view may veto a change through its begin calls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using PELTELOR.ElreVia.Controls.Collections;
using PELTELOR.ElreVia.PInvoke;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class TreeTableViewNode
    {		
		#region construction

		/// <summary>
		/// Passes itself to the child collection and subscribes to its change events and to the
		/// cell-value collection, so later edits to either reach this node's handlers.
		/// </summary>
		public TreeTableViewNode()
		{
			_nodes = new TreeTableViewNodeCollection(this);
			_nodes.Inserted += new TreeTableViewNodeCollectionEventHandler(OnNodesInserted);
			_nodes.Removed += new TreeTableViewNodeCollectionEventHandler(OnNodesRemoved);
			_nodes.Replaced += new TreeTableViewNodeCollectionEventHandler(OnNodesReplaced);
            _nodes.Cleared += new TreeTableViewNodeCollectionEventHandler(OnCleared);

            _cellValues.Changed += new EventHandler(OnCellValuesChanged);
		}

        /// <summary>
        /// Clearing is handled exactly like removal, so every cleared child is reported to the view
        /// and detached from this node.
        /// </summary>
        private void OnCleared(object sender, TreeTableViewNodeCollectionEventArgs e)
        {
            OnNodesRemoved(sender, e);
        }
		
		#endregion

		#region properties

		/// <summary>
		/// Gets the view the node belongs to or null 
		/// if the node has not been added to a view yet.
		/// </summary>
		public TreeTableView View
		{
			// The view is reached only through the containing collection, so a detached node, or
			// one whose ancestors are not yet in a view, reports null.
			get 
			{
				return _owner != null? _owner.OwningView: null;
			}
		}

		internal TreeTableView ViewImpl
		{
			get 
			{
				return View; 
			}
		}

		/// <summary>
		/// Gets a rectangle that exactly bounds the node, i.e the expand button
		/// the checkbox, the image and the text
		/// </summary>
		public Rectangle Bounds
		{
			get 
			{
				// Uses the model column that the view maps from index 0, so the bounds follow the
				// node column even when columns are reordered.
				return ViewImpl != null? ViewImpl.GetBounds(this, ViewImpl.GetModelColumnIndex(0), CellBoundsPortion.Node) : Rectangle.Empty;
			}
		}

		/// <summary>
		/// Gets a rectangle that exactly bounds a cell or one of its portions.
		/// </summary>
		/// <param name="nModelColumnIndex">
		/// The model index of the column to get the bounds for.
		/// </param>
		/// <param name="portion">
		/// The portion of the cell to get the bounds for.
		/// </param>
		/// <returns>
		/// If the requested cell is visible, the bounds for the requested 
		/// portion are returned. Otherwise the result is Rectangle.Empty.
		/// </returns>
		public Rectangle GetBounds(int nModelColumnIndex, CellBoundsPortion portion)
		{
			return ViewImpl != null? ViewImpl.GetBounds(this, nModelColumnIndex, portion): Rectangle.Empty;
		}

		/// <summary>
		/// Gets a value indicating if the first cell value is visible, i.e 
		/// it intersects the client are of its view.
		/// </summary>
		public bool Displayed
		{
			get 
			{
				// The client rectangle starts at the origin, so bounds must be in client
				// coordinates. Empty bounds never intersect, so off-screen cells give false; for
				// example, a 200x100 view and bounds at y = 120 also give false.
				if (ViewImpl != null)
				{
					Rectangle rClient = new Rectangle(0, 0, ViewImpl.Width, ViewImpl.Height);
					return rClient.IntersectsWith(Bounds);
				}
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating if the node is visible, i.e it is a 
		/// child of a visible and expanded node or it is a top level node
		/// of a view.
		/// </summary>
		public bool Visible
		{
			get
			{
				// Recurses to the root, so every ancestor must be expanded. For example, a
				// grandchild whose parent is expanded but whose grandparent is collapsed is not
				// visible.
				return Parent != null? Parent.Visible && Parent.Expanded: View != null;
			}
		}

		/// <summary>
		/// Ensures that the first cell value is visible, i.e scrolling 
		/// will result in the node's visibility.
		/// </summary>
		/// <remarks>
		/// All parent nodes will be expanded in order to make the node visible.
		/// </remarks>
		public void EnsureVisible(int nModelColumnIndex)
		{
			// Ancestors are expanded first so the view scrolls to a row that is actually shown.
			ExpandParents();
			if (View != null) ViewImpl.ScrollIntoView(this, nModelColumnIndex);
		}

		private void ExpandParents()
		{
			// Recursing before expanding opens the topmost ancestor first and then works down
			// toward this node.
			if (Parent != null) { Parent.ExpandParents(); Parent.Expand(); }
		}

		/// <summary>
		/// Gets the node below this one that is visible,
		/// returns null if there is no such node.
		/// </summary>
		public TreeTableViewNode NextVisibleNode
		{
			get
			{
				if (ViewImpl == null) return null;
				return ViewImpl.GetNextVisibleNode(this);
			}
		}

		/// <summary>
		/// Gets the node above this one that is visible,
		/// returns null if there is no such node.
		/// </summary>
		public TreeTableViewNode PrevVisibleNode
		{
			get
			{
				if (ViewImpl == null) return null;
				return ViewImpl.GetPrevVisibleNode(this);
			}
		}

		/// <summary>
		/// Gets a value that indicates whether this node has the focus (also if only one cell value has the focus).
		/// </summary>
		public bool Focused
		{
			get
			{
				return ViewImpl != null && ViewImpl.FocusedNode == this;
			}
		}

		public bool IsFocused(out int nModelColumnIndex)
		{
			// The out value must be assigned before the short-circuit, so callers get -1 whenever
			// no view is attached.
			nModelColumnIndex = -1;
			return ViewImpl != null && this == ViewImpl.GetFocusedNode(out nModelColumnIndex);
		}

		public void Focus(int nModelColumnIndex)
		{
			if (ViewImpl != null) ViewImpl.Focus(this, nModelColumnIndex);
		}
		public void Focus(int nModelColumnIndex, bool bScroll)
		{
			if (ViewImpl != null) ViewImpl.Focus(this, nModelColumnIndex, bScroll);
		}

		/// <summary>
		/// Gets or sets a value that indicates whether this node is selected or not.
		/// </summary>
		public bool Selected
		{
			get
			{
				return ViewImpl != null && ViewImpl.IsSelected(this);
			}
			set
			{
				if (ViewImpl != null) ViewImpl.SetSelected(this, value);
			}
		}

        /// <summary>
        /// Returns the live collection; any change to it raises Changed, which reaches the view
        /// through OnCellValuesChanged.
        /// </summary>
        public IList CellValues
        {
            get
            {
                return _cellValues;
            }
        }

        public void ReplaceCellValues(IList replacementValues)
        {
            _cellValues.ReplacementValues = replacementValues;
        }

        internal bool IsPlaceholder
        {
            get
            {
                return _cellValues.Placeholder;
            }
            set
            {
                _cellValues.Placeholder = value;
            }
        }

		/// <summary>
		/// Starts editing the node.
		/// </summary>
		/// <returns>
		/// True if editing was started, false otherwise.
		/// </returns>
		public bool BeginEdit(int nModelColumnIndex) 
		{
			if (ViewImpl == null) return false;
			return ViewImpl.BeginEdit(this, nModelColumnIndex);
		}

		/// <summary>
		/// Starts a 'lightweight' edit session for the node.
		/// </summary>
		/// <returns>
		/// True if edit session was started, false otherwise.
		/// </returns>
		public bool BeginEdit(int nModelColumnIndex, char cImmediate) 
		{
            if (ViewImpl == null) return false;
			return ViewImpl.BeginEdit(this, nModelColumnIndex, cImmediate, 0L);
		}

		/// <summary>
		/// Ends editing the node.
		/// </summary>
		/// <param name="bCancel">
		/// True if editing should be cancelled (that is the underlying object 
		/// should not be updated), false otherwise.
		/// </param>
		public void EndEdit(int nModelColumnIndex, bool bCancel)
		{
			// Ends the edit only if this node and column are the ones being edited, so an edit
			// running in another cell is left alone.
			if (ViewImpl != null && ViewImpl.IsEditing(this, nModelColumnIndex)) 
				ViewImpl.EndEdit(bCancel);
		}

		/// <summary>
		/// True if the node is currently being edited.
		/// </summary>
		public bool IsEditing(int nModelColumnIndex)
		{
			if (ViewImpl == null) return false;
			return ViewImpl.IsEditing(this, nModelColumnIndex);
		}

		private object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
		
		/// <summary>
		/// Gets the parent node of the node or null, if the node is
		/// a top level node.
		/// </summary>
		public TreeTableViewNode Parent
		{
			get 
			{
				return _owner == null? null: _owner.OwningNode; 
			}
		}

		// subnodes
		/// <summary>
		/// Gets the subnodes of the node.
		/// </summary>
		/// <remarks>
		/// You can add nodes to the collection if the node you are adding 
		/// hasn't been added to another collection already.
		/// </remarks>
		public TreeTableViewNodeCollection Nodes
		{
			get
			{
				return _nodes;
			}
		}

		/// <summary>
		/// Gets the number of nodes in the node's <see cref="Nodes"/> collection.
		/// </summary>
		/// <param name="bIncludeSubtrees">
		/// True if subnodes of subnodes in the collection 
		/// should be also counted, false otherwise.
		/// </param>
		/// <returns>The number of nodes in the collection.</returns>
		public int GetNodeCount(bool bIncludeSubtrees)
		{
			// Counts direct children, then adds each child's full subtree when asked. For example,
			// two children, the first with three children of its own, give 2 without subtrees and
			// 5 with them.
			int nCount = Nodes.Count;
			if (bIncludeSubtrees)
			{
				foreach (TreeTableViewNode node in Nodes)
				{
					nCount += node.GetNodeCount(true);
				}
			}
			return nCount;
		}

		// first node or null if it does not exist
		/// <summary>
		/// Gets the first node in the node's subnodes collection or null if there is no subnode.
		/// </summary>
		public TreeTableViewNode FirstNode
		{
			get
			{
				return Nodes.Count > 0? Nodes[0]: null;
			}
		}

		// last node or null if there are no sub nodes
		/// <summary>
		/// Gets the last node in the node's subnodes collection or null if there is no subnode.
		/// </summary>
		public TreeTableViewNode LastNode
		{
			get
			{
				return Nodes.Count > 0? Nodes[Nodes.Count - 1]: null;
			}
		}

		// next node at same level or null if none exists
		/// <summary>
		/// Gets the node's next sibling (the node below the node at the same level)
		/// or null if there is no such node.
		/// </summary>
		public TreeTableViewNode NextNode
		{
			get
			{
				// A detached node has no siblings, so null is returned.
				if (_owner != null)
				{
					int nIndex = Index;
					if ((nIndex + 1) < _owner.Count) return _owner[nIndex + 1];
				}
				return null;
			}
		}

		// previous node at same level or null if none exists
		/// <summary>
		/// Gets the node's previous sibling (the node above the node at the same level)
		/// or null if there is no such node.
		/// </summary>
		public TreeTableViewNode PrevNode
		{
			get
			{
				if (_owner != null)
				{
					int nIndex = Index;
					// Keeps the first sibling from reading index -1.
					if ((nIndex - 1) >= 0) return _owner[nIndex - 1];
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the node's own index or -1 if the node does not belong 
		/// to any collection.
		/// </summary>
		public int Index
		{
			get
			{
				// Looks the node up in its containing collection each time; the position is not
				// stored on the node.
				return _owner == null? -1: _owner.IndexOf(this);
			}
		}
		
		/// <summary>
		/// Removes the node from the node's collection.
		/// </summary>
		public void Remove()
		{
			// Removal goes through the containing collection, whose Removed event notifies the
			// view and clears this node's owner.
			if (_owner != null) _owner.Remove(this);
		}
		
		// expand/collapse
        /// <summary>
        /// Expands the node, i.e shows its subnodes.
        /// </summary>
        public void Expand()
        {
            // The view may refuse through BeginExpand. The flag is set before EndExpand so the
            // view already sees the node as expanded. Without a view only the flag changes, and it
            // takes effect once the node is shown.
            if (_bExpanded == false)
            {
                if (ViewImpl != null)
                {
                    if (ViewImpl.BeginExpand(this, true))
                    {
                        _bExpanded = true;
                        ViewImpl.EndExpand(this);
                    }
                }
                else
                    _bExpanded = true;
            }
        }
		
		/// <summary>
		/// Expands the node and all expandable subnodes...
		/// </summary>
		/// <remarks>
		/// This method can take some time if the node has many expandable subnodes.
		/// </remarks>
		public void ExpandAll()
		{
			Expand();
            // Descends only if this node actually expanded, so a vetoed expansion leaves its
            // subtree untouched.
            if (Expanded)
            {
                foreach (TreeTableViewNode node in Nodes)
                    node.ExpandAll();
            }
		}

        public void ExpandAll(DateTime stopAfter)
        {
            Expand();
            if (Expanded)
            {
                foreach (TreeTableViewNode node in Nodes)
                {
                    // The deadline is checked before each child and again at every level below.
                    // When time runs out, the tree stays partly expanded and no error is raised.
                    if (DateTime.Now > stopAfter)
                    {
                        // stop this please: we had enough!
                        break;
                    }
                    node.ExpandAll(stopAfter);
                }
            }
        }

		/// <summary>
		/// Collapses the node, i.e hides its subnodes.
		/// </summary>
		public void Collapse()
		{
            // Mirrors Expand: the view can veto through BeginCollapse, and the flag is cleared
            // before EndCollapse.
            if (_bExpanded)
            {
                if (ViewImpl != null)
                {
                    if (ViewImpl.BeginCollapse(this))
                    {
                        _bExpanded = false;
                        ViewImpl.EndCollapse(this);
                    }
                }
                else
                    _bExpanded = false;
            }
		}
		
		/// <summary>
		/// Collapses the node and all expanded subnodes.
		/// </summary>
		public void CollapseAll()
		{
			Collapse();
			// Children are collapsed only if this node collapsed, so a vetoed collapse stops the
			// descent here.
			if (!Expanded)
			{
				foreach (TreeTableViewNode node in Nodes)
					node.CollapseAll();
			}
		}
		
		/// <summary>
		/// Toggles the expansion state of the node. If CTRL is pressed, the whole
		/// subtree rooted by this node is expanded or collapsed.
		/// </summary>
		public void Toggle()
		{
			try
			{
				// Brackets the whole change in BeginUpdate and EndUpdate, so a recursive subtree
				// change reaches the view as one update. The finally block calls EndUpdate even if
				// a handler throws.
				if (ViewImpl != null)
                    ViewImpl.BeginUpdate();
				// This branch toggles this node alone; the other branch applies the change to the
				// whole subtree, choosing the direction from this node's current state.
				if ((User32.GetKeyState((int)Keys.ControlKey) & 0x8000) == 0)
				{
                    if (Expanded)
                        Collapse();
                    else
                        Expand();
				}
				else
				{
                    if (Expanded)
						CollapseAll();
					else
						ExpandAll();
				}
			}
			finally
			{
				if (ViewImpl != null) ViewImpl.EndUpdate();
			}
		}

		/// <summary>
		/// Gets an indication whether the node is expanded (true) or collapsed (false).
		/// </summary>
		public bool Expanded
		{
			get
			{
                // Reports only this node's own flag; a node can be expanded while an ancestor is
                // collapsed, in which case it is still not Visible.
                return _bExpanded;
			}
		}

		#endregion		
				
		#region internals
		
		internal TreeTableViewNodeCollection Owner
		{
			get 
			{
				return _owner; 
			}
			set 
			{
				// Set by the parent's collection event handlers when the node is added, replaced
				// or removed; null means the node is detached.
				_owner = value; 
			}
		}
		
		internal int Level
		{
			get
			{
				// The depth counts parents up to the root. For example, a top-level node is 0 and
				// its grandchild is 2.
				return Parent == null? 0: Parent.Level + 1;
			}
		}

		internal ListViewItem Item
		{
			get 
			{ 
				return _item; 
			}
			set 
			{
                // The item can be set only while unset and cleared only while set. To reassign it,
                // clear it with null first; setting a second item directly throws.
                if (value == null && _item == null)
                    throw new InvalidOperationException("This node has not been associated with an item yet.");
                else if (value != null && _item != null)
                    throw new InvalidOperationException("This node is already associated with an item.");
                
                _item = value;
			}
		}

		#endregion

		#region event handlers
		
		private void OnNodesInserted(object sender, TreeTableViewNodeCollectionEventArgs e)
		{
			for (int i = 0; i < e.Nodes.Length; ++i)
			{
				TreeTableViewNode node = e.Nodes[i];
				int nIndex = e.Indices[i];
								
				// A node may belong to only one collection at a time, so it must be removed from
				// its previous collection before it is inserted here.
				if (node.Owner != null) 
					throw new InvalidOperationException("The node is already associated with another collection.");
				// The owner is set before the view is told, so the view already sees the new
				// node's parent and view during NodeInserted.
				node.Owner = Nodes;
				
				if (ViewImpl != null) ViewImpl.NodeInserted(nIndex, node);
			}
		}
		
		private void OnNodesRemoved(object sender, TreeTableViewNodeCollectionEventArgs e)
		{
			for (int i = 0; i < e.Nodes.Length; ++i)
			{
				TreeTableViewNode node = e.Nodes[i];

				// The view is notified before the owner is cleared, while the node still reports
				// its parent and view; afterwards it is fully detached.
				if (ViewImpl != null) ViewImpl.NodeRemoved(node);
				node.Owner = null; 
			}
		}
		
		private void OnNodesReplaced(object sender, TreeTableViewNodeCollectionEventArgs e)
		{
			for (int i = 0; i < e.Nodes.Length; ++i)
			{
				TreeTableViewNode node = e.Nodes[i];
				TreeTableViewNode nodeOld = e.OldNodes[i];
				int nIndex = e.Indices[i];
								
				// The incoming node gets the same single-owner check as an insert.
				if (node.Owner != null) 
					throw new InvalidOperationException("The node is already associated with another collection.");
				node.Owner = Nodes;
				
				// The new node is attached before the view swaps rows, and the old node is
				// detached only after the view has handled it.
				if (ViewImpl != null) ViewImpl.NodeReplaced(nIndex, nodeOld, node);
				nodeOld.Owner = null; 
			}
		}

        private void OnCellValuesChanged(object sender, EventArgs e)
        {
            // Cell changes on a detached node are not forwarded, since there is no view to
            // refresh.
            if (ViewImpl != null)
                ViewImpl.CellValuesChanged(this);
        }

		#endregion
		
		private ListViewItem _item;
		/// <summary>
		/// Null while the node is detached; Parent, View, Index and the sibling properties all
		/// derive from it.
		/// </summary>
		private TreeTableViewNodeCollection _owner; // parent node collection
		/// <summary>
		/// Created once in the constructor and never reassigned, so the event subscriptions made
		/// there stay valid.
		/// </summary>
		private TreeTableViewNodeCollection _nodes; // child collection
		private object _tag;
        /// <summary>
        /// Starts collapsed and changes only through Expand and Collapse, after any veto by the
        /// view.
        /// </summary>
        private bool _bExpanded = false;
        private TreeTableViewCellValueCollection _cellValues = new TreeTableViewCellValueCollection();	
    }
}
