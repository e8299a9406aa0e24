namespace Vendor.DriveServiceTool.Abstracts
{
    public static class Tools
    {
        /// <summary> The text without the given character at its start and end. </summary>
        public static string TrimStartAndEnd(string text, char c)
        {
            if (text == null)
                return null;
            return text.Trim(c);
        }
    }
}
