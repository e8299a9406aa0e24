using System.Drawing;
using System.Windows.Forms;

namespace Vendor.DriveServiceTool.Controls
{
    /// <summary>
    /// Fills an image list with small drawn images, one per color, where the designer would load
    /// an image stream.
    /// </summary>
    internal static class PlaceholderImages
    {
        internal static void Fill(ImageList list, params Color[] colors)
        {
            Size size = list.ImageSize;
            foreach (Color color in colors)
            {
                Bitmap bmp = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Brush brush = new SolidBrush(color))
                {
                    g.Clear(Color.Transparent);
                    g.FillEllipse(brush, 2, 2, size.Width - 5, size.Height - 5);
                    g.DrawEllipse(Pens.DimGray, 2, 2, size.Width - 5, size.Height - 5);
                }
                list.Images.Add(bmp);
            }
        }

        /// <summary> Colors of the object tree images, in the order of ImageIndexes. </summary>
        internal static readonly Color[] ObjectTree =
        {
            Color.Gray, Color.Khaki, Color.SteelBlue, Color.SlateBlue, Color.Teal, Color.SeaGreen,
            Color.Olive, Color.Goldenrod, Color.LimeGreen, Color.Silver, Color.PaleGreen, Color.Gainsboro,
            Color.Orchid, Color.Plum, Color.Orange, Color.Tan, Color.Coral, Color.Salmon, Color.Sienna,
        };
    }
}
