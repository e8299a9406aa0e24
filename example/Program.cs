using System;
using System.Windows.Forms;

namespace Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(ControlsTab.Create());
            tabs.TabPages.Add(ElreViaTreeTablePage.Create());
            var main = new Form { Text = "Example", Width = 1100, Height = 760 };
            main.Controls.Add(tabs);
            Application.Run(main);
        }
    }
}
