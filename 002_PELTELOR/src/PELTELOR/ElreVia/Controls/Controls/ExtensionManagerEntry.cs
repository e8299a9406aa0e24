/*
 * Pairs an extension with the layer number that ExtensionManager sorts by; both are fixed at
 * construction and exposed read-only.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    internal class ExtensionManagerEntry
    {
        private int _nLayer;
        private TextAreaExtension _extension;
        
        public ExtensionManagerEntry(int nLayer, TextAreaExtension extension)
        {
            _nLayer = nLayer;
            _extension = extension;
        }
        
        public int Layer
        {
            get
            {
                return _nLayer;
            }
        }

        public TextAreaExtension Extension
        {
            get
            {
                return _extension;
            }
        }
    }
}
