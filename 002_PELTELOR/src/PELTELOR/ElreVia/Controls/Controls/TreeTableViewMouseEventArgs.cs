/*
 * Event data pairing a tree-table view node with a mouse point, both set once in the constructor
 * and exposed read-only.
 */
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class TreeTableViewMouseEventArgs : EventArgs
	{
		#region Constructing

		public TreeTableViewMouseEventArgs ( TreeTableViewNode node, Point point )
		{
			// No null check is made, so handlers must allow for a null Node; Point is a value
			// type, so the stored position cannot change afterward.
			_node = node;
			_point = point;
		}
		#endregion
		
		#region Properties

		public TreeTableViewNode Node
		{
			get { return _node; }
		}

		/// <summary>
		/// Gets the position
		/// </summary>
		public Point Position
		{
			get { return _point; }
		}
		#endregion
		
		#region Attributes
		
		private readonly TreeTableViewNode _node;
		private readonly Point _point;
		#endregion
	}
}
