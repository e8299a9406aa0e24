/*
 * Waiting window whose Text property reads and writes the text of TipText directly, so it works
 * only after InitializeComponent has run.
 */
using System.Windows;

namespace BelraRio.Controls
{
    /// <summary>
    /// WaittingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WaittingWindow : Window
    {
        public WaittingWindow()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return TipText.Text; }
            set { TipText.Text = value; }
        }
    }
}
