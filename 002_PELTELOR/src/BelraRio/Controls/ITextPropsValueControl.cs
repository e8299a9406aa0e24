/*
 * Common event through which text property editors report that their value changed.
 */
using System;

namespace BelraRio.Controls
{
    /// <summary>
    /// 文本属性值控件
    /// </summary>
    public interface ITextPropsValueControl
    {
        event EventHandler ValueChanged;
    }
}
