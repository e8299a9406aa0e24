/*
 * Turns an attachment's length and URI into display text for a multi-binding. A length of -1 marks
 * a link, shown as a web URL or a file link text depending on the URI's scheme. Any other length
 * is shown in kilobytes.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class AttachmentSizeValueConvertor : IMultiValueConverter
    {
        public object Convert(
            object[] value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            string size = string.Empty;
            var length = (double)value[0];
            // The -1 sentinel means the attachment has no size, and then value[1] must be a Uri.
            if (length == -1)
            {
                var url = value[1] as Uri;
                foreach (string str in protocols)
                {
                    if (url.OriginalString.StartsWith(str, true, culture))
                    {
                        size = SR.Get("Attachment.WebURL");
                        break;
                    }
                }

                if (string.IsNullOrEmpty(size))
                {
                    size = SR.Get("Attachment.FileLink");
                }
            }
            else
            {
                // With N02 a length of 1234.5 becomes "1,234.50KB" in an en-US culture.
                size = length.ToString("N02") + unit;
            }

            return size;
        }

        public object[] ConvertBack(
            object value,
            Type[] targetType,
            object parameter,
            CultureInfo culture)
        {
            var size = value as string;
            if (string.IsNullOrEmpty(size))
            {
                throw new ArgumentNullException("Attachment.Size");
            }

            size = size.Replace(unit, string.Empty);
            double length;
            // Text that no longer parses after the unit is stripped maps back to the link sentinel
            // -1.
            if (!double.TryParse(size, out length))
            {
                length = -1;
            }

            // The URI slot comes back as an empty string, not a Uri.
            return new object[] { length, string.Empty };
        }

        static readonly string unit = "KB";
        static readonly string[] protocols = new string[] { "ftp://", "http://", "https://" };
    }
}
