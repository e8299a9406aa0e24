/*
 * A user control exposing a Text dependency property that defaults to an empty string.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Controls
{
    public partial class Title : UserControl
    {
        public Title()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(Title), new PropertyMetadata(string.Empty));

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Applies the template right after initialization, so template parts exist before the
            // first layout pass.
            this.ApplyTemplate();
        }
    }
}
