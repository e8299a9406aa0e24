/*
 * Displays decimal cell values as text formatted with a .NET numeric format string; for example,
 * "N2" turns 1234.5m into "1,234.50" under an en-US culture.
 */
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class NumericTableCellRenderer : StringBaseTableCellRenderer
	{
		//=== Constructors ==============================

		#region constructor declarations

		public NumericTableCellRenderer(string stFormat, HorizontalAlignment alignment) : base(alignment)
		{
			_stFormat = stFormat;
		}
		
		#endregion

		//=== Protected methods ==============================

		#region protected method declarations

		protected override string ConvertValue(object value) 
		{
			// The value must be a boxed decimal; a boxed int or double fails this unboxing cast,
			// and Draw shows the error text in red.
			return ((decimal)value).ToString(_stFormat);
		}
		
		#endregion

		//=== Private member variables ==============================

		private string _stFormat;
	}
}
