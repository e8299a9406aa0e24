/*
 * Hosts a handwriting button whose click raises AskForHandwriting with this control as sender, so
 * any handwriting work is left to the subscribers. ValueChanged is exposed to satisfy
 * ITextPropsValueControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    /// <summary>
    /// HandwritingControl.xaml 的交互逻辑
    /// </summary>
    public partial class HandwritingControl : UserControl, ITextPropsValueControl
    {
        public HandwritingControl()
        {
            InitializeComponent();
        }

        public event EventHandler ValueChanged;
        public event EventHandler AskForHandwriting;

        /// <summary>
        /// Only raises the request; it changes no state of this control.
        /// </summary>
        private void Handwriting_Click(object sender, RoutedEventArgs e)
        {
            OnAskForHandwriting(this, EventArgs.Empty);
        }

        private void OnValueChanged(Object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        private void OnAskForHandwriting(Object sender, EventArgs e)
        {
            if (AskForHandwriting != null)
            {
                AskForHandwriting(sender, e);
            }
        }
    }
}
