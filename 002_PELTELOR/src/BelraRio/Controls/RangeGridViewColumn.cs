/*
 * A GridView column whose Width is kept within MinWidth and MaxWidth and which also stores a
 * SortName. Range checking happens in OnPropertyChanged: an out-of-range or NaN width is written
 * back as a bound, and that write causes a second, valid change notification that reaches the base
 * class.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    class RangeGridViewColumn : GridViewColumn
    {
        /// <summary>
        /// Registered without metadata, so MaxWidth defaults to 0. Until it is set, any positive
        /// width is clamped to 0.
        /// </summary>
        public static DependencyProperty MaxWidthProperty =
           DependencyProperty.Register("MaxWidth", typeof(double), typeof(RangeGridViewColumn));

        public static DependencyProperty MinWidthProperty =
            DependencyProperty.Register("MinWidth", typeof(double), typeof(RangeGridViewColumn));

        public static DependencyProperty SortNameProperty =
            DependencyProperty.Register("SortName", typeof(String), typeof(RangeGridViewColumn), new PropertyMetadata(string.Empty));

        public RangeGridViewColumn()
            : base()
        {
        }

        public double MaxWidth
        {
            get { return (double)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        public double MinWidth
        {
            get { return (double)GetValue(MinWidthProperty); }
            set { SetValue(MinWidthProperty, value); }
        }

        public string SortName
        {
            get { return (string)GetValue(SortNameProperty); }
            set { SetValue(SortNameProperty, value); }
        }

        /// <summary>
        /// With MinWidth 50 and MaxWidth 200, a width of 300 sets Width to 200 and returns. The
        /// nested call then sees 200, which is in range, and passes it to base, so only the clamped
        /// value reaches the base class.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == GridViewColumn.WidthProperty)
            {
                var width = (double)e.NewValue;
                if (width > MaxWidth)
                {
                    Width = MaxWidth;
                    return;
                }
                else if (width < MinWidth)
                {
                    Width = MinWidth;
                    return;
                }
                else if (Double.IsNaN(width))
                {
                    Width = MinWidth;
                    return;
                }
            }

            base.OnPropertyChanged(e);
        }
    }
}
