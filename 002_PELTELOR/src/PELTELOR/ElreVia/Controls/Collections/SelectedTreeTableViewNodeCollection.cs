/*
 * Holds selected nodes behind a read-only public surface. IsReadOnly is true so every inherited
 * mutator throws, while internal AddSelection appends to _list directly without raising Inserted.
 */
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.Controls.Collections
{
	/// <summary>
	/// Represents the collection of nodes selected in a TreeTableView.
	/// </summary>
	public class SelectedTreeTableViewNodeCollection: TreeTableViewNodeCollection
	{
		#region Constructors and destructors

		public SelectedTreeTableViewNodeCollection()
		{ }

		#endregion

		public override bool IsReadOnly
		{
			get { return true; }
		}


		internal void AddSelection(TreeTableViewNode node)
		{
			_list.Add(node);
		}

	} // class SelectedTreeTableViewNodeCollection
}
