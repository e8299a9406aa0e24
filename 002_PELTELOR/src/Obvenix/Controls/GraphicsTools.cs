/*
 * Drawing helpers shared by ArrowButton, SplitContainer and MainToolStripRenderer.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Obvenix.Controls
{
    public static class GraphicsTools
    {
        /// <summary>
        /// 在矩形内画箭头：backColor 填充，foreColor 描边。
        /// </summary>
        public static void DrawArrow(Graphics g, Rectangle rect, ArrowDirection direction, Color foreColor, Color backColor)
        {
            int left = rect.Left, top = rect.Top, right = rect.Right - 1, bottom = rect.Bottom - 1;
            Point[] points;
            if (direction == ArrowDirection.LeftBottom)
                points = new Point[] { new Point(left, top), new Point(left, bottom), new Point(right, bottom) };
            else
                points = new Point[] { new Point(right, top), new Point(right, bottom), new Point(left, (top + bottom) / 2) };
            using (SolidBrush brush = new SolidBrush(backColor))
            using (Pen pen = new Pen(foreColor))
            {
                g.FillPolygon(brush, points);
                g.DrawPolygon(pen, points);
            }
        }

        /// <summary>
        /// 圆角矩形路径。
        /// </summary>
        public static GraphicsPath CreateRoundRectangle(Rectangle rect, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int d = radius * 2;
            if (d <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }
            path.AddArc(rect.Left, rect.Top, d, d, 180, 90);
            path.AddArc(rect.Right - d, rect.Top, d, d, 270, 90);
            path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
            path.AddArc(rect.Left, rect.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// 画拖拽条：边框、填充（鼠标经过时高亮）和居中的握点。
        /// </summary>
        public static void DragDropBorder(Graphics g, Rectangle rect, bool horizontal, bool mouseOver, Color backColor)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            using (SolidBrush fill = new SolidBrush(mouseOver ? Color.FromArgb(229, 239, 250) : backColor))
            using (Pen border = new Pen(mouseOver ? Color.FromArgb(160, 175, 195) : Color.FromArgb(211, 219, 229)))
            using (SolidBrush dot = new SolidBrush(Color.FromArgb(130, 145, 170)))
            {
                g.FillRectangle(fill, rect);
                g.DrawRectangle(border, rect);
                int cx = rect.Left + rect.Width / 2, cy = rect.Top + rect.Height / 2;
                for (int i = -2; i <= 2; i++)
                {
                    if (horizontal)
                        g.FillRectangle(dot, cx + i * 4 - 1, cy - 1, 2, 2);
                    else
                        g.FillRectangle(dot, cx - 1, cy + i * 4 - 1, 2, 2);
                }
            }
        }
    }
}
