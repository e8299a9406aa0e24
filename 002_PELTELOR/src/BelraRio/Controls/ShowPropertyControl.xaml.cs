/*
 * Shows one of three named visual parts and hides the other two, chosen by a style name.
 */
using System.Windows;
using System.Windows.Controls;
using System;

namespace BelraRio.Controls
{
	/// <summary>
	/// ShowPropertyControl.xaml 的交互逻辑
	/// </summary>
	public partial class ShowPropertyControl : UserControl
	{
		string currentStyle;
		public ShowPropertyControl()
		{
			this.InitializeComponent();
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}
		
		public void ChangeStyle(string style)
		{
			// A case-insensitive match with the last style skips the update, but the switch is
			// case-sensitive, so "locked" falls to the default. A null style on the first call
			// matches the null field and changes nothing.
			if(string.Compare(currentStyle,style,true)!=0)
			{
				switch (style)
				{
					case "Normal":
						NormalStyle.Visibility = Visibility.Visible;
						LockedStyle.Visibility = Visibility.Hidden;
						InfinityCloneStyle.Visibility = Visibility.Hidden;
						break;
					case "Locked":
						NormalStyle.Visibility = Visibility.Hidden;
						LockedStyle.Visibility = Visibility.Visible;
						InfinityCloneStyle.Visibility = Visibility.Hidden;
						break;
					case "InfinityClone":
						NormalStyle.Visibility = Visibility.Hidden;
						LockedStyle.Visibility = Visibility.Hidden;
						InfinityCloneStyle.Visibility = Visibility.Visible;
						break;
					// Any unknown name shows the Normal part.
					default:
						NormalStyle.Visibility = Visibility.Visible;
						LockedStyle.Visibility = Visibility.Hidden;
						InfinityCloneStyle.Visibility = Visibility.Hidden;
						break;
				}
			}
			// Stored even when unchanged, so the next comparison uses the latest name.
			currentStyle = style;
		}
	}
}
