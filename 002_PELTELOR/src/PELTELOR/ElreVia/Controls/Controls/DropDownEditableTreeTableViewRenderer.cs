/*
 * Renders a cell's text on one line over the cell's background colour. When the text matches the
 * configured short default value, a fixed default entry label is shown instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class DropDownEditableTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        private readonly short _defaultValue;
        private readonly string _stDefaultEntry;

        public DropDownEditableTreeTableViewRenderer(bool bPathEllipses, short DefaultValue, string stDefaultEntry)
            :base(bPathEllipses)
        {
           _defaultValue = DefaultValue;
            
            // An empty entry falls back to the localized style-value string. Any other value,
            // including null, is stored unchanged.
            if (stDefaultEntry == string.Empty)
                _stDefaultEntry = PropertyControlStrings.DropDown_StyleValue;
            else
                _stDefaultEntry = stDefaultEntry;
        }

        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (g == null)
            {
                throw new ArgumentNullException("g");
            }
            TreeTableView view = node.View;
            if (view == null)
            {
                throw new ArgumentException("The node is not associated with a view.");
            }

            string strText = ConvertToString(node.CellValues[nColumnIndex]);
            if (strText != null)
            {
                // Each line break becomes two spaces so the value stays on one line. The CR LF
                // pair is replaced first so it yields two spaces, not four.
                strText = strText.Replace("\r\n", "  ");
                strText = strText.Replace("\r", "  ");
                strText = strText.Replace("\n", "  ");
                StringFormat format = GetStringFormat(view, nColumnIndex);
                Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
                // Insets the label area two pixels from the left. The background fill and the text
                // both use this narrowed rectangle.
                rect.X += 2;
                rect.Width -= 2;

                using (Brush backBrush = GetBackColorBrush(node, nColumnIndex))
                {
                    g.FillRectangle(backBrush, rect);
                }
                string stDisplayText = string.Empty;
                // The match is against the default's decimal text, so a default of 0 matches only
                // the cell text "0", which is then shown as the default entry.
                if (strText.Equals(_defaultValue.ToString()))
                    stDisplayText = _stDefaultEntry;
                else
                    stDisplayText = strText;

                using (Brush textBrush = GetForeColorBrush(node, nColumnIndex))
                {
                    using (Font f = new Font(view.Font,GetFontStyle(node, nColumnIndex)))
                    {
                        g.DrawString(stDisplayText, f, textBrush, rect, format);
                    }
                }
            }
        }
    }
}
