/*
 * Draws a ToolStrip and its items in a fixed light-blue theme, taking most colors from the nested
 * RenderColors class. Initialize sets the strip's padding and hides its grip when the renderer is
 * attached; WinForms then calls the OnRender* overrides while painting. Plain buttons, split
 * buttons and drop-down buttons share two private helpers, one for the pressed fill and one for
 * the hover fill, and then stroke a rounded border over the highlight. Menu items and separators
 * each draw a grey-and-white vertical divider near the left edge, at x=30 for items and x=28 for
 * separators.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    /// <summary>
    /// ToolStrip渲染，统一查看器的工具栏样式
    /// </summary>
    public class MainToolStripRenderer : ToolStripRenderer
    {
        /// <summary>
        /// Runs when the renderer is assigned to a strip. It applies a 10-pixel left padding, zero
        /// margins and a hidden grip, replacing whatever the strip had set.
        /// </summary>
        protected override void Initialize(ToolStrip toolStrip)
        {
            base.Initialize(toolStrip);

            toolStrip.Padding = new Padding(10, 0, 0, 0);
            toolStrip.Margin = new Padding(0, 0, 0, 0);
            toolStrip.GripMargin = new Padding(0);
            
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        }

        /// <summary>
        /// 画背景：上半部渐变，下半部纯色，底部画三条边线
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            Graphics g = e.Graphics;

			// Only draw the background of the toolstrip indicated by e.ToolStrip
			if (e.AffectedBounds != new Rectangle(Point.Empty, e.ToolStrip.Size))
				return;

			// Both sizes drop by one so the last row and column drawn stay inside the strip. For a
			// 25-pixel strip, height is 24: the gradient fills (24+1)/2 = 12 rows from y=0, the
			// solid band 24-12-2 = 10 rows from y=12, and the three lines land at y=22, 23 and 24.
			int height = e.ToolStrip.Height - 1;
			int width = e.ToolStrip.Width - 1;

			Rectangle rect = new Rectangle(0, 0, width, (height + 1) / 2);

			// An angle of 90 runs the gradient downward, from white at y=0 to the middle color at
			// the bottom of the upper band.
			using (LinearGradientBrush brush = new LinearGradientBrush(rect, 
					Color.White, RenderColors.ToolStripBackgroundMiddle, 90))
			{
				g.FillRectangle(brush, rect);
			}

			Rectangle rect2 = new Rectangle(0, rect.Height, width, height - rect.Height - 2);
			using (SolidBrush brush2 = new SolidBrush(RenderColors.ToolStripBackgroundBottom))
			{
				g.FillRectangle(brush2, rect2);
			}

			using (Pen innerPen = new Pen(RenderColors.ToolStripBottomInnerBorder))
			using (Pen borderPen = new Pen(RenderColors.ToolStripBottomBorder))
			using (Pen outPen = new Pen(RenderColors.ToolStripBottomOutBorder))
			{
				g.DrawLine(innerPen, 0, height - 2, width, height - 2);
				g.DrawLine(borderPen, 0, height - 1, width, height - 1);
				g.DrawLine(outPen, 0, height, width, height);
			}
		}


        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Graphics g = e.Graphics;
            // High-quality smoothing anti-aliases the curved corners of the border path drawn
            // below.
            g.SmoothingMode = SmoothingMode.HighQuality;

            int height = e.ToolStrip.Height;
            int width = e.ToolStrip.Width;
            int nBtnWidth = e.Item.Width;
            int nBtnHeight = e.Item.Height;

            if (e.Item is ToolStripButton)
            {
                // A Tag whose string is "1" keeps the button highlighted with the pressed look
                // even when it is neither pressed nor hovered; a null Tag counts as "0". The
                // branches below give pressed priority over hover, and hover priority over the
                // Tag.
                if (e.Item.Pressed || e.Item.Selected || (e.Item.Tag != null ? e.Item.Tag.ToString() : "0") == "1")
                {
                    // The border covers the item less one pixel, so its right and bottom edges
                    // stay visible. The fill starts at (1,1) and stops two pixels short on the
                    // right and bottom, so a 23x22 button gets a 20x19 fill.
                    GraphicsPath border = GraphicsTools.CreateRoundRectangle(new Rectangle (0, 0, e.Item.Width - 1, e.Item.Height - 1), 2);
                    Rectangle ibRect = new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3);

                    if (e.Item.Pressed)
                    {
                        drawPressedButtonBackground(g, ibRect);
                    }
                    else if (e.Item.Selected)
                    {
                        drawSelectedButtonBackground(g, ibRect);
                    }
                    else if ((e.Item.Tag != null ? e.Item.Tag.ToString() : "0") == "1")
                    {
                        drawPressedButtonBackground(g, ibRect);
                    }

                    using (Pen borderPen = new Pen(RenderColors.ButtonBorder))
                    {
                        g.DrawPath(borderPen, border);
                    }
                    // The path isn't in a using block, so it is disposed here after it has been
                    // stroked.
                    border.Dispose();
                }
            }
        }

        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Graphics g = e.Graphics;			

            if (e.Item is ToolStripSplitButton)
            {
                ToolStripSplitButton sBtn = e.Item as ToolStripSplitButton;
                Rectangle DroupeDownBtn = sBtn.DropDownButtonBounds;
                // The drop-down part keeps its X but starts one pixel lower and loses 2 pixels of
                // width and 3 of height, so its fill stays inside the rounded border. Keeping X
                // lets the divider drawn at X-1 sit just left of it.
                DroupeDownBtn = new Rectangle(DroupeDownBtn.Location.X, sBtn.DropDownButtonBounds.Location.Y + 1, sBtn.DropDownButtonBounds.Width - 2, sBtn.DropDownButtonBounds.Height - 3);
                Rectangle ButtonBtn;

                // Highlighting and the border appear only while some part is hovered or pressed.
                // The arrow further down is drawn in every state.
                if (sBtn.ButtonPressed || sBtn.ButtonSelected || sBtn.DropDownButtonPressed || sBtn.DropDownButtonSelected)
                {
                    ButtonBtn = new Rectangle(sBtn.ButtonBounds.Location.X + 1, sBtn.ButtonBounds.Location.Y + 1, sBtn.ButtonBounds.Width - 2, sBtn.ButtonBounds.Height - 3);

                    // The checks run in this order. A pressed main part shows the pressed fill
                    // beside a hovered arrow part; failing that, a hovered item highlights both
                    // parts; only then does a pressed arrow part get the pressed fill alone.
                    if (sBtn.ButtonPressed)
                    {
                        drawPressedButtonBackground(g, ButtonBtn);
                        drawSelectedButtonBackground(g, DroupeDownBtn);
                    }
                    else if (sBtn.Selected)
                    {
                        drawSelectedButtonBackground(g, ButtonBtn);
                        drawSelectedButtonBackground(g, DroupeDownBtn);
                    }
                    else if (sBtn.DropDownButtonPressed)
                    {
                        drawPressedButtonBackground(g, DroupeDownBtn);
                    }

                    GraphicsPath border = GraphicsTools.CreateRoundRectangle(new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1), 2);

                    using (Pen borderPen = new Pen(RenderColors.ButtonBorder))
                    {
                        g.DrawPath(borderPen, border);
                        // Divider one pixel left of the arrow part, running from its top down the
                        // height of that part.
                        g.DrawLine(borderPen, new Point(DroupeDownBtn.Location.X - 1,  DroupeDownBtn.Location.Y), new Point(DroupeDownBtn.Location.X - 1, DroupeDownBtn.Location.Y + DroupeDownBtn.Height));
                    }
                    border.Dispose();
                }

                // The arrow sits in a 3x3 box centred across the arrow part at X = left + width/2
                // - 1. Y is half the part's height plus one, measured from the item's top, not
                // from the part's own Y. A part 19 pixels tall gives Y = 9 + 1 = 10.
                DrawArrow(new ToolStripArrowRenderEventArgs(g, e.Item, new Rectangle(DroupeDownBtn.X + DroupeDownBtn.Width / 2 - 1, DroupeDownBtn.Height / 2 + 1, 3, 3), e.ToolStrip.ForeColor, System.Windows.Forms.ArrowDirection.Down));
            }
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Graphics g = e.Graphics;

            if (e.Item is ToolStripDropDownButton)
            {
                // Here hover is checked before pressed, the reverse of the order for plain
                // buttons. The fill rectangle has the same one-pixel and two-pixel insets used
                // there.
                if (e.Item.Pressed || e.Item.Selected)
                {
                    if (e.Item.Selected)
                    {
                        drawSelectedButtonBackground(g, new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                    }
                    else if (e.Item.Pressed)
                    {
                        drawPressedButtonBackground(g, new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                    }
                    using (GraphicsPath border = GraphicsTools.CreateRoundRectangle(new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1), 2))
                    using (Pen borderPen = new Pen(RenderColors.ButtonBorder))
                    {
                        g.DrawPath(borderPen, border);
                    }
                }
            }
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            Graphics g = e.Graphics;
            // The fill starts three pixels in and ends two short of the right edge. The grey line
            // at x=30 and the white line at x=31 are drawn whether or not the item is hovered.
            Rectangle rect = new Rectangle(3, 0, e.Item.Width - 5, e.Item.Height - 1);
            ToolStripDropDownItem i = e.Item as ToolStripDropDownItem;            
            
            using (SolidBrush bgBrush = new SolidBrush(Color.FromArgb(241, 241, 241)))
            {
                g.FillRectangle(bgBrush, rect);
            }
            using (Pen marginPen = new Pen(Color.FromArgb(226, 227, 227)))
            {
                g.DrawLine(marginPen, new Point(30,0), new Point(30, e.Item.Height));
            }
            g.DrawLine(Pens.White, new Point(31, 0), new Point(31, e.Item.Height));

            if (e.Item.Selected)
            {
                // Hovering assigns black to the item's own ForeColor property, so the change stays
                // on the item after this paint.
                i.ForeColor = Color.Black;
                Rectangle nwRect = rect;
                // The highlight is the fill area shrunk one pixel per side. It gets a light
                // top-to-bottom gradient and a near-white inner outline, and a blue rounded
                // outline is then drawn on the unshrunk rectangle around it.
                nwRect.Inflate(-1, -1);
                nwRect.Location = new Point(nwRect.Location.X, nwRect.Location.Y );
                using (LinearGradientBrush brush = new LinearGradientBrush(nwRect, Color.FromArgb(243, 245, 247), Color.FromArgb(231, 238, 247), 90))
                {
                    g.FillRectangle(brush, nwRect);
                }

                using (Pen innerPen = new Pen(Color.FromArgb(248, 248, 241)))
                {
                    g.DrawRectangle(innerPen, nwRect);
                }
                using (GraphicsPath path = GraphicsTools.CreateRoundRectangle(rect, 2))
                using (Pen pathPen = new Pen(Color.FromArgb(174, 207, 247)))
                {
                    g.DrawPath(pathPen, path);
                }
            }
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            using (Pen darkPen = new Pen(Color.FromArgb(224, 224, 224)))
            using (Pen lightPen = new Pen(Color.FromArgb(255, 255, 255)))
            using (Pen marginPen = new Pen(Color.FromArgb(226, 227, 227)))
            {
                // A dark line at y=2 and a light line at y=3 run from x=30 to the item's right
                // edge. The grey and white vertical lines at x=28 and 29 span the full item
                // height.
                e.Graphics.DrawLine(darkPen, new Point(30, 2), new Point(e.Item.Width, 2));
                e.Graphics.DrawLine(lightPen, new Point(30, 3), new Point(e.Item.Width, 3));
                e.Graphics.DrawLine(marginPen, new Point(28, 0), new Point(28, e.Item.Height));
                e.Graphics.DrawLine(Pens.White, new Point(29, 0), new Point(29, e.Item.Height));
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // DrawRectangle strokes the right and bottom edges at X+Width and Y+Height, so one
            // pixel is taken off each size. A 100x25 area gives an outline from (0,0) to (99,24).
            Rectangle rect = new Rectangle(0, 0, e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1);
            using (Pen borderPen = new Pen(RenderColors.ButtonBorder))
            {
                e.Graphics.DrawRectangle(borderPen, rect);
            }
        }

        

        #region Private Functions

        /// <summary>
        /// Pressed fill: the repeated 0.5 position makes a hard step instead of a fade, so the top
        /// half is one flat color and the bottom half another. The two lines below are drawn at
        /// absolute y=1 and y=2 and run from ibRect.X to its right edge.
        /// </summary>
        private void drawPressedButtonBackground(Graphics g, Rectangle ibRect)
        {
            ColorBlend cBlend = new ColorBlend(4);
            cBlend.Positions = new float[] { 0.0f, 0.5f, 0.5f, 1.0f };
            cBlend.Colors = new Color[] {
                RenderColors.ButtonOPBackgroundTop,
                RenderColors.ButtonOPBackgroundTop,
                RenderColors.ButtonOPBackgroundBottom,
                RenderColors.ButtonOPBackgroundBottom
            };

            // The two colors given to the constructor don't show, because InterpolationColors
            // replaces them before the fill.
            using (LinearGradientBrush bkBrush = new LinearGradientBrush(ibRect, Color.Violet, Color.Violet,
                90f))
            {
                bkBrush.InterpolationColors = cBlend;
                g.FillRectangle(bkBrush, ibRect);
            }

            using (Pen linePen = new Pen(RenderColors.ButtonOPTopInnerBorderLine))
            using (Pen linePen2 = new Pen(RenderColors.ButtonOPTopInnerBorderLine2))
            {
                g.DrawLine(linePen, ibRect.X, 1, ibRect.Width + ibRect.X, 1);
                g.DrawLine(linePen2, ibRect.X, 2, ibRect.Width + ibRect.X, 2);
            }
        }

        /// <summary>
        /// Hover fill: white fades to a pale blue over the top half, then a hard step at 0.5
        /// switches to a second blue that deepens toward the bottom. A light inner outline is drawn
        /// on the same rectangle.
        /// </summary>
        private void drawSelectedButtonBackground(Graphics g, Rectangle ibRect)
        {
            ColorBlend cBlend = new ColorBlend(4);
            cBlend.Positions = new float[] { 0.0f, 0.5f, 0.5f, 1.0f };
            cBlend.Colors = new Color[] {
                Color.White,
                RenderColors.ButtonBackgroundTopBottomOF,
                RenderColors.ButtonBackgroundBottomTopOF,
                RenderColors.ButtonBackgroundBottomOF
            };

            using (LinearGradientBrush bkBrush = new LinearGradientBrush(ibRect, Color.White, Color.Red,
                90f))
            {
                bkBrush.InterpolationColors = cBlend;
                g.FillRectangle(bkBrush, ibRect);
            }

            using (Pen innerPen = new Pen(RenderColors.ButtonInnerBorderOF))
            {
                g.DrawRectangle(innerPen, ibRect);
            }
        }


        /// <summary>
        /// Read-only theme colors. Each getter builds a new Color from constant RGB values on every
        /// call, so callers can read them freely without shared state.
        /// </summary>
        private static class RenderColors
        {
            /// <summary>
            /// 工具栏背景色，中间色
            /// </summary>
            public static Color ToolStripBackgroundMiddle
            {
                get
                {
                    return Color.FromArgb(230, 240, 250);
                }
            }

            /// <summary>
            /// 工具栏背景色，底部色
            /// </summary>
            public static Color ToolStripBackgroundBottom
            {
                get
                {
                    return Color.FromArgb(220, 230, 250);
                }
            }

            /// <summary>
            /// 底部边线的第二条色
            /// </summary>
            public static Color ToolStripBottomInnerBorder
            {
                get
                {
                    return Color.FromArgb(228, 239, 235);
                }
            }

            /// <summary>
            /// 底部边线的第一条色
            /// </summary>
            public static Color ToolStripBottomBorder
            {
                get
                {
                    return Color.FromArgb(205, 218, 234);
                }
            }

            /// <summary>
            /// 底部边线最外部的第三条色
            /// </summary>
            public static Color ToolStripBottomOutBorder
            {
                get
                {
                    return Color.FromArgb(160, 175, 195);
                }
            }

            /// <summary>
            /// 按钮及工具栏的边线色
            /// </summary>
            public static Color ButtonBorder
            {
                get
                {
                    return Color.FromArgb(174, 189, 215);
                }
            }

            /// <summary>
            /// 按钮InnerBorder色
            /// </summary>
            public static Color ButtonInnerBorderOF
            {
                get
                {
                    return Color.FromArgb(232, 240, 248);
                }
            }

            /// <summary>
            /// 按钮上部背景色
            /// </summary>
            public static Color ButtonBackgroundTopBottomOF
            {
                get
                {
                    return Color.FromArgb(236, 237, 246);
                }
            }

            /// <summary>
            /// 按钮下部背景色
            /// </summary>
            public static Color ButtonBackgroundBottomTopOF
            {
                get
                {
                    return Color.FromArgb(218, 227, 245);
                }
            }
            public static Color ButtonBackgroundBottomOF
            {
                get
                {
                    return Color.FromArgb(197, 214, 238);
                }
            }

            /// <summary>
            /// 按压状态下，按钮上边的第一条内部边线色
            /// </summary>
            public static Color ButtonOPTopInnerBorderLine
            {
                get
                {
                    return Color.FromArgb(198, 210, 223);
                }
            }

            /// <summary>
            /// 按压状态下，按钮上边的第二条内部边线色
            /// </summary>
            public static Color ButtonOPTopInnerBorderLine2
            {
                get
                {
                    return Color.FromArgb(213, 217, 214);
                }
            }

            /// <summary>
            /// 按压状态下，按钮背景色
            /// </summary>
            public static Color ButtonOPBackgroundTop
            {
                get
                {
                    return Color.FromArgb(221, 229, 244);
                }
            }
            public static Color ButtonOPBackgroundBottom
            {
                get
                {
                    return Color.FromArgb(206, 216, 237);
                }
            }
        }
        #endregion Private Functions
    }
}
