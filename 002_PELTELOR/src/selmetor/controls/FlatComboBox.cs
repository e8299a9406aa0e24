/*
 * Draws a flat drop-down box on a panel and uses a hidden list box inside it as the pop-up list.
 * Mouse enter, press and leave set a three-state value (0 normal, 1 hover, 2 pressed), and the
 * paint routine turns that value into border and fill colours. It draws into a memory device
 * context and then copies the result to the screen. While the list is showing, pointer moves over
 * it select the item under the pointer, using an item height measured once at construction, and
 * mouse capture is requested or released so that a press outside the list closes it. Event
 * handlers for the list and the timer are attached through the ListBox1 and Timer1 property
 * setters, so the assignments in InitializeComponent wire them up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using SelmetorAPI = selmetor.common.API;
using Timer = System.Windows.Forms.Timer;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace selmetor.controls
{
    [DefaultEvent("SelectIndexChanged")]
    public partial class FlatComboBox : Panel
    {

        /// <summary>
        /// Pixel height of one list row, read from the list's window in the constructor and used to
        /// map a pointer Y position to a row.
        /// </summary>
        private int mintItemHeight;
        /// <summary>
        /// True while the last pointer move over the list fell inside its client area;
        /// ListBox1_MouseDown uses it to choose between keeping and releasing capture.
        /// </summary>
        private bool mblnInClient;
        private bool mblnNoEvent;
        /// <summary>
        /// Caption shown in the box. It starts null, and OnPaint skips drawing text while it is
        /// null.
        /// </summary>
        private string mstrText;
        /// <summary>
        /// Colours are kept as Win32 colour integers because the drawing calls take integers, not
        /// Color values.
        /// </summary>
        private int mBorderColor;
        private int mFillColor;
        private int mDarkFillColor;
        /// <summary>
        /// Visual state read by OnPaint: 0 plain, 1 hovered, 2 pressed or open. Any other value
        /// skips the background drawing.
        /// </summary>
        private int mintStatus;
        /// <summary>
        /// Arrow image drawn at the right edge; it is disposed and cleared in
        /// FlatComboBox_Disposed.
        /// </summary>
        private Bitmap mArrow;
        private int _SelectIndex;
        public delegate void ClickEventHandler(object Sender, EventArgs e);
        private ClickEventHandler ClickEvent;
        /// <summary>
        /// The accessors lock the instance, so adding and removing handlers from different threads
        /// cannot lose a combined delegate.
        /// </summary>
        public event ClickEventHandler Click
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ClickEvent = (ClickEventHandler) Delegate.Combine(this.ClickEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ClickEvent = (ClickEventHandler) Delegate.Remove(this.ClickEvent, value);
            }
        }
        public delegate void SelectIndexChangedEventHandler(object sender, EventArgs e);
        private SelectIndexChangedEventHandler SelectIndexChangedEvent;
        /// <summary>
        /// Same locked add and remove pattern as Click; raised only through OnSelectIndexChanged.
        /// </summary>
        public event SelectIndexChangedEventHandler SelectIndexChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.SelectIndexChangedEvent = (SelectIndexChangedEventHandler) Delegate.Combine(this.SelectIndexChangedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.SelectIndexChangedEvent = (SelectIndexChangedEventHandler) Delegate.Remove(this.SelectIndexChangedEvent, value);
            }
        }
        public FlatComboBox()
        {
            this.Leave += ComboBox_Leave;
            this.Disposed += FlatComboBox_Disposed;
            this.MouseEnter += FlatComboBox_MouseEnter;
            this.MouseLeave += FlatComboBox_MouseLeave;
            this.MouseDown += FlatComboBox_MouseDown;
            this.MouseUp += FlatComboBox_MouseUp;
            _SelectIndex = -1;

            // InitializeComponent must run first, because GetItemHeight reads ListBox1.Handle and
            // ListBox1 is created there.
            InitializeComponent();
            mintItemHeight = GetItemHeight();
            mBorderColor = ColorTranslator.ToWin32(Color.FromArgb(8, 36, 107));
            mFillColor = ColorTranslator.ToWin32(Color.FromArgb(181, 190, 214));
            mDarkFillColor = ColorTranslator.ToWin32(Color.FromArgb(132, 146, 181));
            // The bitmap is loaded from an embedded resource of this assembly named exactly
            // "arrow.bmp".
            mArrow = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("arrow.bmp"));
        }

        /// <summary>
        /// Overrides dispose to clean up the component list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private ListBox _ListBox1;
        /// <summary>
        /// The setter detaches the mouse handlers from the old list before attaching them to the
        /// new one, so replacing the list never leaves handlers on both.
        /// </summary>
        internal virtual ListBox ListBox1 {
            get
            {
                return _ListBox1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_ListBox1 != null)
                {
                    _ListBox1.MouseUp -= ListBox1_MouseUp;
                    _ListBox1.MouseDown -= ListBox1_MouseDown;
                    _ListBox1.MouseMove -= ListBox1_MouseMove;
                }
                _ListBox1 = value;
                if (_ListBox1 != null)
                {
                    _ListBox1.MouseUp += ListBox1_MouseUp;
                    _ListBox1.MouseDown += ListBox1_MouseDown;
                    _ListBox1.MouseMove += ListBox1_MouseMove;
                }
            }
        }

        private Timer _Timer1;
        /// <summary>
        /// Like ListBox1, assigning a new timer moves the Tick handler to it.
        /// </summary>
        internal virtual Timer Timer1 {
            get
            {
                return _Timer1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Timer1 != null)
                {
                    _Timer1.Tick -= Timer1_Tick;
                }
                _Timer1 = value;
                if (_Timer1 != null)
                {
                    _Timer1.Tick += Timer1_Tick;
                }
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ListBox1 = new System.Windows.Forms.ListBox();
            this.Timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // ListBox1
            // 
            this.ListBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListBox1.ItemHeight = 12;
            this.ListBox1.Location = new System.Drawing.Point(72, 44);
            this.ListBox1.Name = "ListBox1";
            this.ListBox1.Size = new System.Drawing.Size(120, 86);
            this.ListBox1.TabIndex = 0;
            this.ListBox1.Visible = false;
            // 
            // FlatComboBox
            // 
            this.Controls.Add(this.ListBox1);
            this.Size = new System.Drawing.Size(192, 160);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Index of item selected.
        /// </summary>
        public int SelectItemIndex
        {
            get
            {
                return _SelectIndex;
            }
        }

        /// <summary>
        /// 改变用户控件显示
        /// </summary>
        private void ComboBox_Leave(object sender, EventArgs e)
        {
            // Closing the list when focus leaves gives up any capture the list holds and lets
            // pending messages run before focus moves on.
            if (ListBox1.Visible == true)
            {
                SelmetorAPI.ReleaseCapture();
                ListBox1.Visible = false;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// 选择项
        /// </summary>
        private void ListBox1_MouseMove(object sender, MouseEventArgs e)
        {
            SelmetorAPI.RECT windowRect = new SelmetorAPI.RECT();  
            SelmetorAPI.GetClientRect(ListBox1.Handle.ToInt32(), ref windowRect);
            // Uses strict bounds, so a pointer on the client edge at X or Y equal to 0 counts as
            // outside.
            if ((e.X > 0) & (e.X < windowRect.Right) & (e.Y > 0) & (e.Y < windowRect.Bottom))
            {
                mblnInClient = true;
                SelmetorAPI.SetCapture(ListBox1.Handle.ToInt32());
                // Row is the whole number of item heights above the pointer plus the first visible
                // row; for example, Y 30 with height 12 and TopIndex 5 gives Int(2.5) + 5 = 7.
                // Out-of-range rows below the last item are ignored.
                int index = checked((int)Math.Round(Conversion.Int(e.Y / (double)mintItemHeight) + ListBox1.TopIndex));
                if ((index >= 0) && (index < ListBox1.Items.Count))
                {
                    ListBox1.SelectedIndex = index;
                }
            }
            else
            {
                mblnInClient = false;
                // Inside the window but outside the client area means the pointer is on the list's
                // border. Capture is released and the timer starts the polling loop in
                // Timer1_Tick.
                if ((e.X > 0) & (e.X < ListBox1.Width) & (e.Y > 0) & (e.Y < ListBox1.Height))
                {
                    SelmetorAPI.ReleaseCapture();
                    Timer1.Enabled = true;
                }
            }
        }

        /// <summary>
        /// 选择项单击事件
        /// </summary>
        private void ListBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // A press outside the list's bounds closes the list and returns the box to its plain
            // look. A press on the border releases capture, and a press in the client area keeps
            // it on the list.
            if (((e.X < 0) || (e.X > ListBox1.Width)) || ((e.Y < 0) || (e.Y > ListBox1.Height)))
            {
                ListBox1.Visible = false;
                SelmetorAPI.ReleaseCapture();
                mintStatus = 0;
                Invalidate();
                Application.DoEvents();
            }
            else if (!mblnInClient)
            {
                SelmetorAPI.ReleaseCapture();
            }
            else
            {
                SelmetorAPI.SetCapture(ListBox1.Handle.ToInt32());
            }
        }

        /// <summary>
        /// 触发SelectIndexChanged事件
        /// </summary>
        public void OnSelectIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null call.
            SelectIndexChangedEventHandler SelectIndexChangedEvent = this.SelectIndexChangedEvent;
            if (SelectIndexChangedEvent != null)
            {
                SelectIndexChangedEvent(RuntimeHelpers.GetObjectValue(sender), e);
            }
        }

        /// <summary>
        /// 对鼠标释放点不在选择项区域的检测
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            // The timer is turned off first so this loop is entered once per start, not on every
            // tick.
            Timer1.Enabled = false;
            SelmetorAPI.POINTAPI windowRect = new SelmetorAPI.POINTAPI();
            SelmetorAPI.RECT r = new SelmetorAPI.RECT();
            SelmetorAPI.RECT r2 = new SelmetorAPI.RECT();

            // Runs until the list is hidden, sleeping 10 ms and pumping messages each pass, so the
            // control stays responsive while it loops.
            while (ListBox1.Visible == true)
            {
                SelmetorAPI.GetWindowRect(ListBox1.Handle.ToInt32(), ref r2);
                SelmetorAPI.GetClientRect(ListBox1.Handle.ToInt32(), ref r);
                SelmetorAPI.GetCursorPos(ref windowRect);

                // The left test uses the window's left edge plus the client width, so only
                // positions left of that, right of, above or below the window re-request capture
                // for the list.
                if ((windowRect.X < checked(r2.Left + r.Right)) | (windowRect.X > r2.Right) | (windowRect.Y < r2.Top) | (windowRect.Y > r2.Bottom))
                {
                    int nSetCapture = SelmetorAPI.GetCapture();
                    if (nSetCapture != ListBox1.Handle.ToInt32())
                    {
                        SelmetorAPI.SetCapture(ListBox1.Handle.ToInt32());
                    }
                }

                Thread.Sleep(10);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// 添加ListBox属性
        /// </summary>
        public ListBox.ObjectCollection Items
        {
            get
            {
                return ListBox1.Items;
            }
        }

        /// <summary>
        /// Caption of Control.
        /// </summary>
        public override string Text
        {
            get
            {
                return mstrText;
            }
            set
            {
                mstrText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Height of list item in control
        /// </summary>
        private short GetItemHeight()
        {
            int r = 0;
            // The reply is narrowed to short with overflow checking, so a value outside the short
            // range throws here.
            return checked((short)SelmetorAPI.SendMessage(ListBox1.Handle.ToInt32(), 417, 0, ref r));
        }

        /// <summary>
        /// 绘制控件
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DateTime start = DateTime.Now;
            int h;
            nint dc = e.Graphics.GetHdc();
            nint hMemDC = SelmetorAPI.CreateMemoryDC(dc);
            int w;
            SelmetorAPI.RECT r = new SelmetorAPI.RECT();
            bool hollow;

            // Arrow column width; the text area is the rest, so a client width of 120 gives w =
            // 105 and the arrow column starts at x 105.
            int ARROWWIDTH = 15;
            h = ClientSize.Height;
            w = checked(ClientSize.Width - ARROWWIDTH);
            // Each state draws the text area one pixel wider than w so it overlaps the arrow
            // column's left border.
            switch (mintStatus)
            {
                case 0:
                    {
                        hollow = false;
                        SelmetorAPI.DrawRectangle(hMemDC, 0, 0, checked(w + 1), h, ColorTranslator.ToWin32(SystemColors.Window), ColorTranslator.ToWin32(SystemColors.Window), ref hollow, 1);
                        hollow = false;
                        SelmetorAPI.DrawRectangle(hMemDC, w, 0, ARROWWIDTH, h, ColorTranslator.ToWin32(SystemColors.Window), ColorTranslator.ToWin32(SystemColors.Control), ref hollow, 1);
                        break;
                    }
                case 1:
                    {
                        hollow = false;
                        SelmetorAPI.DrawRectangle(hMemDC, 0, 0, checked(w + 1), h, mBorderColor, ColorTranslator.ToWin32(SystemColors.Window), ref hollow, 1);
                        hollow = false;
                        SelmetorAPI.DrawRectangle(hMemDC, w, 0, ARROWWIDTH, h, mBorderColor, mFillColor, ref hollow, 1);
                        break;
                    }
                case 2:
                    {
                        hollow = false;
                        SelmetorAPI.DrawRectangle(hMemDC, 0, 0, checked(w + 1), h, mBorderColor, ColorTranslator.ToWin32(SystemColors.Window), ref hollow, 1);
                        hollow = false;
                        SelmetorAPI.DrawRectangle(hMemDC, w, 0, ARROWWIDTH, h, mBorderColor, mDarkFillColor, ref hollow, 1);
                        break;
                    }
            }
            SelmetorAPI.SetBkMode(hMemDC, SelmetorAPI.TRANSPARENT);
            // The font height is the negative of 9 scaled by a device-capability value over 72, so
            // it follows the device's scale.
            int hFont = SelmetorAPI.CreateFont(checked(0 - SelmetorAPI.MulDiv(9.0f, SelmetorAPI.GetDeviceCaps(hMemDC, SelmetorAPI.LOGPIXELSY), 72.0f)), 0, 0, 0, SelmetorAPI.FW_NORMAL, 0, 0, 0, 1, 0, 0, 0, 48, "宋体");
            SelmetorAPI.SelectObject(hMemDC, hFont);
            // Text rectangle runs from (2, 1) to (w - 1, h - 1), leaving room for the border and
            // keeping clear of the arrow column.
            SelmetorAPI.SetRect(ref r, 2, 1, checked(w - 1), checked(h - 1));

            string strText = mstrText;
            try
            {
                if (strText != null)
                    SelmetorAPI.DrawText(hMemDC, strText, SelmetorAPI.lStrLen(Conversions.ToString(strText.Clone())), ref r, SelmetorAPI.DT_VCENTER | SelmetorAPI.DT_SINGLELINE);
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Exception ex = exc;
                // Any drawing failure is rethrown as a plain Exception whose message is the full
                // text of the original.
                throw new Exception(ex.ToString());
            }
            // The 5 by 3 arrow is placed 10 pixels from the right edge and 8 from the top, for
            // example at x 110 when the client width is 120.
            SelmetorAPI.DrawPictureEx(hMemDC, checked(ClientRectangle.Width - 10), 8, 5, 3, mArrow, 0, 0, 5, 3, SelmetorAPI.SRCAND);
            // Only the clipped region is copied from the memory context, at the same coordinates
            // on both sides.
            SelmetorAPI.BitBlt(dc, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height, hMemDC, e.ClipRectangle.Left, e.ClipRectangle.Top, SelmetorAPI.SRCCOPY);
            // The memory context is deleted before the HDC is released, and the HDC must be
            // released before the Graphics object is used again.
            SelmetorAPI.DeleteDC(hMemDC);
            SelmetorAPI.DeleteObject(hFont);
            e.Graphics.ReleaseHdc(dc);
        }

        private void FlatComboBox_Disposed(object sender, EventArgs e)
        {
            // Clearing the field after disposal means later use of the arrow fails on null rather
            // than on a disposed bitmap.
            mArrow.Dispose();
            mArrow = null;
        }

        private void FlatComboBox_MouseEnter(object sender, EventArgs e)
        {
            mintStatus = 1;
            Invalidate();
        }

        private void FlatComboBox_MouseLeave(object sender, EventArgs e)
        {
            // While the list is open, the pressed look stays when the pointer leaves the box.
            if (ListBox1.Visible == false)
            {
                mintStatus = 0;
                Invalidate();
            }
        }

        private void FlatComboBox_MouseDown(object sender, MouseEventArgs e)
        {
            mintStatus = 2;
            Invalidate();
        }

        private void FlatComboBox_MouseUp(object sender, MouseEventArgs e)
        {
            // DropDown runs on release, not on press, and the state stays pressed afterwards.
            DropDown();
            mintStatus = 2;
            Invalidate();
        }

    }
}
