/*
 * Event data that pairs an IPropertyNode array with an ArrayList of values. Both references are
 * stored as given and returned as is, so the sender and the handlers share the same instances.
 */
using System;
using System.Collections;

namespace  PELTELOR.ElreVia.Controls.Controls
{
	public class PropertyModelEventArgs:EventArgs
	{
		IPropertyNode[] _changedNodes;
		ArrayList       _values;

		public PropertyModelEventArgs(IPropertyNode[] changedNodes, ArrayList values)
		{
			_changedNodes=changedNodes;
			_values=values;
		}

		public IPropertyNode[] PropertyNodes
		{
			get { return _changedNodes; }
		}

		public ArrayList Values
		{
			get { return _values; }
		}
	}
}
