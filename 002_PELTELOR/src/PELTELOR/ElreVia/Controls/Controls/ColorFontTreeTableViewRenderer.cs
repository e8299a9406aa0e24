using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Renderer that draws the label of a node for colors and fonts.
    /// </summary>
    public class ColorFontTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        private static ITreeTableViewRenderer s_colorLabel = new ColorFontTreeTableViewRenderer(false);

        /// <summary>
        /// Returns a label renderer that is able to draw color content.
        /// </summary>
        public static ITreeTableViewRenderer ColorLabel {
            get { return s_colorLabel; }
        }

        private static System.Drawing.Brush blackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        /// <summary>
        /// Create a ColorFontTreeTableViewRenderer that draws the label of a node.
        /// </summary>
        public ColorFontTreeTableViewRenderer(bool bPathEllipses) : base(bPathEllipses) { }

        /// <summary>
        /// Draws a label into the cell of the specified node.
        /// </summary>
        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if(node == null)
                throw new ArgumentNullException("node");
            if(g == null)
                throw new ArgumentNullException("g");

            TreeTableView view = node.View;
            if(view == null)
                throw new ArgumentException("The node is not associated with a view.");

            ColorFont cfVal =(ColorFont) node.CellValues[nColumnIndex];
            StringFormat format = _leftFormat;
            Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
            Region oldclip = g.Clip;
            try
            {
                g.IntersectClip(rect);
                using(Brush brush = new SolidBrush(view.ForeColor))
                {
                    using(Brush colorBrush = new SolidBrush(cfVal.Color))
                    {
                        g.FillRectangle(blackBrush , rect.X + 4, rect.Y + 4, rect.Height - 7 , rect.Height -7);
                        g.FillRectangle(colorBrush , rect.X + 5, rect.Y + 5, rect.Height -9 , rect.Height -9);
                    }
                    rect.X += rect.Height+5;
                    rect.Width -= rect.Height+5;
                    string stFontAsString =ConvertToString(cfVal.Font);
                    g.DrawString(stFontAsString, view.Font, brush, rect, format);
                }
            }
            finally
            {
                g.Clip = oldclip;
            }
        }

    }
}
