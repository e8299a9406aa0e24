using System.Drawing;
using System.Drawing.Drawing2D;

namespace RennoFen.GMTool.Controls.Properties
{
    /// <summary>
    /// The controls' images, drawn as plain placeholders: arrows for the pager and a refresh mark.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap Refresh { get { return Draw(0, false, true); } }
        internal static Bitmap Backward { get { return Draw(180, true, false); } }
        internal static Bitmap Left { get { return Draw(180, false, false); } }
        internal static Bitmap Right { get { return Draw(0, false, false); } }
        internal static Bitmap Forward { get { return Draw(0, true, false); } }

        private static Bitmap Draw(float angle, bool bar, bool circle)
        {
            Bitmap bmp = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush b = new SolidBrush(Color.SteelBlue))
            using (Pen p = new Pen(Color.SteelBlue, 4))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (circle)
                {
                    g.DrawArc(p, 6, 6, 20, 20, 30, 300);
                    g.FillPolygon(b, new[] { new Point(20, 2), new Point(30, 10), new Point(19, 14) });
                    return bmp;
                }
                g.TranslateTransform(16, 16);
                g.RotateTransform(angle);
                g.FillPolygon(b, new[] { new Point(-8, -10), new Point(6, 0), new Point(-8, 10) });
                if (bar)
                    g.FillRectangle(b, 7, -10, 4, 20);
            }
            return bmp;
        }
    }
}
