/*
 * Renders a cell whose value is an integer index into a fixed list of items copied at
 * construction, showing that item's text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class FixedChoiceTreeTableViewRenderer : LabelTreeTableViewRenderer
	{
		private LList<object> _items = new LList<object>();

		public FixedChoiceTreeTableViewRenderer(ICollection items)
            : base(false)
		{
			_items.Capacity = items.Count;
			foreach (object item in items)
			{
				_items.Add(item);
			}
		}

        protected override string ConvertToString(object value)
        {
            // Non-int values and indexes outside 0 to Count-1 give null instead of throwing.
            if ((value is int) &&
                ((int)value >= 0) && ((int)value < _items.Count))
            {
                return base.ConvertToString(_items[(int)value]);
            }
            return null;
        }
	}
}
