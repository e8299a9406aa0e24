/*
 * Turns a borderless form into a skinned window that draws its own frame, border and mouse-driven
 * move and resize. When all nine edge and corner images are set, CreateAndSetBackgroundImage
 * composes them into a bitmap the size of the form on each size change, sets MinimumSize from them
 * and installs the bitmap as BackgroundImage, which OnPaintBackground stretches over the client
 * area. OnPaint adds an optional solid, dashed or dotted border, rounded through GetPath when
 * IsRound is set. A mouse-down inside a 10-pixel inset sends a system command through MoveWindow,
 * and one near an edge starts a system resize; the sizing flag stops cursor updates until the
 * mouse is released or the form moves or resizes. The CaptionBar, ShowBorder and SysMenu setters
 * feed window style bits through CreateParams.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using selmetor.common;

namespace selmetor.controls
{
	public class GForm : Form
	{
		/// <summary>
		/// Stored and returned by the StretchOption property; DrawBackGround passes fixed stretch
		/// options for each piece instead of this value.
		/// </summary>
		private StretchOption		stretchOption;
		/// <summary>
		/// Chooses between a rounded path and a plain rectangle in DrawBorder; the constructor sets
		/// it to true.
		/// </summary>
		private bool				isRound;

		private Color transparencyKey = Color.Empty;
		private bool captionBar = false;
		private bool showborder = false;
		private bool sysMenu = true;

		/// <summary>
		/// The nine skin pieces composed by DrawBackGround; all must be non-null for
		/// ShellCreateBackgroundImage to allow a composed background.
		/// </summary>
		private Image				imageTopLeft;
		private Image				imageTopCenter;
		private Image				imageTopRight;
		private Image				imageMiddleLeft;
		private Image				imageMiddleCenter;
		private Image				imageMiddleRight;
		private Image				imageBottomLeft;
		private Image				imageBottomCenter;
		private Image				imageBottomRight;

		/// <summary>
		/// The A and P image sets are only stored and returned by their properties; DrawBackGround
		/// reads the unsuffixed set.
		/// </summary>
		private Image				imageTopLeftA;
		private Image				imageTopCenterA;
		private Image				imageTopRightA;
		private Image				imageMiddleLeftA;
		private Image				imageMiddleCenterA;
		private Image				imageMiddleRightA;
		private Image				imageBottomLeftA;
		private Image				imageBottomCenterA;
		private Image				imageBottomRightA;

		private Image				imageTopLeftP;
		private Image				imageTopCenterP;
		private Image				imageTopRightP;
		private Image				imageMiddleLeftP;
		private Image				imageMiddleCenterP;
		private Image				imageMiddleRightP;
		private Image				imageBottomLeftP;
		private Image				imageBottomCenterP;
		private Image				imageBottomRightP;

		public bool CaptionBar
		{
			get
			{
				return captionBar;
			}
			set
			{
				if(captionBar != value)
				{
					captionBar=value;
					// UpdateStyles makes the existing window reread CreateParams, where this flag
					// adds its style bits; nothing runs when the value is unchanged.
					UpdateStyles();
				}
			}
		}

		public bool ShowBorder
		{
			get
			{
				return showborder;
			}
			set
			{
				if(showborder != value)
				{
					showborder=value;
					UpdateStyles();
				}
			}
		}

		public bool SysMenu
		{
			get
			{
				return sysMenu;
			}
			set
			{
				if(sysMenu != value)
				{
					sysMenu=value;
					UpdateStyles();
				}
			}
		}

		/// <summary>
		/// True from mouse-down until mouse-up, a location change or a size change; while true,
		/// OnMouseMove leaves the cursor alone so it keeps its resize shape during a drag.
		/// </summary>
		private bool sizing;
		private int XXX=8;
		/// <summary>
		/// The bitmap this form last created in CreateAndSetBackgroundImage, kept so it can be
		/// disposed once a new one replaces it.
		/// </summary>
		private Bitmap ownedBackground;

		private Color borderColor = Color.Gold;
		/// <summary>
		/// Null makes DrawBorder return at once, so no border appears until a style is chosen.
		/// </summary>
		private GBorderStyle gBorderStyle = GBorderStyle.Null;

		public GForm()
		{
			// User painting with double buffering, plus a full repaint on every resize, because
			// the border and the stretched background depend on the whole client size.
			this.SetStyle(ControlStyles.UserPaint |  ControlStyles.ResizeRedraw
				| ControlStyles.SupportsTransparentBackColor | ControlStyles.DoubleBuffer, true);
			
			// No system frame; the form paints its own border and handles move and resize itself.
			FormBorderStyle = FormBorderStyle.None;
			isRound = true;

			if(ShellCreateBackgroundImage) CreateAndSetBackgroundImage();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			// A finished move ends any drag, so OnMouseMove resumes cursor tracking.
			sizing=false;
		}

		#region 窗体移动和改变大小
		/// <summary>
		/// Builds a WM_SYSCOMMAND with a fixed command value for this form's handle and dispatches
		/// it straight to base.WndProc, skipping any WndProc override in a derived form.
		/// OnMouseDown calls it for clicks in the inner body that land on no child control.
		/// </summary>
		public void MoveWindow()
		{
			Message m = new Message();
			m.HWnd = this.Handle;
			m.Msg = UT.WM_SYSCOMMAND;
			m.WParam = (IntPtr)61458;
			base.WndProc(ref m);
		}

		/// <summary>
		/// Chooses a sizing edge from the point's distance to each client edge, then sends
		/// WM_SYSCOMMAND with SC_SIZE combined with that edge flag. Left and right are tested
		/// first, each split into top corner, bottom corner or side; otherwise the point counts as
		/// top or, failing that, bottom. Example: in a 200 by 100 client, (195, 5) has Right - x =
		/// 5 and y - Top = 5, both under 10, giving WMSZ_TOPRIGHT.
		/// </summary>
		public void ResizeWindow(int x, int y)
		{
			Rectangle rect = this.ClientRectangle;
			int nFlag = 0;
			int distence = 10;
			if(x - rect.X < distence)
			{
				if(y - rect.Top < distence)
				{
					nFlag = UT.WMSZ_TOPLEFT;
				}
				else if(rect.Bottom - y < distence)
				{
					nFlag = UT.WMSZ_BOTTOMLEFT;
				}
				else
				{
					nFlag = UT.WMSZ_LEFT;
				}
			}
			else if(rect.Right - x < distence)
			{
				if(y - rect.Top < distence)
				{
					nFlag = UT.WMSZ_TOPRIGHT;
				}
				else if(rect.Bottom - y < distence)
				{
					nFlag = UT.WMSZ_BOTTOMRIGHT;
				}
				else
				{
					nFlag = UT.WMSZ_RIGHT;
				}
			}
			else
			{
				if(y - rect.Top < distence)
				{
					// WMSZ_TOP is chosen for any point within 10 pixels of the top edge that is
					// not in a corner.
					nFlag = UT.WMSZ_TOP;
				}
				else
				{
					nFlag = UT.WMSZ_BOTTOM;
				}
			}
			
			Message m = new Message();
			m.HWnd = this.Handle;
			m.Msg = UT.WM_SYSCOMMAND;
			// LParam carries the current mouse position in screen coordinates, not the client
			// point x, y used to pick the edge.
			m.LParam = Util.MAKELPARAM(System.Windows.Forms.Control.MousePosition.X,System.Windows.Forms.Control.MousePosition.Y);
			m.WParam = (IntPtr)(UT.SC_SIZE | nFlag);
			// Unlike MoveWindow this goes through the virtual WndProc, so overrides in derived
			// forms see the message.
			WndProc(ref m);
		}
		#endregion
		#region 边框颜色与样式
		public Color BorderColor
		{
			set
			{
				borderColor = value;
				// Repaints so DrawBorder picks up the new color, which it uses for every style
				// except Null and Default.
				this.Invalidate();
			}
			get
			{
				return borderColor;
			}
		}
	
		/// <summary>
		/// Draws a one-pixel outline inside the client area. The color is the lightened BackColor
		/// for Default or BorderColor otherwise, and is lightened once more when the pen is made;
		/// Dash, Dot, DashDot and DashDotDot set the dash pattern and every other style draws
		/// solid.
		/// </summary>
		private void DrawBorder(Graphics g)
		{
			if(gBorderStyle == GBorderStyle.Null) return;
			Color color = (this.GBorderStyle == GBorderStyle.Default) ? ControlPaint.Light(BackColor) : BorderColor;
			Pen pen = new Pen(ControlPaint.Light(color));

			switch(GBorderStyle)
			{
				case GBorderStyle.Dash :
					pen.DashStyle = DashStyle.Dash;
					break;
				case GBorderStyle.Dot :
					pen.DashStyle = DashStyle.Dot;
					break;
				case GBorderStyle.DashDot :
					pen.DashStyle = DashStyle.DashDot;
					break;
				case GBorderStyle.DashDotDot :
					pen.DashStyle = DashStyle.DashDotDot;
					break;
				default :
					pen.DashStyle = DashStyle.Solid;
					break;
			}
			Rectangle rect = this.ClientRectangle;
			// DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps the
			// right and bottom lines inside the client area; the rounded path is built from the
			// same reduced rectangle.
			rect.Width -= 1;
			rect.Height -= 1;
			
			if(isRound)
			{
				using(GraphicsPath path = GetPath(rect))
					g.DrawPath(pen,path);
			}
			else g.DrawRectangle(pen, rect);
			pen.Dispose();
		}
		#endregion

		#region 皮肤绘制与区域设置
		public StretchOption StretchOption
		{
			get
			{
				return stretchOption;
			}
			set
			{
				stretchOption = value;
			}
		}

		public bool IsRound
		{
			set
			{
				// An unchanged value returns early; otherwise SetRegion runs so an override can
				// reshape the window.
				if(isRound == value) return;
				isRound = value;
				SetRegion();
			}
			get
			{
				return isRound;
			}
		}

		public GBorderStyle GBorderStyle
		{
			set
			{
				gBorderStyle = value;
				this.Invalidate();
			}
			get
			{
				return gBorderStyle;
			}
		}
		#region 自动填充内边距。

		public Image ImageTopLeft
		{
			set
			{
				imageTopLeft = value;
				// Docked children are padded down by this image's height so they sit below the top
				// skin row, whose height DrawBackGround also takes from this image; a null image
				// leaves the previous padding in place.
				if(ImageTopLeft != null)
					this.DockPadding.Top = ImageTopLeft.Height;
			}

			get
			{
				return imageTopLeft;
			}
		}

		public Image ImageTopCenter
		{
			set
			{
				imageTopCenter = value;
			}

			get
			{
				return imageTopCenter;
			}
		}

		public Image ImageTopRight
		{
			set
			{
				imageTopRight = value;
			}
			get
			{
				return imageTopRight;
			}
		}

		public Image ImageMiddleLeft
		{
			set
			{
				imageMiddleLeft = value;
				// Same rule for the left column: padding follows the image width and a null image
				// keeps the old value.
				if(ImageMiddleLeft != null)
					this.DockPadding.Left = ImageMiddleLeft.Width;
			}

			get
			{
				return imageMiddleLeft;
			}
		}

		public Image ImageMiddleCenter
		{
			set
			{
				imageMiddleCenter = value;
			}
			get
			{
				return imageMiddleCenter;
			}
		}

		public Image ImageMiddleRight
		{
			set
			{
				imageMiddleRight = value;
				// Right padding follows this image's width, matching the right column
				// DrawBackGround lays out.
				if(imageMiddleRight != null)
					this.DockPadding.Right = imageMiddleRight.Width;
			}
			get
			{
				return imageMiddleRight;
			}
		}
		public Image ImageBottomLeft
		{
			set
			{
				imageBottomLeft = value;
				// Bottom padding follows this image's height, which DrawBackGround also uses for
				// the whole bottom row.
				if(imageBottomLeft != null)
					this.DockPadding.Bottom = imageBottomLeft.Height;
			}
			get
			{
				return imageBottomLeft;
			}
		}

		public Image ImageBottomCenter
		{
			set
			{
				imageBottomCenter = value;
			}
			get
			{
				return imageBottomCenter;
			}
		}

		public Image ImageBottomRight
		{
			set
			{
				imageBottomRight = value;
			}
			get
			{
				return imageBottomRight;
			}
		}
		#endregion

		#region 活动状态时的图片
		public Image ImageTopLeftA
		{
			set
			{
				imageTopLeftA = value;
			}
			get
			{
				return imageTopLeftA;
			}
		}

		public Image ImageTopCenterA
		{
			set
			{
				imageTopCenterA = value;
			}
			get
			{
				return imageTopCenterA;
			}
		}

		public Image ImageTopRightA
		{
			set
			{
				imageTopRightA = value;
			}
			get
			{
				return imageTopRightA;
			}
		}

		public Image ImageMiddleLeftA
		{
			set
			{
				imageMiddleLeftA = value;
			}
			get
			{
				return imageMiddleLeftA;
			}
		}

		public Image ImageMiddleCenterA
		{
			set
			{
				imageMiddleCenterA = value;
			}
			get
			{
				return imageMiddleCenterA;
			}
		}

		public Image ImageMiddleRightA
		{
			set
			{
				imageMiddleRightA = value;
			}
			get
			{
				return imageMiddleRightA;
			}
		}
		public Image ImageBottomLeftA
		{
			set
			{
				imageBottomLeftA = value;
			}
			get
			{
				return imageBottomLeftA;
			}
		}

		public Image ImageBottomCenterA
		{
			set
			{
				imageBottomCenterA = value;
			}
			get
			{
				return imageBottomCenterA;
			}
		}

		public Image ImageBottomRightA
		{
			set
			{
				imageBottomRightA = value;
			}
			get
			{
				return imageBottomRightA;
			}
		}
		#endregion

        #region 非活动状态时的图片
		public Image ImageTopLeftP
		{
			set
			{
				imageTopLeftP = value;
			}
			get
			{
				return imageTopLeftP;
			}
		}

		public Image ImageTopCenterP
		{
			set
			{
				imageTopCenterP = value;
			}
			get
			{
				return imageTopCenterP;
			}
		}

		public Image ImageTopRightP
		{
			set
			{
				imageTopRightP = value;
			}
			get
			{
				return imageTopRightP;
			}
		}

		public Image ImageMiddleLeftP
		{
			set
			{
				imageMiddleLeftP = value;
			}
			get
			{
				return imageMiddleLeftP;
			}
		}

		public Image ImageMiddleCenterP
		{
			set
			{
				imageMiddleCenterP = value;
			}
			get
			{
				return imageMiddleCenterP;
			}
		}

		public Image ImageMiddleRightP
		{
			set
			{
				imageMiddleRightP = value;
			}
			get
			{
				return imageMiddleRightP;
			}
		}
		public Image ImageBottomLeftP
		{
			set
			{
				imageBottomLeftP = value;
			}
			get
			{
				return imageBottomLeftP;
			}
		}

		public Image ImageBottomCenterP
		{
			set
			{
				imageBottomCenterP = value;
			}
			get
			{
				return imageBottomCenterP;
			}
		}

		public Image ImageBottomRightP
		{
			set
			{
				imageBottomRightP = value;
			}
			get
			{
				return imageBottomRightP;
			}
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Drawn after the base paint so the border sits on top of everything else.
			DrawBorder(e.Graphics);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			// The skin bitmap is composed at a fixed size, so it is rebuilt at the new Width and
			// Height before SetRegion reshapes the window and the drag ends.
			if(ShellCreateBackgroundImage)
			{
				CreateAndSetBackgroundImage();
			}
			SetRegion();
			sizing=false;
		}

		public override System.Drawing.Image BackgroundImage
		{
			set
			{
				base.BackgroundImage = value;
				// Every new background, each composed skin included, is followed by SetRegion.
				SetRegion();
			}

			get
			{
				return base.BackgroundImage;
			}
		}

		private void CreateAndSetBackgroundImage()
		{
			// MinimumSize keeps the form at least as large as its fixed pieces: top pieces 20, 100
			// and 20 wide give a minimum width of 140, and TopRight 30, MiddleLeft 40 and
			// BottomLeft 10 high give a minimum height of 80.
			int nMinWidth = ImageTopRight.Width + ImageTopCenter.Width + ImageTopLeft.Width;
			int nMinHeight = ImageTopRight.Height + ImageMiddleLeft.Height + ImageBottomLeft.Height;
			this.MinimumSize = new System.Drawing.Size(nMinWidth, nMinHeight);
			
			// Full window size, matching the Width and Height that DrawBackGround lays out.
			Bitmap bitmap = new Bitmap(Width, Height);
			Graphics g = Graphics.FromImage(bitmap);
			DrawBackGround(g);
			g.Dispose();
			// The new bitmap is installed before the previous one is disposed, and the old one is
			// disposed only when it is no longer the BackgroundImage, so painting never meets a
			// disposed image.
			Bitmap old = ownedBackground;
			ownedBackground = bitmap;
			BackgroundImage = bitmap;
			if(old != null && old != BackgroundImage) old.Dispose();
		}

		/// <summary>
		/// Lays the nine pieces out in three rows: the top row is ImageTopLeft high, the bottom row
		/// ImageBottomLeft high and the middle row takes the rest. Corners keep their size, the top
		/// and bottom centers tile across, the side columns tile down and the middle tiles both
		/// ways. Example: a 300 by 200 form with a 20 by 30 top-left, a 20-wide top-right and a
		/// 10-high bottom-left gets a top center 260 wide at x 20, a middle row 160 high at y 30
		/// and a bottom row at y 190.
		/// </summary>
		protected virtual void DrawBackGround(Graphics g)
		{
			int nTopHeight = ImageTopLeft.Height;
			int nBottomHeight = ImageBottomLeft.Height;
			int nMiddleHeight = this.Height - nTopHeight - nBottomHeight;

			Rectangle rect_top_left = new Rectangle(0, 0, ImageTopLeft.Width, nTopHeight);
			Rectangle rect_top_center = new Rectangle(rect_top_left.Right, rect_top_left.Top,
				this.Width - rect_top_left.Width - ImageTopRight.Width, nTopHeight);
			Rectangle rect_top_right = new Rectangle(rect_top_center.Right, rect_top_left.Top,
				ImageTopRight.Width, nTopHeight);

			Rectangle rect_middle_left = new Rectangle(rect_top_left.Left, rect_top_left.Bottom,
				ImageMiddleLeft.Width, nMiddleHeight);
			Rectangle rect_middle_center = new Rectangle(rect_middle_left.Right, rect_top_left.Bottom,
				this.Width - rect_middle_left.Width - ImageMiddleRight.Width, nMiddleHeight);
			Rectangle rect_middle_right = new Rectangle(rect_middle_center.Right, rect_top_left.Bottom,
				ImageMiddleRight.Width, nMiddleHeight);

			Rectangle rect_bottom_left = new Rectangle(rect_top_left.Left, rect_middle_left.Bottom,
				ImageBottomLeft.Width, nBottomHeight);
			Rectangle rect_bottom_center = new Rectangle(rect_bottom_left.Right, rect_middle_left.Bottom,
				this.Width - rect_bottom_left.Width - ImageBottomRight.Width, nBottomHeight);
			Rectangle rect_bottom_right = new Rectangle(rect_bottom_center.Right, rect_middle_left.Bottom,
				ImageBottomRight.Width, nBottomHeight);
			
			if(ImageTopLeft != null)
				UT.DrawImage(g, ImageTopLeft, rect_top_left, StretchOption.Null);
			if(ImageTopCenter != null)
				UT.DrawImage(g, ImageTopCenter, rect_top_center, StretchOption.HRepeat);
			if(ImageTopRight != null)
				UT.DrawImage(g, ImageTopRight, rect_top_right, StretchOption.Null);

			if(ImageMiddleLeft != null)
				UT.DrawImage(g, ImageMiddleLeft, rect_middle_left, StretchOption.VRepeat);
			if(ImageMiddleCenter != null)
				UT.DrawImage(g, ImageMiddleCenter, rect_middle_center, StretchOption.Repeat);
			if(ImageMiddleRight != null)
				UT.DrawImage(g, ImageMiddleRight, rect_middle_right, StretchOption.VRepeat);

			if(ImageBottomLeft != null)
				UT.DrawImage(g, ImageBottomLeft, rect_bottom_left, StretchOption.Null);
			if(ImageBottomCenter != null)
				UT.DrawImage(g, ImageBottomCenter, rect_bottom_center, StretchOption.HRepeat);
			if(ImageBottomRight != null)
				UT.DrawImage(g, ImageBottomRight, rect_bottom_right, StretchOption.Null);
		}

		/// <summary>
		/// Empty hook called after IsRound, background and size changes; an override can set the
		/// window region here.
		/// </summary>
		protected virtual void SetRegion()
		{
		}

		protected GraphicsPath GetPath(Rectangle rect)
		{
			GraphicsPath graph;
			// The test uses the form's own size, not rect's: only forms wider than 80 and taller
			// than 60 get the large rounding, so a 100 by 50 form gets the small one.
			if(Width > 80 && Height > 60)
				graph = UT.CreateLargeRoundGraphicsPath(rect);
			else
				graph = UT.CreateSmallRoundGraphicsPath(rect);
			return graph;
		}

		protected Rectangle GetVirtualRectangle()
		{
			// The whole window area at the origin, unlike ClientRectangle, which excludes any
			// frame added by the style bits.
			return new Rectangle(0, 0, Width, Height);
		}

		private Point GetMousePosition()
		{
			return this.PointToClient(MousePosition);
		}
		#endregion

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			Graphics g = pevent.Graphics;
			
			if(BackgroundImage == null)
			{
				base.OnPaintBackground(pevent);
				return;
			}
			
			// BackColor is filled first so transparent pixels of the image show it; the image is
			// then stretched to the client rectangle, which can differ from the Width by Height
			// bitmap when a frame is present.
			using(SolidBrush brush = new SolidBrush(this.BackColor))
				g.FillRectangle(brush, this.ClientRectangle);
			g.DrawImage(BackgroundImage, this.ClientRectangle);
		}

		public bool ShellCreateBackgroundImage
		{
			get
			{
				// All nine pieces must be present, since DrawBackGround and
				// CreateAndSetBackgroundImage read their sizes unconditionally.
				return ImageTopLeft != null && ImageTopCenter != null && ImageTopRight != null
					&& ImageMiddleLeft != null && ImageMiddleCenter != null && ImageMiddleRight != null
					&& ImageBottomLeft != null && imageBottomCenter != null && ImageBottomRight != null;
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				// Style bits are added on each read, and the setters' UpdateStyles calls make an
				// existing window reread them; ShowBorder and CaptionBar add fixed numeric style
				// values.
				CreateParams cp = base.CreateParams;
				if(MaximizeBox) cp.Style |= UT.WS_MAXIMIZEBOX;
				if(MinimizeBox) cp.Style |= UT.WS_MINIMIZEBOX;
				if(showborder) cp.Style|= 262144;
				if(captionBar) cp.Style|= 12582912;
				if(sysMenu) cp.Style|=UT.WS_SYSMENU;
				return cp;
			}
		}
		/// <summary>
		/// Maps a client point to a cursor using the same 10-pixel band as ResizeWindow: the
		/// default cursor inside the inset body, the NW-SE arrow at top-left or bottom-right, the
		/// NE-SW arrow at the other two corners, the horizontal arrow on the left and right sides,
		/// and the vertical arrow anywhere else in the band.
		/// </summary>
		private void SetCursor(int x,int y)
		{
			Cursor c = Cursors.Default;

			Rectangle r=this.ClientRectangle;
			
			int band = 10;
			Rectangle body = r;
			body.Inflate(-band,-band);
			if(body.Contains(x,y))
			{
				Cursor.Current = Cursors.Default;
			}
			else
			{
				if(x-r.X<band)
				{
					if(y-r.Top<band)
						c=Cursors.SizeNWSE;
					else if(r.Bottom-y<band)
						c=Cursors.SizeNESW;
					else
						c=Cursors.SizeWE;
				}
				else if(r.Right-x<band)
				{
					if(y-r.Top<band)
						c=Cursors.SizeNESW;
					else if(r.Bottom-y<band)
						c=Cursors.SizeNWSE;
					else
						c=Cursors.SizeWE;
				}
				else
				{
					c=Cursors.SizeNS;
				}
				Cursor.Current = c;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			SetCursor(e.X,e.Y);
			// The release point sets the cursor, and ending the drag lets OnMouseMove track again.
			sizing=false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			if(!sizing)
				SetCursor(e.X,e.Y);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Set first so cursor tracking stops while the move or resize runs.
			sizing=true;
			SetCursor(e.X,e.Y);
			
			base.OnMouseDown (e);
			// Capture is released before the system command and set back after it; the early
			// return for a click on a child control leaves it false.
			this.Capture =false;
			
			Rectangle body=this.ClientRectangle;
			Rectangle client=body;
			body.Inflate(-10,-10);
			if(body.Contains(e.X,e.Y))
			{
				foreach(Control cc in this.Controls)
				{
					// Child Bounds are in this form's client coordinates, the same as e.X and e.Y,
					// so a click over a child inside the body does not move the form.
					if(cc.Bounds.Contains(e.X,e.Y))
						return;
				}
				this.MoveWindow();
			}   
			else if(client.Contains(e.X,e.Y))
			{
				// Points in the 10-pixel band but still inside the client area start a resize.
				ResizeWindow(e.X,e.Y);
			}
			this.Capture=true;
		}
	}
}
