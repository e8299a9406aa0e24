/*
 * Hosts a symbol panel inside a menu that a button opens, and republishes the panel's events. A
 * symbol checked in the panel becomes SymbolChecked carrying that symbol, and the More Symbols
 * item raises AskForMoreSymbols. Both are raised with this control as sender rather than the inner
 * element.
 */
using System;

namespace BelraRio.Controls
{
	public partial class SymbolControl : ITextPropsValueControl
	{
		public SymbolControl()
		{
			this.InitializeComponent();
		}

		public event EventHandler ValueChanged;

		public event EventHandler<SymbolEventArgs> SymbolPreviewed;

		public event EventHandler<SymbolEventArgs> SymbolChecked;

		public event EventHandler AskForMoreSymbols;

		private void MoreSymbols_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.OnAskForMoreSymbols(this, EventArgs.Empty);
		}

		private void OnSymbolPreviewed(object sender, SymbolEventArgs e)
		{
			if (this.SymbolPreviewed != null)
			{
				this.SymbolPreviewed(sender, e);
			}
		}

		private void OnSymbolChecked(object sender, SymbolEventArgs e)
		{
			if (this.SymbolChecked != null)
			{
				this.SymbolChecked(sender, e);
			}
		}

		private void OnAskForMoreSymbols(object sender, EventArgs e)
		{
			if (this.AskForMoreSymbols != null)
			{
				this.AskForMoreSymbols(sender, e);
			}
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(sender, e);
			}
		}

		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.SymbolMenu.IsSubmenuOpen = true;
		}

		private void SymbolPanel_SymbolChecked(object sender, EventArgs e)
		{
			// Reads CheckedSymbol at the moment the panel reports the check and wraps it in a new
			// SymbolEventArgs.
			this.OnSymbolChecked(this, new SymbolEventArgs(this.SymbolPanel.CheckedSymbol));
		}
	}
}
