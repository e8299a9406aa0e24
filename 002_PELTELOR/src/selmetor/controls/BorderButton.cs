/*
 * A fixed-size split button, drawn with GDI into a memory device context, that shows one of twelve
 * 13-pixel tiles cut from an embedded bitmap. The mintStatus field drives painting: mouse events
 * on the control set it, and OnPaint chooses outline and fill colours from it. A press on the left
 * 23 pixels raises Click with the current index. A press further right opens PictureBox1, a hidden
 * child that is reparented to the desktop and holds the mouse capture. The popup's mouse handlers
 * then track the hovered cell in xIndex/yIndex through GetBorderIndex, and on release store the
 * chosen index and raise Click again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace selmetor.controls
{
    /// <summary>
    /// 带边框的按钮
    /// </summary>
    public class BorderButton : PictureBox
    {
        /// <summary>
        /// Carries the tile index (0 to 11) to Click subscribers.
        /// </summary>
        [System.Runtime.InteropServices.ProgId("BorderButton.ClickEventArgs")]
        public sealed class ClickEventArgs : EventArgs
        {
            /// <summary>
            /// Row-major index into the 4x3 grid, column + row * 4; for example, row 2, column 1
            /// gives 9.
            /// </summary>
            public int Value;
            public ClickEventArgs(int Value) : base()
            {
                this.Value = Value;
            }
        }
        public delegate void ClickEventHandler(object Sender, ClickEventArgs e);

        /// <summary>
        /// Declares its own Click with a handler type that carries the selected index, and raises
        /// it both from the left half and from a popup selection. The synchronized accessors lock
        /// on the instance while the delegate list is combined or removed.
        /// </summary>
        public event ClickEventHandler Click
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                ClickEvent = (ClickEventHandler)System.Delegate.Combine(ClickEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                ClickEvent = (ClickEventHandler)System.Delegate.Remove(ClickEvent, value);
            }
        }

        /// <summary>
        /// These three colours are stored as Win32 COLORREF integers (0x00BBGGRR from
        /// ColorTranslator.ToWin32) because they go straight to the GDI drawing helpers.
        /// </summary>
        private int mBorderColor;															// 边框颜色
        private int mFillColor;																// 填充颜色
        private int mDarkFillColor;															// 暗填充颜色
        /// <summary>
        /// MouseDown sets 2 or 3, and MouseUp reads that value to decide between raising Click and
        /// opening the popup.
        /// </summary>
        private int mintStatus;																// 状态: 0=正常, 1=高亮, 2=按下按钮, 3=按下下拉箭头
        /// <summary>
        /// Hovered or pressed cell in the popup, where -1,-1 means none. OnPaint and the popup
        /// handlers declare locals with the same names, and only the this.-qualified uses reach
        /// these fields.
        /// </summary>
        private int xIndex;																	// 边框选择框的中心Index
        private int yIndex;
        private Bitmap mBitmap;																// 边框颜色变化图
        private Bitmap mArrow;																// 下拉箭头图
        /// <summary>
        /// Index of the shown tile; it starts at 0, the top-left tile.
        /// </summary>
        private int mintSelectedItem;
        /// <summary>
        /// True while the left button is held over a popup cell, so the popup draws that cell
        /// sunken instead of raised.
        /// </summary>
        private bool mblnMouseDown;
        private ClickEventHandler ClickEvent;													// 供外部调用的事件
        private System.ComponentModel.IContainer components;		// 必需的设计器变量。

        /// <summary>
        /// Creates the popup hidden at (0,24) and assigns it through the PictureBox1 property so
        /// that its event handlers are attached.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            this.PictureBox1.Location = new System.Drawing.Point(0, 24);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.TabIndex = 0;
            this.PictureBox1.TabStop = false;
            this.PictureBox1.Visible = false;
            this.Controls.Add(this.PictureBox1);
            this.Name = "BorderButton";
            this.ResumeLayout(false);

        }

        public BorderButton()
        {
            // Handlers are wired before InitializeComponent so they are in place before any layout
            // or paint can happen.
            this.Disposed += BorderButton_Disposed;
            this.MouseLeave += BorderButton_MouseLeave;
            this.MouseEnter += BorderButton_MouseEnter;
            this.MouseDown += BorderButton_MouseDown;
            this.MouseUp += BorderButton_MouseUp;
            this.Resize += BorderButton_Resize;
            
            InitializeComponent();

            // 初始化：边框颜色，正常颜色, 下压颜色
            mBorderColor = ColorTranslator.ToWin32(Color.FromArgb(8, 36, 107));
            // Light fill for hovered halves, used by OnPaint statuses 1 to 3.
            mFillColor = ColorTranslator.ToWin32(Color.FromArgb(181, 190, 214));
            // Darker fill for whichever half is pressed.
            mDarkFillColor = ColorTranslator.ToWin32(Color.FromArgb(132, 146, 181));

            // 装载边框颜色变化图
            mBitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("border.bmp"));

            // 装载下拉箭头图
            mArrow = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("arrow.bmp"));
        }

        /// <summary>
        /// Only the designer container is released here; the two bitmaps are released in the
        /// Disposed handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves the four event handlers whenever the popup instance is replaced, so no old
        /// instance keeps calling into this control.
        /// </summary>
        internal virtual PictureBox PictureBox1
        {
            get { return _PictureBox1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_PictureBox1 != null)
                {
                    _PictureBox1.Paint -= PictureBox1_Paint;
                    _PictureBox1.MouseUp -= PictureBox1_MouseUp;
                    _PictureBox1.MouseMove -= PictureBox1_MouseMove;
                    _PictureBox1.MouseDown -= PictureBox1_MouseDown;
                }
                _PictureBox1 = value;
                if (_PictureBox1 != null)
                {
                    _PictureBox1.Paint += PictureBox1_Paint;
                    _PictureBox1.MouseUp += PictureBox1_MouseUp;
                    _PictureBox1.MouseMove += PictureBox1_MouseMove;
                    _PictureBox1.MouseDown += PictureBox1_MouseDown;
                }
            }
        }
        private PictureBox _PictureBox1;

        /// <summary>
        /// Pins the control at 35x22 whatever size is requested. Setting the same values again
        /// inside the handler changes nothing, so it does not loop. OnPaint's fixed rectangles
        /// assume exactly this size.
        /// </summary>
        private void BorderButton_Resize(object sender, EventArgs e)
        {
            this.Width = 35;
            this.Height = 22;
        }

        /// <summary>
        /// The two switches compute row = index / 4 and column = index % 4. For example, 6 gives
        /// row 1, column 2, so the tile is taken from (26,13). An index outside 0 to 11 falls back
        /// to tile (0,0).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            IntPtr hDC, memDC;
            int xIndex = 0, yIndex = 0;
            bool hollow;

            // 计算绘制边框图象的位置
            switch (mintSelectedItem)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    yIndex = 0;
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                    yIndex = 1;
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                    yIndex = 2;
                    break;
            }

            switch (mintSelectedItem)
            {
                case 0:
                case 4:
                case 8:
                    xIndex = 0;
                    break;
                case 1:
                case 5:
                case 9:
                    xIndex = 1;
                    break;
                case 2:
                case 6:
                case 10:
                    xIndex = 2;
                    break;
                case 3:
                case 7:
                case 11:
                    xIndex = 3;
                    break;
            }

            // 创建内存对象
            hDC = e.Graphics.GetHdc();

            memDC = selmetor.common.API.CreateMemoryDC(hDC);
            hollow = false;
            // Clears the whole surface with the control colour scaled by 0.97 before any state is
            // drawn, so earlier frames leave no trace.
            selmetor.common.API.DrawRectangle(memDC, 0, 0, this.Width, this.Height, selmetor.common.API.GetDarkColor(ColorTranslator.ToWin32(SystemColors.Control), 0.97f), selmetor.common.API.GetDarkColor(ColorTranslator.ToWin32(SystemColors.Control), 0.97f), ref hollow, 1);

            // Status 0 draws no outline. The left rectangle covers x 0 to 22 and the arrow
            // rectangle starts at 22, so the two halves share one border column. Only the pressed
            // half gets the dark fill.
            switch (mintStatus)
            {
                case 0:
                    break;
                case 1:
                    hollow = false;
                    selmetor.common.API.DrawRectangle(memDC, 0, 0, 23, 22, mBorderColor, mFillColor, ref hollow, 1);
                    hollow = false;
                    selmetor.common.API.DrawRectangle(memDC, 22, 0, 13, 22, mBorderColor, mFillColor, ref hollow, 1);
                    break;
                case 2:
                    hollow = false;
                    selmetor.common.API.DrawRectangle(memDC, 0, 0, 23, 22, mBorderColor, mDarkFillColor, ref hollow, 1);
                    hollow = false;
                    selmetor.common.API.DrawRectangle(memDC, 22, 0, 13, 22, mBorderColor, mFillColor, ref hollow, 1);
                    break;
                case 3:
                    hollow = false;
                    selmetor.common.API.DrawRectangle(memDC, 0, 0, 23, 22, mBorderColor, mFillColor, ref hollow, 1);
                    hollow = false;
                    selmetor.common.API.DrawRectangle(memDC, 22, 0, 13, 22, mBorderColor, mDarkFillColor, ref hollow, 1);
                    break;
            }
            // The tile is drawn at (4,4), inside the left half.
            selmetor.common.API.DrawPictureEx(memDC, 4, 4, 13, 13, mBitmap, xIndex * 13, yIndex * 13, 13, 13, selmetor.common.API.SRCAND);

            // The 5x3 arrow sits at (26,10), centred in the 13-pixel arrow segment.
            selmetor.common.API.DrawPictureEx(memDC, 26, 10, 5, 3, mArrow, 0, 0, 5, 3, selmetor.common.API.SRCAND);

            // Only the clip rectangle is copied, at the same coordinates on both sides, so partial
            // invalidations stay cheap.
            selmetor.common.API.BitBlt(hDC, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height, memDC, e.ClipRectangle.Left, e.ClipRectangle.Top, selmetor.common.API.SRCCOPY);

            // The memory DC is deleted before the HDC is released, because the Graphics object
            // cannot be used again until ReleaseHdc.
            selmetor.common.API.DeleteDC(memDC);

            e.Graphics.ReleaseHdc(hDC);
        }

        /// <summary>
        /// After this runs, mBitmap and mArrow are null, so any later paint would throw.
        /// </summary>
        void BorderButton_Disposed(object sender, EventArgs e)
        {
            this.mBitmap.Dispose();
            this.mArrow.Dispose();

            this.mBitmap = null;
            this.mArrow = null;
        }

        void BorderButton_MouseLeave(object sender, EventArgs e)
        {
            // While the popup is open, the highlight is kept: capture moves the mouse off the
            // control, and this check stops that from reverting it to normal.
            if (PictureBox1.Visible) return;

            mintStatus = 0;	// 普通
            this.Invalidate();
        }

        void BorderButton_MouseEnter(object sender, EventArgs e)
        {
            mintStatus = 1;	// 高亮点
            this.Invalidate();
        }

        void BorderButton_MouseDown(object sender, MouseEventArgs e)
        {
            // For example, x = 23 gives status 2 and x = 24 gives status 3.
            if (e.X <= 23)
            {
                mintStatus = 2;	// 按下按钮1
            }
            else
            {
                mintStatus = 3;	// 按下按钮2
            }

            this.Invalidate();
        }

        void BorderButton_MouseUp(object sender, MouseEventArgs e)
        {
            int intTemp;

            // The status is read before being reset to highlight, because the action depends on
            // where the press began.
            intTemp = mintStatus;
            mintStatus = 1;	// 高亮状态
            this.Invalidate();

            if (intTemp == 2)
            {
                // 生成一个事件，告诉用户点击了按钮
                if (ClickEvent != null)
                {
                    ClickEvent(this, new ClickEventArgs(mintSelectedItem));
                }
            }
            else if (intTemp == 3)
            {
                DropDown();
            }
        }

        /// <summary>
        /// With capture held, clicks anywhere arrive here in popup coordinates. A click outside
        /// closes the popup and resets the button; a click inside but between cells does nothing.
        /// </summary>
        void PictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            int xIndex = 0, yIndex = 0;

            mblnMouseDown = false;

            if (e.Button == MouseButtons.Left)
            {
                // The non-short-circuit | evaluates all four tests. x equal to Width counts as
                // outside.
                if (e.X < 0 | e.X >= PictureBox1.Width | e.Y < 0 | e.Y >= PictureBox1.Height)
                {
                    selmetor.common.API.ReleaseCapture();
                    PictureBox1.Visible = false;
                    mintStatus = 0;  // 普通
                    this.Invalidate();
                }
                else
                if (this.GetBorderIndex(e.X, e.Y, ref xIndex, ref yIndex))
                {
                    this.xIndex = xIndex;
                    this.yIndex = yIndex;
                    mblnMouseDown = true;
                    PictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// Hover tracking runs only with no button held. Capture is taken again on every move, so
        /// later outside clicks still reach the MouseDown handler.
        /// </summary>
        void PictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            int xIndex = 0, yIndex = 0;

            if (e.Button != MouseButtons.None)
            {
                return;
            }

            selmetor.common.API.SetCapture((int)PictureBox1.Handle);

            if (this.GetBorderIndex(e.X, e.Y, ref xIndex, ref yIndex))
            {
                this.xIndex = xIndex;
                this.yIndex = yIndex;
            }
            else
            {
                // -1 clears the hover frame when the pointer is between or beyond the cells.
                this.xIndex = -1;
                this.yIndex = -1;
            }

            PictureBox1.Invalidate();
        }

        /// <summary>
        /// A release over a cell closes the popup and commits the choice. A release elsewhere
        /// leaves it open with capture still held.
        /// </summary>
        void PictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            int xIndex = 0, yIndex = 0;

            if (this.GetBorderIndex(e.X, e.Y, ref xIndex, ref yIndex))
            {
                selmetor.common.API.ReleaseCapture();

                PictureBox1.Visible = false;
                // For example, column 3, row 2 gives 3 + 2 * 4 = 11, the last tile.
                mintSelectedItem= xIndex + yIndex * 4;
                mintStatus = 0;	 // 普通状态
                this.Invalidate();

                // 生成一个事件，告诉用户已调整了边框
                if (ClickEvent != null)
                {
                    ClickEvent(this, new ClickEventArgs(mintSelectedItem));
                }
            }

            mblnMouseDown = false;
        }

        /// <summary>
        /// Cells sit at a 25-pixel pitch with an 8-pixel margin. For example, column 2, row 1 is
        /// drawn at (58,33) from source (26,13).
        /// </summary>
        void PictureBox1_Paint(object sender, PaintEventArgs e)
        {
            IntPtr hDC, memDC;
            int i, j;
            selmetor.common.API.RECT rect= default(selmetor.common.API.RECT);
            bool hollow = false;

            // 创建内存对象
            hDC = e.Graphics.GetHdc();

            memDC = selmetor.common.API.CreateMemoryDC(hDC);
            selmetor.common.API.DrawRectangle(memDC, 0, 0, PictureBox1.Width, PictureBox1.Height, ColorTranslator.ToWin32(SystemColors.Control), ColorTranslator.ToWin32(SystemColors.Control), ref hollow, 1);

            // 绘制边框图象
            for (i = 0; i <= 2; i++)
            {
                for (j = 0; j <= 3; j++)
                {
                    selmetor.common.API.DrawPictureEx(memDC, 8 + j * 25, 8 + i * 25, 13, 13, mBitmap, j * 13, i * 13, 13, 13, selmetor.common.API.SRCAND);
                }
            }

            // 绘制选择点
            if (xIndex >= 0 & yIndex >= 0)
            {
                // The frame extends 3 pixels around the tile. For column 2, row 1 it spans (55,30)
                // to (74,49), which matches GetBorderIndex's hit area.
                selmetor.common.API.SetRect(ref rect, 8 + xIndex * 25 - 3, 8 + yIndex * 25 - 3, 8 + xIndex * 25 + 13 + 3, 8 + yIndex * 25 + 13 + 3);

                if (mblnMouseDown)
                {
                    // In DrawEdge terms, 2 is BDR_SUNKENOUTER, 4 is BDR_RAISEDINNER and 15 is
                    // BF_RECT.
                    selmetor.common.API.DrawEdge(memDC, ref rect, selmetor.common.API.BDR_SUNKENOUTER, selmetor.common.API.BF_RECT);
                }
                else
                {
                    selmetor.common.API.DrawEdge(memDC, ref rect, selmetor.common.API.BDR_RAISEDINNER, selmetor.common.API.BF_RECT);
                }
            }

            selmetor.common.API.SetRect(ref rect, 0, 0, PictureBox1.Width, PictureBox1.Height);
            // 5 combines the raised outer and inner borders, giving the popup a raised outline.
            selmetor.common.API.DrawEdge(memDC, ref rect, selmetor.common.API.BDR_RAISEDOUTER | selmetor.common.API.BDR_RAISEDINNER, selmetor.common.API.BF_RECT);

            selmetor.common.API.BitBlt(hDC, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height, memDC, e.ClipRectangle.Left, e.ClipRectangle.Top, selmetor.common.API.SRCCOPY);

            selmetor.common.API.DeleteDC(memDC);

            e.Graphics.ReleaseHdc(hDC);
        }

        private void DropDown()
        {
            int x1, w, h;
            selmetor.common.API.RECT r = default(selmetor.common.API.RECT);

            // Clears any hover left over from the previous opening.
            xIndex = -1;
            yIndex = -1;
            // -20 is GWL_EXSTYLE, and 136 is WS_EX_TOPMOST | WS_EX_TOOLWINDOW.
            selmetor.common.API.SetWindowLong((int)PictureBox1.Handle, -20, 136);
            selmetor.common.API.SetParent((int)PictureBox1.Handle, 0); // 设置父窗口为桌面，是子窗口失去焦点控制

            // 计算弹出的边框选择器的位置、大小
            selmetor.common.API.GetWindowRect((int)this.Handle, ref r);
            // The size is 104x79: four columns and three rows at a 25-pixel pitch, plus 4 pixels
            // for the edge.
            w = 4 * 25 + 4;
            h = 3 * 25 + 4;
            // Left-aligns with the button, one pixel outward, unless that would overrun the
            // primary screen's right side; then it right-aligns. For example, r.Right = 500 on a
            // 1920-wide screen gives x1 = r.Left - 1.
            if (r.Right < Screen.PrimaryScreen.Bounds.Width - w)
            {
                x1 = r.Left - 1;
            }
            else
            {
                x1 = r.Right + 1 - w;
            }
            // When there is not enough room below, the popup opens above the button.
            if (r.Bottom < Screen.PrimaryScreen.Bounds.Height - h)
            {
                PictureBox1.SetBounds(x1, r.Bottom, w, h);
            }
            else
            {
                PictureBox1.SetBounds(x1, r.Top - h, w, h);
            }

            // 显示PictureBox1
            PictureBox1.Visible = true;
            // Capture routes every later click, even one outside the popup, to
            // PictureBox1_MouseDown, which closes the popup on an outside click.
            selmetor.common.API.SetCapture((int)PictureBox1.Handle);
        }

        /// <summary>
        /// Column i accepts x from 5 + 25i to 24 + 25i, so gaps such as 25 to 29 hit nothing; rows
        /// work the same way on y. When no range matches, the loop ends with i = 4 or j = 3, which
        /// means a miss. For example, x = 60 matches i = 2, while x = 27 misses. On a miss the ref
        /// outputs are left untouched.
        /// </summary>
        private bool GetBorderIndex(int x, int y, ref int xIndex, ref int yIndex)	// 求出当前鼠标处于哪个边框
        {
            int i, j;
            bool found = false;

            for (i = 0; i <= 3; i++)
            {
                if (x >= 8 + i * 25 - 3 & x <= 8 + i * 25 + 13 + 3)
                {
                    break;
                }
            }

            for (j = 0; j <= 2; j++)
            {
                if (y >= 8 + j * 25 - 3 & y <= 8 + j * 25 + 13 + 3)
                {
                    break;
                }
            }

            if (i >= 4 | j >= 3)
            {
                found = false;
            }
            else
            {
                xIndex = i;
                yIndex = j;
                found = true;
            }

            return found;
        }

    }

}
