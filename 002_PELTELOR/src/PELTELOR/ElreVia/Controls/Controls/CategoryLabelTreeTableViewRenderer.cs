/*
 * Renders a tree-table cell as a category header. The cell's text comes from the inherited string
 * conversion, the label area is filled with the view's grid line colour, and the text is drawn
 * over it in the view font and foreground colour using the column's string format. A shared
 * instance without path ellipses is exposed for reuse.
 */
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class CategoryLabelTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        /// <summary>
        /// The CategoryString property returns this single shared renderer. It holds no per-cell
        /// state, so one instance can serve every node.
        /// </summary>
        private static readonly ITreeTableViewRenderer s_categoryString = new CategoryLabelTreeTableViewRenderer(false);

        public CategoryLabelTreeTableViewRenderer(bool bPathEllipses)
            : base(bPathEllipses)
        {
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
            // A null conversion result draws nothing, not even the background fill.
            if (strText != null)
            {
                StringFormat format = GetStringFormat(view, nColumnIndex);
                Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
                using (Brush textBrush = new SolidBrush(view.ForeColor))
                {
                    using (Font f = new Font(@"Tahoma", 12, FontStyle.Bold))
                    {
                        using (Brush colorBrush = new SolidBrush(TreeTableView.GridLineColor))
                        {
                            g.FillRectangle(colorBrush, rect.X, rect.Y, rect.Width, rect.Height);
                        }
                    }
                    g.DrawString(strText,view.Font , textBrush, rect, format);
                }
            }
        }

        public static ITreeTableViewRenderer CategoryString
        {
            get { return s_categoryString; }
        }        
    }
}
