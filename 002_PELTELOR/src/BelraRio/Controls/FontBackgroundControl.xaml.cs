/*
 * Exposes the color of a child ColorControl as a nullable background color, treating Transparent
 * as no background. The child's ColorChanged event is forwarded as ValueChanged.
 */
using System;
using Drawing = System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Media = System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;

namespace BelraRio.Controls
{
    /// <summary>
    /// FontBackgroundControl.xaml 的交互逻辑
    /// </summary>
    public partial class FontBackgroundControl : UserControl, ITextPropsValueControl
    {
        private bool isUpdating;
        public FontBackgroundControl()
            : base()
        { InitializeComponent(); }
        #region IValueControl<Media::Color?> Members
        public Media::Color? Value
        {
            get
            {
                // Transparent becomes null, and any other color is returned unchanged.
                return ((this.ColorControl.Color == Media::Colors.Transparent ? (Media::Color?)null : this.ColorControl.Color) as Media::Color?);
            }
            set
            {
                isUpdating = true;
                isUpdating = false;
            }
        }
        public event EventHandler ValueChanged;

        #endregion
        #region Event Handler
        private void ColorControl_ColorChanged(object sender, EventArgs e)
        {
            // The event is suppressed only while isUpdating is set by the Value setter.
            if (!isUpdating)
            {
                OnValueChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        #region Event Invoker
        /// <summary>
        /// Raised with this control as sender, and only when a handler is attached.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(sender, e); }
        #endregion
    }
}
