/*
 * Draws a custom window frame over the default one: border strips, a gradient title band, the
 * window icon and caption text, and close, maximize or restore, minimize and help buttons, each
 * painted from optional images or from the system glyphs. WndProc repaints this frame after paint,
 * activation and position messages, and on each paint DrawICO also stores the button rectangles
 * that GetCaptionButton later hit-tests, so hit testing always follows the layout of the last
 * paint. Mouse messages track the hovered button in butt and the pressed one in isPushed and
 * pushedButt; a release over the pressed button closes the form, posts help, or changes
 * WindowState. The hook object is started on hover and press changes, its handlers clear that
 * state when the pointer leaves the button or is released outside the title strip, and it is
 * stopped on close. The client area is moved down by TitleEXPels, and the window is clipped to a
 * rounded rectangle on resize.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using selmetor.common;

namespace selmetor.controls
{
    public class FormEX : Form
    {
       #region 变量
        public FormEX()
        {
            InitializeComponent();
            // Assigning through the Hook property rather than the field subscribes Hook_MouseMove
            // and Hook_MouseUp to the new hook object.
            this.Hook = new GlobalHook();
            // 16 by 16 is the smallest size the CaptionButtonSize setter accepts; the field is set
            // directly, so the setter's range check does not run here.
            this._CaptionButtonSize = new Size(16, 16);
            // Each image holder starts non-null because the draw methods read its image properties
            // without checking the holder itself; when a property inside it is null, they fall
            // back to the system caption glyph.
            this._CloseImage = new GImage();
            this._Maximage = new GImage();
            this._Minimage = new GImage();
            this._Resumeimage = new GImage();
            this._Helpimage = new GImage();
        }
        /// <summary>
        /// Hides Form.Close with new, so it runs only when called through a FormEX reference, as
        /// OnNcLButtonUP does; calls through a plain Form reference go straight to the base method,
        /// and OnFormClosed stops the hook on that path.
        /// </summary>
        public new void Close()
        {
            this.Hook.Stop(true, true, true);
            base.Close();

        }
        /// <summary>
        /// Stops the hook on every close path, including closes started by the system that never
        /// pass through the hiding Close above.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.Hook.Stop(true, true, true);
            base.OnFormClosed(e);
        }
        /// <summary>
        /// Imports the ANSI LoadIconA from user32; the icon name is marshalled as a by-reference
        /// ANSI string and the handles are passed as 32-bit ints.
        /// </summary>
        [DllImport("user32", EntryPoint = "LoadIconA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern int LoadIcon(int hInstance, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpIconName);


        #region 私有变量

        /// <summary>
        /// The painted title band is titleHeigth plus TitleEXPels tall, so with the defaults and
        /// TitleEXPels 0 it is 18 pixels, starting bordY pixels below the top edge.
        /// </summary>
        private int titleHeigth = 18; //标题栏宽度
        /// <summary>
        /// Height of the strip filled with the border color under the title band when a Menu is
        /// attached.
        /// </summary>
        private int MenuHeigth = 18; //菜单栏
        /// <summary>
        /// bordX and bordY offset the title band and buttons from the window edge; the hook
        /// handlers add the same values when turning mouse positions into window coordinates.
        /// </summary>
        private int bordX = 3; //边框宽度x
        private int bordY = 3; //边框宽度y
        /// <summary>
        /// Caption button hit rectangles in window coordinates, where (0,0) is the window's outer
        /// top-left corner; DrawICO rewrites them on each frame paint, and GetCaptionButton and
        /// Hook_MouseMove test against them, so until the first paint they are empty.
        /// </summary>
        private Rectangle m_rtButtExit = new Rectangle();
        private Rectangle m_rtButtMax = new Rectangle();
        private Rectangle m_rtButtMin = new Rectangle();
        private Rectangle m_rtButtHelp = new Rectangle();
        private Rectangle m_rtIcon = new Rectangle();
        /// <summary>
        /// Re-entry guard: set while DrawFrame runs, so a paint-related message arriving during
        /// drawing does not start a nested frame paint.
        /// </summary>
        private bool isDraw = false;
        /// <summary>
        /// True from a non-client left press on a caption button until the release, or until
        /// Hook_MouseUp sees a release outside the title strip; while true, hover tracking in
        /// WndProc and Hook_MouseMove is frozen.
        /// </summary>
        private bool isPushed = false;
        /// <summary>
        /// Button the press began on; OnNcLButtonUP acts only when the release lands on this same
        /// button, and DrawICO draws it in the Pushed state.
        /// </summary>
        private CaptionButt pushedButt = CaptionButt.Nothing;
        /// <summary>
        /// Last WM_NCMOUSEMOVE position in window coordinates; the button-up case hit-tests this
        /// stored point instead of decoding its own message.
        /// </summary>
        private int x;
        private int y;
        /// <summary>
        /// Button currently under the cursor, or Nothing; DrawICO uses it for the Active look, and
        /// Hook_MouseMove clears it when the pointer leaves that button.
        /// </summary>
        private CaptionButt butt = CaptionButt.Nothing;
        #endregion
        /// <summary>
        /// Backing field for Hook; only the Hook setter changes it, so event subscriptions stay
        /// paired with the current object.
        /// </summary>
        private GlobalHook _Hook;
        #region 属性
        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            // Each appearance setter calls Invalidate; the resulting paint message is one that
            // WndProc answers by repainting the whole frame, so the change also shows in the title
            // and border.
            set
            {
                this._BorderColor = value;
                this.Invalidate();
            }
        }
        public Color TitleColor1
        {
            get
            {
                return this._TitleColor;
            }
            set
            {
                _TitleColor = value;
                this.Invalidate();

            }
        }
        public Color TitleColor2
        {
            get
            {
                return _TitleColor2;
            }
            set
            {
                _TitleColor2 = value;
                this.Invalidate();
            }
        }


        public int TitleEXPels
        {
            // Extra pixels added to the title band height; the NCCALCSIZE case also moves the
            // client area's top down by this amount, and the mouse handlers add it when converting
            // positions. Setting it only invalidates, so the client offset changes at the next
            // NCCALCSIZE.
            get { return _pels; }
            set
            {
                _pels = value;
                this.Invalidate();
            }
        }
        public Size CaptionButtonSize
        {
            get
            {
                return this._CaptionButtonSize;
            }
            set
            {
                // Both sides must lie in 16 to 32 inclusive: 20x16 or 32x32 pass, while 33x16 or
                // 16x15 throw. The setter does not invalidate, so a new size appears at the next
                // frame paint, when DrawICO rebuilds the button rectangles.
                if (value.Width > 32 || value.Width < 16)
                {
                    throw new Exception("标题图标是一个介于16-32的数据");

                }
                if (value.Height > 32 || value.Height < 16)
                {
                    throw new Exception("标题图标是一个介于16-32的数据");

                }
                this._CaptionButtonSize = value;
            }
        }


        /// <summary>
        /// 关闭按钮的图像
        /// </summary>

        public GImage CloseImage
        {
            // The draw methods read this holder's images without a null check on the holder, so it
            // must not be set to null; a null image inside it makes that state fall back to the
            // system close glyph.
            get
            {
                return  _CloseImage;
            }
            set {  _CloseImage = value;
            this.Invalidate();
            }
        }

        /// <summary>
        /// 最大化按钮的图像
        /// </summary>

        public GImage Maximage
        {
            // Images for the Maximize button, painted by Drawresum while the window is not
            // maximized.
            get
            {
                return  _Maximage;
            }
            set {  _Maximage = value;
            this.Invalidate();
            }
        }

        /// <summary>
        /// 最小化按钮的图像
        /// </summary>

        public GImage Minimage
        {
            // Images for the Minimize button, painted by drawMin.
            get
            {
                return _Minimage;
            }
            set {  _Minimage = value;
            this.Invalidate();
            }
        }

        /// <summary>
        /// 恢复按钮的图像
        /// </summary>

        public GImage Restoreimage
        {
            // Images for the Restore button, painted by drawMax while the window is maximized.
            get
            {
                return _Resumeimage;
            }
            set {  _Resumeimage = value;
            this.Invalidate();
            }
        }

        /// <summary>
        /// 帮助按钮的图像
        /// </summary>

        public GImage Helpimage
        {
            // Images for the Help button, which DrawrHelp paints in the maximize slot only when
            // both MaximizeBox and MinimizeBox are off.
            get
            {
                return  _Helpimage;
            }
            set {  _Helpimage = value;
            this.Invalidate();
            }
        }





        #endregion


        #endregion

        /// <summary>
        /// Hook
        /// </summary>
        private GlobalHook Hook
        {
            get
            {
                return this._Hook;
            }
            // Under lock(this), the setter unsubscribes both handlers from the old hook before
            // subscribing them to the new one, so replacing the hook neither leaves handlers on a
            // stale object nor attaches them twice; null detaches without attaching.
            set
            {
                lock (this)
                {
                    if (this._Hook != null)
                    {
                        this._Hook.MouseMove -= new MouseEventHandler(Hook_MouseMove);
                        this._Hook.MouseUp -= new MouseEventHandler(Hook_MouseUp);
                    }
                    this._Hook = value;
                    if (this._Hook != null)
                    {
                        this._Hook.MouseMove += new MouseEventHandler(Hook_MouseMove);
                        this._Hook.MouseUp += new MouseEventHandler(Hook_MouseUp);
                    }
                }
            }
        }

        /// <summary>
        /// Default processing runs first for every message except a non-client left press over a
        /// caption button, which is withheld so the system's own caption handling does not act on
        /// it; the switch then adds the custom frame, hover and press tracking, the client-area
        /// offset and the window region.
        /// </summary>
        protected override void WndProc(ref Message m)
        {




            if (m.Msg != NativeDef.WM.NCLBUTTONDOWN ||
                this.butt == CaptionButt.Nothing)
            {
                base.WndProc(ref m);
            }
            switch (m.Msg)
            {
                // After the default handler has drawn or re-activated the frame, these messages
                // trigger a full custom repaint over it; Invalidate calls elsewhere reach here
                // through the paint message.
                case NativeDef.WM.NCPAINT:
                case 15:  // WM_PAINT
                case 779:
                case 70:  // WM_WINDOWPOSCHANGING
                case 71:  // WM_WINDOWPOSCHANGED
                case NativeDef.WM.NCACTIVATE:

                    /* handle painting non-client area,or client area */
                    if (!isDraw)
                    {

                        isDraw = true;
                        // GetWindowDC covers the whole window, non-client area included, so
                        // drawing coordinates start at the window's outer corner; the DC is
                        // released once DrawFrame returns.
                        IntPtr rdc = API.GetWindowDC(m.HWnd); 
                        DrawFrame(rdc);
                        API.ReleaseDC(Handle.ToInt32(), rdc);
                        isDraw = false;
                    }
                    break;
                case NativeDef.WM.NCMOUSEMOVE:
                    {
                        // The low word of lParam holds the screen X and the high word the screen
                        // Y; subtracting the form location gives window-relative coordinates.
                        // Example: lParam 0x00C80190 at Location (100, 50) gives x = 400 - 100 =
                        // 300 and y = 200 - 50 = 150. Each word is read as a signed 16-bit value so
                        // screen coordinates left of or above the primary monitor stay negative.
                        int lp = unchecked((int)m.LParam.ToInt64());
                        x = unchecked((short)(lp & 0xFFFF)) - Location.X;
                        y = unchecked((short)(lp >> 16)) - Location.Y;

                        // Hit test against the rectangles stored by the last DrawICO call.
                        CaptionButt newButt = this.GetCaptionButton(new Point(x, y));
                        Rectangle rtExit = new Rectangle(this.Width - this.CaptionButtonSize.Width * 3, this.bordY, this.CaptionButtonSize.Width * 3, this.titleHeigth);
                      
                        // While a button is held, hover changes are ignored, so pushedButt stays
                        // the only highlighted button until release.
                        if (isPushed )
                        {

                            return;
                        }
                        //当鼠标所在位置发生改变时
                        if ((newButt != CaptionButt.Nothing || butt != CaptionButt.Nothing) &&
                            newButt != butt)
                        {
                            // Reached only when the hovered button changed and at least one side
                            // is a real button: Nothing to Close draws Close Active, Close to
                            // Minimize draws Close Normal and then Minimize Active, and moving
                            // within Close redraws nothing. OnNCMouseMove has no case for Nothing,
                            // so that side draws nothing.
                            IntPtr rdc = API.GetWindowDC(m.HWnd);
                            Graphics g = Graphics.FromHdc(rdc);
                            this.OnNCMouseMove(g, butt, ButtonState.Noraml);
                            butt = newButt;
                            this.OnNCMouseMove(g, butt, ButtonState.Active);
                            g.Dispose();
                            API.ReleaseDC(Handle.ToInt32(), rdc);


                            Trace.WriteLine(String.Format("butt  {0},butt1  {1}", butt, newButt));
                            // The hook is started whenever hover changes, so Hook_MouseMove can
                            // clear the highlight after the pointer leaves the button, including
                            // moves into the client area or off the window, where no
                            // WM_NCMOUSEMOVE arrives.
                            Hook.Start(true, false);
                        }
                    }
                    break;
                case NativeDef.WM.NCLBUTTONDOWN:
                    {
                        // A press off the buttons was already passed to the default handler above,
                        // so nothing more is done.
                        if (this.butt == CaptionButt.Nothing)
                        {


                            return;
                        }
                            // Recording the press and invalidating makes the next frame paint draw
                            // this button Pushed; the hook then lets Hook_MouseUp clear the press
                            // if the button is released outside the title strip.
                            this.isPushed = true;
                            this.pushedButt = this.butt;
                            
                            this.Invalidate();


                            Trace.WriteLine("Pusher:" + this.butt.ToString());
                            Hook.Start(true, false);
                    }
                    break;
                case NativeDef.WM.NCLBUTTONUP:
                    {

                        // Uses the last NCMOUSEMOVE position, so a release over a different button
                        // than the one pressed does nothing in OnNcLButtonUP.
                        Point p = new Point(x, y);


                        this.OnNcLButtonUP(p);

                        // Hover and press state are cleared after every release, whether or not an
                        // action ran, and the repaint draws each button Normal again.
                        this.pushedButt = CaptionButt.Nothing;

                        this.isPushed = false;
                        this.butt = CaptionButt.Nothing;
                        this.Invalidate();




                    }
                    break;
                case NativeDef.WM.NCCALCSIZE:
                    //Use Marshal to convert the NCCalcSize lParam to the NCCalcSize structre.

                        object tempLppos = Marshal.PtrToStructure(m.LParam, typeof(WindowsPos));
                        WindowsPos lppos = tempLppos != null ? (WindowsPos)tempLppos : new WindowsPos();
                    NccalcSize nccalcsize = new NccalcSize();
                    nccalcsize.lppos = lppos;
                    nccalcsize.rfrc = new API.RECT[3];


                    // Default processing has already run, so the first RECT at lParam holds the
                    // client rectangle it computed; adding TitleEXPels to its top moves the client
                    // area down, e.g. a Top of 130 becomes 140 with TitleEXPels 10, leaving room
                    // for the taller title band.
                    object tempRfrc = Marshal.PtrToStructure(m.LParam, typeof(API.RECT));
                    API.RECT rt = tempRfrc != null ? (API.RECT)tempRfrc : new API.RECT();
                        nccalcsize.rfrc[0] = rt;

                        //OS 将客户端窗口向上移动了 一个标题栏的高度
                        nccalcsize.rfrc[0].Top += this.TitleEXPels;
                    
                        // Writing the adjusted RECT back to lParam is what the system reads as the
                        // new client area.
                        Marshal.StructureToPtr(nccalcsize.rfrc[0], m.LParam, true);
                    this.Invalidate();
                    break;
                case 5:   // WM_SIZE
                case 562: // WM_EXITSIZEMOVE
                    // Skipped in the designer, so the design surface keeps a rectangular window.
                    if (!this.DesignMode)
                    {
                        // The region is rebuilt at the current size on every resize and at the end
                        // of a move or size loop, because a window region is fixed in window
                        // coordinates; 12 by 12 is the ellipse that rounds each corner, and
                        // Width+1 and Height+1 make the region reach the right and bottom edges.
                        int region = API.CreateRoundRectRgn(0, 0, this.Width + 1, this.Height + 1, 12, 12);
                        API.SetWindowRgn(m.HWnd, region, true);


                    }
                    break;


                default:

                    break;
            }
        }


        /// <summary>
        /// 鼠标移动判断
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        CaptionButt GetCaptionButton(Point p)
        {
            // Each test accepts X <= p.X <= X + Width and Y <= p.Y <= Y + Height, edges included.
            // With Width 300, bordX 3, 16-pixel buttons and TitleEXPels 0, DrawICO places Close at
            // (280,4), the maximize slot at (263,4) and minimize at (246,4), so (296,12) returns
            // Close and (262,12) returns Nothing.
            if (this.m_rtButtMin.X <= p.X &&
                this.m_rtButtMin.X >= (p.X - this.m_rtButtMin.Width) &&
                this.m_rtButtMin.Y <= p.Y &&
                this.m_rtButtMin.Y >= (p.Y - this.m_rtButtMin.Height)
                && this.MinimizeBox)
            {
                return CaptionButt.Minimize;
            }
            // The maximize slot reports Restore or Maximize by window state when MaximizeBox is
            // on; with MaximizeBox off, it reports Help only when MinimizeBox is off and
            // HelpButton is on, matching where DrawrHelp paints.
            if (this.m_rtButtMax.X <= p.X &&
    this.m_rtButtMax.X >= (p.X - this.m_rtButtMax.Width) &&
    this.m_rtButtMax.Y <= p.Y &&
    this.m_rtButtMax.Y >= (p.Y - this.m_rtButtMax.Height)
                
                
                )
            {
                if (this.MaximizeBox)
                {
                    if (this.WindowState == FormWindowState.Maximized)
                    {
                        
                        return CaptionButt.Restore;
                    }
                    else
                    {

                        return CaptionButt.Maximize;

                    }
                }
                else
                {
                    if (!this.MinimizeBox && this.HelpButton)
                    {

                        return CaptionButt.Help;
                    }
                    else
                    {
                        if (this.MaximizeBox)
                        {

                            return CaptionButt.Minimize;
                        }
                    }


                }
            }
            // Close is tested last and needs no flag, since DrawICO draws it whenever the form has
            // a border.
            if (this.m_rtButtExit.X <= p.X &&
    this.m_rtButtExit.X >= (p.X - this.m_rtButtExit.Width) &&
    this.m_rtButtExit.Y <= p.Y &&
    this.m_rtButtExit.Y >= (p.Y - this.m_rtButtExit.Height)
        )
            {
               
                return CaptionButt.Close;
            }

            return CaptionButt.Nothing;
        }

        /// <summary>
        /// 鼠标移动响应
        /// </summary>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="st"></param>
        void OnNCMouseMove(Graphics g, CaptionButt b, ButtonState st)
        {

            // Draws one button into the window DC when hover changes. Maximize is drawn by
            // Drawresum and Restore by drawMax, which paint the system maximize and restore glyphs
            // respectively; Nothing matches no case and draws nothing.
            this.SuspendLayout();


            switch (b)
            {

                case CaptionButt.Close:

                    drawClose(g, this.m_rtButtExit, st);


                    break;

                case CaptionButt.Help:

                    this.DrawrHelp(g, this.m_rtButtHelp, st);

                    break;
                case CaptionButt.Maximize:

                    Drawresum(g, this.m_rtButtMax, st);

                    break;
                case CaptionButt.Minimize:

                    drawMin(g, this.m_rtButtMin, st);
                    break;
                case CaptionButt.Restore:


                    drawMax(g, this.m_rtButtMax, st);


                    break;
              






            }

            this.ResumeLayout(false);



        }
        /// <summary>
        /// 鼠标抬起响应
        /// </summary>
        /// <param name="p"></param>
        void OnNcLButtonUP(Point p)
        {

            // Re-hit-tests the release point; if it differs from the pressed button, e.g. a press
            // on Maximize released over Close, nothing happens.
            CaptionButt b = this.GetCaptionButton(p);



            if (b != this.pushedButt)
            {
                return;
            }

            switch (b)
            {


                case CaptionButt.Close:

            
                    // Calls the hiding Close, which stops the hook before closing.
                    this.Close();
                    break;


                case CaptionButt.Help:
                    // Posted rather than sent, so the context-help command runs after this message
                    // has returned, through the system command path.
                    API.PostMessage(this.Handle, NativeDef.WM.SYSCOMMAND, NativeDef.SysCommand.ContextHelp, 0);
                    break;
                case CaptionButt.Maximize:
                    // Changing WindowState resizes the window, which brings the WM_SIZE region
                    // update and a frame repaint that shows the other glyph in the maximize slot.
                    this.WindowState = FormWindowState.Maximized;
                    break;
                case CaptionButt.Minimize:
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case CaptionButt.Restore:
                    this.WindowState = FormWindowState.Normal;
                    break;
                

            }





        }




        private void DrawFrame(IntPtr pdc)
        {
            // Borders are painted before the title band; the Graphics wraps the caller's DC and is
            // disposed here, while WndProc releases the DC itself.
            this.SuspendLayout();
            Graphics g = Graphics.FromHdc(pdc);
            this.DrawBord(g);


            this.drawTitle(g);
            g.Dispose();
            
            this.ResumeLayout(false);




        }

        private void drawTitle(Graphics g)
        {

                // The band starts inside the border at (bordX, bordY); with Width 300 and
                // TitleEXPels 0 it is (3,3,294,18). The vertical gradient runs from TitleColor1 at
                // the top to TitleColor2 at the bottom.
                Rectangle r = new Rectangle();

                r.X = this.bordX;
                r.Y = this.bordY;
                r.Width = this.Width - this.bordX * 2;
                r.Height = this.titleHeigth + this.TitleEXPels;

                LinearGradientBrush br = new LinearGradientBrush(r,
                    this.TitleColor1, this.TitleColor2, LinearGradientMode.Vertical);
            br.WrapMode = WrapMode.TileFlipX;

                    g.FillRectangle(br, r);

            // Icon, caption text and buttons go on top of the band, so they are drawn after the
            // fill.
            DrawICO(g);
            br.Dispose();

        }
        void DrawBord(Graphics g)
        {
            // Left and right strips run the full height while the top and bottom span only the
            // inner width, so the side strips cover the corners. The left strip's width comes from
            // bordY and the right's from bordX; with the defaults both are 3.
            SolidBrush br = new SolidBrush(this.BorderColor);
            Rectangle r = new Rectangle();


            //上边框

            r.X = this.bordX;
            r.Y = 0;
            r.Height = this.bordY;
            r.Width = this.Width - this.bordX * 2;



            g.FillRectangle(br, r);


            //下边框

            r.X = this.bordX;
            // Bottom strip, ending at the window's bottom edge: with Height 300 it covers y 297 to
            // 300.
            r.Y = this.Height - this.bordY;
            r.Height = this.bordY;
            r.Width = this.Width - this.bordX * 2;



            g.FillRectangle(br, r);


            //左边框

            r.X = 0;
            r.Y = 0;
            r.Height = this.Height ;
            r.Width = this.bordY;



            g.FillRectangle(br, r);


            //右边框
            r.X = this.Width - this.bordX  ;
            // Right strip starts at Width - bordX, e.g. x 297 for Width 300.
            r.Y = 0;
            r.Height = this.Height;
            r.Width = this.bordX;



            g.FillRectangle(br, r);

            //菜单上边框
            if (this.Menu != null) //Menu  MainMenu
            {
                // With a Menu attached, the strip just below the title is filled with the border
                // color, starting at titleHeigth + bordY (21 with the defaults) and MenuHeigth
                // tall.
                r.X = this.bordX ;
                r.Y = this.titleHeigth + this.bordY;
                r.Height = this.MenuHeigth  ;
                r.Width = this.Width - this.bordX * 2;



                g.FillRectangle(br, r);



            }

            br.Dispose();

        }
        void DrawICO(Graphics g)
        {
            // Borderless forms get no icon, caption text or buttons, and their button rectangles
            // keep their previous values.
            if (this.FormBorderStyle == FormBorderStyle.None)
            {
                return;

            }

            Bitmap iconCopy;
            Graphics copyGraphics;
            Bitmap bitmap;
            Rectangle r;
            Rectangle buttonRect;
            buttonRect = new Rectangle();
            r = new System.Drawing.Rectangle();
            API.RECT rt = new API.RECT();
            API.GetWindowRect(this.Handle.ToInt32(), ref rt);

            // The small icon is centred vertically in the band. Math.Round rounds halves to even:
            // with the defaults (18 - 16) / 2 = 1 gives y 4, and with TitleEXPels 1 the value 4.5
            // also rounds to 4.
            r.Y = (int)Math.Round((double)this.bordY + ((double)(this.titleHeigth + this.TitleEXPels) - (double)SystemInformation.SmallIconSize.Height) / (double)2);

            r.X = this.bordX;

            r.Width = SystemInformation.SmallIconSize.Width;
            r.Height = SystemInformation.SmallIconSize.Height;

            IntPtr iconHandle;
            // The icon handle comes from a message sent to this window; the bitmap made from it is
            // disposed once drawn.
            iconHandle = API.SendMessage(base.Handle, 127, 0, 0);

            bitmap = Bitmap.FromHicon(iconHandle);
            //绘制图片

            iconCopy = new Bitmap(bitmap.Width, bitmap.Height);
            copyGraphics = Graphics.FromImage(iconCopy);
            copyGraphics.DrawImage(bitmap, 0, 0);

            copyGraphics.Dispose();
            iconCopy.Dispose();
             g.DrawImage(bitmap, r);
             bitmap.Dispose();

             // Caption text starts two pixels right of the icon, at x = bordX + icon width + 2 (21
             // for a 16-pixel icon), drawn in white bold at the icon's top.
             using (Font titleFont = new Font("宋体", 10, FontStyle.Bold))
             using (SolidBrush titleBrush = new SolidBrush(Color.White))
             {
                 g.DrawString(this.Text, titleFont, titleBrush, (float)(bordX + r.Width + 2), r.Y);
             }

             // Buttons are laid out right to left from the right border, one
             // CaptionButtonSize.Width + 1 apart; Close ends one pixel inside the border, and its
             // top is centred in the band the same way as the icon. Close is drawn only as Pushed
             // or Normal.
             buttonRect.X = this.Width - this.CaptionButtonSize.Width - this.bordX - 1;
             buttonRect.Y = (int)Math.Round((double)this.bordY + ((double)(this.titleHeigth + this.TitleEXPels) - (double)this.CaptionButtonSize.Height) / (double)2);
             buttonRect.Width = this.CaptionButtonSize.Width;
             buttonRect.Height = this.CaptionButtonSize.Height;
             this.m_rtButtExit = buttonRect;
            if (this.pushedButt == CaptionButt.Close)
            {
                this.drawClose(g, this.m_rtButtExit, ButtonState.Pushed);
            }
            else
            {
                this.drawClose(g, this.m_rtButtExit, ButtonState.Noraml);

            }


            // The maximize slot rectangle is stored even when MaximizeBox is off, because the help
            // button reuses it. Pushed takes precedence over hover (Active), which takes
            // precedence over Normal.
            buttonRect.X -= this.CaptionButtonSize.Width + 1;
            m_rtButtMax = buttonRect;
            if (this.MaximizeBox)
            {
                if (this.WindowState == FormWindowState.Maximized)
                {
                    if (this.pushedButt == CaptionButt.Restore)
                    {
                        this.drawMax(g, this.m_rtButtMax, ButtonState.Pushed);
                    }
                    else
                    {
                        if (this.butt == CaptionButt.Restore)
                        {
                            this.drawMax(g, this.m_rtButtMax, ButtonState.Active);
                        }
                        else
                        {
                            this.drawMax(g, this.m_rtButtMax, ButtonState.Noraml);
                        }
                    }
                }
                else
                {
                    {
                        if (this.pushedButt == CaptionButt.Maximize)
                        {
                            this.Drawresum(g, this.m_rtButtMax, ButtonState.Pushed);
                        }
                        else
                        {
                            if (this.butt == CaptionButt.Maximize)
                            {
                                this.Drawresum(g, this.m_rtButtMax, ButtonState.Active);
                            }
                            else
                            {
                                this.Drawresum(g, this.m_rtButtMax, ButtonState.Noraml);
                            }
                        }
                    }
                }
                 }
            else if (this.MinimizeBox)
            {
            // With only MinimizeBox on, the maximize slot is drawn greyed out (Inactive) so the
            // pair still shows, using the glyph that matches the window state.
            if (this.WindowState == FormWindowState.Maximized)
            {
                drawMax(g, this.m_rtButtMax, ButtonState.Inactive);
            }
            else
            {
                this.Drawresum(g, this.m_rtButtMax, ButtonState.Inactive);
            }
            }


            // Minimize slot, one more step to the left.
            buttonRect.X -= this.CaptionButtonSize.Width + 1;
            this.m_rtButtMin = buttonRect;
            if (this.MinimizeBox)
            {
            if (this.pushedButt == CaptionButt.Minimize)
            {
                this.drawMin(g, this.m_rtButtMin, ButtonState.Pushed);
            }
            else
            {
                if (this.butt == CaptionButt.Minimize)
                {
                    this.drawMin(g, this.m_rtButtMin, ButtonState.Active);
                }
                else
                {
                    this.drawMin(g, this.m_rtButtMin, ButtonState.Noraml);
                }
            }
            }
            else
            {
            // With only MaximizeBox on, the minimize slot is drawn greyed out; with neither box
            // on, the slot is left empty.
            if (this.MaximizeBox)
            {
                drawMin(g, this.m_rtButtMin, ButtonState.Inactive);
            }

            }


            // Help shares the maximize slot rectangle and is drawn only when both boxes are off;
            // here it gets only the Pushed or Normal look, never Active.
            this.m_rtButtHelp = this.m_rtButtMax;
            {
            if (this.HelpButton && (!this.MaximizeBox && !this.MinimizeBox))
            {
                if (this.pushedButt == CaptionButt.Help)
                {
                    this.DrawrHelp(g, this.m_rtButtMax, ButtonState.Pushed);
                }
                else
                {
                    this.DrawrHelp(g, this.m_rtButtMax, ButtonState.Noraml);
                }
            }
            }


            }

            #region 按钮绘制

            /// <summary>
            /// 关闭按钮
            /// </summary>
            /// <param name="g"></param>
            /// <param name="rect"></param>
            /// <param name="state"></param>
            void drawClose(Graphics g, Rectangle rect, ButtonState state)
            {

                // Each state uses its own GImage picture, scaled into rect, or falls back to
                // ControlPaint's system close glyph. Active falls back to the system Normal look,
                // so hover shows no change without an ActiveImage. Inactive draws Image greyed at
                // rect's top-left at its own size, with TitleColor1 as the background.
                switch (state)
                {
                    case ButtonState.Active:


                        if (this.CloseImage.ActiveImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Close, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.CloseImage.ActiveImage, rect);
                        }

                        break;
                    case ButtonState.Inactive:

                        if (CloseImage.Image == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Close, System.Windows.Forms.ButtonState.Inactive);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(g, this.CloseImage.Image, rect.X, rect.Y, this.TitleColor1);
                        }
                        break;
                    case ButtonState.Noraml:

                        if (CloseImage.NormalImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Close, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.CloseImage.NormalImage, rect);
                        }
                        break;


                    case ButtonState.Pushed:

                        if (this.CloseImage.PressedImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Close, System.Windows.Forms.ButtonState.Pushed);
                        }
                        else
                        {
                            g.DrawImage(this.CloseImage.PressedImage, rect);
                        }
                        break;
                }

            }

            /// <summary>
            /// 恢复按钮绘制
            /// </summary>
            /// <param name="g"></param>
            /// <param name="rect"></param>
            /// <param name="state"></param>
            void drawMax(Graphics g, Rectangle rect, ButtonState state)
            {




                // Same state pattern as drawClose, using Restoreimage and the system Restore
                // glyph; it is called for the Restore button, when the window is maximized.
                switch (state)
                {
                    case ButtonState.Active:


                        if (Restoreimage.ActiveImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Restore, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Restoreimage.ActiveImage, rect);
                        }



                        break;
                    case ButtonState.Inactive:



                        if (Restoreimage.Image == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Restore, System.Windows.Forms.ButtonState.Inactive);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(g, this.Restoreimage.Image, rect.X, rect.Y, this.TitleColor1);
                        }

                        break;
                    case ButtonState.Noraml:


                        if (Restoreimage.NormalImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Restore, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Restoreimage.NormalImage, rect);
                        }

                        break;


                    case ButtonState.Pushed:


                        if (Restoreimage.PressedImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Restore, System.Windows.Forms.ButtonState.Pushed);
                        }
                        else
                        {
                            g.DrawImage(this.Restoreimage.PressedImage, rect);
                        }

                        break;
                }

            }
            /// <summary>
            /// 最大化绘制
            /// </summary>
            /// <param name="g"></param>
            /// <param name="rect"></param>
            /// <param name="state"></param>
            void Drawresum(Graphics g, Rectangle rect, ButtonState state)
            {




                // Same state pattern, using Maximage and the system Maximize glyph, for a window
                // that is not maximized.
                switch (state)
                {
                    case ButtonState.Active:



                        if (this.Maximage.ActiveImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Maximize, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Maximage.ActiveImage, rect);
                        }

                        break;
                    case ButtonState.Inactive:



                        if (this.Maximage.Image == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Maximize, System.Windows.Forms.ButtonState.Inactive);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(g, this.Maximage.Image, rect.X, rect.Y, this.TitleColor1);
                        }

                        break;
                    case ButtonState.Noraml:


                        if (this.Maximage.NormalImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Maximize, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Maximage.NormalImage, rect);
                        }




                        break;


                    case ButtonState.Pushed:


                        if (this.Maximage.PressedImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Maximize, System.Windows.Forms.ButtonState.Pushed);
                        }
                        else
                        {
                            g.DrawImage(this.Maximage.PressedImage, rect);
                        }
                        break;
                }

            }

            /// <summary>
            /// 最小化绘制
            /// </summary>
            /// <param name="g"></param>
            /// <param name="rect"></param>
            /// <param name="state"></param>
            void drawMin(Graphics g, Rectangle rect, ButtonState state)
            {




                // Same state pattern, using Minimage and the system Minimize glyph.
                switch (state)
                {
                    case ButtonState.Active:



                        if (this.Minimage.ActiveImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Minimize, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Minimage.ActiveImage, rect);
                        }

                        break;
                    case ButtonState.Inactive:



                        if (this.Minimage.Image == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Minimize, System.Windows.Forms.ButtonState.Inactive);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(g, this.Minimage.Image, rect.X, rect.Y, this.TitleColor1);
                        }

                        break;
                    case ButtonState.Noraml:


                        if (this.Minimage.NormalImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Minimize, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Minimage.NormalImage, rect);
                        }




                        break;


                    case ButtonState.Pushed:


                        if (this.Minimage.PressedImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Minimize, System.Windows.Forms.ButtonState.Pushed);
                        }
                        else
                        {
                            g.DrawImage(this.Minimage.PressedImage, rect);
                        }
                        break;
                }

            }

            /// <summary>
            /// 帮助绘制
            /// </summary>
            /// <param name="g"></param>
            /// <param name="rect"></param>
            /// <param name="state"></param>
            void DrawrHelp(Graphics g, Rectangle rect, ButtonState state)
            {
                // Draws only when HelpButton is on and both MaximizeBox and MinimizeBox are off,
                // the same rule DrawICO and GetCaptionButton apply; the single | evaluates all
                // three flags, with the same result as ||.
                if (this.MaximizeBox | this.MinimizeBox | !this.HelpButton)
                {
                    return;
                }


                // Same state pattern, using Helpimage and the system Help glyph.
                switch (state)
                {
                    case ButtonState.Active:

                        if (this.Helpimage.ActiveImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Help, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Helpimage.ActiveImage , rect);
                        }

                        break;
                    case ButtonState.Inactive:



                        if (this.Helpimage.Image == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Help, System.Windows.Forms.ButtonState.Inactive);
                        }
                        else
                        {
                            ControlPaint.DrawImageDisabled(g, this.Helpimage.Image, rect.X, rect.Y, this.TitleColor1);
                        }

                        break;
                    case ButtonState.Noraml:


                        if (this.Helpimage.NormalImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Help, System.Windows.Forms.ButtonState.Normal);
                        }
                        else
                        {
                            g.DrawImage(this.Helpimage.NormalImage, rect);
                        }




                        break;


                    case ButtonState.Pushed:


                        if (this.Helpimage.PressedImage == null)
                        {
                            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Help, System.Windows.Forms.ButtonState.Pushed);
                        }
                        else
                        {
                            g.DrawImage(this.Helpimage.PressedImage, rect);
                        }
                        break;
                }
                #endregion




            }

        /// <summary>
        /// Backing fields for BorderColor, TitleColor1 and TitleColor2; they hold default(Color)
        /// until set.
        /// </summary>
        private Color _BorderColor, _TitleColor, _TitleColor2;
        /// <summary>
        /// Hook_MouseMove
        /// </summary>
        /// <param name="sender">事件源 GlobalHook</param>
        /// <param name="e">包含事件数据的 MouseEventArgs</param>
        private void Hook_MouseMove(object sender, MouseEventArgs e)
        {
            // While a button is held, leaving it does not clear the highlight; Hook_MouseUp
            // handles that case.
            if (this.isPushed)
            {
                return;
            }
            Point p;

            // The hook's position is treated as screen coordinates, converted to client
            // coordinates, then shifted by bordX and by bordY + titleHeigth + TitleEXPels to match
            // the window-relative frame of the button rectangles. With the defaults, client point
            // (270,-15) becomes (273,6).
            p = this.PointToClient(new Point(e.X, e.Y));
            p.X += this.bordX;
            p.Y += (this.titleHeigth + TitleEXPels + this.bordY);
            bool hasLeftButton = false;


            // Only the hovered button's rectangle is checked. Edges count as outside here, because
            // of <= and >=, while GetCaptionButton counts them as inside. With butt Nothing, no
            // case matches and nothing changes.
            switch (butt)
            {
                case CaptionButt.Close:
                    if (p.X <= m_rtButtExit.X || p.X >= m_rtButtExit.X + m_rtButtExit.Width || p.Y <= m_rtButtExit.Y || p.Y >= m_rtButtExit.Y + m_rtButtExit.Height)
                    {
                        hasLeftButton = true;

                    }

                    break;
                case CaptionButt.Maximize:
                case CaptionButt.Help:
                case CaptionButt.Restore:
                    // Maximize, Help and Restore all occupy the maximize slot, so they share one
                    // rectangle.
                    if (p.X <= m_rtButtMax.X || p.X >= m_rtButtMax.X + m_rtButtMax.Width || p.Y <= m_rtButtMax.Y || p.Y >= m_rtButtMax.Y + m_rtButtMax.Height)
                    {
                        hasLeftButton = true;

                    }
                    break;
                case CaptionButt.Minimize:

                    if (p.X <= m_rtButtMin.X || p.X >= m_rtButtMin.X + m_rtButtMin.Width || p.Y <= m_rtButtMin.Y || p.Y >= m_rtButtMin.Y + m_rtButtMin.Height)
                    {
                        hasLeftButton = true;

                    }
                    break;


            }
            // Once the pointer is off the button, hover is cleared, a repaint draws the button
            // Normal, and the hook is stopped until WndProc starts it again.
            if (hasLeftButton)
            {
                this.butt = CaptionButt.Nothing;

                this.Invalidate();
                Hook.Stop(true, false, true);

            }
        }


        private void Hook_MouseUp(object sender, MouseEventArgs e)
        {
            // The hook is stopped on every release; WndProc restarts it at the next hover change
            // or press.
            Hook.Stop(true, false, true);
            // Title strip in screen coordinates, taking Location as the window's screen position:
            // Location (100,50) and Width 300 give (100,50,300,21) with the defaults.
            Rectangle rt = new Rectangle(Location.X, Location.Y, this.Width, this.bordY + this.titleHeigth + TitleEXPels);

            Trace.WriteLine(rt.ToString() + "  " + Convert.ToString(e.X) + "  " + Convert.ToString(e.Y));

            // Strict bounds: a release at (150,60) is inside and leaves the state for
            // WM_NCLBUTTONUP to handle, while (150,80), or a release exactly at x 100, is outside
            // and clears press and hover.
            if (e.X > rt.X && e.X < rt.Right && e.Y > rt.Y && e.Y < rt.Bottom)
            {


            }
            else
            {


                isPushed = false;
                this.pushedButt = CaptionButt.Nothing;
                butt = CaptionButt.Nothing;

                this.Invalidate();


            }
        }
        /// <summary>
        /// This private enum hides System.Windows.Forms.ButtonState inside the class, which is why
        /// the system drawing calls name that type in full. Noraml is the resting look, Active the
        /// hover look, Pushed the pressed look and Inactive the greyed look.
        /// </summary>
        private enum ButtonState : int
        {
            Noraml = 0,
            Active = 1,
            Pushed = 2,
            Inactive = 3,
        }
        /// <summary>
        /// Nothing marks that no button is under the cursor or pressed; Maximize and Restore occupy
        /// the same slot and differ only by window state.
        /// </summary>
        private enum CaptionButt : int
        {
            Close = 0,
            Help = 1,
            Maximize = 2,
            Minimize = 3,
            Restore = 4,


            Nothing = 5,



        }
        /// <summary>
        /// Scratch holder used while building the NCCALCSIZE result; only rfrc[0] is filled.
        /// </summary>
        private struct NccalcSize
        {
            public API.RECT[] rfrc;
            public WindowsPos lppos;
        }

        private struct POINT1
        {
            public int x;
            public int y;

            /// <summary>
            /// Formats as X=1,Y=2 for x 1 and y 2.
            /// </summary>
            public override string ToString()
            {
                return "X=" + x + ",Y=" + y;
            }
        }
        /// <summary>
        /// Sequential layout, so the fields line up with unmanaged memory when read with
        /// Marshal.PtrToStructure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WindowsPos
        {
            public IntPtr hwnd;

            public IntPtr hwndInsertAfter;

            public int x;

            public int y;

            public int cx;

            public int cy;

            public short flags;
        }


        /// <summary>
        /// Backs TitleEXPels and starts at 0, so by default the title band is titleHeigth tall and
        /// the client area is not moved.
        /// </summary>
        private int _pels;
        private Size _CaptionButtonSize;
        private GImage _CloseImage;
        private GImage _Maximage;
        private GImage _Minimage;
        private GImage _Resumeimage;
        private GImage _Helpimage;

        /// <summary>
        /// Designer-style setup run first in the constructor; it sets the default 292 by 273 client
        /// size.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "FormEX";

        }
    }
}
