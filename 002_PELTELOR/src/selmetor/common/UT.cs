/*
 * Window constants and the drawing helpers of the skinned forms: stretching or tiling an image
 * into a rectangle and the rounded outlines of a form.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using selmetor.controls;

namespace selmetor.common
{
	public class UT
	{
		public const int WM_SYSCOMMAND = 0x0112;
		public const int SC_SIZE = 0xF000;
		public const int WMSZ_LEFT = 1;
		public const int WMSZ_RIGHT = 2;
		public const int WMSZ_TOP = 3;
		public const int WMSZ_TOPLEFT = 4;
		public const int WMSZ_TOPRIGHT = 5;
		public const int WMSZ_BOTTOM = 6;
		public const int WMSZ_BOTTOMLEFT = 7;
		public const int WMSZ_BOTTOMRIGHT = 8;
		public const int WS_MAXIMIZEBOX = 0x00010000;
		public const int WS_MINIMIZEBOX = 0x00020000;
		public const int WS_SYSMENU = 0x00080000;

		/// <summary>
		/// Null draws the image at its own size from the top left, clipped; Scaled stretches it;
		/// HStretch and VStretch stretch one way and keep the other size; HRepeat, VRepeat and Repeat
		/// tile it one way or both.
		/// </summary>
		public static void DrawImage(Graphics g, Image img, Rectangle rect, StretchOption option)
		{
			if (img == null || rect.Width <= 0 || rect.Height <= 0) return;
			GraphicsState state = g.Save();
			g.SetClip(rect, CombineMode.Intersect);
			switch (option)
			{
				case StretchOption.Scaled:
					g.DrawImage(img, rect);
					break;
				case StretchOption.HStretch:
					g.DrawImage(img, new Rectangle(rect.X, rect.Y, rect.Width, img.Height));
					break;
				case StretchOption.VStretch:
					g.DrawImage(img, new Rectangle(rect.X, rect.Y, img.Width, rect.Height));
					break;
				case StretchOption.HRepeat:
				case StretchOption.VRepeat:
				case StretchOption.Repeat:
					int stepX = option == StretchOption.VRepeat ? rect.Width : img.Width;
					int stepY = option == StretchOption.HRepeat ? rect.Height : img.Height;
					for (int x = rect.X; x < rect.Right; x += stepX)
						for (int y = rect.Y; y < rect.Bottom; y += stepY)
							g.DrawImage(img, new Rectangle(x, y, img.Width, img.Height));
					break;
				default:
					g.DrawImage(img, new Rectangle(rect.X, rect.Y, img.Width, img.Height));
					break;
			}
			g.Restore(state);
		}

		public static GraphicsPath CreateLargeRoundGraphicsPath(Rectangle rect)
		{
			return CreateRoundPath(rect, 8);
		}

		public static GraphicsPath CreateSmallRoundGraphicsPath(Rectangle rect)
		{
			return CreateRoundPath(rect, 4);
		}

		/// <summary>A rectangle whose corners are quarter circles of the given radius.</summary>
		private static GraphicsPath CreateRoundPath(Rectangle rect, int radius)
		{
			int d = System.Math.Max(1, System.Math.Min(radius * 2, System.Math.Min(rect.Width, rect.Height)));
			GraphicsPath path = new GraphicsPath();
			path.AddArc(rect.X, rect.Y, d, d, 180, 90);
			path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90);
			path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
			path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}
	}
}
