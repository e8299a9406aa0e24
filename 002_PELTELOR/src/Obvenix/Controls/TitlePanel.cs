/*
 * Paints a panel's background as a vertical gradient from red at the top to a light grey at the
 * bottom, then draws a white line one row above the bottom edge and a light grey line on the last
 * row. TitlePanelColor holds three fixed grey shades set once in its static constructor; the panel
 * reads only BackgroundBottom.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    public class TitlePanel : Panel
    {
        protected override void OnPaintBackground(PaintEventArgs e)
		{
            // The gradient runs from (0,0) to (0,Height), so colour changes only vertically and is
            // laid out over the whole control, which keeps partial repaints of the clip rectangle
            // matching the rest.
            using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Point.Empty, new Point(0, Height), Color.Red, TitlePanelColor.BackgroundBottom))
            {
                e.Graphics.FillRectangle(linearGradientBrush, e.ClipRectangle);
                // Rows Height - 2 and Height - 1 are the last two pixel rows, forming a two-line
                // bottom edge.
                e.Graphics.DrawLine(Pens.White, 0, Height - 2, Width, Height - 2);
                e.Graphics.DrawLine(new Pen(Color.FromArgb(230, 230, 230)), 0, Height - 1, Width, Height - 1);
            }
		}
    }

    internal class TitlePanelColor
    {
        private static Color background;
        public static Color Background
        {
            get { return TitlePanelColor.background; }
            private set { TitlePanelColor.background = value; }
        }

        private static Color backgroundTop;
        public static Color BackgroundTop
        {
            get { return TitlePanelColor.backgroundTop; }
            private set { TitlePanelColor.backgroundTop = value; }
        }
        private static Color backgroundBottom;
        public static Color BackgroundBottom
        {
            get { return TitlePanelColor.backgroundBottom; }
            private set { TitlePanelColor.backgroundBottom = value; }
        }

        /// <summary>
        /// Runs before the first access to any property, and the setters are private, so the three
        /// colours stay fixed afterwards.
        /// </summary>
        static TitlePanelColor()
        {
            Background = Color.FromArgb(243, 243, 243);
            BackgroundTop = Color.FromArgb(252, 252, 252);
            BackgroundBottom = Color.FromArgb(238, 238, 238);
        }
    }
}
