/*
 * Event data carrying the height a control reports after resizing, read-only once constructed.
 */
using System;

namespace Obvenix.Controls
{
    public class DynamicHeightChangedEventArgs : EventArgs
    {
        public DynamicHeightChangedEventArgs(int actualHeight)
        {
            this.ActualHeight = actualHeight;
        }
        public int ActualHeight { get; private set; }
    }
}
