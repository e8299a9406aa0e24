/*
 * Draws a cell holding a ColorFont as an optional colour square followed by a text form of its
 * font. Unlike the sibling renderers, it returns silently on null arguments, a missing view, a
 * value that is not a ColorFont, or a ColorFont without a font, instead of throwing.
 */
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ColoredFontViewRenderer : LabelTreeTableViewRenderer
    {
        private static readonly Brush BLACK_BRUSH = new SolidBrush(Color.Black);
        /// <summary>
        /// Defaults to true, so the single-argument constructor shows the swatch.
        /// </summary>
        private readonly bool _bShowColor = true;

        public ColoredFontViewRenderer(bool bPathEllipses)
            : base(bPathEllipses)
        {
        }

        public ColoredFontViewRenderer(bool bPathEllipses, bool bShowColor)
            : base(bPathEllipses)
        {
            _bShowColor = bShowColor;
        }

        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if ((node == null) || (g == null))
            {
                return;
            }
            TreeTableView view = node.View;
            if (view == null)
            {
                return;
            }
            ColorFont colorFont = node.CellValues[nColumnIndex] as ColorFont;
            if (colorFont == null)
            {
                return;
            }

            if (colorFont.Font != null)
            {
                
                // Builds a point-based copy of the font, converts it to text and disposes it after
                // drawing. The text itself is drawn in the view's font.
                Font font = new Font(colorFont.Font.Name, colorFont.Font.SizeInPoints, colorFont.Font.Style, GraphicsUnit.Point);
                StringFormat format = _leftFormat;
                Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
                using (Brush textBrush = new SolidBrush(view.ForeColor))
                {
                    if (_bShowColor)
                    {
                        using (Brush colorBrush = new SolidBrush(colorFont.Color))
                        {
                            // The square swatch for row height h is an h-7 black frame at offset 4
                            // with the colour inset one pixel, e.g. 13 and 11 pixels for h = 20.
                            g.FillRectangle(BLACK_BRUSH,rect.X + 4, rect.Y + 4, rect.Height - 7, rect.Height - 7);
                            g.FillRectangle(colorBrush,rect.X + 5, rect.Y + 5, rect.Height - 9, rect.Height - 9);
                        }
                    }
                    // The text starts past the square even when the swatch is hidden, so the
                    // layout is the same either way.
                    rect.X += rect.Height + 5;
                    rect.Width -= rect.Height;
                    string strText = ConvertToString(font);
                    if (strText != null)
                    {
                        g.DrawString(strText, view.Font, textBrush, rect, format);
                    }
                }
                font.Dispose();
            }
        }
    }
}
