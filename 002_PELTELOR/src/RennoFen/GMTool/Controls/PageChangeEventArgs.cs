/*
 * Carries a page number to event handlers through a public field that the constructor fills.
 */
using System;

namespace RennoFen.GMTool.Controls
{
    public class PageChangeEventArgs : EventArgs
    {
        public int page;
        public PageChangeEventArgs(int page)
        {
            this.page = page;
        }
    }
}
