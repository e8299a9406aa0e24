using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// A &lt;drop down/edit box&gt; combination.
    /// If the selected index is not -1, the default value is returned.
    /// Otherwise the text of the edit box is converten into a valid value
    /// and returned.
    /// </summary>
    public class DropDownEditableTreeTableViewEditor : ITreeTableViewEditor
    {
        private readonly short _defaultValue = -1;
        private readonly string _sDefaultValue;

        /// <summary>
        /// Create an instance of this editor.
        /// </summary>
        /// <param name="iDefault">The value to return, if the combo box selection is not -1.
        /// This means that the values in the drop down list are displayed.
        /// </param>
        /// <param name="sDefault">The value for the <see cref="ComboBox.Items"/> list box.
        /// An empty string ("") specifies the default value <b>(default)</b>.
        /// </param>
        public DropDownEditableTreeTableViewEditor(short iDefault, string sDefault)
        {
            _defaultValue = iDefault;
            if (sDefault == string.Empty)
            {
                _sDefaultValue = PropertyControlStrings.DropDown_StyleValue;
            }
            else
            {
                _sDefaultValue = sDefault;
            }
        }

        #region ITreeTableViewEditor Members

        /// <summary>
        /// Begin edit.
        /// </summary>
        /// <param name="node">the node to edit</param>
        /// <param name="nColumnIndex">the index of the cell to edit</param>
        /// <param name="cImmediate">0 or zero-termination, if edit begins now: otherwise character to start with</param>
        /// <param name="bEditComplete">is the edit already complete after the control has been created</param>
        /// <returns>a combobox as the editor control</returns>
        public Control BeginEdit(
            TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            TreeTableView view = node.View;

            if (view == null)
            {
                throw new ArgumentException("The node is not associated with a view.");
            }

            object value = node.CellValues[nColumnIndex];

            ComboBox combo = new ComboBox();

            combo.BackColor = view.BackColor;
            combo.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Font = view.Font;
            combo.ForeColor = view.ForeColor;

            combo.DropDownStyle = ComboBoxStyle.DropDown;
            combo.Items.Add(_sDefaultValue);
            if ((short) value != _defaultValue)
            {
                combo.Text = value.ToString();
            }
            else
            {
                combo.Text = string.Empty;
            }
            combo.Tag = (value != null ? value.GetType() : null);

            return combo;
        }

        /// <summary>
        /// Accepts the changes of the edit.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="control">The control used for editing.</param>
        /// <returns>Return the new value or null if the value has not changed.</returns>
        public virtual Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            if (((ComboBox)control).SelectedIndex == -1)
            {
                if (control.Tag as Type != null)
                {
                    return ConvertFromString(control.Text, (Type)control.Tag);
                }
                return null;
            }
            else
            {
                return _defaultValue;
            }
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
        /// Convert a string to the given default format.
        /// </summary>
        /// <param name="stText">The string to convert.</param>
        /// <param name="type">Destination type.</param>
        /// <returns>A value of the given type.</returns>
        protected virtual object ConvertFromString(string stText, Type type)
        {
            if (stText != null)
            {
                System.ComponentModel.TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(type);
                if (conv != null)
                {
                    if (conv.CanConvertFrom(typeof(string)))
                    {
                        return conv.ConvertFromString(stText);
                    }
                }
            }
            return null;
        }
    }
}
