/*
 * Supplies one shared instance, created on the first read of Instance, whose property gives the
 * anti-aliased hint for text drawing.
 */
namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// Singleton manager for platform specific variables
    /// </summary>
    class MiscHelper
    {
        private static MiscHelper s_instance;

        #region Constructor
        private MiscHelper()
        {
            
        }
        #endregion

        #region Properties
        public static MiscHelper Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new MiscHelper();
                }
                return (s_instance);
            }
        }

        public System.Drawing.Text.TextRenderingHint TextRenderingHint
        {
            get
            {
                // Always returns AntiAlias; the value depends on no platform setting or state.
                return(System.Drawing.Text.TextRenderingHint.AntiAlias);
            }
        }
        #endregion
    }
}
