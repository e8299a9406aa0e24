/*
 * Maps a three-state toggle button to a nullable FontStyle: checked is Italic, unchecked is
 * Normal, and indeterminate (null) is no value. The Checked and Unchecked handlers raise
 * ValueChanged unless the Value setter is running.
 */
using System;
using System.Windows;

namespace BelraRio.Controls
{
	public partial class FontStyleControl : ITextPropsValueControl
	{
		private bool isUpdating = false;

		public FontStyleControl()
		{
			this.InitializeComponent();
		}

		public FontStyle? Value
		{
			get
			{
				bool? isChecked = this.ValueButton.IsChecked;
				return isChecked.HasValue ? new FontStyle?(this.ValueButton.IsChecked.Value ? FontStyles.Italic : FontStyles.Normal) : null;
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
					// Any style other than Italic, such as Oblique, unchecks the button and so
					// reads back as Normal.
					this.ValueButton.IsChecked = new bool?(value.Value == FontStyles.Italic);
				}
				this.isUpdating = false;
			}
		}

		public event EventHandler ValueChanged;

		private void IsItalicToggleButton_Checked(object sender, RoutedEventArgs e)
		{
			if (!this.isUpdating)
			{
				this.OnValueChanged(this, EventArgs.Empty);
			}
		}

		private void IsItalicToggleButton_Unchecked(object sender, RoutedEventArgs e)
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
