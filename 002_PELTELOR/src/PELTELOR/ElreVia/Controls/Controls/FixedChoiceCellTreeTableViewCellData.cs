/*
 * Holds a fixed list of choices and the index of the selected one, for a generic cell whose text
 * is the selected item.
 */
using System;
using System.Collections;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class FixedChoiceCellTreeTableViewCellData : GenericCellTreeTableViewCellData
    {
        private LList<object> _items = new LList<object>();
		private int _nSelection;

		public FixedChoiceCellTreeTableViewCellData(int selection, ICollection items)
		{
            _nSelection = selection;
            _items.Capacity = items.Count;
            foreach (object obj in items)
            {
                _items.Add(obj);
            }
		}
		
		public override GenericCellDataType Type
		{
			get { return GenericCellDataType.FixedChoice; }
		}

		public override string ToString()
		{
			// A negative selection gives empty text, and an index past the end of the list or a
			// throwing item ToString is caught below and also gives empty text.
			if (_nSelection < 0)
			{
				return String.Empty;
			}
			try
			{
				return _items[_nSelection].ToString();
			}
			catch {}
			return String.Empty;
		}

		public int Selection
		{
			get { return _nSelection; }
		}

        public IList Items
        {
            get { return _items; }
        }

        public override int CompareTo(object obj)
        {
            // Orders by display text, so two cells compare by the strings of their selected items.
            return ToString().CompareTo(obj.ToString());
        }
	}
}
