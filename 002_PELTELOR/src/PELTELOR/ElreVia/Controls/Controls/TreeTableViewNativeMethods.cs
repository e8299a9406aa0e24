/*
 * Reads a ListView's scroll position through the Win32 GetScrollInfo call. GetScrollPosition
 * requests only the position with SIF_POS and returns nPos, or -1 when the call fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	static class TreeTableViewNativeMethods
	{
		private const int SB_HORZ = 0x0;
		private const int SB_VERT = 0x1;

		private const int SIF_POS = 0x4;

		[DllImport("user32.dll", EntryPoint = "GetScrollInfo", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern bool GetScrollInfo(IntPtr hWnd, int fnBar, SCROLLINFO scrollInfo);

		public static int GetScrollPosition(ListView lv, bool horizontalBar)
		{
			// 0 and 1 are the values of SB_HORZ and SB_VERT.
			int style = horizontalBar ? 0 : 1;

			SCROLLINFO si = new SCROLLINFO();
			si.fMask = SIF_POS;

			if (GetScrollInfo(lv.Handle, style, si))
			{
				return si.nPos;
			}

			return -1;
		}

		/// <summary>
		/// Declared as a class with sequential layout, so it is passed by reference and fields keep
		/// the native order, letting the call fill nPos in place.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class SCROLLINFO
		{
			/// <summary>
			/// Win32 requires cbSize to hold the structure's size before the call.
			/// </summary>
			public int cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
			public int fMask;
			public int nMin;
			public int nMax;
			public int nPage;
			public int nPos;
			public int nTrackPos;
		}
	}
}
