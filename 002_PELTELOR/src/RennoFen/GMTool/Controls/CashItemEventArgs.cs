/*
 * Carries one CashItem to event handlers through a public field that the constructor fills.
 */
using System;
using System.Windows.Forms;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
    public class CashItemEventArgs : EventArgs
    {
        public CashItem item;
        public CashItemEventArgs(CashItem item)
        {
            this.item = item;
        }
    }

}
