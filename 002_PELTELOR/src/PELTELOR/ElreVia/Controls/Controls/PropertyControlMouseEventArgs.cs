/*
 * Event data holding one Point, set in the constructor and exposed read-only through Position.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class PropertyControlMouseEventArgs : EventArgs
	{
		readonly System.Drawing.Point _position;

		public PropertyControlMouseEventArgs(System.Drawing.Point position)
		{
			_position=position;
		}

		public System.Drawing.Point Position
		{
			get { return _position; }
		}
	}
}
