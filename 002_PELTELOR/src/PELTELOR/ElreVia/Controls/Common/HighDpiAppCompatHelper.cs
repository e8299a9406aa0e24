/*
 * Opts the running executable out of DPI scaling for the current user by writing the ~ DPIUNAWARE
 * layer under the per-user AppCompatFlags Layers key. Windows reads that key only when a process
 * starts, so a new write sets restartRequired. Any exception makes the method return false.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;

namespace PELTELOR.ElreVia.Controls.Common
{
	public static class HighDpiAppCompatHelper
	{
		public static bool SetupAppCompat(out bool restartRequired)
		{
			restartRequired = false;
			RegistryKey rkLayers = null;
			try
			{
				rkLayers = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);

				var exeImage = Process.GetCurrentProcess().MainModule.FileName;
				var keyName = rkLayers?.GetValueNames()?.FirstOrDefault(name => String.Equals(name, exeImage, StringComparison.OrdinalIgnoreCase));

				// A missing key gives a null rkLayers and so counts as not disabled. Only an
				// exact, case-insensitive match counts as disabled, so a value that lists other
				// layers too is replaced by this layer alone.
				var alreadyDisabled = String.Equals(keyName != null ? rkLayers?.GetValue(keyName, null) as string : null, "~ DPIUNAWARE", StringComparison.OrdinalIgnoreCase);

				if (alreadyDisabled == false)
				{
					rkLayers?.Dispose();
					rkLayers = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers");
					rkLayers.SetValue(exeImage, "~ DPIUNAWARE");
					restartRequired = true;
				}
				return true;
			}
			catch
			{
				restartRequired = false;
				return false;
			}
			finally
			{
				rkLayers?.Dispose();
			}
		}
	}
}
