using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Font editor for TreeTableView node cells.
    /// </summary>
    public class FontTreeTableViewEditor : ITreeTableViewEditor
    {
        #region Interface ITreeTableViewEditor

        /// <summary>
        /// Begin edit.
        /// </summary>
        /// <param name="node">The node to edit.</param>
        /// <param name="nColumnIndex">The index of the cell to edit within the <see cref="TreeTableViewNode.CellValues"/> array.</param>
        /// <param name="cImmediate">0 or zero-termination, if edit begins now, otherwise character to start with.</param>
        /// <param name="bEditComplete">Is the edit already complete, after the control has been created.</param>
        /// <returns>A panel holding the text box and the font dialog button.</returns>
        public Control BeginEdit(
            TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            TreeTableView view = node.View;
            if (view == null) { throw new ArgumentException("The node is not associated with a view."); }

            NodeIndexCellData tag = new NodeIndexCellData(node, nColumnIndex);
            object value = node.CellValues[nColumnIndex];

            HorizontalAlignment ha = view.Columns2[nColumnIndex].TextAlign;

            Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);

            Panel panel = new Panel();
            TextBox text = new TextBox();
            Button button = new Button();

            panel.Bounds = bounds;


            string stButton = "...";
            int nWidth = (int)(view.Font.SizeInPoints * 3);

            button.FlatStyle = FlatStyle.System;
            button.Text = stButton;
            button.Size = new Size(nWidth, bounds.Height);
            button.Location = new Point(bounds.Width - nWidth, 0);
            button.Font = view.Font;
            button.Tag = tag;
            button.Click += new EventHandler(OnFontButtonClick);


            bounds.Width -= nWidth;

            text.AutoSize = false;
            text.BackColor = view.BackColor;
            text.BorderStyle = BorderStyle.FixedSingle;
            text.Size = new Size(bounds.Width, bounds.Height);
            text.Location = Point.Empty;
            text.Font = view.Font;
            text.ForeColor = view.ForeColor;
            text.Text = (cImmediate == '\0' ? ConvertToString(value) : cImmediate.ToString());
            text.TextAlign = ha;
            text.Tag = (value != null ? value.GetType() : null);
            if (cImmediate == '\0')
            {
                text.SelectAll();
            }
            else
            {
                text.Select(1, 0);
            }

            panel.Controls.Add(text);
            panel.Controls.Add(button);

            return panel;
        }

        private void OnFontButtonClick(object sender, System.EventArgs e)
        {
            Button button = sender as Button;
            using (FontDialog fontDialog = new FontDialog())
            {
                fontDialog.ShowColor = true;
                fontDialog.ShowEffects = true;
                NodeIndexCellData nicd = button.Tag as NodeIndexCellData;
                if (nicd != null)
                {
                    TreeTableView view = nicd.Node.View;
                    if (view == null)
                    {
                        throw new ArgumentException("The node is not associated with a view.");
                    }
                    ITreeTableNode model
                        = view.GetModelNode(nicd.Node);
                    if (model == null)
                    {
                        throw new ArgumentException("The node is not associated to a model node.");
                    }
                    fontDialog.Font = (Font)nicd.Node.CellValues[nicd.ColumnIndex];
                    nicd.Node.EndEdit(nicd.ColumnIndex, true);
                    if (fontDialog.ShowDialog(view) == DialogResult.OK)
                    {
                        model.SetValue(nicd.ColumnIndex, fontDialog.Font);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts the changes of the edit.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="control">The control used for editing.</param>
        /// <returns>Return the new value or null if the value has not changed.</returns>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            TextBox text = (TextBox)control.Controls[0];
            NodeIndexCellData nicd = (NodeIndexCellData)control.Controls[1].Tag;
            if (text.Text == ConvertToString(node.CellValues[nicd.ColumnIndex]))
            {
                return null;
            }
            Type type = (text.Tag as Type) ?? typeof(Font);
            return ConvertFromString(text.Text, type);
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
        /// Shared instance of the font editor.
        /// </summary>
        public static ITreeTableViewEditor FontEditor { get { return s_fontEditor; } }

        /// <summary>
        /// Convert the font value to a string.
        /// </summary>
        /// <remarks>Takes the string from the <see cref="TypeConverter"/> if it exists.
        /// </remarks>
        /// <param name="value">Thevalue to convert.</param>
        /// <returns>The converted string or <b>null</b> if the type converter is not available.</returns>
        protected virtual string ConvertToString(object value)
        {
            if (value != null)
            {
                TypeConverter conv = TypeDescriptor.GetConverter(value);
                if (conv != null)
                {
                    if (conv.CanConvertTo(typeof(string)))
                    {
                        return conv.ConvertToString(value);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Convert a string to the given Font's localization specific format.
        /// </summary>
        /// <param name="stText">The string to convert.</param>
        /// <param name="type">Destination type.</param>
        /// <returns>A value of the given type.</returns>
        protected virtual object ConvertFromString(string stText, Type type)
        {
            if (stText != null)
            {
                TypeConverter conv = TypeDescriptor.GetConverter(type);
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
        private static FontTreeTableViewEditor s_fontEditor = new FontTreeTableViewEditor();
    }
}
