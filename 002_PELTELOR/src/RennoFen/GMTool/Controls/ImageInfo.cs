/*
 * Converts between a cell position in a grid seven cells wide and a 1-based index, counting row by
 * row, and keeps an image name with it.
 */
using System.Windows.Forms;
using System;

namespace RennoFen.GMTool.Controls
{
    class ImageInfo
    {
        public int UVIndex;
        public int X;
        public int Y;
        public string ImageName;
        public ImageInfo(int X, int Y, string ImageName)
        {
            this.X = X;
            this.Y = Y;
            // Cell (X=6, Y=1) gives 6 + 7 + 1 = 14.
            UVIndex = X + (Y * 7) + 1;
            this.ImageName = ImageName;
        }
        
        public ImageInfo(int UVIndex, string ImageFullName)
        {
            string[] path = ImageFullName.Split('/');
            Y = (UVIndex - 1) / 7;
            // Index 14 gives Y = 13 / 7 = 1, and because 14 % 7 is 0, X = 7 - 1 = 6. This is the
            // inverse of the other constructor.
            X = ((UVIndex % 7 == 0) ? 7 : UVIndex % 7) -1;
            this.UVIndex = UVIndex;
            // Keeps the last '/' segment up to its first dot, so "a/b/icon.png" gives "icon".
            ImageName = path[path.Length - 1].Split('.')[0];
        }
    }
}
