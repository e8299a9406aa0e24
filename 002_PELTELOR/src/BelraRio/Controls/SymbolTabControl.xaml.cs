/*
 * Hosts six symbol panels in tabs and re-raises their preview and double-click events as its own,
 * with itself as sender, so callers subscribe in one place and then read CheckedSymbol.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    public partial class SymbolTabControl : UserControl
    {
        public SymbolTabControl()
        {
            InitializeComponent();
        }

        public string CheckedSymbol
        {
            get
            {
                // Reads only the panel on the selected tab, so a symbol checked on another tab is
                // not returned; an empty string results when no panel is selected.
                if (SymbolTab != null && SymbolTab.SelectedContent is SymbolPanel)
                {
                    SymbolPanel panel = SymbolTab.SelectedContent as SymbolPanel;
                    return panel.CheckedSymbol;
                }
                return string.Empty;
            }
        }

        public event EventHandler<SymbolEventArgs> PreviewChanged;

        public event EventHandler SymbolDoubleClick;

        private void OnPreviewChanged(object sender, SymbolEventArgs e)
        {
            if (PreviewChanged != null)
            {
                PreviewChanged(sender, e);
            }
        }

        private void OnSymbolDoubleClick(object sender, EventArgs e)
        {
            if (SymbolDoubleClick != null)
            {
                SymbolDoubleClick(sender, e);
            }
        }

        private void SymbolPanel_DigitalNumber_PreviewChanged(object sender, SymbolEventArgs e)
        {
            // Every panel is wired to this same handler, so the event does not tell which tab it
            // came from.
            OnPreviewChanged(this, e);
        }

        private void SymbolPanel_DigitalNumber_SymbolDoubleClick(object sender, EventArgs e)
        {
            OnSymbolDoubleClick(this, e);
        }
    }
}
