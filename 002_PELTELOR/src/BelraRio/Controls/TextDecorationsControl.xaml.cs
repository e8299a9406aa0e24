/*
 * Underline toggle that maps a three-state button to a TextDecorationCollection: unchecked is an
 * empty collection, checked is underline and indeterminate is null. Writing Value sets the button
 * without reporting anything, while a toggle by the user raises ValueChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    /// <summary>
    /// TextDecorationsControl.xaml 的交互逻辑
    /// </summary>
    public partial class TextDecorationsControl : UserControl, ITextPropsValueControl
    {
        /// <summary>
        /// Set while Value is written in code; assigning IsChecked raises Checked or Unchecked at
        /// once, and this flag keeps those handlers from raising ValueChanged.
        /// </summary>
        private bool isUpdating;
        public TextDecorationsControl()
        {
            InitializeComponent();

        }

        public TextDecorationCollection Value
        {
            get
            {
                if (ValueButton.IsChecked == null)
                {
                    return null;
                }
                else if (ValueButton.IsChecked.Value)
                {
                    return TextDecorations.Underline;
                }

                // Returns a new empty collection on each call, which stands for no decorations.
                return new TextDecorationCollection();
            }
            set
            {
                isUpdating = true;
                if (value == null)
                {
                    ValueButton.IsChecked = null;
                }
                else
                {
                    if (value.Count > 0)
                    {
                        // Only the first decoration is compared, by its Location: a collection
                        // that starts with Strikethrough gives false even if Underline comes after
                        // it.
                        ValueButton.IsChecked = (value[0].Location == TextDecorations.Underline[0].Location);
                    }
                    else
                    {
                        ValueButton.IsChecked = false;
                    }
                }

                isUpdating = false;
            }
        }

        public event EventHandler ValueChanged;

        private void IsUnderLineToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!isUpdating) OnValueChanged(this, EventArgs.Empty);
        }

        private void IsUnderLineToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!isUpdating) OnValueChanged(this, EventArgs.Empty);
        }

        private void OnValueChanged(Object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

    }
}
