/*
 * Carries one item replacement: the new value, the value it replaced and its index.
 */
using System;
using System.Windows.Forms.Design;

namespace Obvenix.Controls
{
    public class ItemCollectionUpdateEventArgs<T> : EventArgs
    {
        public T NewItem { get; set; }
        public T OriginalItem { get; set; }
        public int UpdateIndex { get; set; }
    }
}
