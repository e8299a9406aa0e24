/*
 * Exposes a TreeTableView's column headers as a read-only enumerable collection. It stores no
 * columns of its own: Count and indexing read the view's ColumnsSortedByViewIndex list on every
 * access, so they reflect the view's current columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ColumnHeaderCollection : IEnumerable<ColumnHeader>
	{
		TreeTableView _treeTableView;

		internal ColumnHeaderCollection(TreeTableView treeTableView)
		{
			if (treeTableView == null)
				throw new ArgumentNullException("treeTableView");

			_treeTableView = treeTableView;
		}

		/// <summary>
		/// Takes a model column index, maps it to a view position with GetViewColumnIndex, then
		/// indexes the view-ordered list. The enumerators pass 0..Count-1 as model indices, so
		/// headers come out in model-index order.
		/// </summary>
		public ColumnHeader this[int modelIndex]
		{
			get
			{
				int viewColumn = _treeTableView.GetViewColumnIndex(modelIndex);
				return _treeTableView.ColumnsSortedByViewIndex[viewColumn];
			}
		}

		public int Count
		{
			get
			{
				return _treeTableView.ColumnsSortedByViewIndex.Count;
			}
		}

		public IEnumerator<ColumnHeader> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}
	}
}
