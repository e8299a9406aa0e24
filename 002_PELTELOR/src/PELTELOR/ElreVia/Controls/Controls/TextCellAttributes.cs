/*
 * Two distinct object instances serve as keys for text-cell attribute lookups.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    public abstract class TextCellAttributes
    {
        public static readonly object SELECTED_TEXT_COLOR = new object();

        public static readonly object INLINE_BACK_COLOR = new object();
    }
}
