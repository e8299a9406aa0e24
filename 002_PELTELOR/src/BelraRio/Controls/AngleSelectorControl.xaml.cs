/*
 * Wraps a combo box whose items carry an integer angle in their Tag and exposes the selection as
 * the Angle property. AngleChanged fires only when the selection changes by some other route than
 * the Angle setter, because the setter raises IsSelfSet around its own change and the selection
 * handler checks it.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// AngleSelectorControl.xaml 的交互逻辑
    /// </summary>
    public partial class AngleSelectorControl : UserControl
    {
        public AngleSelectorControl()
        {
            InitializeComponent();
        }

        public double Angle
        {
            get
            {
                // Needs a selected item; the Tag goes through Convert.ToInt32, so the returned
                // angle is always a whole number.
                return Convert.ToInt32(((ComboBoxItem)AngleSelector.SelectedItem).Tag);
            }

            set
            {
                foreach (ComboBoxItem item in AngleSelector.Items)
                {
                    // Angles are matched modulo 180 after truncating the value to int, so 270
                    // gives (180+270)%180 = 90 and selects an item tagged 90; with no match the
                    // selection is left unchanged.
                    if ((180 + Convert.ToInt32(item.Tag)) % 180 == (180 + (int)value) % 180)
                    {
                        IsSelfSet = true;
                        AngleSelector.SelectedItem = item;
                        IsSelfSet = false;
                        break;
                    }
                }
            }
        }

        private bool IsSelfSet;

        public event EventHandler AngleChanged;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        private void AngleSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsSelfSet)
            {
                OnAngleChenged(this, EventArgs.Empty);
            }
        }

        private void OnAngleChenged(object sender, EventArgs e)
        {
            if (AngleChanged != null)
            {
                AngleChanged(sender, e);
            }
        }
    }
}
