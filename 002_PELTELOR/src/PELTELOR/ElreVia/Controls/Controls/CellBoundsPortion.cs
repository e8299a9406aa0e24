using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// This enumeration indicates which portion of a cell to retrieve.
	/// </summary>
	[Serializable]
	public enum CellBoundsPortion
	{
		/// <summary>
		/// Return the bounds for the entire tree table node, inclusive of its descendants.
		/// </summary>
		Node,

		/// <summary>
		/// Return the bounds for the entire cell.
		/// </summary>
		Cell,

		/// <summary>
		/// Return the bounds for the cell's label area.
		/// </summary>
		CellLabel,

		/// <summary>
		/// Return the bounds for the entire cell before the text.
		/// </summary>
		PlusMinus,

		/// <summary>
		/// Return the bounds for the editable area of the tree table node.
		/// </summary>
		Editable,
	}
}
