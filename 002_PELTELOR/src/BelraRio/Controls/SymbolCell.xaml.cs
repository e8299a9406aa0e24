/*
 * A template-based cell that shows one symbol string in a Label part and exposes a checked state.
 * The part is found when the control initializes; Symbol then reads and writes the Label's Content
 * directly.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// SymbolCell.xaml 的交互逻辑
    /// </summary>
    public partial class SymbolCell : Control
    {
        public SymbolCell()
        {
            InitializeComponent();
        }

        public string Symbol
        {
            get
            {
                // The cast means Content must be a string or null.
                return (string)SymbolContent.Content;
            }
            set
            {
                SymbolContent.Content = value;
            }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(SymbolCell), new PropertyMetadata(false));

        private Label SymbolContent { get; set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            ApplyTemplate();
            // The 'as' cast leaves SymbolContent null when the template has no Label of that name,
            // and Symbol then throws.
            SymbolContent = Template.FindName("SymbolContent", this) as Label;
        }
    }
}
