using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RennoFen.UI.Controls
{
    /// <summary>Outline of a box or of a title background.</summary>
    public enum BoxStyle
    {
        Rectangle,
        RectangleRounded
    }

    /// <summary>
    /// Group box drawn by itself: an outer line, an inner area with its own colour and border,
    /// and a title that may sit on a background.
    /// </summary>
    public class UGroupBox : GroupBox
    {
        private BorderStyle innerBorderStyle = BorderStyle.None;
        private Color innerColor = SystemColors.Control;
        private Color lineColor = SystemColors.ControlDark;
        private BoxStyle style = BoxStyle.Rectangle;
        private bool titleBG = false;
        private Color titleBGColor = SystemColors.ControlLight;
        private BoxStyle titleBGStyle = BoxStyle.Rectangle;
        private Color titleColor = SystemColors.ControlText;

        public UGroupBox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public BorderStyle InnerBorderStyle { get { return innerBorderStyle; } set { innerBorderStyle = value; Invalidate(); } }
        public Color InnerColor { get { return innerColor; } set { innerColor = value; Invalidate(); } }
        public Color LineColor { get { return lineColor; } set { lineColor = value; Invalidate(); } }
        public BoxStyle Style { get { return style; } set { style = value; Invalidate(); } }
        public bool TitleBG { get { return titleBG; } set { titleBG = value; Invalidate(); } }
        public Color TitleBGColor { get { return titleBGColor; } set { titleBGColor = value; Invalidate(); } }
        public BoxStyle TitleBGStyle { get { return titleBGStyle; } set { titleBGStyle = value; Invalidate(); } }
        public Color TitleColor { get { return titleColor; } set { titleColor = value; Invalidate(); } }

        private static GraphicsPath Outline(Rectangle r, BoxStyle boxStyle)
        {
            GraphicsPath path = new GraphicsPath();
            if (boxStyle == BoxStyle.Rectangle || r.Width < 12 || r.Height < 12)
            {
                path.AddRectangle(r);
                return path;
            }
            int d = 10;
            path.AddArc(r.X, r.Y, d, d, 180, 90);
            path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Parent != null ? Parent.BackColor : BackColor);
            Size title = TextRenderer.MeasureText(Text, Font);
            int top = title.Height / 2;
            Rectangle outer = new Rectangle(0, top, Width - 1, Height - top - 1);
            using (GraphicsPath path = Outline(outer, style))
            {
                using (Brush b = new SolidBrush(innerColor))
                    g.FillPath(b, path);
                using (Pen p = new Pen(lineColor))
                    g.DrawPath(p, path);
            }
            if (innerBorderStyle != BorderStyle.None)
            {
                Rectangle inner = new Rectangle(4, top + title.Height / 2 + 4, Width - 9, Height - top - title.Height / 2 - 9);
                ControlPaint.DrawBorder(g, inner, lineColor, innerBorderStyle == BorderStyle.Fixed3D ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                Rectangle titleRect = new Rectangle(8, 0, title.Width + 6, title.Height);
                if (titleBG)
                {
                    using (GraphicsPath path = Outline(titleRect, titleBGStyle))
                    using (Brush b = new SolidBrush(titleBGColor))
                        g.FillPath(b, path);
                }
                TextRenderer.DrawText(g, Text, Font, titleRect, titleColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
