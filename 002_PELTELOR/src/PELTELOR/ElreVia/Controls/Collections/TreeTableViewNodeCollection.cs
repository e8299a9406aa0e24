/*
 * Keeps an ordered list of tree-table nodes, either a node's children or a view's top level, and
 * reports changes through Replaced, Inserted, Removed and Cleared events. Every public mutator
 * first checks IsReadOnly, which a derived class can override to block public edits while still
 * filling _list directly. Range inserts and removals raise one event carrying all indices and
 * nodes. The owning view comes from the view given at construction or, failing that, from the
 * owning node.
 */
using System;
using System.Collections;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Utilities;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Controls.Collections
{
	public class TreeTableViewNodeCollection: IList, IEnumerable<TreeTableViewNode>
	{
		#region Local member variables

		/// <summary>
		/// Protected so derived collections can fill the list without the read-only check and
		/// without raising events.
		/// </summary>
		protected ArrayList _list = new ArrayList();
		/// <summary>
		/// At most one of _owningNode and _owningView is set, depending on the constructor used;
		/// both stay null with the public constructor.
		/// </summary>
		private TreeTableViewNode _owningNode;
		private TreeTableView _owningView;

		#endregion

		#region Constructors and destructors

		public TreeTableViewNodeCollection()
		{ }


		internal TreeTableViewNodeCollection(TreeTableViewNode owningNode)
		{
			_owningNode = owningNode;
		}

		internal TreeTableViewNodeCollection(TreeTableView owningView)
		{
			_owningView = owningView;
		}


		#endregion

		#region Public interface

		/// <summary>
		/// Gets the number of nodes in the collection.
		/// </summary>
		public virtual int Count
		{
			get { return _list.Count; }
		}

		public virtual TreeTableViewNode this[int nIndex]
		{
			set
			{
				// Replacing raises a single Replaced event with the new and the old node, not
				// Removed followed by Inserted.
				if (IsReadOnly)
					throw new NotSupportedException("The collection is read-only.");
				TreeTableViewNode nodOld = (TreeTableViewNode)_list[nIndex];
				_list[nIndex] = value;

				// raise event
				this.OnReplaced(new TreeTableViewNodeCollectionEventArgs(nIndex, value, nodOld));
			}

			get
			{
				return (TreeTableViewNode)_list[nIndex];
			}
		}

		/// <summary>
		/// Return true if the collection contains the specified node.
		/// </summary>
		public virtual bool Contains(TreeTableViewNode node)
		{
			return _list.Contains(node);
		}

		/// <summary>
		/// Return the zero-based index of the specified node.
		/// </summary>
		public virtual int IndexOf(TreeTableViewNode node)
		{
			return _list.IndexOf(node);
		}

		/// <summary>
		/// Copy the complete collection contents to the specified array
		/// </summary>
		public virtual void CopyTo(Array dest, int nIndex)
		{
			_list.CopyTo(dest, nIndex);
		}

		public virtual IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		/// <summary>
		/// Add a new node to the collection.
		/// </summary>
		public virtual int Add(TreeTableViewNode node)
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");
			
			// ArrayList.Add returns the new index, which is both reported in the event and
			// returned.
			int nIndex = _list.Add(node);

			// raise event
			OnInserted(new TreeTableViewNodeCollectionEventArgs(nIndex, node));
			return nIndex;
		}

		/// <summary>
		/// Add a range of new nodes to the end of the collection.
		/// </summary>
		public virtual void AddRange(TreeTableViewNode[] nodes)
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");
			
			// A null array adds nothing; the nodes are added one at a time, so Inserted fires once
			// per node.
			if (nodes != null)
			{
				foreach (TreeTableViewNode node in nodes)
					Add(node);
			}
		}

		/// <summary>
		/// The node is inserted into the collection at the specified location.
		/// All following items will move down.
		/// </summary>
		public virtual void Insert(int nIndex, TreeTableViewNode node)
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");
			
			_list.Insert(nIndex, node);

			// raise event
			OnInserted(new TreeTableViewNodeCollectionEventArgs(nIndex, node));
		}

		/// <summary>
		/// The nodes are inserted into the collection starting at the specified location.
		/// All following items will move down.
		/// </summary>
		public virtual void InsertRange(int nIndex, IEnumerable<TreeTableViewNode> nodes)
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");

			// Nodes are gathered so that one Inserted event lists them all. nIndex rises after
			// each insert, so inserting A and B at 3 puts A at 3 and B at 4 and records indices 3
			// and 4.
			List<TreeTableViewNode> toInsert = new List<TreeTableViewNode>();
			List<int> indexes = new List<int>();
			foreach (TreeTableViewNode node in nodes)
			{
				toInsert.Add(node);
				indexes.Add(nIndex);
				_list.Insert(nIndex++, node);
			}

			// This fires even when nodes is empty, with empty arrays.
			OnInserted(new TreeTableViewNodeCollectionEventArgs(indexes.ToArray(), toInsert.ToArray()));
		}


		/// <summary>
		/// Remove the specified node from the collection.
		/// All following items will move up.
		/// </summary>
		public virtual void Remove(TreeTableViewNode node)
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");
			
			// locate the node in the collection
			Remove(IndexOf(node), node);
		}

		/// <summary>
		/// Remove the node at a specified zero-based index.
		/// All following items will move up.
		/// </summary>
		public virtual void RemoveAt(int nIndex)
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");

			// Reading this[nIndex] first makes an out-of-range index throw before anything is
			// removed.
			Remove(nIndex, this[nIndex]);
		}

		private void Remove(int nIndex, TreeTableViewNode node)
		{
			// A negative index, as IndexOf returns for a node not in the list, is ignored and
			// raises no Removed event.
			if (nIndex >= 0)
			{
				// remove from the collection
				_list.RemoveAt(nIndex);

				OnRemoved(new TreeTableViewNodeCollectionEventArgs(nIndex, node));
			}
		}

		/// <summary>
		/// Removes a range of items from the collection.
		/// All following items will move up.
		/// </summary>
		public virtual void RemoveRange(int nIndexStart, int nIndexEnd)
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");
			
			// The range is inclusive at both ends, and an invalid range is ignored without an
			// error; start 1 and end 3 removes the three nodes at 1, 2 and 3.
			if (nIndexStart >= 0 && nIndexStart <= nIndexEnd &&
				nIndexEnd < _list.Count)
			{
				int nCount = 1 + nIndexEnd - nIndexStart;
				int[] iNodeIndex = new int[nCount];
				TreeTableViewNode[] removedNodes = new TreeTableViewNode[nCount];

				// Nodes and their indices are captured before removal because RemoveRange shifts
				// later nodes into those positions.
				for (int i = 0, ri = nIndexStart; ri <= nIndexEnd; ri++, i++)
				{
					removedNodes[i] = this[ri];
					iNodeIndex[i] = ri;
				}

				// remove from the collection
				_list.RemoveRange(nIndexStart, nCount);

				// raise event
				OnRemoved(new TreeTableViewNodeCollectionEventArgs(iNodeIndex, removedNodes));
			}
		}

		public virtual void Clear()
		{
			if (IsReadOnly)
				throw new NotSupportedException("The collection is read-only.");

			// Every entry of indexes stays 0 as allocated; only the nodes array carries the
			// cleared content.
			int[] indexes = new int[_list.Count];
			TreeTableViewNode[] nodes = new TreeTableViewNode[_list.Count];
			// The nodes are copied before clearing so handlers of Cleared still receive them.
			_list.CopyTo(nodes);
			TreeTableViewNodeCollectionEventArgs e = new TreeTableViewNodeCollectionEventArgs(indexes, nodes);

			_list.Clear();

			OnCleared(e);
		}

		#endregion



		#region Properties.Public.Public

		internal TreeTableView OwningView
		{
			get
			{
				// A view given directly takes precedence; otherwise the view is taken from the
				// owning node, and the result is null when neither is set.
				if (_owningView != null)
					return _owningView;

				if (_owningNode != null)
					return _owningNode.View;

				return null;
			}
		}

		internal TreeTableViewNode OwningNode
		{
			get { return _owningNode; }
		}

		#endregion


		#region Events

		public event TreeTableViewNodeCollectionEventHandler Replaced
		{
			add { _ehReplaced = WeakMulticastDelegate.CombineUnique(_ehReplaced, value); }
			remove { _ehReplaced = WeakMulticastDelegate.Remove(_ehReplaced, value); }
		}

		public event TreeTableViewNodeCollectionEventHandler Inserted
		{
			add { _ehInserted = WeakMulticastDelegate.CombineUnique(_ehInserted, value); }
			remove { _ehInserted = WeakMulticastDelegate.Remove(_ehInserted, value); }
		}

		public event TreeTableViewNodeCollectionEventHandler Removed
		{
			add { _ehRemoved = WeakMulticastDelegate.CombineUnique(_ehRemoved, value); }
			remove { _ehRemoved = WeakMulticastDelegate.Remove(_ehRemoved, value); }
		}

		public event TreeTableViewNodeCollectionEventHandler Cleared
		{
			add { _ehCleared = WeakMulticastDelegate.CombineUnique(_ehCleared, value); }
			remove { _ehCleared = WeakMulticastDelegate.Remove(_ehCleared, value); }
		}


		// Events helper methods, the Microsoft controls do this...
		protected virtual void OnReplaced(TreeTableViewNodeCollectionEventArgs e)
		{
			// Every raiser passes the collection as sender and then the event arguments, in that
			// order.
			if (_ehReplaced != null)
				_ehReplaced.Invoke(new object[] { this, e });
		}

		protected virtual void OnInserted(TreeTableViewNodeCollectionEventArgs e)
		{
			if (_ehInserted != null)
				_ehInserted.Invoke(new object[] { this, e });
		}

		protected virtual void OnRemoved(TreeTableViewNodeCollectionEventArgs e)
		{
			if (_ehRemoved != null)
				_ehRemoved.Invoke(new object[] { this, e });
		}

		private void OnCleared(TreeTableViewNodeCollectionEventArgs e)
		{
			if (_ehCleared != null)
				_ehCleared.Invoke(new object[] { this, e });
		}


		WeakMulticastDelegate _ehReplaced;
		WeakMulticastDelegate _ehInserted;
		WeakMulticastDelegate _ehRemoved;
		WeakMulticastDelegate _ehCleared;

		#endregion

		#region IList Members

		/// <summary>
		/// The IList members cast to TreeTableViewNode, so an object of another type throws
		/// InvalidCastException while null passes through.
		/// </summary>
		int IList.Add(object obj)
		{
			return this.Add((TreeTableViewNode)obj);
		}

		bool IList.Contains(object obj)
		{
			return this.Contains((TreeTableViewNode)obj);
		}

		int IList.IndexOf(object obj)
		{
			return this.IndexOf((TreeTableViewNode)obj);
		}

		void IList.Insert(int nIndex, object obj)
		{
			this.Insert(nIndex, (TreeTableViewNode)obj);
		}
		void IList.Remove(object obj)
		{
			this.Remove((TreeTableViewNode)obj);
		}

		object IList.this[int nIndex]
		{
			set { this[nIndex] = (TreeTableViewNode)value; }
			get { return this[nIndex]; }
		}
		#endregion

		#region Properties

		/// <summary>
		/// Determines if collection is read-only.
		/// </summary>
		public virtual bool IsReadOnly
		{
			// The base collection is always writable; derived classes override this to make every
			// public mutator throw NotSupportedException.
			get { return false; }
		}

		/// <summary>
		/// Determines if collection is synchronized.
		/// </summary>
		public virtual bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Retrieves the object used to syncronize collection contents.
		/// </summary>
		public virtual object SyncRoot
		{
			get { return null; }
		}

		/// <summary>
		/// Determines if the collection is fixed-length.
		/// </summary>
		public virtual bool IsFixedSize
		{
			get { return false; }
		}
		#endregion


		#region IEnumerable<TreeTableViewNode> Members

		IEnumerator<TreeTableViewNode> IEnumerable<TreeTableViewNode>.GetEnumerator()
		{
			// Iterates _list lazily, so changing the collection during enumeration makes the
			// ArrayList enumerator throw.
			foreach (TreeTableViewNode node in _list)
			{
				yield return node;
			}
		}

		#endregion
	}


}
