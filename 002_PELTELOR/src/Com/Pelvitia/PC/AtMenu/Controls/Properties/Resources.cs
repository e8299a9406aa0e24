/*
 * The images of this library's resource file, drawn in code as plain placeholders. Each read
 * returns a new bitmap, as a resource read does, because the buttons dispose the images they hold.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Com.Pelvitia.PC.AtMenu.Controls.Properties
{
    internal class Resources
    {
        /// <summary>起動ボタンの背景。</summary>
        internal static Bitmap navi_use_sw_n
        {
            get { return Plate(114, 54, Color.FromArgb(40, 90, 160)); }
        }

        /// <summary>スイッチ：フォーカス。</summary>
        internal static Bitmap pict_sw_ON
        {
            get { return Plate(48, 48, Color.FromArgb(240, 170, 30)); }
        }

        /// <summary>スイッチ：通常。</summary>
        internal static Bitmap pict_sw_n
        {
            get { return Plate(48, 48, Color.FromArgb(120, 130, 140)); }
        }

        /// <summary>スイッチ：押下げ。</summary>
        internal static Bitmap pict_sw_p
        {
            get { return Plate(48, 48, Color.FromArgb(60, 65, 70)); }
        }

        private static Bitmap Plate(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, width, height), ControlPaint.Light(color), color, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(ControlPaint.Dark(color), 2))
            {
                g.FillRectangle(brush, 1, 1, width - 2, height - 2);
                g.DrawRectangle(pen, 1, 1, width - 3, height - 3);
            }
            return bitmap;
        }
    }
}
