using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Provides a simple editor for table cells containing <see cref="string"/> objects which offers the choices in a drop down list box, but still allows the user to enter an arbitrary string.
	/// </summary>
	public class EditableChoiceTableCellEditor : ITableCellEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EditableChoiceTableCellEditor"/> class.
		/// </summary>
		/// <param name="itemList">The choices for the editor.</param>
		/// <param name="bSorted">Whether the list box is sorted.</param>
		public EditableChoiceTableCellEditor(ICollection itemList, bool bSorted)
		{
			foreach (string item in itemList)
				_itemList.Add(item);
			_bSorted = bSorted;
		}

		/// <summary>
		/// Gets the choices of this editor.
		/// </summary>
		/// <value>The array containing the possible choices.</value>
		public string[]	Items
		{
			get
			{
				string[] items = new string[_itemList.Count];
				_itemList.CopyTo(items, 0);
				return items;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the choices of this editor are to be sorted.
		/// </summary>
		/// <value><see langword="true"/> if the choices are to be sorted, otherwise <see langword="false"/>.</value>
		public bool		Sorted { get { return _bSorted; } }

		#region ITableCellEditor Members

		public Control	BeginEdit(TableView tableView, int nRow, int nColumn, ref bool bEditComplete)
		{
			TableCell tableCell = tableView.Cells[nRow, nColumn];
			if (tableCell != null && tableCell.Value != null && tableCell.Value is string)
			{
				ComboBox comboBox = new ComboBox();
				foreach (string item in _itemList)
					comboBox.Items.Add(item);
				comboBox.BackColor = tableCell.BackColor;
				comboBox.DropDownStyle = ComboBoxStyle.DropDown;
				comboBox.Font = tableCell.Font != null ? tableCell.Font : tableView.Font;
				comboBox.ForeColor = tableCell.ForeColor;
				comboBox.IntegralHeight = true;
				comboBox.SelectedText = (string)tableCell.Value;
				comboBox.Sorted = _bSorted;
				comboBox.Text = (string)tableCell.Value;

				return comboBox;
			}

			return null;
		}

		public object	AcceptEdit(TableView tableView, int nRow, int nColumn, Control control)
		{
			return control.Text;
		}

		public bool		OneClickEdit { get { return false; } }

		#endregion

		private StringCollection	_itemList = new StringCollection();
		private bool				_bSorted = false;
	}
}
