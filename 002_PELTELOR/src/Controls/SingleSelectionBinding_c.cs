/*
 * Behaves like its multiple-selection base but uses a 24-unit list box instead of 100.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls
{
    public class SingleSelectionBinding_c : MultipleSelectionBinding_c
    {
        public SingleSelectionBinding_c()
        {
        }

        protected override int ListBoxHeight()
        {
            return 24;
        }
    }
}
