using System;
using System.Windows;

namespace BelraRio.Utilities
{
    /// <summary>
    /// Tells a double click from the presses and releases the caller reports: a press counts as the
    /// second click when the same element was pressed and released before, within the system's
    /// double-click time and inside the system's double-click rectangle around the first press.
    /// </summary>
    public static class DoubleClickHelper
    {
        private static int? lastId;
        private static Point lastPoint;
        private static int lastDownTime;
        private static bool released;

        /// <summary>
        /// Reports a press on element <paramref name="id"/> at <paramref name="point"/>.
        /// </summary>
        /// <returns>true when this press completes a double click.</returns>
        public static bool DoubleClickDown(Point point, int id)
        {
            int now = Environment.TickCount;
            if (lastId == id && released && unchecked(now - lastDownTime) <= System.Windows.Forms.SystemInformation.DoubleClickTime && IsNear(point))
            {
                // A third press starts a new click rather than making another double click.
                lastId = null;
                return true;
            }
            lastId = id;
            lastPoint = point;
            lastDownTime = now;
            released = false;
            return false;
        }

        /// <summary>
        /// Reports the release that follows a press; a release elsewhere ends the pending click.
        /// </summary>
        public static void DoubleClickUp(Point point, int id)
        {
            if (lastId == id && IsNear(point))
            {
                released = true;
            }
            else
            {
                lastId = null;
            }
        }

        private static bool IsNear(Point point)
        {
            System.Drawing.Size size = System.Windows.Forms.SystemInformation.DoubleClickSize;
            return Math.Abs(point.X - lastPoint.X) <= size.Width / 2.0 && Math.Abs(point.Y - lastPoint.Y) <= size.Height / 2.0;
        }
    }
}
