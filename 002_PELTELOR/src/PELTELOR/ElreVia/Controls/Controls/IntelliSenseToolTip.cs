/*
 * Shows a borderless, non-activating tooltip window that draws a multi-line description in the
 * system info colours beside its owner form. Initialize must run first: it stores the control that
 * takes focus back on click and sets the static line length that CharsPerLine reports to every
 * instance. SetToolTip then sizes the window to the text and places it on the owner's right, or on
 * its left when the right would run off screen. OnPaint draws the stored text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class IntelliSenseToolTip: Form
	{
		private Control					_control;
		private static Brush			s_textBrush = new SolidBrush(SystemColors.InfoText);
		private static readonly StringFormat	s_stringFormat;
		/// <summary>
		/// Shared by all instances; the latest Initialize call overwrites it.
		/// </summary>
		private static int				s_nCharsPerLine = 100;

		private Container components = null;

		private static readonly string	TEST_STRING = "abcd efghi jklmno pqrst uvwxyz ABCD EFGHI JKLMNO PQRST UVWXYZ 0123456789_";

		private string _stDescription = string.Empty;

		public IntelliSenseToolTip()
		{
			InitializeComponent();
		}

		static IntelliSenseToolTip()
		{
			s_stringFormat = new StringFormat(StringFormat.GenericDefault);
			s_stringFormat.Alignment			= StringAlignment.Near;
			s_stringFormat.FormatFlags 			= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			s_stringFormat.HotkeyPrefix 		= HotkeyPrefix.None;
			s_stringFormat.LineAlignment		= StringAlignment.Near;
			s_stringFormat.Trimming				= StringTrimming.None;
		}

		public void	Initialize(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			_control = control;

			int width = Screen.FromControl(control).Bounds.Width / 4;
			using(Graphics g = Control.CreateGraphics())
			{
				// Average pixels per character, rounded up: a 436-pixel measure plus 2, divided by
				// the 73 characters, gives 6.
				int pixel = (int)Math.Ceiling((g.MeasureString(TEST_STRING, Font, -1, s_stringFormat).ToSize().Width + 2 /* A strange addition from .NET */) / (double)TEST_STRING.Length);
				// A quarter of a 1920-pixel screen is 480, so 480 / 6 allows 80 characters per
				// line.
				s_nCharsPerLine = width / pixel;
			}
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		public int	CharsPerLine
		{
			get	{	return s_nCharsPerLine;	}
		}

		public void SetToolTip(string stDescription)
		{
			if (stDescription == null)
				throw new ArgumentNullException("stDescription");

			_stDescription = stDescription;

			Point pToolTip;
			using(Graphics g = CreateGraphics())
			{
				int maxWidth = 0;
				System.IO.StringReader reader = new System.IO.StringReader(_stDescription);
				string stLine;
				// Finds the widest line so the window is only as wide as that line.
				while ((stLine = reader.ReadLine()) != null)
				{
					int width = g.MeasureString(stLine, Font, -1, s_stringFormat).ToSize().Width;
					if (width > maxWidth)
						maxWidth = width;
				}
				// With NoWrap, measuring at that width yields the height of every line together.
				Size measureSize = g.MeasureString(_stDescription, Font, maxWidth, s_stringFormat).ToSize();

				Size = Size.Add(measureSize, new Size(6/* Left Border & right border */, 2/* Top border & bottom border */));
			}

			// Needs Owner to be set before this call.
			pToolTip	= new Point(Owner.Right, Owner.Top);
			// If the right edge would pass the screen edge, the tooltip goes to the owner's left
			// instead.
			if (pToolTip.X + Width > Screen.FromControl(Owner).Bounds.Right)
				pToolTip.X = Owner.Left - Width;
			Location = pToolTip;

			Invalidate();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// Width-1 and Height-1 keep the outline inside the window.
			e.Graphics.FillRectangle(SystemBrushes.Info, 0, 0, Width-1, Height-1);
			e.Graphics.DrawRectangle(SystemPens.InfoText, 0, 0, Width-1, Height-1);
			e.Graphics.DrawString(_stDescription, Font, s_textBrush , 0, 0, s_stringFormat);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// A click on the tooltip returns focus to the initialized control.
			Control.Focus();
		}

		private Control Control
		{
			get
			{
				if (_control == null)
					throw new InvalidOperationException("This IntelliSense tooltip has not been initialized yet.");
				return _control;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ClientSize = new System.Drawing.Size(294, 16);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IntelliSenseToolTip";
			this.ShowInTaskbar = false;
			this.Text = "IntelliSenseToolTip";
		}
		#endregion
	}
}
