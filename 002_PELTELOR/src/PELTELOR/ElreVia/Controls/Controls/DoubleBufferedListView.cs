/*
 * A ListView with double buffering turned on, which passes reflected NM_CUSTOMDRAW notifications
 * to the base control only while a WM_PAINT message is being handled. The isInWmPaintMsg flag is
 * raised around the base WM_PAINT call, and all other messages pass through unchanged.
 */
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	class DoubleBufferedListView : ListView
	{
		public struct NMHDR
		{
			public IntPtr hwndFrom;
			public IntPtr idFrom;
			public int code;
		}
		private bool isInWmPaintMsg = false;
		public DoubleBufferedListView():base()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.DoubleBuffered = true;
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// WM_PAINT
			if (m.Msg == 15)
			{
				isInWmPaintMsg = true;
				base.WndProc(ref m);
				isInWmPaintMsg = false;
			}
			// reflected WM_NOTIFY
			else if (m.Msg == 0x204E)
			{
				NMHDR structure = (NMHDR)m.GetLParam(typeof(NMHDR));
				// (-12=NM_CUSTOMDRAW)
				if (structure.code == -12)
				{
					// A custom-draw notification that arrives outside a paint pass is dropped and
					// never reaches the base ListView.
					if (isInWmPaintMsg)
						base.WndProc(ref m);
				}
				else base.WndProc(ref m);
			}
			else
				base.WndProc(ref m);
		}
	}
}
