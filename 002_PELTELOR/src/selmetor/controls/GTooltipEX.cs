/*
 * Shows a balloon tooltip at a screen point by creating a native tooltips_class32 window through
 * the nested NativeWindow, adding one tracking tool with the text and activating it at that point.
 * Show destroys any existing window first, so each call rebuilds it with the stored maximum width
 * and optional title. Its messages return through TTNW into WndProc, where a mouse move hides the
 * tip.
 */
namespace selmetor.controls
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Drawing;
	using selmetor.common;

	public class GTooltipEX : Component
	{
		private const int TTF_TRACK = 0x0020;
		private const int TTM_TRACKACTIVATE = 0x0411;
		private const int TTM_TRACKPOSITION = 0x0412;
		private const int TTM_SETMAXTIPWIDTH = 0x0418;
		private const int TTM_ADDTOOLA = 0x0404;
		private const int TTM_ADDTOOLW = 0x0432;
		private const int TTM_SETTITLEA = 0x0420;
		private const int TTM_SETTITLEW = 0x0421;

		private TTNW ttnw;

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, TOOLINFO_T lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		internal static extern int SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

		public GTooltipEX()
		{
		}

		/// <summary>
		/// A mouse move deactivates and destroys the tip; every other message, including the one
		/// handed to Paint, reaches the default procedure.
		/// </summary>
		private void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case NativeDef.WM.MOUSEMOVE:
					Hide();
					break;
				case 0xF:
					Paint(ref m);
					break;
				default:
					ttnw.DefWndProc(ref m);
					break;
			}
		}

		private void Paint(ref Message m)
		{
			ttnw.DefWndProc(ref m);
		}

		private TOOLINFO_T CreateT(string text)
		{
			TOOLINFO_T ti = new TOOLINFO_T();
			ti.cbSize = Marshal.SizeOf(typeof(TOOLINFO_T));
			// TTF_TRACK makes this a tracking tool, placed by TTM_TRACKPOSITION and shown by
			// TTM_TRACKACTIVATE rather than following the cursor.
			ti.uFlags = TTF_TRACK;
			ti.lpszText = text;
			return ti;		
		}

		private void CreateHandle()
		{
			ttnw = new TTNW(this);
			CreateParams parms = new CreateParams();
			parms.ClassName = "tooltips_class32";
			parms.ExStyle = 8;// WS_EX_TOPMOST = 0x00000008;
			parms.Style = unchecked((int)0x80000000) | 0x00000040;// WS_POPUP = 0x80000000, TTS_BALLOON = 0x00000040;
			ttnw.CreateHandle(parms);
			API.SendMessage(Handle, TTM_ADDTOOLW, true, 0);
		}

		public void Show(string title, string text, GToolTipIcon ico, System.Drawing.Point p)
		{
			if(IsHandleCreate)
				Close();
			CreateHandle();
			API.SendMessage(Handle, TTM_SETMAXTIPWIDTH, 0, this.maxTipWidth);
			// A title is set only when non-empty; the icon's ordinal, Null 0 through Error 3,
			// travels as wParam.
			if(title != null && title != string.Empty)
				SendMessage(Handle, Marshal.SystemDefaultCharSize == 2 ? TTM_SETTITLEW : TTM_SETTITLEA, (int)ico, title);
			SendMessage(ttnw.Handle, Marshal.SystemDefaultCharSize == 2 ? TTM_ADDTOOLW : TTM_ADDTOOLA, 0, CreateT(text));
			// X goes in the low word and Y in the high word: (100, 50) gives 50 << 16 | 100 =
			// 3276900.
			API.SendMessage(ttnw.Handle, TTM_TRACKPOSITION, 0, p.Y << 16 | (p.X & 0xFFFF));	
			SendMessage(ttnw.Handle, TTM_TRACKACTIVATE, 1, CreateT(null));
		}

		public void Show(string text, System.Drawing.Point p)
		{
			Show(null, text, GToolTipIcon.Null, p);
		}

		public void Close()
		{
			Hide();
		}

		public void Hide()
		{
			if(IsHandleCreate)
			{
				SendMessage(ttnw.Handle, TTM_TRACKACTIVATE, 0, CreateT(null));
				ttnw.DestroyHandle();
			}
		}

		private bool IsHandleCreate
		{
			get
			{
				return Handle != IntPtr.Zero;
			}
		}

		private int maxTipWidth = 200;
		public int MaxTipWidth
		{
			get
			{
				return this.maxTipWidth;
			}
			set
			{
				// Only a changed value is sent and stored; Show reapplies the stored width to each
				// new window.
				if(this.maxTipWidth != value)
				{
					API.SendMessage(this.Handle, TTM_SETMAXTIPWIDTH, 0, value);
					this.maxTipWidth = value;
				}
			}
		}

		public IntPtr Handle
		{
			get
			{
				// Reads zero before the first Show and after Hide destroys the window.
				return ttnw == null ? IntPtr.Zero : ttnw.Handle;
			}
		}

		private class TTNW : NativeWindow
		{
			private GTooltipEX gt;

			public TTNW(GTooltipEX gt)
			{
				this.gt = gt;
			}

			protected override void WndProc(ref Message m)
			{
				gt.WndProc(ref m);
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		internal class TOOLINFO_T
		{
			public int cbSize;
			public int uFlags;
			public IntPtr hwnd;
			public IntPtr uId;
			public Rectangle rect;
			public IntPtr hinst;
			public string lpszText;
			public IntPtr lParam;
		}
	}
}
