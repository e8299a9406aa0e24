using System;

namespace Obvenix.Controls
{
    /// <summary>
    /// Carries the added item and where it was placed in the list.
    /// </summary>
    public class ItemCollectionAddEventArgs<T> : EventArgs
    {
        /// <summary>
        /// 新添加的数据项
        /// </summary>
        public T NewItem { get; set; }
        /// <summary>
        /// 索引值
        /// </summary>
        public int NewIndex { get; set; }
    }
}
