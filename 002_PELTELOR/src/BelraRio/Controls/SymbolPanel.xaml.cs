/*
 * Shows one clickable cell per character of a symbol string in a wrap panel and keeps at most one
 * cell checked. Hovering a cell raises PreviewChanged with its symbol, and leaving raises it with
 * the checked symbol, so a preview falls back to the current choice. A press checks the cell and
 * raises SymbolClick. A double click raises SymbolDoubleClick, after which listeners read
 * CheckedSymbol.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    public partial class SymbolPanel : UserControl
    {
        /// <summary>
        /// The one cell whose IsChecked is true, or null before any press; the press handler clears
        /// the previous cell before replacing it.
        /// </summary>
        private SymbolCell checkedSymbol;

        public SymbolPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 符号列表
        /// </summary>
        public string Symbols
        {
            get { return (string)GetValue(SymbolsProperty); }
            set { SetValue(SymbolsProperty, value); }
        }

        /// <summary>
        /// 当前选中项
        /// </summary>
        public string CheckedSymbol
        {
            get
            {
                // Yields an empty string, never null, while nothing is checked.
                if (checkedSymbol != null)
                {
                    return checkedSymbol.Symbol;
                }
                return string.Empty;
            }
        }

        public event EventHandler<SymbolEventArgs> PreviewChanged;

        public static DependencyProperty SymbolsProperty = DependencyProperty.Register("Symbols", typeof(string), typeof(SymbolPanel), new PropertyMetadata(null));

        public event EventHandler SymbolClick;

        public event EventHandler SymbolDoubleClick;

        private void Initialize()
        {
            // Cells come from the string SR.Get returns for Symbols, one per character, in order;
            // with Symbols null the panel stays empty, and a Symbols value assigned after the
            // first Loaded is never applied.
            if (Symbols != null)
            {
                string s = SR.Get(Symbols);
                for (int i = 0; i < s.Length; i++)
                {
                    SymbolCell symbolCell = new SymbolCell();
                    ControlContent.Children.Add(symbolCell);
                    symbolCell.Symbol = s[i].ToString();
                    symbolCell.MouseEnter += new MouseEventHandler(SymbolCell_MouseEnter);
                    symbolCell.MouseLeave += new MouseEventHandler(SymbolCell_MouseLeave);
                    symbolCell.MouseDown += new MouseButtonEventHandler(SymbolCell_MouseDown);
                    symbolCell.MouseDoubleClick += new MouseButtonEventHandler(SymbolCell_MouseDoubleClick);
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the build run once, even though Loaded fires again each
            // time the control re-enters the visual tree, for example when its tab is reselected;
            // otherwise the cells would be added twice.
            this.Loaded -= UserControl_Loaded;
            Initialize();
        }

        private void SymbolCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The first press of a double click already passed through the MouseDown handler, so
            // CheckedSymbol names the double-clicked cell here.
            OnSymbolDoubleClick(this, EventArgs.Empty);
        }

        private void OnSymbolDoubleClick(object sender, EventArgs e)
        {
            if (SymbolDoubleClick != null)
            {
                SymbolDoubleClick(this, e);
            }
        }

        private void SymbolCell_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SymbolCell symbolCell = sender as SymbolCell;
            if (symbolCell != null)
            {
                if (checkedSymbol != null)
                {
                    checkedSymbol.IsChecked = false;
                }
                checkedSymbol = symbolCell;
                checkedSymbol.IsChecked = true;
                OnSymbolClick(this, EventArgs.Empty);
            }
        }

        private void SymbolCell_MouseLeave(object sender, MouseEventArgs e)
        {
            // Falls back to the checked symbol, or to an empty string when nothing is checked.
            OnDisplayChanged(this, new SymbolEventArgs(CheckedSymbol));
        }

        private void SymbolCell_MouseEnter(object sender, MouseEventArgs e)
        {
            SymbolCell symbolCell = sender as SymbolCell;
            if (symbolCell != null)
            {
                OnDisplayChanged(this, new SymbolEventArgs(symbolCell.Symbol));
            }
        }

        private void OnDisplayChanged(object sender, SymbolEventArgs e)
        {
            if (PreviewChanged != null)
            {
                PreviewChanged(sender, e);
            }
        }

        private void OnSymbolClick(object sender, EventArgs e)
        {
            if (SymbolClick != null)
            {
                SymbolClick(sender, e);
            }
        }
    }
}
