using System;
using System.Runtime.InteropServices;

namespace PELTELOR.ElreVia.PInvoke
{
	/// <summary>gdi32 calls of the library. Off Windows (Mono) they do nothing.</summary>
	public static class Gdi32
	{
		/// <summary>Deletes a GDI object (a font handle from Font.ToHfont). Off Windows nothing is done.</summary>
		public static bool DeleteObject(IntPtr hObject)
		{
			if (!User32.IsWindows || hObject == IntPtr.Zero)
				return false;
			return NativeDeleteObject(hObject);
		}

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		private static extern bool NativeDeleteObject(IntPtr hObject);
	}
}
