/*
 * Maps a three-state toggle button to a nullable FontWeight: checked is Bold, unchecked is Normal,
 * and indeterminate (null) is no value. The Checked and Unchecked handlers raise ValueChanged
 * unless the Value setter is running.
 */
using System;
using System.Windows;

namespace BelraRio.Controls
{
	public partial class FontWeightControl : ITextPropsValueControl
	{
		private bool isUpdating = false;

		public FontWeightControl()
		{
			this.InitializeComponent();
		}

		public FontWeight? Value
		{
			get
			{
				bool? isChecked = this.ValueButton.IsChecked;
				return isChecked.HasValue ? new FontWeight?(this.ValueButton.IsChecked.Value ? FontWeights.Bold : FontWeights.Normal) : null;
			}
			set
			{
				this.isUpdating = true;
				if (value == null)
				{
					this.ValueButton.IsChecked = null;
				}
				else
				{
					// Any weight other than Bold, for example SemiBold, unchecks the button and so
					// reads back as Normal.
					this.ValueButton.IsChecked = new bool?(value.Value == FontWeights.Bold);
				}
				this.isUpdating = false;
			}
		}

		public event EventHandler ValueChanged;

		private void IsBoldToggleButton_Checked(object sender, RoutedEventArgs e)
		{
			if (!this.isUpdating)
			{
				this.OnValueChanged(this, EventArgs.Empty);
			}
		}

		private void IsBoldToggleButton_Unchecked(object sender, RoutedEventArgs e)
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
	}
}
