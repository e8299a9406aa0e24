/*
 * Window that loads its markup and then sets its title to what SR.Get returns for the key
 * Text.DesktopPad.Title.
 */
using System.Windows;

namespace BelraRio.Controls
{
    /// <summary>
    /// DesktopPadControl.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopPadControl : Window
    {
        public DesktopPadControl()
        {
            InitializeComponent();
            this.Title = SR.Get("Text.DesktopPad.Title");
        }
    }
}
