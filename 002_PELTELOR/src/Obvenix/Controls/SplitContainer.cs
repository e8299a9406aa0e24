/*
 * Paints a styled splitter bar for a WinForms SplitContainer and highlights it while the mouse is
 * over the control. OnPaint takes one of two paths chosen by IsDrawGradientRectangle. The gradient
 * path fills the bar first and then draws a border inset along its length, while the plain path
 * draws the border within the bar's bounds. The ismouseover flag, set by the mouse enter and leave
 * overrides, is passed to the border drawing, and those overrides repaint only the splitter area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Obvenix.Controls {
	/// <summary>
	/// 可拆分容器。
	/// </summary>
	public class SplitContainer : System.Windows.Forms.SplitContainer {
		#region 构造函数

		/// <summary>
		/// 可拆分容器。
		/// </summary>
		public SplitContainer() {
			// Double buffering with all painting done in WM_PAINT reduces flicker when the
			// splitter is repainted on hover; UpdateStyles applies the new styles at once.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();

			this.BackColor = Color.White;
			this.SplitterWidth = 6;
		}

		#endregion

		#region 公共属性

		/// <summary>
		/// 获取或设置是否绘制渐变矩形。
		/// </summary>
		[Browsable(true)]
		public bool IsDrawGradientRectangle {
			get { return isDrawGradientRectangel; }
			set { 
				// Invalidate forces a repaint so the change of drawing mode shows at once.
				isDrawGradientRectangel = value; Invalidate();
			}
		}

		#endregion

		#region 重写事件

		/// <summary>
		/// 引发 Paint 事件。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e) {
			if (this.IsDrawGradientRectangle) {
				DrawSplitterRectangle(e.Graphics);

				// This is the inset at each end of the border: 50 pixels, or 30% of the splitter
				// height when that is under 200. For example, a 100-pixel-tall splitter gets gap
				// 30 and a 40-pixel border, and a 300-pixel one gets gap 50 and a 200-pixel
				// border.
				int gap = 50;
				var tempH = SplitterRectangle;
				if (tempH.Height < 200) {
					tempH = SplitterRectangle;
					gap = Convert.ToInt32(tempH.Height * 0.3);
				}

				// In horizontal orientation the border spans the splitter's full height with no
				// inset.
				if (Orientation == Orientation.Horizontal) {
					gap = 0;
				}

				var temp = SplitterRectangle;
				Rectangle rect = new Rectangle(temp.Left, SplitterRectangle.Top + gap, SplitterRectangle.Width, SplitterRectangle.Height - 2 * gap);
				GraphicsTools.DragDropBorder(e.Graphics, rect, Orientation == Orientation.Horizontal, ismouseover, BackColor);
			} else {
				var temp = SplitterRectangle;
				// Width and height shrink by one so the rectangle's right and bottom edges lie
				// within SplitterRectangle.
				Rectangle rect = new Rectangle(temp.Left, SplitterRectangle.Top, SplitterRectangle.Width - 1, SplitterRectangle.Height - 1);
				GraphicsTools.DragDropBorder(e.Graphics, rect, Orientation == Orientation.Horizontal, ismouseover, BackColor);
			}
		}

		/// <summary>
		/// 当鼠标移进时引发事件。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseEnter(EventArgs e) {
			// Set before Invalidate so the repaint of the splitter sees the hover state.
			ismouseover = true;
			base.OnMouseEnter(e);
			Invalidate(SplitterRectangle);
		}

		/// <summary>
		/// 当鼠标移出时引发事件。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(EventArgs e) {
			ismouseover = false;
			base.OnMouseLeave(e);
			Invalidate(SplitterRectangle);
		}

		#endregion

		#region 私有方法
		private void DrawSplitterRectangle(Graphics g) {
			if (Orientation == Orientation.Vertical) {
				var splitter = SplitterRectangle;
				// The brush runs down the whole control Height, not just the splitter. The red and
				// white end colours are replaced by InterpolationColors, which fade from light
				// blue at the top to white at 15% of the height and stay white below.
				using (LinearGradientBrush linearBrush = new LinearGradientBrush(Point.Empty, new Point(0, Height), Color.Red, Color.White)) {
					ColorBlend blend = new ColorBlend();
					blend.Colors = new Color[] {Color.FromArgb(228, 237, 247), Color.White, Color.White, Color.White, Color.White};

					float blendPositionOF = 0.15f;
					blend.Positions = new float[] {0.0f, blendPositionOF, 0.5f, 1.0f - blendPositionOF, 1.0f};
					linearBrush.InterpolationColors = blend;
					g.FillRectangle(linearBrush, splitter);
				}

				using (Pen p = new Pen(Color.FromArgb(211, 219, 229))) {
					using (Pen p1 = new Pen(Color.FromArgb(219, 228, 237))) {
						using (Pen p2 = new Pen(Color.FromArgb(225, 233, 243))) {
							// Three one-pixel lines at y = 0, 1 and 2 span the full control width,
							// each a slightly lighter shade.
							Point begin = Point.Empty;
							Point end = new Point(Width, 0);
							g.DrawLine(p, begin, end);
							begin.Offset(0, 1);
							end.Offset(0, 1);
							g.DrawLine(p1, begin, end);
							begin.Offset(0, 1);
							end.Offset(0, 1);
							g.DrawLine(p2, begin, end);
						}
					}
				}
			} else {
				// Horizontal splitters get a flat fill in BackColor.
				using (SolidBrush brush = new SolidBrush(BackColor)) {
					g.FillRectangle(brush, SplitterRectangle);
				}
			}
		}
		#endregion

		#region 私有字段
		private bool isDrawGradientRectangel;
		private bool ismouseover;
		#endregion
	}
}
