/*
 * Edits an integer cell value as a choice from a fixed list of strings, where the value is the
 * zero-based index into the list. BeginEdit builds a drop-down-only ComboBox filled in list order
 * and preselects the stored index. AcceptEdit then reads the selected index back as the new cell
 * value. Cells whose value is not an int get no editor.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class FixedChoiceTableCellEditor : ITableCellEditor
	{
		//=== Constructors ==============================

		#region constructor declarations

		public FixedChoiceTableCellEditor(ICollection itemList)
		{
			// Each item must be a string; they are copied into the editor's own collection, so
			// later changes to itemList do not reach it.
			foreach (string text in itemList)
				_itemList.Add(text);
		}

		#endregion

		//=== Properties ==============================
		
		#region properties

		public string[] Items
		{
			get
			{
				// Returns a fresh array, so changing it does not alter the editor's list.
				string[] items = new string[_itemList.Count];
                _itemList.CopyTo(items, 0);
                return items;
			}
		}

		#endregion

		//=== Public methods ==============================

		#region public method declarations

		public Control BeginEdit(TableView tableView, int nRow, int nColumn, ref bool bEditComplete)
		{
			TableCell cell = tableView.Cells[nRow, nColumn];
			// Returning null means no editor for this cell; bEditComplete is never set by this
			// editor.
			if (cell != null  &&  
				cell.Value != null  &&  
				cell.Value is int)
			{
			    ComboBox comboBox = new ComboBox();
				
				foreach (string text in _itemList)
					comboBox.Items.Add(text);
				
				comboBox.BackColor = cell.BackColor;
				comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				comboBox.Font = (cell.Font != null) ? cell.Font : tableView.Font;
				comboBox.ForeColor = cell.ForeColor;
				comboBox.IntegralHeight = true;
				// The stored int must be -1 or a valid position in the list, since that is the
				// range SelectedIndex accepts.
				comboBox.SelectedIndex = (int)cell.Value;
				// Sorted stays false so item positions keep matching the indices stored in the
				// cell.
				comboBox.Sorted = false;
				
				return comboBox;
			}
			
			return null;
		}

		public object AcceptEdit(TableView tableView, int nRow, int nColumn, Control control)
		{
		    // The control must be the ComboBox from BeginEdit; for example, picking the third item
		    // stores 2.
		    ComboBox comboBox = (ComboBox)control;
		    return comboBox.SelectedIndex;
		}

		#endregion
		
		//=== Implementation of ITableCellEditor ==============================

		#region ITableCellEditor implementation

		public bool OneClickEdit
		{
		    // Reports false, unlike ToggleTableCellEditor, which reports true.
		    get { return false; }
		}

		#endregion

		//=== Member variables ==============================

        private StringCollection _itemList = new StringCollection();
	}
}
