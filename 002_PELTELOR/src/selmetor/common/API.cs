/*
 * The Win32 and GDI calls the skinned controls make, with the drawing helpers built on them.
 * On Windows each call goes to user32/gdi32. Elsewhere (Mono) the same calls run in managed code:
 * device contexts, bitmaps, fonts, brushes and regions are managed objects kept in a handle table,
 * a window handle is resolved with Control.FromHandle, and a DC that came from Graphics.GetHdc is
 * reopened with Graphics.FromHdc.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace selmetor.common
{
	public class API
	{
		public const int SRCCOPY = 0xCC0020;
		public const int SRCAND = 0x8800C6;
		public const int FW_NORMAL = 400;
		public const int TRANSPARENT = 1;
		public const int OPAQUE = 2;
		public const int DT_CENTER = 0x1;
		public const int DT_RIGHT = 0x2;
		public const int DT_VCENTER = 0x4;
		public const int DT_BOTTOM = 0x8;
		public const int DT_SINGLELINE = 0x20;
		public const int BF_LEFT = 0x1, BF_TOP = 0x2, BF_RIGHT = 0x4, BF_BOTTOM = 0x8;
		public const int BF_RECT = 0xF;
		public const int BDR_RAISEDOUTER = 0x1, BDR_SUNKENOUTER = 0x2, BDR_RAISEDINNER = 0x4, BDR_SUNKENINNER = 0x8;
		public const int HORZRES = 8;
		public const int VERTRES = 10;
		public const int LOGPIXELSY = 90;
		public const int DSS_MONO = 0x80;

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINTAPI
		{
			public int X;
			public int Y;
		}

		static readonly bool OnWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		#region Win32 declarations
		static class Win32
		{
			[DllImport("user32")] public static extern int ReleaseCapture();
			[DllImport("user32")] public static extern int SetCapture(int hwnd);
			[DllImport("user32")] public static extern int GetCapture();
			[DllImport("user32")] public static extern int GetClientRect(int hwnd, ref RECT r);
			[DllImport("user32")] public static extern int GetWindowRect(int hwnd, ref RECT r);
			[DllImport("user32")] public static extern int GetCursorPos(ref POINTAPI p);
			[DllImport("user32")] public static extern int SetWindowLong(int hwnd, int index, int value);
			[DllImport("user32")] public static extern int SetParent(int child, int parent);
			[DllImport("user32")] public static extern int SendMessage(int hwnd, int msg, int wParam, ref int lParam);
			[DllImport("user32")] public static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
			[DllImport("user32")] public static extern bool PostMessage(IntPtr hwnd, int msg, int wParam, int lParam);
			[DllImport("user32")] public static extern IntPtr GetWindowDC(IntPtr hwnd);
			[DllImport("user32")] public static extern int ReleaseDC(int hwnd, IntPtr hdc);
			[DllImport("user32")] public static extern int SetWindowRgn(IntPtr hwnd, int rgn, bool redraw);
			[DllImport("user32", CharSet = CharSet.Auto)] public static extern int DrawText(IntPtr hdc, string text, int len, ref RECT r, int format);
			[DllImport("user32")] public static extern bool DrawEdge(IntPtr hdc, ref RECT r, int edge, int flags);
			[DllImport("user32")] public static extern bool DrawIconEx(IntPtr hdc, int x, int y, IntPtr icon, int w, int h, int step, int brush, int flags);
			[DllImport("user32")] public static extern bool DrawState(IntPtr hdc, int brush, int func, IntPtr data, int wData, int x, int y, int cx, int cy, int flags);
			[DllImport("gdi32")] public static extern int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int w, int h);
			[DllImport("gdi32")] public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
			[DllImport("gdi32")] public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int w, int h);
			[DllImport("gdi32")] public static extern int SelectObject(IntPtr hdc, int obj);
			[DllImport("gdi32")] public static extern int DeleteObject(int obj);
			[DllImport("gdi32")] public static extern int DeleteDC(IntPtr hdc);
			[DllImport("gdi32")] public static extern int GetDeviceCaps(IntPtr hdc, int index);
			[DllImport("gdi32")] public static extern int SetBkMode(IntPtr hdc, int mode);
			[DllImport("gdi32")] public static extern int CreateSolidBrush(int color);
			[DllImport("gdi32")] public static extern bool BitBlt(IntPtr dst, int x, int y, int w, int h, IntPtr src, int sx, int sy, int rop);
			[DllImport("gdi32", CharSet = CharSet.Auto)] public static extern int CreateFont(int h, int w, int esc, int orient, int weight, int italic, int underline, int strike, int charset, int outPrec, int clipPrec, int quality, int pitch, string face);
		}
		#endregion

		#region managed handle table (off Windows)
		/// <summary>A memory device context: the selected bitmap, font and background mode.</summary>
		class MemDC
		{
			public int BitmapHandle;
			public Bitmap Bitmap;
			public Graphics Graphics;
			public int FontHandle;
			public int BkMode = OPAQUE;
		}

		static readonly Dictionary<int, object> objects = new Dictionary<int, object>();
		static readonly Dictionary<long, Graphics> windowDCs = new Dictionary<long, Graphics>();
		static int nextHandle = 0x10000;
		static Control captured;

		static int Add(object o)
		{
			lock (objects)
			{
				int h = nextHandle++;
				objects[h] = o;
				return h;
			}
		}

		static T Get<T>(long h) where T : class
		{
			object o;
			lock (objects)
				return (h > int.MaxValue || h < int.MinValue) ? null : (objects.TryGetValue((int)h, out o) ? o as T : null);
		}

		static Control Ctl(long hwnd)
		{
			return hwnd == 0 ? null : Control.FromHandle(new IntPtr(hwnd));
		}

		/// <summary>
		/// A Graphics over any DC: a memory DC's own, or (Windows, or a DC from Graphics.GetHdc) a new
		/// one that the caller disposes; owned tells which.
		/// </summary>
		static Graphics GraphicsOf(IntPtr hdc, out bool owned)
		{
			MemDC dc = OnWindows ? null : Get<MemDC>(hdc.ToInt64());
			owned = dc == null;
			if (dc != null)
				return dc.Graphics;
			return Graphics.FromHdc(hdc);
		}

		static Color ToColor(int win32)
		{
			return ColorTranslator.FromWin32(win32);
		}
		#endregion

		#region windows, capture and messages
		public static int ReleaseCapture()
		{
			if (OnWindows) return Win32.ReleaseCapture();
			if (captured != null && !captured.IsDisposed) captured.Capture = false;
			captured = null;
			return 1;
		}

		public static int SetCapture(int hwnd)
		{
			if (OnWindows) return Win32.SetCapture(hwnd);
			Control c = Ctl(hwnd);
			int old = GetCapture();
			// As with X11 pointer grabs, a window that is not shown cannot take the capture.
			// Mono drops the pointer grab as a mouse handler of another control returns, yet Capture
			// still reads true and setting it again does nothing: clear it first, and grab again
			// once the handler that called has returned.
			if (c != null && c.Visible)
			{
				captured = c;
				MethodInvoker grab = delegate { if (captured == c && c.Visible) { c.Capture = false; c.Capture = true; } };
				grab();
				c.BeginInvoke(grab);
			}
			return old;
		}

		public static int GetCapture()
		{
			if (OnWindows) return Win32.GetCapture();
			return captured != null && !captured.IsDisposed && captured.Capture ? captured.Handle.ToInt32() : 0;
		}

		public static int GetClientRect(int hwnd, ref RECT r)
		{
			if (OnWindows) return Win32.GetClientRect(hwnd, ref r);
			Control c = Ctl(hwnd);
			if (c == null) return 0;
			SetRect(ref r, 0, 0, c.ClientSize.Width, c.ClientSize.Height);
			return 1;
		}

		public static int GetWindowRect(int hwnd, ref RECT r)
		{
			if (OnWindows) return Win32.GetWindowRect(hwnd, ref r);
			Control c = Ctl(hwnd);
			if (c == null) return 0;
			Rectangle b = c.Parent == null ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds);
			SetRect(ref r, b.Left, b.Top, b.Right, b.Bottom);
			return 1;
		}

		public static int GetCursorPos(ref POINTAPI p)
		{
			if (OnWindows) return Win32.GetCursorPos(ref p);
			Point m = Cursor.Position;
			p.X = m.X;
			p.Y = m.Y;
			return 1;
		}

		public static int SetWindowLong(int hwnd, int index, int value)
		{
			if (OnWindows) return Win32.SetWindowLong(hwnd, index, value);
			// The extended styles (topmost tool window) are given by the popup host of SetParent.
			return 0;
		}

		/// <summary>
		/// Off Windows a child given to the desktop (parent 0) moves into a borderless topmost popup
		/// form; from then on the child's Location is read as a screen position and moves the popup.
		/// </summary>
		public static int SetParent(int child, int parent)
		{
			if (OnWindows) return Win32.SetParent(child, parent);
			Control c = Ctl(child);
			if (c == null) return 0;
			Control old = c.Parent;
			if (parent != 0)
			{
				c.Parent = Ctl(parent);
			}
			else if (!(old is PopupHost))
			{
				PopupHost host = new PopupHost(c);
				host.Owner = old == null ? null : old.FindForm();
			}
			return old == null ? 0 : old.Handle.ToInt32();
		}

		/// <summary>
		/// A borderless topmost window standing for the desktop parent. It stays shown (off screen
		/// while the child is hidden) so that the child's Visible is the child's own state.
		/// </summary>
		class PopupHost : Form
		{
			private static readonly Point OffScreen = new Point(-30000, -30000);
			private readonly Control child;
			private Point position;

			public PopupHost(Control child)
			{
				this.child = child;
				FormBorderStyle = FormBorderStyle.None;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.Manual;
				TopMost = true;
				position = child.Parent == null ? child.Location : child.Parent.PointToScreen(child.Location);
				Bounds = new Rectangle(OffScreen, child.Size);
				CreateHandle(); // the child's window moves into this one only if it exists
				Controls.Add(child);
				child.Location = Point.Empty;
				child.LocationChanged += delegate { Follow(); };
				child.SizeChanged += delegate { Follow(); };
				child.VisibleChanged += delegate { Follow(); if (child.Visible) SetCapture(child.Handle.ToInt32()); };
				Show();
				Follow();
			}

			protected override bool ShowWithoutActivation
			{
				get { return true; }
			}

			private void Follow()
			{
				if (child.Location != Point.Empty)
				{
					position = child.Location;
					child.Location = Point.Empty;
				}
				ClientSize = child.Size;
				Location = child.Visible ? position : OffScreen;
				if (child.Visible) BringToFront();
			}
		}

		public static int SendMessage(int hwnd, int msg, int wParam, ref int lParam)
		{
			if (OnWindows) return Win32.SendMessage(hwnd, msg, wParam, ref lParam);
			return Managed(new IntPtr(hwnd), msg).ToInt32();
		}

		public static IntPtr SendMessage(IntPtr hwnd, int msg, int wParam, int lParam)
		{
			if (OnWindows) return Win32.SendMessage(hwnd, msg, new IntPtr(wParam), new IntPtr(lParam));
			return Managed(hwnd, msg);
		}

		public static IntPtr SendMessage(IntPtr hwnd, int msg, bool wParam, int lParam)
		{
			return SendMessage(hwnd, msg, wParam ? 1 : 0, lParam);
		}

		public static IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (OnWindows) return Win32.SendMessage(hwnd, msg, wParam, lParam);
			return Managed(hwnd, msg);
		}

		/// <summary>The queries the controls send, answered from the managed control; others give 0.</summary>
		static IntPtr Managed(IntPtr hwnd, int msg)
		{
			Control c = Control.FromHandle(hwnd);
			switch (msg)
			{
				case 0x1A1: // LB_GETITEMHEIGHT
					return new IntPtr(c is ListBox ? ((ListBox)c).ItemHeight : 0);
				case 0x7F: // WM_GETICON
					Form f = c as Form;
					return f != null && f.Icon != null ? f.Icon.Handle : IntPtr.Zero;
			}
			return IntPtr.Zero;
		}

		public static bool PostMessage(IntPtr hwnd, int msg, int wParam, int lParam)
		{
			if (OnWindows) return Win32.PostMessage(hwnd, msg, wParam, lParam);
			// SC_CONTEXTHELP: the form's help is asked for, as the help mode would on a click.
			Form f = Control.FromHandle(hwnd) as Form;
			System.Reflection.MethodInfo help = typeof(Form).GetMethod("OnHelpButtonClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (f == null || help == null || msg != NativeDef.WM.SYSCOMMAND || wParam != NativeDef.SysCommand.ContextHelp)
				return false;
			f.BeginInvoke(new MethodInvoker(delegate { help.Invoke(f, new object[] { new System.ComponentModel.CancelEventArgs() }); }));
			return true;
		}

		public static IntPtr GetWindowDC(IntPtr hwnd)
		{
			if (OnWindows) return Win32.GetWindowDC(hwnd);
			Control c = Control.FromHandle(hwnd);
			if (c == null) return IntPtr.Zero;
			Graphics g = c.CreateGraphics();
			IntPtr hdc = g.GetHdc();
			lock (windowDCs) windowDCs[hdc.ToInt64()] = g;
			return hdc;
		}

		public static int ReleaseDC(int hwnd, IntPtr hdc)
		{
			if (OnWindows) return Win32.ReleaseDC(hwnd, hdc);
			Graphics g;
			lock (windowDCs)
			{
				if (!windowDCs.TryGetValue(hdc.ToInt64(), out g)) return 0;
				windowDCs.Remove(hdc.ToInt64());
			}
			g.ReleaseHdc(hdc);
			g.Dispose();
			return 1;
		}

		public static int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int w, int h)
		{
			if (OnWindows) return Win32.CreateRoundRectRgn(x1, y1, x2, y2, w, h);
			GraphicsPath path = new GraphicsPath();
			Rectangle r = Rectangle.FromLTRB(x1, y1, x2 - 1, y2 - 1);
			path.AddArc(r.Left, r.Top, w, h, 180, 90);
			path.AddArc(r.Right - w, r.Top, w, h, 270, 90);
			path.AddArc(r.Right - w, r.Bottom - h, w, h, 0, 90);
			path.AddArc(r.Left, r.Bottom - h, w, h, 90, 90);
			path.CloseFigure();
			return Add(new Region(path));
		}

		public static int SetWindowRgn(IntPtr hwnd, int rgn, bool redraw)
		{
			if (OnWindows) return Win32.SetWindowRgn(hwnd, rgn, redraw);
			Control c = Control.FromHandle(hwnd);
			Region region = Get<Region>(rgn);
			if (c == null || region == null) return 0;
			lock (objects) objects.Remove(rgn); // the window owns the region now
			c.Region = region;
			return 1;
		}
		#endregion

		#region device contexts and GDI objects
		public static IntPtr CreateCompatibleDC(IntPtr hdc)
		{
			if (OnWindows) return Win32.CreateCompatibleDC(hdc);
			return new IntPtr(Add(new MemDC()));
		}

		public static IntPtr CreateCompatibleBitmap(IntPtr hdc, int w, int h)
		{
			if (OnWindows) return Win32.CreateCompatibleBitmap(hdc, w, h);
			return new IntPtr(Add(new Bitmap(Math.Max(w, 1), Math.Max(h, 1))));
		}

		/// <summary>Selects a bitmap or a font into a DC and returns the object it replaces.</summary>
		public static int SelectObject(IntPtr hdc, int obj)
		{
			if (OnWindows) return Win32.SelectObject(hdc, obj);
			MemDC dc = Get<MemDC>(hdc.ToInt64());
			if (dc == null) return 0;
			object o = Get<object>(obj);
			int old = 0;
			if (o is Bitmap)
			{
				old = dc.BitmapHandle;
				if (dc.Graphics != null) dc.Graphics.Dispose();
				dc.BitmapHandle = obj;
				dc.Bitmap = (Bitmap)o;
				dc.Graphics = Graphics.FromImage(dc.Bitmap);
			}
			else if (o is Font)
			{
				old = dc.FontHandle;
				dc.FontHandle = obj;
			}
			return old;
		}

		/// <summary>As in GDI, an object still selected into a DC is not deleted.</summary>
		public static int DeleteObject(int obj)
		{
			if (OnWindows) return Win32.DeleteObject(obj);
			lock (objects)
			{
				object o;
				if (obj == 0 || !objects.TryGetValue(obj, out o)) return 0;
				foreach (object d in objects.Values)
				{
					MemDC dc = d as MemDC;
					if (dc != null && (dc.BitmapHandle == obj || dc.FontHandle == obj)) return 0;
				}
				objects.Remove(obj);
				IDisposable disposable = o as IDisposable;
				if (disposable != null) disposable.Dispose();
			}
			return 1;
		}

		public static int DeleteDC(IntPtr hdc)
		{
			if (OnWindows) return Win32.DeleteDC(hdc);
			MemDC dc = Get<MemDC>(hdc.ToInt64());
			if (dc == null) return 0;
			lock (objects)
			{
				objects.Remove(hdc.ToInt32());
				if (dc.BitmapHandle != 0) objects.Remove(dc.BitmapHandle);
			}
			if (dc.Graphics != null) dc.Graphics.Dispose();
			if (dc.Bitmap != null) dc.Bitmap.Dispose();
			return 1;
		}

		public static int GetDeviceCaps(IntPtr hdc, int index)
		{
			if (OnWindows) return Win32.GetDeviceCaps(hdc, index);
			switch (index)
			{
				case HORZRES: return Screen.PrimaryScreen.Bounds.Width;
				case VERTRES: return Screen.PrimaryScreen.Bounds.Height;
				case LOGPIXELSY: return 96;
			}
			return 0;
		}

		public static int SetBkMode(IntPtr hdc, int mode)
		{
			if (OnWindows) return Win32.SetBkMode(hdc, mode);
			MemDC dc = Get<MemDC>(hdc.ToInt64());
			if (dc == null) return 0;
			int old = dc.BkMode;
			dc.BkMode = mode;
			return old;
		}

		public static int CreateSolidBrush(int color)
		{
			if (OnWindows) return Win32.CreateSolidBrush(color);
			return Add(new SolidBrush(ToColor(color)));
		}

		public static int CreateFont(int h, int w, int esc, int orient, int weight, int italic, int underline, int strike,
			int charset, int outPrec, int clipPrec, int quality, int pitch, string face)
		{
			if (OnWindows) return Win32.CreateFont(h, w, esc, orient, weight, italic, underline, strike, charset, outPrec, clipPrec, quality, pitch, face);
			FontStyle style = (weight >= 700 ? FontStyle.Bold : 0) | (italic != 0 ? FontStyle.Italic : 0)
				| (underline != 0 ? FontStyle.Underline : 0) | (strike != 0 ? FontStyle.Strikeout : 0);
			// A negative height is the character height in pixels.
			return Add(new Font(face, Math.Max(Math.Abs(h), 1), style, GraphicsUnit.Pixel));
		}

		public static int MulDiv(double number, double numerator, double denominator)
		{
			return (int)Math.Round(number * numerator / denominator);
		}

		public static int lStrLen(string s)
		{
			return s == null ? 0 : s.Length;
		}

		public static void SetRect(ref RECT r, int left, int top, int right, int bottom)
		{
			r.Left = left;
			r.Top = top;
			r.Right = right;
			r.Bottom = bottom;
		}

		public static bool BitBlt(IntPtr dst, int x, int y, int w, int h, IntPtr src, int sx, int sy, int rop)
		{
			if (OnWindows) return Win32.BitBlt(dst, x, y, w, h, src, sx, sy, rop);
			MemDC source = Get<MemDC>(src.ToInt64());
			if (source == null || source.Bitmap == null) return false;
			bool owned;
			Graphics g = GraphicsOf(dst, out owned);
			g.DrawImage(source.Bitmap, new Rectangle(x, y, w, h), new Rectangle(sx, sy, w, h), GraphicsUnit.Pixel);
			if (owned) g.Dispose();
			return true;
		}
		#endregion

		#region drawing
		public static int DrawText(IntPtr hdc, string text, int len, ref RECT r, int format)
		{
			if (OnWindows) return Win32.DrawText(hdc, text, len, ref r, format);
			MemDC dc = Get<MemDC>(hdc.ToInt64());
			if (dc == null || dc.Graphics == null || text == null) return 0;
			Font font = Get<Font>(dc.FontHandle) ?? Control.DefaultFont;
			StringFormat sf = new StringFormat();
			sf.Alignment = (format & DT_CENTER) != 0 ? StringAlignment.Center : (format & DT_RIGHT) != 0 ? StringAlignment.Far : StringAlignment.Near;
			sf.LineAlignment = (format & DT_SINGLELINE) == 0 ? StringAlignment.Near
				: (format & DT_VCENTER) != 0 ? StringAlignment.Center : (format & DT_BOTTOM) != 0 ? StringAlignment.Far : StringAlignment.Near;
			if ((format & DT_SINGLELINE) != 0) sf.FormatFlags |= StringFormatFlags.NoWrap;
			RectangleF rf = RectangleF.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
			if (dc.BkMode == OPAQUE) dc.Graphics.FillRectangle(Brushes.White, rf);
			dc.Graphics.DrawString(text.Substring(0, Math.Min(Math.Max(len, 0), text.Length)), font, Brushes.Black, rf, sf);
			return (int)font.GetHeight(dc.Graphics);
		}

		/// <summary>Draws a 3D edge: raised or sunken lines on the sides the flags name.</summary>
		public static bool DrawEdge(IntPtr hdc, ref RECT r, int edge, int flags)
		{
			if (OnWindows) return Win32.DrawEdge(hdc, ref r, edge, flags);
			MemDC dc = Get<MemDC>(hdc.ToInt64());
			if (dc == null || dc.Graphics == null) return false;
			bool sunken = (edge & (BDR_SUNKENOUTER | BDR_SUNKENINNER)) != 0 && (edge & BDR_RAISEDOUTER) == 0;
			Pen light = sunken ? SystemPens.ControlDark : SystemPens.ControlLightLight;
			Pen dark = sunken ? SystemPens.ControlLightLight : SystemPens.ControlDark;
			int right = r.Right - 1, bottom = r.Bottom - 1;
			if ((flags & BF_LEFT) != 0) dc.Graphics.DrawLine(light, r.Left, r.Top, r.Left, bottom);
			if ((flags & BF_TOP) != 0) dc.Graphics.DrawLine(light, r.Left, r.Top, right, r.Top);
			if ((flags & BF_RIGHT) != 0) dc.Graphics.DrawLine(dark, right, r.Top, right, bottom);
			if ((flags & BF_BOTTOM) != 0) dc.Graphics.DrawLine(dark, r.Left, bottom, right, bottom);
			return true;
		}

		static Bitmap IconBitmap(IntPtr hIcon)
		{
			return Icon.FromHandle(hIcon).ToBitmap();
		}

		public static bool DrawIconEx(IntPtr hdc, int x, int y, IntPtr hIcon, int w, int h, int step, int brush, int flags)
		{
			if (OnWindows) return Win32.DrawIconEx(hdc, x, y, hIcon, w, h, step, brush, flags);
			MemDC dc = Get<MemDC>(hdc.ToInt64());
			if (dc == null || dc.Graphics == null || hIcon == IntPtr.Zero) return false;
			using (Bitmap b = IconBitmap(hIcon))
				dc.Graphics.DrawImage(b, new Rectangle(x, y, w == 0 ? b.Width : w, h == 0 ? b.Height : h));
			return true;
		}

		/// <summary>Only the icon kind is drawn; with DSS_MONO its shape is filled with the brush.</summary>
		public static bool DrawState(IntPtr hdc, int hBrush, int func, IntPtr data, int wData, int x, int y, int cx, int cy, int flags)
		{
			if (OnWindows) return Win32.DrawState(hdc, hBrush, func, data, wData, x, y, cx, cy, flags);
			MemDC dc = Get<MemDC>(hdc.ToInt64());
			if (dc == null || dc.Graphics == null || (flags & 0xF) != 3) return false;
			SolidBrush brush = Get<SolidBrush>(hBrush);
			using (Bitmap b = IconBitmap(data))
			{
				if ((flags & DSS_MONO) != 0 && brush != null)
					for (int i = 0; i < b.Width; i++)
						for (int j = 0; j < b.Height; j++)
							if (b.GetPixel(i, j).A > 0) b.SetPixel(i, j, brush.Color);
				dc.Graphics.DrawImage(b, new Rectangle(x, y, cx == 0 ? b.Width : cx, cy == 0 ? b.Height : cy));
			}
			return true;
		}

		/// <summary>
		/// A memory DC holding a bitmap the size of the screen, ready to draw on and BitBlt from;
		/// the caller deletes it with DeleteDC.
		/// </summary>
		public static IntPtr CreateMemoryDC(IntPtr hdc)
		{
			IntPtr mem = CreateCompatibleDC(hdc);
			IntPtr bitmap = CreateCompatibleBitmap(hdc, GetDeviceCaps(hdc, HORZRES), GetDeviceCaps(hdc, VERTRES));
			DeleteObject(SelectObject(mem, bitmap.ToInt32()));
			DeleteObject(bitmap.ToInt32());
			return mem;
		}

		/// <summary>
		/// A rectangle outlined in borderColor with a pen penWidth wide; it is filled with fillColor
		/// unless hollow is true.
		/// </summary>
		public static void DrawRectangle(IntPtr hdc, int x, int y, int w, int h, int borderColor, int fillColor, ref bool hollow, int penWidth)
		{
			bool owned;
			Graphics g = GraphicsOf(hdc, out owned);
			if (!hollow)
				using (SolidBrush b = new SolidBrush(ToColor(fillColor)))
					g.FillRectangle(b, x, y, w, h);
			using (Pen p = new Pen(ToColor(borderColor), penWidth))
			{
				p.Alignment = PenAlignment.Inset;
				g.DrawRectangle(p, x, y, w - 1, h - 1);
			}
			if (owned) g.Dispose();
		}

		/// <summary>A line in color, width pixels wide; style is a DashStyle value (0 solid).</summary>
		public static void DrawLine(IntPtr hdc, int x1, int y1, int x2, int y2, int color, int width, int style)
		{
			bool owned;
			Graphics g = GraphicsOf(hdc, out owned);
			using (Pen p = new Pen(ToColor(color), width))
			{
				p.DashStyle = (DashStyle)Math.Min(Math.Max(style, 0), 4);
				g.DrawLine(p, x1, y1, x2, y2);
			}
			if (owned) g.Dispose();
		}

		/// <summary>
		/// Copies part of a picture into the DC. SRCAND keeps the darker of picture and background,
		/// so white in the picture leaves the background and black draws; other codes copy.
		/// </summary>
		public static void DrawPictureEx(IntPtr hdc, long x, long y, long w, long h, Image picture,
			long srcX, long srcY, long srcW, long srcH, long rop)
		{
			if (picture == null) return;
			bool owned;
			Graphics g = GraphicsOf(hdc, out owned);
			ImageAttributes attr = new ImageAttributes();
			if (rop == SRCAND)
				attr.SetColorKey(Color.FromArgb(250, 250, 250), Color.White);
			g.DrawImage(picture, new Rectangle((int)x, (int)y, (int)w, (int)h), srcX, srcY, srcW, srcH, GraphicsUnit.Pixel, attr);
			attr.Dispose();
			if (owned) g.Dispose();
		}

		/// <summary>
		/// Scales each channel of a Win32 colour by factor, capped at 255: 0.97 gives a slightly
		/// darker shade.
		/// </summary>
		public static int GetDarkColor(int color, float factor)
		{
			int r = Math.Min(255, (int)((color & 0xFF) * factor));
			int g = Math.Min(255, (int)(((color >> 8) & 0xFF) * factor));
			int b = Math.Min(255, (int)(((color >> 16) & 0xFF) * factor));
			return r | (g << 8) | (b << 16);
		}
		#endregion
	}
}
