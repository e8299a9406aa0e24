using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;


namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Editor that appends a ComboBox with a fixed choice of items.
    /// </summary>
    public class StringChoiceTreeTableViewEditor : ITreeTableViewEditor
    {
        readonly bool _bSorted;
        readonly ArrayList _items = new ArrayList();
        readonly Hashtable _htStringToItem = new Hashtable();
        readonly bool _bResultWithApostrophe = true;

        /// <summary>
        /// Creates a StringChoiceTreeTableViewEditor that allows to edit a node in the style of a ComboBox with a fixed choice of items.
        /// </summary>
        /// <param name="items">The ArrayList with the objects that can selected.</param>
        public StringChoiceTreeTableViewEditor(ICollection items)
        {
            _items.AddRange(items);
        }
        /// <summary>
        /// Creates a StringChoiceTreeTableViewEditor that allows to edit a node in the style of a ComboBox with a fixed choice of items.
        /// </summary>
        /// <param name="items">The ArrayList with the objects that can selected.</param>
        public StringChoiceTreeTableViewEditor(ICollection items, bool bResultWithApostrophe, bool bSorted)
        {
            _items.AddRange(items);
            _bResultWithApostrophe = bResultWithApostrophe;
            _bSorted = bSorted;
        }

        /// <summary>
        /// Begins an edit operation overr the specified cell.
        /// </summary>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if(node == null)
                throw new ArgumentNullException("node");

            TreeTableView view = node.View;
            if(view == null)
                throw new ArgumentException("The node is not associated with a view.");

            string stOldText = (string)node.CellValues[nColumnIndex] ?? string.Empty;
            if (stOldText.Length > 2 && _bResultWithApostrophe)
            {
                stOldText = stOldText.Substring(1, stOldText.Length - 2);
            }
            ComboBox cmb = new ComboBox();
            cmb.BackColor = view.BackColor;
            cmb.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
            cmb.DropDownStyle = ComboBoxStyle.DropDown;
            cmb.Font = view.Font;
            cmb.ForeColor = view.ForeColor;
            cmb.IntegralHeight = true;
            cmb.Sorted = _bSorted;

            this._htStringToItem.Clear();

            int nSelIndex = 0;
            string stSelItem = string.Empty;
            int nIndex = 0;

            foreach (object obj in this._items)
            {
                string x = this.ConvertToString(obj);
                if (x.Equals(stOldText))
                {
                    nSelIndex = nIndex;
                    stSelItem = x;
                }

                cmb.Items.Add(x);
                this._htStringToItem.Add(x, obj);

                ++nIndex;
            }

            if(_bSorted)
                cmb.SelectedItem = stSelItem;
            else cmb.SelectedIndex = nSelIndex;
            return cmb;
        }

        /// <summary>
        /// End an edit operation with the specified control.
        /// </summary>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            int nIndex = ((ComboBox)control).SelectedIndex;
            if (nIndex >=0)
            {
                object objWithUpper = ((ComboBox)control).SelectedItem;
                object o = this._htStringToItem[objWithUpper];
                if (_bResultWithApostrophe)
                {
                    return "'" + objWithUpper + "'";
                }
                return o;
            }
            else
                return ((ComboBox)control).Text;
        }

        /// <summary>
        /// Returns whether to edit the cell with a single mouse click.
        /// </summary>
        /// <returns>Whether to edit with a single mouse click.</returns>
        public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
        {
            return false;
        }

        /// <summary>
        /// Converts the specified object to its string representation, using its <see cref="TypeConverter" />, assuming it has one and the converter can convert to a "string".
        /// Replaceable for derived classes.
        /// </summary>
        protected virtual string ConvertToString(object value)
        {
            if (value != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(value);
                if (converter != null)
                {
                    if (converter.CanConvertTo(typeof(String)))
                        return converter.ConvertToString(value);
                }
            }
            return null;
        }
    }
}
