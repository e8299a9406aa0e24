/*
 * Edits a string cell in place with a single-line TextBox. The box takes the cell's colours, the
 * cell's font or else the view's, and the column's alignment. AcceptEdit returns the box's text as
 * the new cell value.
 */
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Provides a simple editor for table cells containing <see cref="string"/> objects.
	/// </summary>
	public class StringTableCellEditor : ITableCellEditor
	{
		#region ITableCellEditor Members

		public Control	BeginEdit(TableView tableView, int nRow, int nColumn, ref bool bEditComplete)
		{
			TableCell tableCell = tableView.Cells[nRow, nColumn];
			TableColumnHeader columnHeader = tableView.Columns[nColumn];

			// A missing cell or a non-string value gets no editor, which BeginEdit signals by
			// returning null.
			if (tableCell != null && tableCell.Value != null && tableCell.Value is string)
			{
				TextBox textBox = new TextBox();
				textBox.BackColor = tableCell.BackColor;
				textBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				textBox.Font = tableCell.Font != null ? tableCell.Font : tableView.Font;
				textBox.ForeColor = tableCell.ForeColor;
				textBox.Multiline = false;
				textBox.ScrollBars = ScrollBars.None;
				textBox.Text = (string)tableCell.Value;
				textBox.TextAlign = columnHeader.TextAlign;
				// Because all text is selected, the first keystroke replaces the old value.
				textBox.SelectAll();

				return textBox;
			}

			return null;
		}

		public object	AcceptEdit(TableView tableView, int nRow, int nColumn, Control control)
		{
			return control.Text;
		}

		public bool		OneClickEdit { get { return false; } }

		#endregion
	}
}
