/*
 * Wraps a borderless TextBox in the GEditBase frame. It defaults to 60 by 25 pixels, allows a
 * transparent back colour, and forwards the password character to the inner box. A nested TextBox
 * subclass handles message 0x000F by snapshotting its own window through WM_PRINT. It turns white
 * pixels transparent and shows the snapshot in a picture box docked over its client area. Messages
 * 0x0114 and 0x0115 invalidate the box so that the snapshot is taken again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace selmetor.controls
{
	public class GTextBox :GEditBase
	{
		private TextBox textbox;

		public GTextBox():base(new TextBox())
		{
			this.textbox = (TextBox)base.EditControl;

			this.textbox.BorderStyle = BorderStyle.None;
			Size = new Size(60 , 25);

			this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);

		}

		private class TransparentTextBox : TextBox
		{
			private const int WM_PRINT = 0x0317;
			private const int PRF_NONCLIENT = 0x0002;
			private const int PRF_CLIENT = 0x0004;
			private const int PRF_ERASEBKGND = 0x0008;

			private PictureBox pictureBox = new PictureBox();

			public TransparentTextBox()
			{
				pictureBox.Dock = DockStyle.Fill;
				this.Controls.Add(pictureBox);
			}

			protected override void WndProc(ref Message m)
			{
				// The base handler runs first, so the box has already drawn itself when the
				// capture copies its window.
				base.WndProc (ref m);
				switch(m.Msg)
				{
					case 0x000F:
						Bitmap source = new Bitmap(this.ClientRectangle.Width , this.ClientRectangle.Height);
						Bitmap target = new Bitmap(this.ClientRectangle.Width , this.ClientRectangle.Height);
						Rectangle rtSource = new Rectangle(0 , 0 , this.ClientRectangle.Width , this.ClientRectangle.Height);
						CaptureWindow(this , ref source);

						this.SetStyle(ControlStyles.SupportsTransparentBackColor , true);

						this.BackColor = Color.Transparent ;
						
						ImageAttributes imgAttr = new ImageAttributes();
						ColorMap[] maps = new ColorMap[1];
						maps[0] = new ColorMap();
						maps[0].OldColor = Color.White;
						maps[0].NewColor = Color.Transparent;
						imgAttr.SetRemapTable(maps);

						//绘制目标图像
						Graphics g = Graphics.FromImage(target);
						// The remap table turns only pure white pixels transparent while the
						// snapshot is copied into target. Other colours, including near-whites,
						// pass through unchanged.
						g.DrawImage(source, rtSource , 0 , 0 , this.ClientRectangle.Width, this.ClientRectangle.Height, GraphicsUnit.Pixel,imgAttr);
						g.Dispose();
						source.Dispose();
						imgAttr.Dispose();
						// The picture box gets a clone of target, so the image it holds does not
						// share target's bitmap.
						Image oldImage = pictureBox.Image;
						pictureBox.Image = (Image) target.Clone();
						target.Dispose();
						if (oldImage != null) oldImage.Dispose();
						break;
					case 0x0114:
					case 0x0115:
						this.Invalidate();
						break;
				}
			}

			private static void CaptureWindow(Control control , ref Bitmap bitmap)
			{
				Graphics g = Graphics.FromImage(bitmap);
				// The WM_PRINT flag set, asking for the client area, the non-client area and a
				// background erase.
				IntPtr printFlags = new IntPtr(PRF_CLIENT | PRF_NONCLIENT | PRF_ERASEBKGND);
				//获取控件的Graphics   
				IntPtr paintDC = g.GetHdc();
				//发送位图消息
				selmetor.common.API.SendMessage(control.Handle , WM_PRINT , paintDC , printFlags);
				//释放DC
				g.ReleaseHdc(paintDC);

				g.Dispose();
			}
		}

		public char PasswordChar
		{
			get
			{
				return this.textbox.PasswordChar;
			}
			set
			{
				this.textbox.PasswordChar = value;
			}
		}
	}
}
