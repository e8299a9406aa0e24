/*
 * Marks a profile property as a labelled text input; TabIndex is the field's slot on its page.
 */
using System;

namespace Obvenix.Entities
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class TextAttribute : Attribute
    {
        /// <summary>
        /// 标签文本。
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// 提示文本。
        /// </summary>
        public string TipText { get; set; }

        /// <summary>
        /// 控件顺序。
        /// </summary>
        public int TabIndex { get; set; }
    }

    /// <summary>
    /// 密码输入框特性。
    /// </summary>
    public class PasswordAttribute : TextAttribute
    {
        /// <summary>
        /// 是否为设置密码（显示确认密码框）。
        /// </summary>
        public bool IsCreatePassword { get; set; }
    }
}
