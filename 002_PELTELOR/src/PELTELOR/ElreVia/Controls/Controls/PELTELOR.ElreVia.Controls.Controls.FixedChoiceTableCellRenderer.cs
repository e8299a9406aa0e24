/*
 * Displays an integer cell value as the string at that index in a fixed list; for example, value 1
 * with the list {"Low","High"} draws "High". Drawing is inherited from
 * StringBaseTableCellRenderer.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class FixedChoiceTableCellRenderer : StringBaseTableCellRenderer
	{
		//=== Constructors ==============================

		#region constructor declarations

		public FixedChoiceTableCellRenderer(ICollection itemList, HorizontalAlignment alignment) : base(alignment)
		{
			foreach (string text in itemList)
                _itemList.Add(text);
		}

		#endregion

		//=== Protected methods ==============================

		#region protected method declarations

		protected override string ConvertValue(object value) 
		{
			// A non-int value or an index outside the list throws here, and the inherited Draw
			// then shows the exception message in red.
			return _itemList[(int)value];
		}
		
		#endregion

		//=== Private member variables ==============================

		StringCollection _itemList = new StringCollection();
	}
}
