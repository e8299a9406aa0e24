using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace PELTELOR.ElreVia.PInvoke
{
	/// <summary>
	/// kernel32 calls of the library. The file functions are Windows-only; GetCurrentThreadId
	/// falls back to the managed thread id off Windows.
	/// </summary>
	public static class Kernel32
	{
		public static int GetCurrentThreadId()
		{
			return User32.IsWindows ? NativeGetCurrentThreadId() : Thread.CurrentThread.ManagedThreadId;
		}

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
		private static extern int NativeGetCurrentThreadId();

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CreateDirectory(string lpPathName, IntPtr lpSecurityAttributes);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool RemoveDirectory(string lpPathName);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFindHandle FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool FindNextFile(SafeFindHandle hFindFile, out WIN32_FIND_DATA lpFindFileData);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool FindClose(IntPtr hFindFile);

		/// <summary>INVALID_FILE_ATTRIBUTES (0xFFFFFFFF) on failure.</summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern uint GetFileAttributes(string lpFileName);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetFileAttributes(string lpFileName, FileAttributes dwFileAttributes);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteFile(string lpFileName);
	}

	/// <summary>Win32 error codes the library checks.</summary>
	public static class Kernel32Error
	{
		public const int ERROR_FILE_NOT_FOUND = 2;
		public const int ERROR_PATH_NOT_FOUND = 3;
		public const int ERROR_ACCESS_DENIED = 5;
		public const int ERROR_INVALID_DRIVE = 15;
		public const int ERROR_NO_MORE_FILES = 18;
		public const int ERROR_INVALID_NAME = 123;
		public const int ERROR_ALREADY_EXISTS = 183;
		public const int ERROR_FILENAME_EXCED_RANGE = 206;
		public const int ERROR_DIR_NOT_EMPTY = 145;
		public const int ERROR_DIRECTORY = 267;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct WIN32_FIND_DATA
	{
		public FileAttributes dwFileAttributes;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
		public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
		public int nFileSizeHigh;
		public int nFileSizeLow;
		public int dwReserved0;
		public int dwReserved1;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string cFileName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
		public string cAlternateFileName;
	}

	/// <summary>A find handle from FindFirstFile, closed by FindClose.</summary>
	public sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeFindHandle() : base(true) { }

		protected override bool ReleaseHandle()
		{
			return Kernel32.FindClose(handle);
		}
	}
}
