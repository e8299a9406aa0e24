using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ContextMenuEx : ContextMenuStrip
	{
		public ContextMenuEx()
		{}
	}
}
