/*
 * Text box that shows a grey hint while it is empty: through the EM_SETCUEBANNER message on
 * Windows, and elsewhere by drawing the hint after each paint. Changes to text and focus
 * invalidate the control so the drawn hint appears or disappears with them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class TextBoxCue : TextBox
	{
		[ DllImport( "user32.dll", CharSet = CharSet.Auto) ]
		private static extern int SendMessage( IntPtr hWnd, int msg, int wParam, [MarshalAs(UnmanagedType.LPWStr)]string lParam );

		private const  int EM_SETCUEBANNER = 0x1501;

		private string _cueText = String.Empty;
		private bool   _showEvenIfFocused = true;

		public TextBoxCue() { }

		[Browsable(true)]
		public string CueText 
		{
			get 
			{
				return _cueText;
			}
			set 
			{
				// Null is rejected; an empty string is sent like any other value.
				if ( value == null ) throw new ArgumentNullException("CueText");
				if ( value != _cueText ) 
				{
					_cueText = value;
					// Reading Handle creates the window if it does not exist yet; wParam 1 keeps
					// the hint visible while the box has focus.
					SendMessage(this.Handle, EM_SETCUEBANNER, _showEvenIfFocused ? 1 : 0, _cueText );
				}
			}
		}

		/// <summary>
		/// The drawn hint reads this on every paint, but the message carries it only when CueText
		/// changes, so set it before CueText.
		/// </summary>
		public bool ShowEvenIfFocused
		{
			get { return _showEvenIfFocused; }
			set { _showEvenIfFocused = value ; }
		}

		private const int WM_PAINT = 0x000F;

		/// <summary>
		/// Off Windows EM_SETCUEBANNER does nothing, so the cue text is drawn after the text
		/// box has painted itself, while it is empty.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == WM_PAINT && !PInvoke.User32.IsWindows
				&& TextLength == 0 && _cueText.Length > 0 && (_showEvenIfFocused || !Focused))
			{
				using (System.Drawing.Graphics g = CreateGraphics())
					TextRenderer.DrawText(g, _cueText, Font, ClientRectangle, System.Drawing.SystemColors.GrayText,
						TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}
	}
}
