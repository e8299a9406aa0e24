using System.Drawing;
using System.Windows.Forms;
using Vendor.DriveServiceTool.IFrame;

namespace Vendor.DriveServiceTool.Abstracts
{
    /// <summary> A small window with a text, shown while a longer job runs. </summary>
    internal class WaitMessage : Form, IWaitMessage
    {
        private readonly Label label = new Label();

        public WaitMessage()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(260, 50);
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label);
        }

        public void ShowMessage(string text)
        {
            label.Text = text;
            Text = text;
            Cursor = Cursors.WaitCursor;
            Show();
            Refresh();
        }
    }
}
