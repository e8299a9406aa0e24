/*
 * Win32 interop declarations for a tooltip window. A caller fills a TOOLINFO and passes it by
 * reference through one SendMessage overload, and the other overload sends messages with plain
 * integer parameters. SetWindowPos, together with the WS_POPUP and HWND_TOPMOST values, handles
 * window style and z-order.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ToolTipLibrary
{
	/// <summary>
	/// Declaration of external Win32 calls
	/// </summary>
	public sealed class NativeMethods
	{
		/// <summary>
		/// Used in SendMessage to create/delete the tooltip control in the
		/// encapsulated class
		/// </summary>
		public struct TOOLINFO
		{
			public int cbSize;
			public int flags;
			public IntPtr hwnd;
			public IntPtr uId;
			public RECT rect;
			public IntPtr hinst;
			/// <summary>
			/// LPTStr marshals the text as a pointer to a string in the platform's default
			/// character width.
			/// </summary>
			[MarshalAs(UnmanagedType.LPTStr)]
			public String text;
			public IntPtr lparam;


			/// <summary>
			/// Initialize a TOOLINFO structure with default (zero) values
			/// </summary>
			/// <param name="flags">tooltip behaviour flags</param>
			public TOOLINFO(int flags)
			{
				// cbSize is set to the marshalled size of the struct, which the receiving side
				// uses to recognise the layout.
				this.cbSize = Marshal.SizeOf(typeof(TOOLINFO));
				this.flags = flags;

                hwnd = IntPtr.Zero;
                uId = IntPtr.Zero;
                rect = new RECT(0,0,0,0);
                hinst = IntPtr.Zero;
                text = "";
                lparam = IntPtr.Zero;
			}
		}


		/// <summary>
		/// Latest tooltip control specific position rectangle
		/// </summary>
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			/// <summary>
			/// Initialize a RECT structure with the given edges
			/// </summary>
			public RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			/// <summary>
			/// Initialize a RECT structure with start value and size
			/// </summary>
			/// <param name="topLeft">rectangle top-left corner</param>
			/// <param name="size">rectangle size</param>
			public RECT(Point topLeft, Size size)
			{
				this.left = topLeft.X;
				this.top = topLeft.Y;
				// right and bottom are the edges derived from the size; for example, a top-left of
				// (10, 20) and a size of 30 by 40 give right 40 and bottom 60.
				this.right = topLeft.X + size.Width;
				this.bottom = topLeft.Y + size.Height;
			}
		}


		/// <summary>
		/// The unchecked cast keeps the bit pattern of a value above int.MaxValue, which gives a
		/// negative int.
		/// </summary>
		public const int WS_POPUP = unchecked ((int) 0x80000000);
		public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);


		[DllImport("user32")]
		public static extern bool SetWindowPos(IntPtr hWnd,
			IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		[DllImport("user32")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg,
			int wParam, ref TOOLINFO lParam);

		[DllImport("user32")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg,
			int wParam, int lParam);


		/// <summary>
		/// The private constructor stops instances; the class only holds static declarations and
		/// nested types.
		/// </summary>
		private NativeMethods()
		{
		}
	}
}
