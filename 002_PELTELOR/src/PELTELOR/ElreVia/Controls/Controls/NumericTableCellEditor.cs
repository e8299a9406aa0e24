using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Provides a simple editor for table cells containing <see cref="decimal"/> numbers.
	/// </summary>
	public class NumericTableCellEditor : ITableCellEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NumericTableCellEditor"/> class.
		/// </summary>
		/// <param name="decMinimum">The minimum value for the editor.</param>
		/// <param name="decMaximum">The maximum value for the editor.</param>
		/// <param name="decIncrement">The increment value for the editor.</param>
		/// <param name="nDecimalPlaces">The number of decimal places of the editor.</param>
		/// <param name="bHexadecimal">Whether to show values as hexadecimals (true) or not (false).</param>
		public NumericTableCellEditor(decimal decMinimum, decimal decMaximum, decimal decIncrement, int nDecimalPlaces, bool bHexadecimal)
		{
			_decMinimum = decMinimum;
			_decMaximum = decMaximum;
			_decIncrement = decIncrement;
			_nDecimalPlaces = nDecimalPlaces;
			_bHexadecimal = bHexadecimal;
		}

		#region ITableCellEditor Members

		public Control	BeginEdit(TableView tableView, int nRow, int nColumn, ref bool bEditComplete)
		{
			TableCell tableCell = tableView.Cells[nRow, nColumn];
			TableColumnHeader columnHeader = tableView.Columns[nColumn];

			if (tableCell != null && tableCell.Value != null && tableCell.Value is decimal)
			{
				NumericUpDown numericUpDown = new NumericUpDown()
				{
					BackColor = tableCell.BackColor,
					BorderStyle = BorderStyle.Fixed3D,
					Font = tableCell.Font != null ? tableCell.Font : tableView.Font,
					ForeColor = tableCell.ForeColor,
					TextAlign = columnHeader.TextAlign,
					Minimum = _decMinimum,
					Maximum = _decMaximum,
					Increment = _decIncrement,
					DecimalPlaces = _nDecimalPlaces,
					Hexadecimal = _bHexadecimal,
					Value = (decimal)tableCell.Value
				};
				return numericUpDown;
			}

			return null;
		}

		public object	AcceptEdit(TableView tableView, int nRow, int nColumn, Control control)
		{
			return ((NumericUpDown)control).Value;
		}

		public bool		OneClickEdit { get { return false; } }

		#endregion

		private decimal _decMinimum;
		private decimal _decMaximum;
		private decimal _decIncrement;
		private int _nDecimalPlaces;
		private bool _bHexadecimal;
	}
}
