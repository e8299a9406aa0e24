/*
 * Declares a five-value enum whose default, zero value is None.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
    internal enum ScrollOnDragMode
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
    }
}
