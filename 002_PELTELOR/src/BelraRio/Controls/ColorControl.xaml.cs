/*
 * A grid of ColorCell swatches with single selection. Each string in ColorList becomes one cell
 * during initialization, and currentCell tracks the single checked cell, or null. A click on a
 * cell moves the check to that cell and raises ColorChanged. Setting Color from code checks a
 * matching cell without raising the event.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// ColorControl.xaml 的交互逻辑
    /// </summary>
    public partial class ColorControl : UserControl
    {
        /// <summary>
        /// At most one cell is checked at a time; SelectNone clears it before any new one is set.
        /// </summary>
        private ColorCell currentCell;

        public ColorControl()
        {
            // The default palette is assigned before InitializeComponent, so a ColorList given in
            // XAML replaces it. The cells are built from whichever list is current when
            // initialization finishes.
            ColorList = new List<string>() { "#ff000000", "#ffa52a00", "#ff005500", "#ff00005e", "#ff00008b", "#ff4b0082", "#ff282828",
            "#ff8b0000", "#ffff6820", "#ff009300", "#ff388e8e", "#ff0000ff", "#ff7b7bc0", "#ff808080", "#ffff0000", "#ffffad5b", "#ff3cb371",
            "#ff7fffd4", "#ff7d9ec0", "#ff800080", "#ffc0c0c0", "#ffffc0cb", "#ffffd700", "#ff00ff00", "#ff40e0d0", "#ffc0ffff", "#ff480048",
            "#ffffffff", "#ffffe4e1", "#ffffff00", "#ff98fb98", "#ffafeeee", "#ff68838b", "#ffe6e6fa", "#00ffffff" };
            InitializeComponent();
        }

        public Color? Color
        {
            get
            {
                return currentCell == null ? (Color?)null : currentCell.Color;
            }

            set
            {
                // A null value or a color with no matching cell leaves nothing selected, and Color
                // then reads null. When duplicate colors exist, the first cell in the panel wins.
                SelectNone();
                foreach (ColorCell cell in ControlContent.Children)
                {
                    if (cell.Color == value)
                    {
                        currentCell = cell;
                        currentCell.IsChecked = true;
                        break;
                    }
                }
            }
        }

        public IEnumerable<string> ColorList
        {
            get { return (IEnumerable<string>)GetValue(ColorListProperty); }
            set { SetValue(ColorListProperty, value); }
        }

        public static DependencyProperty ColorListProperty =
            DependencyProperty.Register("ColorList", typeof(IEnumerable<string>), typeof(ColorControl), new PropertyMetadata(null));

        public event EventHandler ColorChanged;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Cells are built only once here; later changes to ColorList do not rebuild the grid.
            AddColorCells();
        }

        private void SelectNone()
        {
            if (currentCell != null)
            {
                currentCell.IsChecked = false;
                currentCell = null;
            }
        }

        private void AddColorCells()
        {
            ColorCell cell;
            // ColorList has to be non-null by this point, or the loop throws.
            foreach (string color in ColorList)
            {
                cell = new ColorCell();
                ControlContent.Children.Add(cell);
                cell.Color = CreateColorFromString(color);

                // The tooltip shows the raw string from the list, not the parsed color.
                cell.ToolTip = color;
                cell.Fired += Cell_Fired;
            }
        }

        /// <summary>
        /// "None" maps to transparent. Otherwise the '#' is removed and four two-digit hex pairs
        /// are read in A, R, G, B order, so "#80102030" gives A=128, R=16, G=32, B=48.
        /// </summary>
        private Color CreateColorFromString(string s)
        {
            if (string.Compare(s, "None") == 0) {
                return Colors.Transparent;
            }

            s = s.Replace("#", "");

            byte a = 0, r = 0, g = 0, b = 0;
            // A pair that fails to parse comes out as 0. A string with fewer than eight hex digits
            // makes Substring throw.
            Byte.TryParse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber, null, out a);
            Byte.TryParse(s.Substring(2, 2), System.Globalization.NumberStyles.HexNumber, null, out r);
            Byte.TryParse(s.Substring(4, 2), System.Globalization.NumberStyles.HexNumber, null, out g);
            Byte.TryParse(s.Substring(6, 2), System.Globalization.NumberStyles.HexNumber, null, out b);

            Color color = System.Windows.Media.Color.FromArgb(a, r, g, b);
            return color;
        }

        /// <summary>
        /// Runs only on a click, so ColorChanged here always means a change made by the user.
        /// </summary>
        private void Cell_Fired(object sender, EventArgs e)
        {
            SelectNone();
            currentCell = (ColorCell)sender;
            currentCell.IsChecked = true;
            // The event is raised with a null sender, so handlers have to read Color rather than
            // rely on the sender.
            OnColorChanged(null, EventArgs.Empty);
        }

        private void OnColorChanged(object sende, EventArgs e)
        {
            if (ColorChanged != null)
            {
                ColorChanged(sende, e);
            }
        }
    }
}
