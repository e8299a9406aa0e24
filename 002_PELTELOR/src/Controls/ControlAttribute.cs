using System;
using SolidCore;

namespace Controls
{
    /// <summary>
    /// List of XAML attributes that alter the behavior of XAML controls
    /// </summary>
    /// <remarks> Examples: hide XAML control, select/deselect XAML control</remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public abstract class ControlAttribute : UiAttribute
    {
        /// <summary>
        /// Applies attribute to corresponding XAML control
        /// </summary>
        /// <param name="root">Top node in a tree of property attributes, such as a GUI dialog's Geometry Creation property group. </param>
        /// <param name="node">XAML control node to which the attribute is applied</param>
        public abstract void ApplyAttribute(RootGroupAttribute root, BindingNode_c node);

        /// <summary>
        /// Applies attributesto corresponding XAML control
        /// </summary>
        /// <param name="root">Top node in a tree of property attributes, such as a GUI dialog's Geometry Creation property group.</param>
        /// <param name="node">XAML control node to which the attribute is applied</param>
        /// <param name="otherNode">Other XAML control node to which the attribute is to be applied to</param>
        public virtual void ApplyAttribute(RootGroupAttribute root, BindingNode_c node, BindingNode_c otherNode)
        { }
    }
}
