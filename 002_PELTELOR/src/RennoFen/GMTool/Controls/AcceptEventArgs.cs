/*
 * Event data that carries a single Item, set once by the constructor.
 */
using System;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls {
    public class AcceptEventArgs : EventArgs {
        public Item Item;

        public AcceptEventArgs(Item item) {
            Item = item;
        }
    }
}
