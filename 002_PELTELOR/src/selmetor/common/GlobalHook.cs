/*
 * Watches the mouse over every window of the application while started: a message filter sees
 * each mouse message before it is dispatched and raises MouseMove and MouseUp with the pointer's
 * screen position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace selmetor.common
{
	public class GlobalHook : IMessageFilter
	{
		public event MouseEventHandler MouseMove;
		public event MouseEventHandler MouseUp;

		private bool mouseStarted;

		/// <summary>Starts watching the mouse; the keyboard is not watched.</summary>
		public void Start(bool installMouseHook, bool installKeyboardHook)
		{
			if (installMouseHook && !mouseStarted)
			{
				Application.AddMessageFilter(this);
				mouseStarted = true;
			}
		}

		public void Stop(bool uninstallMouseHook, bool uninstallKeyboardHook, bool throwExceptions)
		{
			if (uninstallMouseHook && mouseStarted)
			{
				Application.RemoveMessageFilter(this);
				mouseStarted = false;
			}
		}

		public bool PreFilterMessage(ref Message m)
		{
			// Every message of the application passes here: the pointer is read for mouse ones only.
			Point p;
			switch (m.Msg)
			{
				case NativeDef.WM.MOUSEMOVE:
				case NativeDef.WM.NCMOUSEMOVE:
					p = Control.MousePosition;
					if (MouseMove != null)
						MouseMove(this, new MouseEventArgs(Control.MouseButtons, 0, p.X, p.Y, 0));
					break;
				case NativeDef.WM.LBUTTONUP:
				case NativeDef.WM.RBUTTONUP:
				case NativeDef.WM.MBUTTONUP:
				case NativeDef.WM.NCLBUTTONUP:
					MouseButtons button = m.Msg == NativeDef.WM.RBUTTONUP ? MouseButtons.Right
						: m.Msg == NativeDef.WM.MBUTTONUP ? MouseButtons.Middle : MouseButtons.Left;
					p = Control.MousePosition;
					if (MouseUp != null)
						MouseUp(this, new MouseEventArgs(button, 1, p.X, p.Y, 0));
					break;
			}
			return false;
		}
	}
}
