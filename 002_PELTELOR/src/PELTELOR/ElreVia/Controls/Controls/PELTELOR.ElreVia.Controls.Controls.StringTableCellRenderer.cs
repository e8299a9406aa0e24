/*
 * Draws string cell values as they are, using the alignment and layout of
 * StringBaseTableCellRenderer.
 */
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class StringTableCellRenderer : StringBaseTableCellRenderer
	{
		//=== Constructors ==============================

		#region constructor declarations

		public StringTableCellRenderer(HorizontalAlignment alignment) : base(alignment)
		{
		}
		
		#endregion

		//=== Protected methods ==============================

		#region protected method declarations

		protected override string ConvertValue(object value) 
		{
			// A non-string value fails this cast, and Draw shows the error message in red.
			return (string)value;
		}
		
		#endregion
	}
}
