using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// General editor for IconComboBox of TreeTableViewNode's cells.
    /// </summary>
    public class IconComboBoxTreeTableViewEditor : ITreeTableViewEditor
    {
        /// <summary>
        /// Array of items that this general editor contains
        /// </summary>
        private IconComboBoxItem[] _items;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="comboBoxItems">Items are derived from this collection.</param>
        public IconComboBoxTreeTableViewEditor(IEnumerable<IconComboBoxItem> comboBoxItems)
        {
            if (comboBoxItems == null) { throw new ArgumentNullException("comboBoxItems"); }
            _items = Fun.ToArr(comboBoxItems);

        }


        /// <summary>
        /// Array of items that this general editor contains
        /// </summary>
        protected IconComboBoxItem[] Items
        {
            get { return _items;}
            set 
            {
                if ( value == null) {throw new ArgumentNullException("Items"); }
                _items = value;
            }
        }

        #region Interface ITreeTableViewEditor

        /// <summary>
        /// Begin edit.
        /// </summary>
        /// <param name="value">The value selected</param>
        /// <param name="bounds">The area available for controls.</param>
        /// <param name="backColor">Background color of the editor.</param>
        /// <param name="foreColor">Foreground color of the editor.</param>
        /// <param name="font">Default font to use.</param>
        /// <param name="nColumnIndex">The index of the cell to edit within the <see cref="TreeTableViewNode.CellValues"/> array.</param>
        /// <param name="cImmediate">0 or zero-termination, if edit begins now, otherwise character to start with.</param>
        /// <param name="bEditComplete">Is the edit already complete, after the control has been created.</param>
        /// <returns>An icon combo box as the editor control.</returns>
        public virtual Control BeginEdit(
            object value, Rectangle bounds, Color backColor, Color foreColor, Font font, int nColumnIndex, char cImmediate, 
            ref bool bEditComplete)
        {
            IconComboBox iconComboBox = new IconComboBox();
            iconComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            iconComboBox.Items.AddRange(_items);
            iconComboBox.BackColor = backColor;
            iconComboBox.Bounds = bounds;
            iconComboBox.Font = font;
            iconComboBox.ForeColor = foreColor;
            iconComboBox.IntegralHeight = true;
            iconComboBox.SelectedIndex = GetIndexToSelect(value);
            return iconComboBox;
        }

        /// <summary>
        /// Begin edit.
        /// </summary>
        /// <param name="node">The node to edit.</param>
        /// <param name="nColumnIndex">The index of the cell to edit within the <see cref="TreeTableViewNode.CellValues"/> array.</param>
        /// <param name="cImmediate">0 or zero-termination, if edit begins now, otherwise character to start with.</param>
        /// <param name="bEditComplete">Is the edit already complete, after the control has been created.</param>
        /// <returns>An icon combo box as the editor control.</returns>
        public virtual Control BeginEdit(
            TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            TreeTableView view = node.View;
            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }

            return
                BeginEdit(
                    node.CellValues[nColumnIndex],
                    node.GetBounds(nColumnIndex, CellBoundsPortion.Editable),
                    view.BackColor,
                    view.ForeColor,
                    view.Font,
                    nColumnIndex,
                    cImmediate,
                    ref bEditComplete);
        }

        /// <summary>
        /// Accepts the changes of the edit.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="control">The control used for editing.</param>
        /// <returns>Return the new value or null if the value has not changed.</returns>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            object obj = null;
            if (control is IconComboBox)
            {
                IconComboBox cbTemp = (IconComboBox) control;
                if (cbTemp.SelectedItem is IconComboBoxItem)
                {
                    obj = ((IconComboBoxItem) cbTemp.SelectedItem).Tag;
                }
            }
            return obj;
        }

        /// <summary>
        /// Determines if one-click editing of node already selected is to be allowed. 
        /// In default behaviour only the "click" of double-click opens the edit box.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="nColumnIndex">The index of the cell to edit in the <see cref="TreeTableViewNode.CellValues"/> array.</param>
        /// <returns>If true, one mouse click opens editor dialog.</returns>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Overwrite this method to determine index of item to be selected.
        /// </summary>
        /// <param name="value">Object to find the index for in array of items to show.</param>
        /// <returns>Index of the search value in array of items.</returns>
        public virtual int GetIndexToSelect(object value)
        {
            int index = Array.IndexOf(_items, value);
            for (int i = 0; index < 0 && value != null && i < _items.Length; i++)
            {
                if (_items[i] != null && object.Equals(_items[i].Tag, value)) { index = i; }
            }
            return index;
        }
    }
}
