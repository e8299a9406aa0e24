/*
 * Base editor for string cells that pairs a text box with a button. BeginEdit builds a
 * TextBoxWithButton styled from the cell, the column and the view, and wires its button to
 * OnButtonClick. OnButtonClick finds the composite control through the button's parent and passes
 * it to the subclass's HandleButtonClick. AcceptEdit reads the box's text back as the new value.
 */
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Provides a base class for an editor for table cells containing <see cref="string"/> objects which shows a <see cref="Form"/>.
	/// </summary>
	public abstract class DialogTableCellEditor : ITableCellEditor
	{
		#region ITableCellEditor Members

		public Control	BeginEdit(TableView tableView, int nRow, int nColumn, ref bool bEditComplete)
		{
			TableCell tableCell = tableView.Cells[nRow, nColumn];
			TableColumnHeader columnHeader = tableView.Columns[nColumn];

			// Only cells holding a string get an editor; a missing cell or any other value type
			// makes BeginEdit return null.
			if (tableCell != null && tableCell.Value != null && tableCell.Value is string)
			{
				TextBoxWithButton control = new TextBoxWithButton(){TextBox = { BackColor = tableCell.BackColor, BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D }};
				control.TextBox.Font = tableCell.Font != null ? tableCell.Font : tableView.Font;
				control.TextBox.ForeColor = tableCell.ForeColor;
				control.TextBox.Multiline = false;
				control.TextBox.ScrollBars = ScrollBars.None;
				control.TextBox.Text = (string)tableCell.Value;
				control.TextBox.TextAlign = columnHeader.TextAlign;
				// Every control shares this one handler, so the clicked control is found from the
				// sender rather than kept in a field.
				control.Button.Click += new EventHandler(OnButtonClick);
				control.TextBox.SelectAll();

				return control;
			}

			return null;
		}

		public object	AcceptEdit(TableView tableView, int nRow, int nColumn, Control control)
		{
			// The control must be the one BeginEdit returned; any other type fails the cast.
			return ((TextBoxWithButton)control).TextBox.Text;
		}

		public bool		OneClickEdit { get { return false; } }

		#endregion

		private void OnButtonClick(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			// This requires the button to be a direct child of the TextBoxWithButton.
			TextBoxWithButton textBoxWithButton = (TextBoxWithButton)control.Parent;
			HandleButtonClick(textBoxWithButton);
		}

		protected abstract void HandleButtonClick(TextBoxWithButton control);
	}
}
