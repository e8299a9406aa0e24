using System.Windows.Forms;

namespace _3S.ElreVia.Controls.Controls
{
	public class ContextMenuEx : ContextMenuStrip
	{
		public ContextMenuEx()
		{}
	}
}
