/*
 * A user control that turns a click on its save handler into a Saved event, with the control
 * itself as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System;

namespace BelraRio.Controls
{
	/// <summary>
	/// SaveControl.xaml 的交互逻辑
	/// </summary>
	public partial class SaveControl : UserControl
	{
		public event EventHandler Saved;
		public SaveControl()
		{
			this.InitializeComponent();
		}
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}
		void Save_Click(object sender, RoutedEventArgs e)
		{
			OnSaved(this,EventArgs.Empty);
		}
		void OnSaved(object sender,EventArgs e)
		{
			// Raised only when a handler is attached.
			if(Saved!= null) Saved(sender,e);
		}
	}
}
