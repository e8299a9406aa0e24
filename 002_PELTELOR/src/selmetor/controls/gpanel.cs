/*
 * Two owner-drawn buttons built on GPanel. GAnimateButton draws its BackgroundImage one to one,
 * advancing animated images through ImageAnimator, and fakes transparency by repainting its parent
 * behind itself when BackColor is Empty or Transparent. GButton adds a state image chosen from
 * GImage by hover and press plus centered text from its own Text property, repainting on each
 * mouse event so the state follows the pointer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Diagnostics;

using selmetor.utility;
using selmetor.common;
using selmetor.controls.util;

namespace selmetor.controls
{
	[DefaultEvent("Click")]
	public class GAnimateButton : GPanel
	{
		public GAnimateButton():base()
		{
			this.Size = new System.Drawing.Size(60,20);
		}

		protected override void OnPaint(PaintEventArgs e)
		{

			if(BackgroundImage != null)
			{
				Graphics g = e.Graphics;
				Rectangle rect = this.ClientRectangle;
				// While mouse capture is held the image is drawn one pixel up and left, so a 60 by
				// 20 button puts it at (-1, -1).
				if(this.Capture)
					rect.Offset(-1,-1);
				try
				{
					ImageAnimator.UpdateFrames(BackgroundImage);
					g.DrawImage(BackgroundImage, rect, this.ClientRectangle, GraphicsUnit.Pixel);
				}
				catch(Exception ex)
				{
					// Errors from the frame update or draw are logged and swallowed, so the border
					// is still drawn.
					Trace.WriteLine(ex.Message + "  " + ex.StackTrace);
					selmetor.utility.Diagnostics.Debug.Write(ex);
				}
				
			}
			DrawBorder(e);
		}
		/// <summary>
		/// Runs on ImageAnimator's timer: it requests a repaint, which moves to the next frame.
		/// </summary>
		private void OnAnimate(object sender, EventArgs e)
		{
			try
			{
				Invalidate();
			}
			catch(Exception ex)
			{
				selmetor.utility.Diagnostics.Debug.Write(ex);
			}
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && BackgroundImage != null)
				ImageAnimator.StopAnimate(BackgroundImage, new EventHandler(OnAnimate));
			base.Dispose(disposing);
		}
		public override Image BackgroundImage
		{
			set
			{
				Trace.WriteLine("SSSS");
				// Ignoring the same image avoids registering it twice; the old image is
				// unregistered before the swap, and only animatable images are registered.
				if( base.BackgroundImage == value) return;
				if(BackgroundImage!=null)
					ImageAnimator.StopAnimate(BackgroundImage, new EventHandler(OnAnimate));
				base.BackgroundImage = value;
				if(value != null && ImageAnimator.CanAnimate(BackgroundImage))
				{
					ImageAnimator.Animate(BackgroundImage, new EventHandler(OnAnimate));	
				}
			}
			
			get
			{
				return base.BackgroundImage;
			}
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			Graphics g = pevent.Graphics;
			
			if((this.BackColor==Color.Empty) || (this.BackColor==Color.Transparent))
			{
				// The parent's background and then its content are painted here shifted by (-Left,
				// -Top), so the parent pixel at this control's top-left lands at (0, 0); each pass
				// restores the saved state to drop the shift.
				GraphicsState state = g.Save();
				g.TranslateTransform(-Left,-Top);
				InvokePaintBackground(this.Parent, new PaintEventArgs(g,Bounds));
				g.Restore(state);
				state = g.Save();
				g.TranslateTransform(-Left,-Top);
				InvokePaint(this.Parent, new PaintEventArgs(g, this.Bounds));
				g.Restore(state);
			}
			else
			{
				using(SolidBrush brush = new SolidBrush(this.BackColor))
					g.FillRectangle(brush, this.ClientRectangle);
			}
        }
	}


	public class GButton : GAnimateButton
	{
		private GImage gimg;
		private string _text="";
		public GButton():base()
		{
			gimg = new GImage();
			IsRound = true;
		}
		public GImage GImage
		{
			set
			{
				gimg = value;
			}
			get
			{
				return gimg;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			State state = State.Normal;

			Rectangle r = this.ClientRectangle;
			if(r.Contains(this.PointToClient(Control.MousePosition)))
			{
				// Normal unless the pointer is over the client area, then Down while capture is
				// held and Over otherwise.
				state=this.Capture?(State.Down):(State.Over);
			}
			
			Image img = this.GImage.GetImageByState(state);
			if(img != null)
				e.Graphics.DrawImage(img, this.ClientRectangle);
			
			if(_text!=string.Empty)
			{
				using(StringFormat sf = new StringFormat())
				using(SolidBrush brush = new SolidBrush(this.ForeColor))
				{
				sf.Trimming = StringTrimming.EllipsisCharacter;
				sf.LineAlignment = StringAlignment.Center;
				sf.Alignment = StringAlignment.Center;
				e.Graphics.DrawString(Text,
					this.Font,
					brush,
					this.ClientRectangle,
					sf);
				}
			}
		}
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			this.Invalidate();
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			this.Invalidate();
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			this.Invalidate();
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			this.Invalidate();
		}
		/// <summary>
		/// Hides the inherited Text with its own field; repaint and the TextChanged event happen
		/// only when the value changes, and OnPaint draws this text centered, trimmed with an
		/// ellipsis.
		/// </summary>
		[Browsable(true), Category("selmetor"), 
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string Text
		{
			set
			{
				if(value!=_text)
				{
					_text = value;
					this.Invalidate();
					this.OnTextChanged(new EventArgs());
				}	
			}
			get
			{
				return _text;
			}
		}
	}
}
