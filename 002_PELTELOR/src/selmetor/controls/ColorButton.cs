/*
 * Draws a 35 by 22 split button in an off-screen GDI device context. When the arrow is pressed, it
 * shows a hidden child picture box as a floating palette of 40 swatches plus a custom-color strip.
 * The button's mouse handlers move mintStatus between idle, hover and the two pressed halves, and
 * the release decides whether to raise Click or call DropDown. While the palette is shown it holds
 * mouse capture: its handlers track the hovered swatch in xIndex and yIndex, and they close it by
 * hiding the picture box and releasing capture. A chosen color is stored in mintColor as a Win32
 * color value, and Click is raised each time one is applied.
 */
using Microsoft.VisualBasic;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
namespace selmetor.controls {

	public class ColorButton : PictureBox {
		int mBorderColor;
		int mFillColor;
		int mDarkFillColor;
		/// <summary>
		/// Bitmap a memory DC from CreateMemoryDC held before its own bitmap was selected.
		/// </summary>
		int mOldBitmap;
		/// <summary>
		/// Button state read by OnPaint: 0 idle, 1 hovered, 2 left part pressed, 3 arrow part
		/// pressed.
		/// </summary>
		int	mintStatus;
		/// <summary>
		/// Column and row of the highlighted swatch, or -1 when there is none; set by the palette
		/// mouse handlers and reset by DropDown.
		/// </summary>
		int	xIndex;
		int	yIndex;
		Icon mBackColorIcon;
		Icon mTextColorIcon;
		Icon mPenIcon;
		Bitmap mArrow;
		/// <summary>
		/// Current color as a Win32 value from ColorTranslator.ToWin32. It is drawn as the bar
		/// under the icon and seeded into the custom color dialog.
		/// </summary>
		int mintColor;
		/// <summary>
		/// True from a press on a palette target until the release, so PictureBox1_Paint draws the
		/// highlight with a different edge style.
		/// </summary>
		bool mblnMouseDown;
		/// <summary>
		/// True while the pointer is on the custom-color strip; PictureBox1_MouseUp then opens the
		/// color dialog instead of picking a swatch.
		/// </summary>
		bool mblnCustomColor;
		/// <summary>
		/// Chooses the icon: 0 background, 1 text, 2 pen; any other value draws no icon.
		/// </summary>
		int	mintButtonType;
		/// <summary>
		/// Palette colors indexed [row, column], 5 rows by 8 columns, in Win32 color form.
		/// </summary>
		int[,] marrColor; 

		public delegate void ClickEventHandler(object Sender, System.EventArgs e);

		event ClickEventHandler ClickEvent;

		/// <summary>
		/// Raised for a left-part click, a swatch pick or an accepted custom color; adding and
		/// removing handlers are synchronized.
		/// </summary>
		public event ClickEventHandler Click {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				ClickEvent = (ClickEventHandler)System.Delegate.Combine(ClickEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				ClickEvent = (ClickEventHandler)System.Delegate.Remove(ClickEvent, value);
			}
		}


		public ColorButton()
		{
			this.Resize += new System.EventHandler(ColorButton_Resize);
			this.Disposed += new System.EventHandler(ColorButton_Disposed);
			this.MouseLeave += new System.EventHandler(ColorButton_MouseLeave);
			this.MouseEnter += new System.EventHandler(ColorButton_MouseEnter);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(ColorButton_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(ColorButton_MouseUp);
			this.BackColorChanged += new System.EventHandler(ColorButton_BackColorChanged);
			// The table must exist before the entries below are filled in.
			marrColor = new int[5, 8];


			// Creates the hidden palette picture box; the PictureBox1 setter wires its paint and
			// mouse handlers.
			InitializeComponent();
			marrColor[0, 0] = 0;
			marrColor[0, 1] = 13209;
			marrColor[0, 2] = 13107;
			marrColor[0, 3] = 13056;
			marrColor[0, 4] = 6697728;
			marrColor[0, 5] = 8388608;
			marrColor[0, 6] = 10040115;
			marrColor[0, 7] = 3355443;
			marrColor[1, 0] = 128;
			marrColor[1, 1] = 26367;
			marrColor[1, 2] = 32896;
			marrColor[1, 3] = 32768;
			marrColor[1, 4] = 8421376;
			marrColor[1, 5] = 16711680;
			marrColor[1, 6] = 10053222;
			marrColor[1, 7] = 8421504;
			marrColor[2, 0] = 255;
			marrColor[2, 1] = 39423;
			marrColor[2, 2] = 52377;
			marrColor[2, 3] = 6723891;
			marrColor[2, 4] = 13421619;
			marrColor[2, 5] = 16737843;
			marrColor[2, 6] = 8388736;
			marrColor[2, 7] = 9868950;
			marrColor[3, 0] = 16711935;
			marrColor[3, 1] = 52479;
			marrColor[3, 2] = 65535;
			marrColor[3, 3] = 65280;
			marrColor[3, 4] = 16776960;
			marrColor[3, 5] = 16763904;
			marrColor[3, 6] = 6697881;
			marrColor[3, 7] = 12632256;
			marrColor[4, 0] = 13408767;
			marrColor[4, 1] = 10079487;
			marrColor[4, 2] = 10092543;
			marrColor[4, 3] = 13434828;
			marrColor[4, 4] = 16777164;
			marrColor[4, 5] = 16764057;
			marrColor[4, 6] = 16751052;
			marrColor[4, 7] = 16777215;

			// Both fill colors start as the current BackColor, and ColorButton_BackColorChanged
			// keeps them in step.
			mBorderColor = ColorTranslator.ToWin32(Color.FromArgb(8, 36, 107));
			mFillColor = ColorTranslator.ToWin32(Color.FromArgb(BackColor.ToArgb()));
			mDarkFillColor = ColorTranslator.ToWin32(Color.FromArgb(BackColor.ToArgb()));

			// Icons and the arrow bitmap come from manifest resources and are released in
			// ColorButton_Disposed.
			mBackColorIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("backcolor.ico"));
			mTextColorIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("textcolor.ico"));
			mPenIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("pen.ico"));
			mArrow = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("arrow.bmp"));
			Invalidate();
		}

		private PictureBox _PictureBox1;

		internal virtual PictureBox PictureBox1 {
			get {
				return _PictureBox1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_PictureBox1 != null) {
					_PictureBox1.Paint -= PictureBox1_Paint;
					_PictureBox1.MouseUp -= PictureBox1_MouseUp;
					_PictureBox1.MouseMove -= PictureBox1_MouseMove;
					_PictureBox1.MouseDown -= PictureBox1_MouseDown;
				}
				_PictureBox1 = value;
				if (_PictureBox1 != null) {
					_PictureBox1.Paint += PictureBox1_Paint;
					_PictureBox1.MouseUp += PictureBox1_MouseUp;
					_PictureBox1.MouseMove += PictureBox1_MouseMove;
					_PictureBox1.MouseDown += PictureBox1_MouseDown;
				}
			}
		}

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.PictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			//
			//PictureBox1
			//
			this.PictureBox1.Location = new System.Drawing.Point(0, 24);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.TabIndex = 0;
			this.PictureBox1.TabStop = false;
			this.PictureBox1.Visible = false;
			//
			//ColorButton
			//
			this.Controls.Add(this.PictureBox1);
			this.Name = "ColorButton";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Every resize sets the size back to 35 by 22, so the 23-pixel left part and 13-pixel
		/// arrow part drawn in OnPaint always fill the control.
		/// </summary>
		private void ColorButton_Resize (object sender, System.EventArgs e)
		{
			Width = 35;
			Height = 22;
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			// Everything is drawn into a memory DC, and only the clip rectangle is copied to the
			// screen; the DC is deleted before the Graphics handle is released.
			System.IntPtr hDC = e.Graphics.GetHdc();
			System.IntPtr hMemDC = CreateMemoryDC(hDC);
			bool hollow = false;

			selmetor.common.API.DrawRectangle(hMemDC, 0, 0, this.Width, this.Height, 
				selmetor.common.API.GetDarkColor(mDarkFillColor, 0.97f), 
				selmetor.common.API.GetDarkColor(mFillColor, 0.97f), 
				ref hollow, 1);

			// The two halves overlap at x = 22 so they share one border line; only the pressed
			// half gets the dark fill.
			switch (mintStatus) {
				case 0:
					break;
				case 1:
					hollow = false;
					selmetor.common.API.DrawRectangle(hMemDC, 0, 0, 23, 22, mBorderColor, mFillColor, ref hollow, 1);
					hollow = false;
					selmetor.common.API.DrawRectangle(hMemDC, 22, 0, 13, 22, mBorderColor, mFillColor, ref hollow, 1);
					break;
				case 2:
					hollow = false;
					selmetor.common.API.DrawRectangle(hMemDC, 0, 0, 23, 22, mBorderColor, mDarkFillColor, ref hollow, 1);
					hollow = false;
					selmetor.common.API.DrawRectangle(hMemDC, 22, 0, 13, 22, mBorderColor, mFillColor, ref hollow, 1);
					break;
				case 3:
					hollow = false;
					selmetor.common.API.DrawRectangle(hMemDC, 0, 0, 23, 22, mBorderColor, mFillColor, ref hollow, 1);
					hollow = false;
					selmetor.common.API.DrawRectangle(hMemDC, 22, 0, 13, 22, mBorderColor, mDarkFillColor, ref hollow, 1);
					break;
			}
			switch (mintButtonType) {
				case 0:
					selmetor.common.API.DrawIconEx(hMemDC, 3, 1, mBackColorIcon.Handle, 16, 16, 0, 0, 3);
					break;
				case 1:
					selmetor.common.API.DrawIconEx(hMemDC, 3, 1, mTextColorIcon.Handle, 16, 16, 0, 0, 3);
					break;
				case 2:
					selmetor.common.API.DrawIconEx(hMemDC, 3, 1, mPenIcon.Handle, 16, 16, 0, 0, 3);
					break;
			}
			// The 5 by 3 pixel arrow bitmap is drawn onto the right part at (26, 10).
			selmetor.common.API.DrawPictureEx(hMemDC, 26L, 10L, 5L, 3L, mArrow, 0L, 0L, 5L, 3L, selmetor.common.API.SRCAND);
			hollow = false;
			// A 16 by 3 pixel color bar under the icon, filled and outlined with mintColor.
			selmetor.common.API.DrawRectangle(hMemDC, 3, 15, 16, 3, mintColor, mintColor, ref hollow, 1);

			selmetor.common.API.BitBlt(hDC, 
				e.ClipRectangle.Left, 
				e.ClipRectangle.Top, 
				e.ClipRectangle.Width, 
				e.ClipRectangle.Height, 
				hMemDC, 
				e.ClipRectangle.Left, 
				e.ClipRectangle.Top, 
				selmetor.common.API.SRCCOPY);

			selmetor.common.API.DeleteObject(selmetor.common.API.SelectObject(hMemDC, mOldBitmap));
			selmetor.common.API.DeleteDC(hMemDC);
			e.Graphics.ReleaseHdc(hDC);
		}

		void ColorButton_Disposed (object sender, System.EventArgs e)
		{
			mBackColorIcon.Dispose();
			mTextColorIcon.Dispose();
			mPenIcon.Dispose();
			mArrow.Dispose();
			mBackColorIcon = null;
			mTextColorIcon = null;
			mPenIcon = null;
			mArrow = null;
		}

		void ColorButton_MouseLeave (object sender, System.EventArgs e)
		{
			// While the palette is open, leaving the button does not reset its state.
			if (PictureBox1.Visible) {
				return;
			}
			mintStatus = 0;
			Invalidate();
		}

		void ColorButton_MouseEnter (object sender, System.EventArgs e)
		{
			mintStatus = 1;
			Invalidate();
		}

		void ColorButton_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Pixels 0 to 23 count as the left part and the rest as the arrow, so x = 23 is still
			// left.
			if (e.X <= 23) {
				mintStatus = 2;
			} else {
				mintStatus = 3;
			}
			Invalidate();
		}

		void ColorButton_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The old state is kept because the release acts on whichever half was pressed. The
			// state returns to hover first, so the repaint shows the button raised. Example: a
			// press at x = 30 sets state 3, and the release calls DropDown.
			int oldStatus = mintStatus;
			mintStatus = 1;
			Invalidate();
			if (oldStatus == 2) {
				if (ClickEvent != null) {
					ClickEvent(this, new System.EventArgs());
				}
			} else if (oldStatus == 3) {
				DropDown();
			}
		}

		void PictureBox1_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mblnMouseDown = false;
			int xIndex = default(int);
			int yIndex = default(int);
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				// The palette holds capture, so a click outside it arrives with coordinates
				// outside its bounds and closes it without picking a color.
				if (e.X < 0 | e.X > PictureBox1.Width | e.Y < 0 | e.Y > PictureBox1.Height) {
					selmetor.common.API.ReleaseCapture();
					PictureBox1.Visible = false;
					mintStatus = 0;
					Invalidate();
				} else if (e.X >= 8 & e.X <= 146 & e.Y >= 8 & e.Y <= 26) {
					mblnCustomColor = true;
					mblnMouseDown = true;
					PictureBox1.Invalidate();
				} else if (GetColorIndex(e.X, e.Y, ref xIndex, ref yIndex)) {
					this.xIndex = xIndex;
					this.yIndex = yIndex;
					mblnMouseDown = true;
					PictureBox1.Invalidate();
				}
			}
		}

		void PictureBox1_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int xIndex = default(int);
			int yIndex = default(int);
			// The palette is closed before the modal dialog opens, and mintColor changes only if
			// the dialog returns OK.
			if (mblnCustomColor) {
				selmetor.common.API.ReleaseCapture();
				PictureBox1.Visible = false;
				mintStatus = 0;
				Invalidate();
				var ColorDialog = new ColorDialog();
				ColorDialog.Color = ColorTranslator.FromWin32(mintColor);
				if (ColorDialog.ShowDialog() == DialogResult.OK) {
					mintColor = ColorTranslator.ToWin32(ColorDialog.Color);
					Invalidate();
					if (ClickEvent != null) {
						ClickEvent(this, new System.EventArgs());
					}
				}
				ColorDialog.Dispose();
				ColorDialog = null;
			} else if (GetColorIndex(e.X, e.Y, ref xIndex, ref yIndex)) {
				selmetor.common.API.ReleaseCapture();
				PictureBox1.Visible = false;
				// The table is indexed [row, column], so yIndex comes first.
				mintColor = marrColor[yIndex, xIndex];
				mintStatus = 0;
				Invalidate();
				if (ClickEvent != null) {
					ClickEvent(this, new System.EventArgs());
				}
			}
			mblnMouseDown = false;
		}

		void PictureBox1_MouseMove (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Hover tracking runs only when no button is pressed, so a drag keeps the highlight on
			// the pressed target.
			if (e.Button != MouseButtons.None) {
				return;
			}
			// Capture is taken on each move so that clicks outside the palette still reach
			// PictureBox1_MouseDown.
			selmetor.common.API.SetCapture(PictureBox1.Handle.ToInt32());
			int xIndex = default(int);
			int yIndex = default(int);
			if (e.X >= 8 & e.X <= 146 & e.Y >= 8 & e.Y <= 26) {
				mblnCustomColor = true;
				this.xIndex = -1;
				this.yIndex = -1;
			} else {
				mblnCustomColor = false;
				if (GetColorIndex(e.X, e.Y, ref xIndex, ref yIndex)) {
					this.xIndex = xIndex;
					this.yIndex = yIndex;
				} else {
					this.xIndex = -1;
					this.yIndex = -1;
				}
			}
			PictureBox1.Invalidate();
		}

		void PictureBox1_Paint (object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.IntPtr hDC = e.Graphics.GetHdc();
			System.IntPtr hMemDC = CreateMemoryDC(hDC);
			bool hollow = false;
			selmetor.common.API.DrawRectangle(hMemDC, 0, 0, PictureBox1.Width, PictureBox1.Height, ColorTranslator.ToWin32(SystemColors.Control), ColorTranslator.ToWin32(SystemColors.Control), ref hollow, 1);
			hollow = true;
			selmetor.common.API.DrawRectangle(hMemDC, 8, 8, 138, 18, 8421504, ColorTranslator.ToWin32(SystemColors.Control), ref hollow, 1);

			// A 9-point font is selected for the custom-color label; the old font is reselected
			// afterwards and the created one deleted.
			int hOldFont = selmetor.common.API.SelectObject(hMemDC, selmetor.common.API.CreateFont(-selmetor.common.API.MulDiv(9.0f, selmetor.common.API.GetDeviceCaps(hMemDC, selmetor.common.API.LOGPIXELSY), 72.0f), 0, 0, 0, selmetor.common.API.FW_NORMAL, 0, 0, 0, 1, 0, 0, 0, 48, "宋体"));
			selmetor.common.API.RECT RECT = new selmetor.common.API.RECT();
			selmetor.common.API.SetRect(ref RECT, 8, 8, 146, 26);
			selmetor.common.API.SetBkMode(hMemDC, selmetor.common.API.TRANSPARENT);
			selmetor.common.API.DrawText(hMemDC, "自定义颜色", 10, ref RECT, selmetor.common.API.DT_CENTER | selmetor.common.API.DT_VCENTER | selmetor.common.API.DT_SINGLELINE);
			selmetor.common.API.DeleteObject(selmetor.common.API.SelectObject(hMemDC, hOldFont));

			// Each swatch is 12 pixels with an 18-pixel pitch from (8, 32). Column 7 ends at 8 + 7
			// * 18 + 12 = 146 and row 4 at 32 + 4 * 18 + 12 = 116, inside the 154 by 124 palette.
			for (int y = 0; y <= 4; y++) {
				for (int x = 0; x <= 7; x++) {
					hollow = false;
					selmetor.common.API.DrawRectangle(hMemDC, 8 + x * 18, 32 + y * 18, 12, 12, 8421504, marrColor[y, x], ref hollow, 1);
				}
			}

			if (mblnCustomColor) {
				selmetor.common.API.SetRect(ref RECT, 5, 5, 149, 29);
				if (mblnMouseDown) {
					selmetor.common.API.DrawEdge(hMemDC, ref RECT, selmetor.common.API.BDR_SUNKENOUTER, selmetor.common.API.BF_RECT);
				} else {
					selmetor.common.API.DrawEdge(hMemDC, ref RECT, selmetor.common.API.BDR_RAISEDINNER, selmetor.common.API.BF_RECT);
				}
			} else if (xIndex >= 0 & yIndex >= 0) {
				// The highlight frame is the swatch enlarged by 3 pixels on each side, the same
				// area GetColorIndex accepts as a hit.
				selmetor.common.API.SetRect(ref RECT, 8 + xIndex * 18 - 3, 32 + yIndex * 18 - 3, 8 + xIndex * 18 + 12 + 3, 32 + yIndex * 18 + 12 + 3);
				if (mblnMouseDown) {
					selmetor.common.API.DrawEdge(hMemDC, ref RECT, selmetor.common.API.BDR_SUNKENOUTER, selmetor.common.API.BF_RECT);
				} else {
					selmetor.common.API.DrawEdge(hMemDC, ref RECT, selmetor.common.API.BDR_RAISEDINNER, selmetor.common.API.BF_RECT);
				}
			}
			selmetor.common.API.SetRect(ref RECT, 0, 0, PictureBox1.Width, PictureBox1.Height);
			selmetor.common.API.DrawEdge(hMemDC, ref RECT, selmetor.common.API.BDR_RAISEDOUTER | selmetor.common.API.BDR_RAISEDINNER, selmetor.common.API.BF_RECT);
			selmetor.common.API.BitBlt(hDC, e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height, hMemDC, e.ClipRectangle.Left, e.ClipRectangle.Top, selmetor.common.API.SRCCOPY);
			selmetor.common.API.DeleteObject(selmetor.common.API.SelectObject(hMemDC, mOldBitmap));
			selmetor.common.API.DeleteDC(hMemDC);
			e.Graphics.ReleaseHdc(hDC);
		}

		/// <summary>
		/// Returns a memory DC holding a screen-sized compatible bitmap filled with the control
		/// color, so any clip rectangle of either control fits. Callers select mOldBitmap back,
		/// delete the returned bitmap and then delete the DC with DeleteDC.
		/// </summary>
		private System.IntPtr CreateMemoryDC(System.IntPtr hDC)
		{
			System.IntPtr hMemDC;
			System.IntPtr hBitmap;
			int hOldBitmap;

			int width = selmetor.common.API.GetDeviceCaps(hDC, selmetor.common.API.HORZRES);
			int height = selmetor.common.API.GetDeviceCaps(hDC, selmetor.common.API.VERTRES);

			hMemDC = selmetor.common.API.CreateCompatibleDC(hDC);
			hBitmap = selmetor.common.API.CreateCompatibleBitmap(hDC, width, height);
			hOldBitmap = selmetor.common.API.SelectObject(hMemDC, hBitmap.ToInt32());
			mOldBitmap = hOldBitmap;
			bool hollow = false;
			selmetor.common.API.DrawRectangle(hMemDC, 0, 0, width, height, ColorTranslator.ToWin32(SystemColors.Control), ColorTranslator.ToWin32(SystemColors.Control), ref hollow, 1);
			return hMemDC;
		}

		private void DropDown()
		{
			xIndex = -1;
			yIndex = -1;
			// SetParent with 0 detaches the palette from the button, so SetBounds can place it in
			// the screen coordinates that GetWindowRect returns.
			selmetor.common.API.SetWindowLong(PictureBox1.Handle.ToInt32(), -20, 136);
			selmetor.common.API.SetParent(PictureBox1.Handle.ToInt32(), 0);
			int left;
			int height = 124;
			int width = 154;
			selmetor.common.API.RECT r = new selmetor.common.API.RECT();

			selmetor.common.API.GetWindowRect(this.Handle.ToInt32(), ref r);
			// The palette normally lines up with the button's left edge; if it would pass the
			// right side of the primary screen, it aligns with the button's right edge. Example:
			// on a 1920-wide screen, r.Right = 1900 is not below 1766, so left = 1900 + 1 - 154 =
			// 1747.
			if (r.Right < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - width) {
				left = r.Left - 1;
			} else {
				left = r.Right + 1 - width;
			}
			// The palette is placed below the button when it fits on the primary screen;
			// otherwise it is placed above the button.
			if (r.Bottom < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - height) {
				PictureBox1.SetBounds(left, r.Bottom, width, height);
			} else {
				PictureBox1.SetBounds(left, r.Top - height, width, height);
			}
			PictureBox1.Visible = true;
			// Capture makes the palette receive the next click even outside it, which
			// PictureBox1_MouseDown uses to close it.
			selmetor.common.API.SetCapture(PictureBox1.Handle.ToInt32());
		}

		/// <summary>
		/// Each loop stops at the first column or row whose swatch, padded by 3 pixels, contains
		/// the point. A loop that finds none ends at 8 or 5, and the method returns false. Example:
		/// x = 30, y = 50 gives column 1 (23..41) and row 1 (47..65). Neighboring ranges share one
		/// pixel, such as x = 23, which goes to the lower index.
		/// </summary>
		private bool GetColorIndex(int x, int y, ref int xIndex, ref int yIndex)
		{
			for (xIndex = 0; xIndex <= 7; xIndex++) {
				if (x >= 8 + xIndex * 18 - 3 & x <= 8 + xIndex * 18 + 12 + 3) {
					break;
				}
			}
			for (yIndex = 0; yIndex <= 4; yIndex++) {
				if (y >= 32 + yIndex * 18 - 3 & y <= 32 + yIndex * 18 + 12 + 3) {
					break;
				}
			}
			if (xIndex >= 8 | yIndex >= 5) {
				return false;
			} else {
				return true;
			}
		}

		/// <summary>
		/// Setting Value stores the color without repainting.
		/// </summary>
		public int Value {
			get {
				return mintColor;
			}
			set {
				mintColor = value;
			}
		}

		public int ButtonType {
			get {
				return mintButtonType;
			}
			set {
				mintButtonType = value;
			}
		}


		void ColorButton_BackColorChanged (object sender, System.EventArgs e)
		{
			// Both fill colors follow BackColor, and the button is repainted.
			mDarkFillColor = ColorTranslator.ToWin32(Color.FromArgb(BackColor.ToArgb()));
			mFillColor = ColorTranslator.ToWin32(Color.FromArgb(BackColor.ToArgb()));
			Invalidate();
		}
	}

}
