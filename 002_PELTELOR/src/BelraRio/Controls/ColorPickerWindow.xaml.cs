/*
 * Covers every screen with one window and returns the color of the screen pixel under the first
 * mouse press. On initialization the window is stretched over the union of all screen bounds, and
 * it gets a picker cursor when that cursor file exists. A press converts the point to screen
 * coordinates, copies that single pixel into a 1×1 bitmap, stores it in Result and closes the
 * window. Closing disposes the cursor and sets DialogResult to whether a color was taken.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using BelraRio.Framework;
using Rectangle = System.Drawing.Rectangle;
using Window = System.Windows.Window;

namespace BelraRio.Controls
{
    internal static class DrawingColorHelper
    {
        /// <summary>
        /// Copies all four channels, alpha included, into a WPF color.
        /// </summary>
        public static System.Windows.Media.Color ToColor(this System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static Rect ToRect(this Rectangle rect)
        {
            return new Rect(rect.Left, rect.Top, rect.Width, rect.Height);
        }
    }

    public partial class ColorPickerWindow : Window
    {
        public ColorPickerWindow()
        {
            InitializeComponent();
        }

        public Color Result
        {
            get;
            private set;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // A new Rect starts at (0,0) with zero size, so the union always contains the origin;
            // two 1920×1080 screens with the left one at x -1920 give (-1920, 0, 3840, 1080).
            Rect rect = new Rect();
            Screen[] screens = Screen.AllScreens;
            foreach (Screen screen in screens)
            {
                rect.Union(screen.Bounds.ToRect());
            }
            this.Left = rect.Left;
            this.Top = rect.Top;
            this.Width = rect.Width;
            this.Height = rect.Height;
            string filePath = ResourceHelper.GetResource(ResourceType.Cursor, "ColorPicker");

            if (System.IO.File.Exists(filePath))
            {
                this.Cursor = new System.Windows.Input.Cursor(filePath);
            }
            Result = default(Color);
        }

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private Color GetColorByPoint(Point p)
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(1, 1))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
            {
                // Copies the one screen pixel at p into pixel (0,0) of the bitmap.
                g.CopyFromScreen(new System.Drawing.Point((int)p.X, (int)p.Y), new System.Drawing.Point(0, 0), new System.Drawing.Size(1, 1));
                return image.GetPixel(0, 0).ToColor();
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point currentActionPoint = e.GetPosition(this);
            // Shifts the window-relative point by the window's offset: with Left at -1920, a press
            // at x 2000 in the window samples screen x 80.
            Point position = new Point(currentActionPoint.X - Math.Abs(this.Left), currentActionPoint.Y - Math.Abs(this.Top));
            Result = GetColorByPoint(position);
            Close();
        }

        /// <summary>
        /// 做相关清除工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Cursor != null)
            {
                this.Cursor.Dispose();
                this.Cursor = null;
            }
            //没有拾取颜色时为false
            this.DialogResult = Result != default(Color);
        }
    }
}
