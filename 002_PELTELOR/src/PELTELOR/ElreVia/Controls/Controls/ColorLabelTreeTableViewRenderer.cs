/*
 * Draws colour-valued tree-table cells as a framed swatch followed by the colour's name.
 * GetHelperFromObject wraps each cell value in a small helper that yields a Color and a display
 * string, either for a plain Color or for a named-colour array handled by NamedColorHelper.
 * DrawCell clips to the label rectangle and paints a black frame and an opaque fill twice the row
 * height wide. It then shifts the text rectangle past the swatch, and GetPreferredWidth adds the
 * same offset. The alpha subclass draws the same swatch but keeps the original colour's text and
 * reports a fixed width.
 */
using System;
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class ColorLabelTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        private static readonly ITreeTableViewRenderer s_colorLabel = new ColorLabelTreeTableViewRenderer(false);

        private static readonly Brush blackBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// Gives DrawCell one view over both accepted cell value shapes, so it needs no type checks
        /// of its own.
        /// </summary>
        internal interface ICellObjectHelper
        {
            Color Color { get; }
            string ConvertToString(ColorLabelTreeTableViewRenderer renderer);
        }

        internal class CellColorObjectHelper : ICellObjectHelper
        {
            private readonly Color _color;

            public CellColorObjectHelper(Color c)
            {
                _color = c;
            }

            public Color Color
            {
                get { return _color; }
            }

            /// <summary>
            /// Delegates to the renderer's own string conversion, so the text matches how that
            /// renderer formats a Color.
            /// </summary>
            public string ConvertToString(ColorLabelTreeTableViewRenderer renderer)
            {
                return renderer.ConvertToString(_color);
            }
        }

        internal class NamedColorObjectHelper : ICellObjectHelper
        {
            private readonly object[] _namedColor;

            /// <summary>
            /// Rejects any array that NamedColorHelper does not recognise, so Color and
            /// ConvertToString can rely on a valid named colour.
            /// </summary>
            public NamedColorObjectHelper(object[] namedColor)
            {
                if (!NamedColorHelper.IsNamedColor(namedColor))
                {
                    throw new ArgumentException("namedColor");
                }
                _namedColor = namedColor;
            }

            public Color Color
            {
                get { return NamedColorHelper.GetColor(_namedColor); }
            }

            public string ConvertToString(ColorLabelTreeTableViewRenderer renderer)
            {
                return NamedColorHelper.GetLocalizedName(_namedColor);
            }
        }

        public ColorLabelTreeTableViewRenderer(bool bPathEllipses)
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
            ICellObjectHelper helper = GetHelperFromObject(node.CellValues[nColumnIndex]);
            StringFormat format = _leftFormat;
            Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
            // The original clip is restored in finally, so the clip narrowed by IntersectClip does
            // not carry over to other cells, even if drawing throws.
            Region oldClip = g.Clip;
            try
            {
                g.IntersectClip(rect);
                using (Brush textBrush = new SolidBrush(view.ForeColor))
                {
                    Color c;
                    // Records whether the alpha was dropped below, so the label can later be
                    // rebuilt from the opaque colour.
                    bool bTransparency = false;
                    
                    //ignore alpha component
                    if (helper.Color.A < 255)
                    {
                        // Keeps R, G and B and forces alpha to 255, so ARGB (128, 255, 0, 0) is
                        // drawn as opaque red.
                        c = Color.FromArgb(helper.Color.R, helper.Color.G, helper.Color.B);
                        bTransparency = true;
                    }
                    else
                        c = helper.Color;

                    using (Font colorFont = new Font("Tahoma", 12, FontStyle.Bold))
                    {
                        using (Brush colorBrush = new SolidBrush(c))
                        {
                            // Swatch geometry for row height h is a black frame of 2h-7 by h-7 at
                            // offset 4, with the colour inset one pixel at 2h-9 by h-9. For h = 20
                            // the frame is 33 by 13 and the fill 31 by 11.
                            g.FillRectangle(blackBrush, rect.X + 4, rect.Y + 4, rect.Height * 2 - 7, rect.Height - 7);
                            g.FillRectangle(colorBrush, rect.X + 5, rect.Y + 5, rect.Height * 2 - 9, rect.Height - 9);
                        }
                    }
                    // Moves the text past the swatch by 2h+5 pixels (45 for h = 20), the same
                    // amount GetPreferredWidth adds.
                    rect.X += rect.Height * 2 + 5;
                    rect.Width -= rect.Height * 2 + 5;
                    string strText = helper.ConvertToString(this);
                    //correct new name if name changed
                    if (bTransparency && helper is CellColorObjectHelper)
                    {
                        // For a plain Color whose alpha was dropped, the name is recomputed from
                        // the opaque colour so the text describes the swatch. Named colours keep
                        // their localized name.
                        helper = GetHelperFromObject(c);
                        strText = helper.ConvertToString(this);
                    }
                    // The label font keeps the view's family and size but takes the style
                    // GetFontStyle picks for this node and column.
                    using (Font f = new Font(view.Font, GetFontStyle(node, nColumnIndex)))
                    {
                        g.DrawString(strText, f, textBrush, rect, format);
                    }
                }
            }
            finally
            {
                g.Clip = oldClip;
            }
        }

        public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
            // Reserves 5 + 2h pixels for the swatch and gap, e.g. 45 extra for a 20-pixel row, on
            // top of the base text width.
            int nExtraPixels = 5 + (rect.Height * 2);
            return base.GetPreferredWidth(node, nColumnIndex, g) + nExtraPixels;
        }

        public static ITreeTableViewRenderer ColorLabel
        {
            get { return s_colorLabel; }
        }

        /// <summary>
        /// Maps a cell value to a helper. A Color is used as it is, a recognised named-colour array
        /// goes through NamedColorHelper, and any other value falls back to white.
        /// </summary>
        internal ICellObjectHelper GetHelperFromObject(object cellValue)
        {
            if (cellValue is Color)
            {
                return new CellColorObjectHelper((Color)cellValue);
            }
            else if (NamedColorHelper.IsNamedColor(cellValue))
            {
                return new NamedColorObjectHelper((object[])cellValue);
            }
            return new CellColorObjectHelper(Color.White);
        }
    }
    /// <summary>
    /// Shows the same opaque swatch as the base class but takes the text from the original value,
    /// so a translucent colour is named by its full value.
    /// </summary>
    public class ColorWithAlphaLabelTreeTableViewRenderer : ColorLabelTreeTableViewRenderer
    {
        /// <summary>
        /// Hides the base class's shared instance, so ColorLabel on this class returns the alpha
        /// variant.
        /// </summary>
        private static readonly ITreeTableViewRenderer s_colorLabel = new ColorWithAlphaLabelTreeTableViewRenderer(false);

        private static readonly Brush blackBrush = new SolidBrush(Color.Black);
        public ColorWithAlphaLabelTreeTableViewRenderer(bool bPathEllipses)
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
            ICellObjectHelper helper = GetHelperFromObject(node.CellValues[nColumnIndex]);
            StringFormat format = _leftFormat;
            Rectangle rect = node.GetBounds(nColumnIndex, CellBoundsPortion.CellLabel);
            Region oldClip = g.Clip;
            try
            {
                g.IntersectClip(rect);
                using (Brush textBrush = new SolidBrush(view.ForeColor))
                {
                    Color c;

                    //ignore alpha component
                    if (helper.Color.A < 255)
                        c = Color.FromArgb(helper.Color.R, helper.Color.G, helper.Color.B);
                    else
                        c = helper.Color;
                    using (Font colorFont = new Font("Tahoma", 12, FontStyle.Bold))
                    {
                        using (Brush colorBrush = new SolidBrush(c))
                        {
                            g.FillRectangle(blackBrush, rect.X + 4, rect.Y + 4, rect.Height * 2 - 7, rect.Height - 7);
                            g.FillRectangle(colorBrush, rect.X + 5, rect.Y + 5, rect.Height * 2 - 9, rect.Height - 9);
                        }
                    }
                    rect.X += rect.Height * 2 + 5;
                    rect.Width -= rect.Height * 2 + 5;
                    // Unlike the base class, the text is never recomputed from the opaque colour.
                    string strText = helper.ConvertToString(this);
                    using (Font f = new Font(view.Font, GetFontStyle(node, nColumnIndex)))
                    {
                        g.DrawString(strText, f, textBrush, rect, format);
                    }
                }
            }
            finally
            {
                g.Clip = oldClip;
            }
        }

        public override int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            // The width is fixed, whatever the row height or text length.
            return 220;
        }

        public static ITreeTableViewRenderer ColorLabel
        {
            get { return s_colorLabel; }
        }
    }
}
