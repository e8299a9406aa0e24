/*
 * A color picker panel that combines the ColorControl grid with two dialog buttons. The private
 * color field holds the current choice, and all three sources write to it: a grid click, the
 * Windows Forms ColorDialog and a ColorPickerWindow. Each then raises ColorChanged. Only the Color
 * setter and a grid click keep the grid's check in step with that field.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using ColorDialog = System.Windows.Forms.ColorDialog;

    /// <summary>
    /// ColorSelectorControl.xaml 的交互逻辑
    /// </summary>
    public partial class ColorSelectorControl : UserControl
    {
        public ColorSelectorControl()
        {
            InitializeComponent();
        }

        private ColorDialog colorDialog;
        /// <summary>
        /// Can differ from ColorControl.Color after a dialog pick, since dialog results are not
        /// pushed into the grid.
        /// </summary>
        private Color? color;

        public Color? Color
        {
            get
            {
                return color;
            }

            set
            {
                // Updates both the field and the grid's checked cell without raising ColorChanged.
                ColorControl.Color = color = value;
            }
        }

        /// <summary>
        /// Write-only; hides the "none" option with Collapsed, so it takes no space.
        /// </summary>
        public bool CanSelectNone
        {
            set
            {
                NoneColor.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public event EventHandler ColorChanged;

        public event EventHandler NoneColorSelected;

        public event EventHandler MoreColorSelected;

        private void ColorControl_ColorChanged(object sender, EventArgs e)
        {
            color = ColorControl.Color;
            OnColorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The dialog is created once and reused, so it opens on the last color chosen. FullOpen
        /// shows the custom color section at once.
        /// </summary>
        private void MoreColor_Click(object sender, EventArgs e)
        {
            if (colorDialog == null)
            {
                colorDialog = new ColorDialog();
                colorDialog.FullOpen = true;
            }

            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The Windows Forms color is copied into a WPF color one component at a time,
                // alpha included.
                color = System.Windows.Media.Color.FromArgb(
                        colorDialog.Color.A,
                        colorDialog.Color.R,
                        colorDialog.Color.G,
                        colorDialog.Color.B);
                OnColorChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates a new picker window on each click. ColorChanged is raised only when OK returns a
        /// result that differs from the current color, or when no color was set.
        /// </summary>
        private void PickerButton_Click(object sender, RoutedEventArgs e)
        {
            ColorPickerWindow window = new ColorPickerWindow();
            Color? defaultColor = this.Color;
            if (window.ShowDialog() == true)
            {
                if (defaultColor == null || defaultColor != window.Result)
                {
                    color = window.Result;
                    OnColorChanged(this, EventArgs.Empty);
                }
            }
        }

        private void OnColorChanged(object sender, EventArgs e)
        {
            if (ColorChanged != null)
            {
                ColorChanged(sender, e);
            }
        }

        private void OnNoneColorSelected(object sender, EventArgs e)
        {
            if (NoneColorSelected != null)
            {
                NoneColorSelected(sender, e);
            }
        }

        private void OnMoreColorSelected(object sender, EventArgs e)
        {
            if (MoreColorSelected != null)
            {
                MoreColorSelected(sender, e);
            }
        }
    }
}
