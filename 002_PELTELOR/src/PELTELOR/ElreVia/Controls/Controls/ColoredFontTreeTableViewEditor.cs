using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Colored Font editor for TreeTableView nodes cells.
    /// </summary>
    public class ColoredFontTreeTableViewEditor : ITreeTableViewEditor
	{
		private readonly bool _bShowColor = true;

	    /// <summary>
        /// Constructor with property showing color.
		/// </summary>
		/// <param name="bShowColor">Flag showing the color component of this editor.</param>
		public ColoredFontTreeTableViewEditor(bool bShowColor)
		{
			_bShowColor = bShowColor;
		}

        /// <summary>
        /// Constructor with default color showing.
        /// </summary>
        public ColoredFontTreeTableViewEditor()
        {
        }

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
            Panel panel = new Panel();
            if (node != null && node.View != null)
            {
                TreeTableView view = node.View;
                NodeIndexCellData tag = new NodeIndexCellData(node, nColumnIndex);
                ColorFont value = (ColorFont)node.CellValues[nColumnIndex];
                HorizontalAlignment ha = view.Columns2[nColumnIndex].TextAlign;
                Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);

                TextBox text = new TextBox();
                Button button = new Button();

                panel.Bounds = bounds;
                if (value.Font != null)
                {
                    value.Font = new Font(value.Font.Name, value.Font.SizeInPoints, value.Font.Style, GraphicsUnit.Point);
                }

                string stButton = "...";
                int nWidth = (int)(view.Font.SizeInPoints * 3);

                button.FlatStyle = FlatStyle.Standard;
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
                if (cImmediate == '\0')
                {
                    text.Text = (value.Font == null ? string.Empty : ConvertToString(value.Font));
                    text.TextAlign = ha;
                    text.Tag = value;
                    text.SelectAll();
                }
                else
                {
                    text.Text = cImmediate.ToString();
                    text.TextAlign = ha;
                    text.Tag = value;
                    text.Select(1, 0);
                }

                panel.Controls.Add(text);
                panel.Controls.Add(button);
            }

            return panel;
        }

        private void OnFontButtonClick(object sender, System.EventArgs e)
        {
            Button button = sender as Button;
            using (FontDialog fontDialog = new FontDialog())
            {
            fontDialog.ShowColor = _bShowColor;
            fontDialog.ShowEffects = true;
            NodeIndexCellData nicd = button.Tag as NodeIndexCellData;
            if (nicd != null)
            {
                TreeTableView view = nicd.Node.View;
                if (view != null)
                {
                    ITreeTableNode model
                        = view.GetModelNode(nicd.Node);
                    if (model != null)
                    {
                        ColorFont cf = (ColorFont)nicd.Node.CellValues[nicd.ColumnIndex];
                        if (cf == null)
                        {
                            fontDialog.Color = Color.Black;
                        }
                        else
                        {
                            fontDialog.Font = cf.Font;
                            fontDialog.Color = cf.Color;
                        }
                        nicd.Node.EndEdit(nicd.ColumnIndex, true);
                        if (DialogResult.OK == fontDialog.ShowDialog(view))
                        {
                            ColorFont c = new ColorFont(Color.Black, null);
                            c.Font = AssureFontInPixels(fontDialog.Font);
                            c.Color = fontDialog.Color;
                            model.SetValue(nicd.ColumnIndex, c);
                        }
                    }
                }
            }
            }
        }

        private Font AssureFontInPixels(Font font)
        {
            System.Diagnostics.Debug.Assert(font != null, "font != null");
            if (font.Unit == GraphicsUnit.Point)
            {
                return new Font(font.Name, (font.SizeInPoints * 4F) / 3F, font.Style, GraphicsUnit.Pixel);
            }
            return font;
        }

        /// <summary>
        /// Accepts the changes of the edit.
        /// </summary>
        /// <param name="node">The node being edited.</param>
        /// <param name="control">The control used for editing.</param>
        /// <returns>Returns the new value or null if the value has not changed.</returns>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {
            if (0 < control.Controls.Count)
            {
                TextBox text = control.Controls[0] as TextBox;

                if (text != null)
                {
                    ColorFont value = (ColorFont)text.Tag;
                    if (value.Font != null)
                    {
                        ColorFont cf = new ColorFont(Color.Black, null);
                        Font font = (Font)ConvertFromString(text.Text, value.Font.GetType());
                        if (font == null)
                            return null;
                        cf.Font = AssureFontInPixels(font);
                        cf.Color = value.Color;
                        return cf;
                    }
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
        #endregion

        /// <summary>
        /// Convert the font value to a string.
        /// </summary>
        /// <remarks>Takes the string from the <see cref="System.ComponentModel.TypeConverter"/> if it exists.
        /// </remarks>
        /// <param name="value">Thevalue to convert.</param>
        /// <returns>The converted string or <b>null</b> if the type converter is not available.</returns>
        protected virtual string ConvertToString(object value)
        {
            if (value != null)
            {
                System.ComponentModel.TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(value);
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
