/*
 * Paints a panel with a vertical gradient from pale blue at the top into white, then draws three
 * one-pixel lines in slightly different blues along its top edge. The constructor turns on double
 * buffering and all-painting-in-WM_PAINT before any of this custom background painting happens.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Obvenix.Controls {
	public class GradientPanel : Panel {
		public GradientPanel()
			: base() {
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer,
				true);
			this.UpdateStyles();
		}
		protected override void OnPaintBackground(PaintEventArgs e) {
			using (LinearGradientBrush bgBrush = new LinearGradientBrush(Point.Empty, new Point(0, this.Height),
				Color.Red, Color.White)) {
				ColorBlend cBlend = new ColorBlend();
				cBlend.Colors = new Color[] {
						Color.FromArgb(228, 237, 247),
						Color.White,
						Color.White,
						Color.White,
						Color.White
					};
				float fSize = 0.15f;
				// Stops for the blend: pale blue at 0 fades to white by 0.15 of the height and
				// stays white to 1.0, so on a 200-pixel panel only the top 30 pixels are tinted.
				cBlend.Positions = new float[] {
						0.0f,
						fSize,
						0.5f,
						(1.0f - fSize),
						1.0f
					};
				bgBrush.InterpolationColors = cBlend;
				// The brush spans the full control height rather than the clip rectangle, so a
				// partial repaint still lines up with the gradient of the whole panel.
				e.Graphics.FillRectangle(bgBrush, e.ClipRectangle);
			}

			//draw border
			//1,2,3
			Graphics g = e.Graphics;
			using (Pen pen1 = new Pen(Color.FromArgb(211, 219, 229))) {
				using (Pen pen2 = new Pen(Color.FromArgb(219, 228, 237))) {
					using (Pen pen3 = new Pen(Color.FromArgb(225, 233, 243))) {
						Point begin = Point.Empty;
						Point end = new Point(Width, 0);
						g.DrawLine(pen1, begin, end);
						// Each pair of Offset calls moves both endpoints down one pixel, so the
						// three pens draw rows y=0, 1 and 2.
						begin.Offset(0, 1);
						end.Offset(0, 1);
						g.DrawLine(pen2, begin, end);
						begin.Offset(0, 1);
						end.Offset(0, 1);
						g.DrawLine(pen3, begin, end);
					}
				}
			}
		}
	}
}
