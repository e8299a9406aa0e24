/*
 * Bullet picker in which the button opens the submenu of TextBulletsMenu. Value is a plain string
 * property and is not tied to any element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    /// <summary>
    /// TextBulletsControl.xaml 的交互逻辑
    /// </summary>
    public partial class TextBulletsControl : UserControl, ITextPropsValueControl
    {
        public TextBulletsControl()
        {
            InitializeComponent();
        }

        public string Value { get; set; }

        public event EventHandler ValueChanged;

        private void TextBulletsMenu_Click(object sender, RoutedEventArgs e)
        {

        }

        private void OnValueChanged(Object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting IsSubmenuOpen in code drops the menu item's entries down when the button is
            // clicked.
            TextBulletsMenu.IsSubmenuOpen = true;
        }
    }
}
