/*
 * Code-behind for a user control defined by its markup; the OnInitialized override only calls the
 * base class.
 */
using System.Windows.Controls;
using System.Windows;
using System;

namespace BelraRio.Controls
{
	/// <summary>
	/// RotateControl.xaml 的交互逻辑
	/// </summary>
	public partial class RotateControl : UserControl
	{
		public RotateControl()
		{
			this.InitializeComponent();
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}
	}
}
