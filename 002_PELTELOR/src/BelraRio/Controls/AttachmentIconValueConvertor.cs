/*
 * Turns an attachment Uri into something an image binding can show. Links whose scheme is ftp,
 * http or https get the shared "Url" image resource. Any other link gets its icon from IconHelper,
 * and that icon is saved as a PNG in a temp file; the file path is cached per original link
 * string. If there is no icon, the "Unknown" resource is returned. The cache is static and shared
 * by every converter instance, and a handler registered once deletes its files when the process
 * exits. Only Convert is implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using BelraRio.Utilities;
using BelraRio.Framework;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;

namespace BelraRio.Controls
{
    public class AttachmentIconValueConvertor : IValueConverter
    {
        /// <summary>
        /// Matched against resourceUri.Scheme by exact string, so other schemes fall through to the
        /// file-icon path.
        /// </summary>
        readonly string[] weburlSchemes = new string[] { "ftp", "http", "https" };
        // One PNG temp file per link, reused by later conversions and deleted when the process exits.
        static readonly Dictionary<string, string> iconFiles = new Dictionary<string, string>();

        static AttachmentIconValueConvertor()
        {
            // The static constructor runs once per AppDomain, so this handler is attached once and
            // removes every temp file recorded in iconFiles at that moment.
            AppDomain.CurrentDomain.ProcessExit += delegate { foreach (string file in iconFiles.Values) File.Delete(file); };
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Uri resourceUri = value as Uri;
            // Web links are checked before the cache, so they never get a temp file or a cache
            // entry.
            if (weburlSchemes.Contains(resourceUri.Scheme))
            {
                return ResourceHelper.GetResource(ResourceType.Images, "Url");
            }
            string tempFile;
            // The key is OriginalString, so two Uris that point at the same file but are written
            // differently each get their own temp file.
            if (iconFiles.TryGetValue(resourceUri.OriginalString, out tempFile))
            {
                return tempFile;
            }
            using (Icon icon = AttachmentIconValueConvertor.GetFileIcon(resourceUri.OriginalString))
            {
                // No cache entry is made here, so a later conversion of the same link asks
                // IconHelper again.
                if (icon == null)
                {
                    return ResourceHelper.GetResource(ResourceType.Images, "Unknown");
                }
                // The first call for a link writes a PNG temp file and returns its path rather than
                // an image, so the binding target must accept a path string.
                tempFile = Path.GetTempFileName();
                // Path.GetTempFileName has already created an empty file, and FileMode.Create
                // below truncates and overwrites it.
                iconFiles[resourceUri.OriginalString] = tempFile;
                using (Bitmap bitmap = icon.ToBitmap())
                {
                    using (FileStream f = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
                    {
                        bitmap.Save(f, System.Drawing.Imaging.ImageFormat.Png);
                        f.Flush();
                        f.Close();
                        return tempFile;
                    }
                }
            }
        }

        /// <summary>
        /// Only one-way bindings are supported; any write-back from the target throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Thin wrapper, so icon lookup for a path lives in IconHelper.
        /// </summary>
        public static Icon GetFileIcon(string p_Path)
        {
            return IconHelper.GetIcon(p_Path);
        }

        /// <summary>
        /// Asks the shell for an icon using an empty path and returns a managed copy, or null when
        /// the call reports failure by returning zero.
        /// </summary>
        public static Icon GetDirectoryIcon()
        {
            Win32.SHFILEINFO shinfo = new Win32.SHFILEINFO();
            IntPtr hSuccess = Win32.SHGetFileInfo("", 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), 0x100);
            if (hSuccess.Equals(IntPtr.Zero))
                return null;
            else
            {
                // Icon.FromHandle does not take ownership of the handle, so a copy is returned
                // and shinfo.hIcon is destroyed here.
                using (Icon shellIcon = Icon.FromHandle(shinfo.hIcon))
                {
                    Icon icon = (Icon)shellIcon.Clone();
                    // Freed only after Clone, so the returned Icon no longer depends on the shell
                    // handle.
                    DestroyIcon(shinfo.hIcon);
                    return icon;
                }
            }
        }

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

    }
}
