/*
 * Edits a cell that holds a ColorFont. BeginEdit returns a panel holding a text box with the
 * font's string form and a "..." button that opens a font dialog with color and effects.
 * AcceptEdit turns text typed into the box back into a Font through the font type's TypeConverter.
 * The button path bypasses AcceptEdit: it ends the inline edit and writes the dialog result
 * straight to the model node. The editor has no per-edit fields, because the edited ColorFont
 * rides in the text box's Tag and the cell address in the button's Tag, so one shared instance
 * serves every cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Editor that allows to edit a font text box
    /// </summary>
    public class ColorFontTreeTableViewEditor : ITreeTableViewEditor
    {
        /// <summary>
        /// Single shared instance returned by ColorFontEditor; sharing works because the class has
        /// no instance fields and keeps all per-edit data in control Tags.
        /// </summary>
        private static ColorFontTreeTableViewEditor s_fontEditor = new ColorFontTreeTableViewEditor();

        /// <summary>
        /// Returns an editor whose text box does not accept return characters and gridlines are drawn.
        /// </summary>
        public static ITreeTableViewEditor ColorFontEditor {
            get { return s_fontEditor; }
        }

        /// <summary>
        /// Begin an edit operation over the specified cell.
        /// </summary>
        public Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if(node == null)
                throw new ArgumentNullException("node");

            TreeTableView view = node.View;
            if(view == null)
                throw new ArgumentException("The node is not associated with a view.");
            
            NodeIndexCellData data = new NodeIndexCellData(node, nColumnIndex);


            // The cell value must be a ColorFont; a value of any other type makes this cast throw.
            ColorFont  cfOld = (ColorFont) node.CellValues[nColumnIndex];
            HorizontalAlignment align = view.Columns2[nColumnIndex].TextAlign;
            Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
            Panel subControlPanel = new Panel();
            TextBox tb = new TextBox();
            Button dialogButton = new Button();
            subControlPanel.Bounds = rect;
            string  stDotString = "...";
            // The button width scales with the view font: a 9 pt font gives 27 pixels, and the
            // button is placed flush with the cell's right edge at rect.Width - 27.
            int nButonWidth = (int) (view.Font.SizeInPoints * 3);
            dialogButton.FlatStyle = FlatStyle.Standard;
            dialogButton.Text = stDotString;
            dialogButton.Size = new System.Drawing.Size(nButonWidth, rect.Height);
            dialogButton.Location = new System.Drawing.Point(rect.Width  - nButonWidth , 0);
            dialogButton.Font = view.Font;
            dialogButton.Tag = data;    
            dialogButton.Click +=new EventHandler(OnFontButtonClick);

            // Shrink the width so the text box fills only the part to the left of the button.
            rect.Width -= nButonWidth;
            tb.AutoSize = false;
            tb.BackColor = view.BackColor;
            tb.BorderStyle = BorderStyle.FixedSingle;            
            tb.Size = new System.Drawing.Size(rect.Width , rect.Height);
            tb.Location = System.Drawing.Point.Empty; 
            tb.Font = view.Font; 
            tb.ForeColor = view.ForeColor;
            // A zero cImmediate means the edit started without a keystroke, so the current font
            // text is shown and fully selected; otherwise the typed character replaces it and the
            // caret goes after that one character.
            tb.Text = (cImmediate == 0 ? ConvertToString(cfOld.Font) : cImmediate.ToString());
            tb.TextAlign = align;
            // The original ColorFont object is kept here so AcceptEdit can update its Font and
            // return it with its Color unchanged.
            tb.Tag = cfOld;
            if(cImmediate == 0)
                tb.SelectAll();
            else tb.Select(1, 0);
            // The text box must be added first, because AcceptEdit looks for it at Controls[0].
            subControlPanel.Controls.Add(tb);
            subControlPanel.Controls.Add(dialogButton);
            return subControlPanel;

        }

        /// <summary>
        /// Runs the dialog path for the cell named by the button's Tag; a button whose Tag is not
        /// NodeIndexCellData only creates and disposes the dialog.
        /// </summary>
        private void OnFontButtonClick(object sender, EventArgs e)
        {
            Button but =sender as Button;
            using (FontDialog fontDialog =new FontDialog())
            {

            fontDialog.ShowColor =true; 
            fontDialog.ShowEffects =true;
            NodeIndexCellData data =but.Tag as NodeIndexCellData;
            if(data  != null)
            {
                TreeTableView view = data.Node.View;
                if(view == null)
                    throw new ArgumentException("The node is not associated with a view.");

                ITreeTableNode modelNode = view.GetModelNode(data.Node);
                if(modelNode == null)
                    throw new ArgumentException("The node is not associated to a model node.");
                ColorFont  cfOld = (ColorFont) data.Node.CellValues[data.ColumnIndex];
                fontDialog.Font = cfOld.Font;
                fontDialog.Color = cfOld.Color;
                // The inline edit is ended before the modal dialog opens, so the panel is closed
                // while the dialog is shown; the dialog starts from the cell value read above.
                data.Node.EndEdit(data.ColumnIndex, true);
                if (fontDialog.ShowDialog(view) == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK the ColorFont taken from the cell is changed in place and then passed
                    // to SetValue on the model node for the edited column; on cancel it is left
                    // untouched.
                    cfOld.Font =fontDialog.Font ;
                    cfOld.Color = fontDialog.Color; 
                    modelNode.SetValue(data.ColumnIndex, cfOld);
                }    
            }
            }
            return;
        }

        /// <summary>
        /// End an edit operation with the specified control.
        /// </summary>
        public Object AcceptEdit(TreeTableViewNode node, Control control)
        {            
            // Expects the panel from BeginEdit; a control without children yields null. The text
            // is parsed with the converter for the old font's runtime type, and the same ColorFont
            // instance held in Tag is updated and returned.
            if(control.Controls.Count >0)
            {
                TextBox tb =  control.Controls[0] as TextBox;
                if(tb != null)
                {
                    ColorFont  cfOld = (ColorFont) tb.Tag;
                    cfOld.Font = (System.Drawing.Font)ConvertFromString( tb.Text, cfOld.Font.GetType());
                    return cfOld;
                }
            }
            return null;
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
        protected virtual string ConvertToString(object  value)
        {
            // Returns null when the value is null, when no converter is found, or when the
            // converter cannot produce a string.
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

        /// <summary>
        /// Converts the specified string to its object representation, using its <see cref="TypeConverter" />, assuming it has one.
        /// Replaceable for derived classes.
        /// </summary>
        protected virtual object ConvertFromString(string stText, Type type)
        {
            // Returns null for null text or when the converter cannot parse strings; if parsing
            // fails inside ConvertFromString, the exception propagates to the caller.
            if (stText !=null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                if(converter != null)
                {
                    if (converter.CanConvertFrom(typeof(String)))                    
                        return converter.ConvertFromString(stText);
                    
                }
            }
            return null;
        }
   }
}
