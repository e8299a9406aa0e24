using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.PInvoke
{
	/// <summary>
	/// user32 calls of the library. Off Windows (Mono) they fall back to managed code.
	/// </summary>
	public static class User32
	{
		public const int HC_ACTION = 0;
		public const int SW_SHOWNA = 8;

		public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

		public enum WindowHookType
		{
			WH_KEYBOARD = 2,
			WH_MOUSE = 7
		}

		internal static bool IsWindows
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
		}

		/// <summary>
		/// The state of a virtual key: bit 0x8000 is set while it is down. Off Windows the
		/// modifier keys (Shift, Control, Menu) are answered from Control.ModifierKeys.
		/// </summary>
		public static short GetKeyState(int nVirtKey)
		{
			if (IsWindows)
				return NativeGetKeyState(nVirtKey);
			Keys modifiers = Control.ModifierKeys;
			bool bDown;
			switch (nVirtKey)
			{
				case (int)Keys.ShiftKey: bDown = (modifiers & Keys.Shift) != 0; break;
				case (int)Keys.ControlKey: bDown = (modifiers & Keys.Control) != 0; break;
				case (int)Keys.Menu: bDown = (modifiers & Keys.Alt) != 0; break;
				default: bDown = false; break;
			}
			return bDown ? unchecked((short)0x8000) : (short)0;
		}

		/// <summary>Installs a hook; off Windows no hook is installed and IntPtr.Zero is returned.</summary>
		public static IntPtr SetWindowsHookEx(WindowHookType idHook, HookProc lpfn, IntPtr hMod, int dwThreadId)
		{
			return IsWindows ? NativeSetWindowsHookEx(idHook, lpfn, hMod, dwThreadId) : IntPtr.Zero;
		}

		public static bool UnhookWindowsHookEx(IntPtr hhk)
		{
			return IsWindows && hhk != IntPtr.Zero && NativeUnhookWindowsHookEx(hhk);
		}

		public static IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam)
		{
			return IsWindows ? NativeCallNextHookEx(hhk, nCode, wParam, lParam) : IntPtr.Zero;
		}

		/// <summary>Shows a window; off Windows SW_SHOWNA shows the control without activating it.</summary>
		public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
		{
			if (IsWindows)
				return NativeShowWindow(hWnd, nCmdShow);
			Control control = Control.FromHandle(hWnd);
			if (control == null)
				return false;
			bool bWasVisible = control.Visible;
			control.Visible = nCmdShow != 0;
			return bWasVisible;
		}

		[DllImport("user32.dll", EntryPoint = "GetKeyState")]
		private static extern short NativeGetKeyState(int nVirtKey);

		[DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", SetLastError = true)]
		private static extern IntPtr NativeSetWindowsHookEx(WindowHookType idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

		[DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", SetLastError = true)]
		private static extern bool NativeUnhookWindowsHookEx(IntPtr hhk);

		[DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
		private static extern IntPtr NativeCallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}

	/// <summary>The data a WH_MOUSE hook receives.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MOUSEHOOKSTRUCT
	{
		public POINT pt;
		public IntPtr hwnd;
		public uint wHitTestCode;
		public IntPtr dwExtraInfo;
	}

	/// <summary>Window messages the library compares with.</summary>
	public enum WindowsMessages
	{
		WM_KEYDOWN = 0x0100
	}
}
