/*
 * Holds two points, a start click point and a start auto-scroll position, fixed at construction
 * and read-only to other internal code.
 */
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    internal class PanningInfo
    {
        internal Point StartClickPoint { get; private set; }
        internal Point StartAutoScrollPosition { get; private set; }

        internal PanningInfo(Point startClickPoint, Point startAutoScrollPosition)
        {
            StartClickPoint = startClickPoint;
            StartAutoScrollPosition = startAutoScrollPosition;
        }
    }
}
