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
				if ( value == null ) throw new ArgumentNullException("CueText");
				if ( value != _cueText ) 
				{
					_cueText = value;
					SendMessage(this.Handle, EM_SETCUEBANNER, _showEvenIfFocused ? 1 : 0, _cueText );
				}
			}
		}

		public bool ShowEvenIfFocused
		{
			get { return _showEvenIfFocused; }
			set { _showEvenIfFocused = value ; }
		}
	}
}
