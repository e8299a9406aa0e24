/*
 * Horizontal and vertical scroll bars whose protected RecreateHandle is exposed so other internal
 * code can force native handle rebuilding.
 */
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	internal class MyHScrollBar : HScrollBar
	{
		internal void ForceRecreateHandle()
		{
			RecreateHandle();
		}
	}

	internal class MyVScrollBar : VScrollBar
	{
		internal void ForceRecreateHandle()
		{
			RecreateHandle();
		}
	}
}
