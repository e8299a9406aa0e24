using System.Globalization;
using System.Resources;

namespace BelraRio
{
    /// <summary>
    /// The string table (SR.resx): texts and symbol sets the controls look up by key.
    /// </summary>
    internal static class SR
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("BelraRio.SR", typeof(SR).Assembly);

        /// <summary>
        /// The text for <paramref name="key"/> in the current UI culture, or null for an unknown key.
        /// Throws MissingManifestResourceException when the table itself is missing.
        /// </summary>
        public static string Get(string key)
        {
            return resourceManager.GetString(key, CultureInfo.CurrentUICulture);
        }
    }
}
