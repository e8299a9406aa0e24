/*
 * Wraps a color picker as a nullable foreground color, with Transparent standing for no value, and
 * raises ValueChanged only for changes that did not come through the Value setter.
 */
using System;
using System.Windows.Media;

namespace BelraRio.Controls
{
	public partial class FontForegroundControl : ITextPropsValueControl
	{
		/// <summary>
		/// Set while the Value setter writes the picker, so ColorControl_ColorChanged does not echo
		/// that change as ValueChanged.
		/// </summary>
		private bool isUpdating = false;

		public FontForegroundControl()
		{
			this.InitializeComponent();
		}

		public Color? Value
		{
			get
			{
				// Choosing Transparent in the picker also reads back as null.
				return this.ColorControl.Color == Colors.Transparent ? null : this.ColorControl.Color;
			}
			set
			{
				this.isUpdating = true;
				if (value == null)
				{
					this.ColorControl.Color = Colors.Transparent;
				}
				else
				{
					this.ColorControl.Color = value.Value;
				}
				this.isUpdating = false;
			}
		}

		public event EventHandler ValueChanged;

		private void ColorControl_ColorChanged(object sender, EventArgs e)
		{
			if (!this.isUpdating)
			{
				this.OnValueChanged(this, EventArgs.Empty);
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
			this.FontForegroundMenu.IsSubmenuOpen = true;
		}
	}
}
