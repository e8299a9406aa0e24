/*
 * A tool strip whose only change is drawing through a MainToolStripRenderer set at construction.
 */
using System.Windows.Forms;

namespace Obvenix.Controls
{
    public class MainToolStrip:ToolStrip
    {
        public MainToolStrip() {
            MainToolStripRenderer renderer = new MainToolStripRenderer();
            this.Renderer = renderer; 
        }
    }
}
