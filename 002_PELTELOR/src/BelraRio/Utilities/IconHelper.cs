using System;
using System.Drawing;
using System.IO;

namespace BelraRio.Utilities
{
    /// <summary>
    /// The icon the shell shows for a file.
    /// </summary>
    public static class IconHelper
    {
        /// <summary>
        /// Returns the icon associated with the file at <paramref name="path"/>, or null when the file
        /// does not exist or has no icon to give.
        /// </summary>
        public static Icon GetIcon(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            try
            {
                return Icon.ExtractAssociatedIcon(path);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
