using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// General Editor for a specific GenericCellTreeTableViewCellData.
    /// </summary>
    public class GenericCellTreeTableViewEditor : ITreeTableViewEditor
    {
        private readonly bool _bSilent;

        private static readonly ITreeTableViewEditor s_silent = new GenericCellTreeTableViewEditor(true);
        private static readonly ITreeTableViewEditor s_prompt = new GenericCellTreeTableViewEditor(false);

        /// <summary>
        /// Constructor of class GenericCellTreeTableViewEditor.
        /// </summary>
        public GenericCellTreeTableViewEditor(bool bSilent)
        {
            _bSilent = bSilent;
        }

        /// <summary>
        /// Begin edit.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="nColumnIndex">The column index.</param>
        /// <param name="cImmediate">The immediate char.</param>
        /// <param name="bEditComplete">Returns true edit is complete..</param>
        /// <returns>Begin editing control.</returns>
        public Control BeginEdit(
            TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            TreeTableView view = node.View;
            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }

            GenericCellTreeTableViewCellData value = node.CellValues[nColumnIndex] as GenericCellTreeTableViewCellData;
            if (value == null) { throw new ArgumentException("The node does not contain GenericCellTreeTableViewCellData."); }

            if (value.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData fcctvcdValue = value as FixedChoiceCellTreeTableViewCellData;
                if (fcctvcdValue != null)
                {
                    ComboBox cbBaudrate = new ComboBox
                    {
                        BackColor = view.BackColor,
                        Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable),
                        DropDownStyle = ComboBoxStyle.DropDownList,
                        Font = view.Font,
                        ForeColor = view.ForeColor,
                        IntegralHeight = true,
                        Sorted = false
                    };
                    foreach (object item in fcctvcdValue.Items)
                    {
                        cbBaudrate.Items.Add(item.ToString());
                    }
                    cbBaudrate.SelectedIndex = fcctvcdValue.Selection;
                    cbBaudrate.Tag = fcctvcdValue;
                    return cbBaudrate;
                }
            }
            if (value.Type == GenericCellDataType.Range32)
            {
                Range32CellTreeTableViewCellData r32ctvcdValue = value as Range32CellTreeTableViewCellData;
                if (r32ctvcdValue != null)
                {
                    HorizontalAlignment ha = view.Columns2[nColumnIndex].TextAlign;
                    TextBox textbox = new TextBox
                    {
                        BackColor = view.BackColor,
                        BorderStyle = BorderStyle.FixedSingle,
                        Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable),
                        Font = view.Font,
                        ForeColor = view.ForeColor,
                        Text = (cImmediate == '\0' ? ConvertToString(r32ctvcdValue) : cImmediate.ToString()),
                        TextAlign = ha,
                        Tag = r32ctvcdValue
                    };
                    if (cImmediate == '\0')
                    {
                        textbox.SelectAll();
                    }
                    else
                    {
                        textbox.Select(1, 0);
                    }
                    return textbox;
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts the changes of the edit.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="control">The control used for editing.</param>
        /// <returns>Return the new value or null if the value has not changed.</returns>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            GenericCellTreeTableViewCellData cellData = (GenericCellTreeTableViewCellData)control.Tag;
            if (cellData.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData fcctvcdValue = cellData as FixedChoiceCellTreeTableViewCellData;
                if (fcctvcdValue != null)
                {
                    return new FixedChoiceCellTreeTableViewCellData(((ComboBox)control).SelectedIndex, fcctvcdValue.Items);
                }
            }
            if (cellData.Type == GenericCellDataType.Range32)
            {
                Range32CellTreeTableViewCellData r32ctvcdValue = cellData as Range32CellTreeTableViewCellData;
                if (r32ctvcdValue != null)
                {
                    string sValue = ((TextBox)control).Text;
                    if (!r32ctvcdValue.Validate(sValue))
                    {
                        if (_bSilent)
                        {
                            sValue = r32ctvcdValue.Trim(sValue);
                        }
                        else
                        {
                            throw new Range32CellOutOfRangeException(sValue, r32ctvcdValue.Min, r32ctvcdValue.Max);
                        }
                    }
                    return new Range32CellTreeTableViewCellData(sValue, r32ctvcdValue.Min, r32ctvcdValue.Max, r32ctvcdValue.Signed, r32ctvcdValue.Converter);
                }
            }
            return null;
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

        /// <summary>
        /// Convert the Range32 value to a string.
        /// </summary>
        /// <param name="value">Thevalue to convert.</param>
        /// <returns>The converted string or <b>string.empty</b> if the type converter is not available.</returns>
        protected string ConvertToString(object value)
        {
            GenericCellTreeTableViewCellData cellData = value as GenericCellTreeTableViewCellData;
            if (cellData == null)
            {
                return string.Empty;
            }
            return cellData.ToString();
        }

        /// <summary>
        /// A silent GenericCellTreeTableViewEditor
        /// </summary>
        public static ITreeTableViewEditor Silent { get { return s_silent; } }

        /// <summary>
        /// A prompt GenericCellTreeTableViewEditor
        /// </summary>
        public static ITreeTableViewEditor Prompt { get { return s_prompt; } } 
    }
}
