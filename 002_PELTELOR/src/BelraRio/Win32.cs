using System;
using System.Runtime.InteropServices;

namespace BelraRio
{
    /// <summary>
    /// The shell and GDI calls the controls make. Off Windows they do nothing and report failure.
    /// </summary>
    public static class Win32
    {
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeSHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool NativeDeleteObject(IntPtr hObject);

        public static IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags)
        {
            return IsWindows ? NativeSHGetFileInfo(pszPath, dwFileAttributes, ref psfi, cbSizeFileInfo, uFlags) : IntPtr.Zero;
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            return IsWindows && NativeDeleteObject(hObject);
        }
    }
}
