/*
 * A single swatch in a color grid. It finds its Border and slash parts in its template while it
 * initializes, and afterwards Color reads and writes the Border's brush. Any mouse press raises
 * Fired, so the owning grid can mark it as checked through IsChecked.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// ColorCell.xaml 的交互逻辑
    /// </summary>
    public partial class ColorCell : Control
    {
        public ColorCell()
        {
            InitializeComponent();
        }

        public Color Color
        {
            get
            {
                // Assumes the Background is still the SolidColorBrush set by the setter.
                return ((SolidColorBrush)ColorContent.Background).Color;
            }

            set
            {
                ColorContent.Background = new SolidColorBrush(value);
                // The slash part is shown only for Colors.Transparent, so a transparent or "no
                // color" swatch can be told apart from the background.
                ColorSlash.Visibility = value == Colors.Transparent ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(ColorCell), new PropertyMetadata(false));

        private Border ColorContent;

        private FrameworkElement ColorSlash;

        public event EventHandler Fired;

        /// <summary>
        /// ApplyTemplate has to run before FindName, or the template parts are not created yet and
        /// both fields stay null, which would break the Color property.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            ApplyTemplate();
            ColorContent = (Border)Template.FindName("ColorContent", this);
            ColorSlash = (FrameworkElement)Template.FindName("ColorSlash", this);
            MouseDown += new MouseButtonEventHandler(ColorCell_MouseDown);
        }

        /// <summary>
        /// Any mouse button fires the event, not only the left one.
        /// </summary>
        private void ColorCell_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnFired(this, EventArgs.Empty);
        }

        private void OnFired(object sender, EventArgs e)
        {
            if (Fired != null)
            {
                Fired(sender, e);
            }
        }
    }
}
