/*
 * Code-behind for a user control whose content comes entirely from its markup.
 */
using System.Windows.Controls;

namespace BelraRio.Controls
{
	/// <summary>
	/// TranslateControl.xaml 的交互逻辑
	/// </summary>
	public partial class TranslateControl : UserControl
	{
		public TranslateControl()
		{
			this.InitializeComponent();
		}
	}
}
