/*
 * Keeps one numeric lineHeight and checks whichever of six menu items has a numeric header equal
 * to it. Value scales lineHeight by 9. A menu click updates the checks and raises ValueChanged,
 * while the Value setter updates the checks silently.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Controls
{
	public partial class LineHeightControl : ITextPropsValueControl
	{
		private double lineHeight;
		/// <summary>
		/// Maps each header's number to its menu item. It is filled in OnInitialized, so before
		/// that the setter checks nothing.
		/// </summary>
		private Dictionary<double, MenuItem> lineHeights;

		public LineHeightControl()
		{
			this.lineHeight = 1.0;
			this.lineHeights = new Dictionary<double, MenuItem>();
			this.InitializeComponent();
		}

		public double Value
		{
			get
			{
				return this.lineHeight * 9;
			}
			set
			{
				// For example, setting 13.5 stores 1.5 and checks the item headed 1.5. A value
				// with no exactly equal key leaves every item unchecked.
				this.lineHeight = value / 9;
				foreach (double height in this.lineHeights.Keys)
				{
					this.lineHeights[height].IsChecked = height == this.lineHeight;
				}
			}
		}

		public event EventHandler ValueChanged;

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			// Dictionary.Add throws on a duplicate key, so the six headers must parse to distinct
			// numbers.
			this.lineHeights.Add(Convert.ToDouble(this.LineHightMenu0.Header), this.LineHightMenu0);
			this.lineHeights.Add(Convert.ToDouble(this.LineHightMenu1.Header), this.LineHightMenu1);
			this.lineHeights.Add(Convert.ToDouble(this.LineHightMenu2.Header), this.LineHightMenu2);
			this.lineHeights.Add(Convert.ToDouble(this.LineHightMenu3.Header), this.LineHightMenu3);
			this.lineHeights.Add(Convert.ToDouble(this.LineHightMenu4.Header), this.LineHightMenu4);
			this.lineHeights.Add(Convert.ToDouble(this.LineHightMenu5.Header), this.LineHightMenu5);
		}

		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.LineHeightMenu.IsSubmenuOpen = true;
		}

		private void LineHightMenu_Click(object sender, RoutedEventArgs e)
		{
			// The clicked item's header becomes the new value, so Value then reads that header
			// times 9.
			this.lineHeight = Convert.ToDouble((sender as MenuItem).Header);
			foreach (double height in this.lineHeights.Keys)
			{
				this.lineHeights[height].IsChecked = height == this.lineHeight;
			}
			this.OnValueChanged(this, EventArgs.Empty);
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
