/*
 * Offers a fixed list of point sizes in a combo box and exposes the selection as FontSize, with 0
 * meaning no selection. ValueChanged fires only for selection changes not made by the setter.
 */
using System;

namespace BelraRio.Controls
{
	public partial class FontSizeControl : ITextPropsValueControl
	{
		private bool isUpdating = false;

		public FontSizeControl()
		{
			this.InitializeComponent();
		}

		public double FontSize
		{
			get
			{
				return this.FontSizeComboBox.SelectedIndex == -1 ? 0 : Convert.ToDouble(this.FontSizeComboBox.SelectedItem);
			}
			set
			{
				this.isUpdating = true;
				// 0 is the empty marker. It clears the selection and the text instead of being
				// looked up among the items.
				if (value == 0.0)
				{
					this.FontSizeComboBox.SelectedIndex = -1;
					this.FontSizeComboBox.Text = string.Empty;
				}
				else
				{
					this.FontSizeComboBox.SelectedItem = value;
				}
				this.isUpdating = false;
			}
		}

		public event EventHandler ValueChanged;

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			double[] fontSizes = new double[] { 8, 9, 10, 10.5, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 40, 44, 48, 54, 60, 66, 72, 80, 88, 96 };
			foreach (double size in fontSizes)
			{
				this.FontSizeComboBox.Items.Add(size);
			}
			// The handler is attached only after the list is filled.
			this.FontSizeComboBox.SelectionChanged += this.FontSizeComboBox_SelectionChanged;
		}

		private void FontSizeComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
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
