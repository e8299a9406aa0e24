/*
 * Canvas whose children are added and removed by a string id; a dictionary maps each id to its
 * element, so callers can remove an element without keeping a reference to it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Controls
{
    /// <summary>
    /// 一次性面板
    /// </summary>
    public class OneshotPanel : Canvas
    {
        /// <summary>
        /// 当前子元素
        /// </summary>
        private readonly Dictionary<String, UIElement> currentElements;

        public OneshotPanel()
        {
            currentElements = new Dictionary<string, UIElement>();
        }

        #region 公开...
        /// <summary>
        /// 添加元素
        /// </summary>
        public void Add(String id, UIElement element)
        {
            // A repeated id is ignored and its new element is not added, so the first element
            // given for an id stays.
            if (!currentElements.ContainsKey(id))
            {
                Children.Add(element);
                currentElements.Add(id, element);
            }
        }

        //移除元素
        public void Remove(String id)
        {
            if (currentElements.ContainsKey(id))
            {
                Children.Remove(currentElements[id]);
                currentElements.Remove(id);
            }
        }

        //清除所有元素
        public void Clear()
        {
            // Removes every child, including any added to Children directly instead of through
            // Add.
            Children.Clear();
            currentElements.Clear();
        }
        #endregion
    }
}
