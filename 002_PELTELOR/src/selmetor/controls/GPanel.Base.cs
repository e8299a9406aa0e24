/*
 * The base of the skinned controls: a panel that follows the mouse through normal, hover and
 * pressed states and draws its border in the state's colour, square or with rounded corners.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using selmetor.common;

namespace selmetor.controls
{
	public class GPanel : Panel
	{
		private GColor borderColor = new GColor();
		private GBorderStyle gBorderStyle = GBorderStyle.Default;
		private bool isRound;
		private bool mouseOver;

		public GPanel()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>Border colours per state; an unset state colour falls back to the normal one.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GColor BorderColor
		{
			get { return borderColor; }
			set
			{
				borderColor = value ?? new GColor();
				Invalidate();
			}
		}

		/// <summary>Null draws no border; Default and Solid draw a solid line, the others dashes.</summary>
		public GBorderStyle GBorderStyle
		{
			get { return gBorderStyle; }
			set
			{
				gBorderStyle = value;
				Invalidate();
			}
		}

		public bool IsRound
		{
			get { return isRound; }
			set
			{
				isRound = value;
				Invalidate();
			}
		}

		/// <summary>Pressed while the mouse is captured, Actived while it is over the control.</summary>
		protected State MouseState
		{
			get
			{
				if (Capture) return State.Pressed;
				return mouseOver ? State.Actived : State.Normal;
			}
		}

		protected virtual void DrawBorder(PaintEventArgs e)
		{
			if (gBorderStyle == GBorderStyle.Null) return;
			Color color = borderColor.GetColorByState(MouseState);
			if (color == Color.Empty)
				color = SystemColors.ControlDark;
			if (color.A == 0) return;
			using (Pen pen = new Pen(color))
			{
				switch (gBorderStyle)
				{
					case GBorderStyle.Dash: pen.DashStyle = DashStyle.Dash; break;
					case GBorderStyle.Dot: pen.DashStyle = DashStyle.Dot; break;
					case GBorderStyle.DashDot: pen.DashStyle = DashStyle.DashDot; break;
					case GBorderStyle.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
				}
				Rectangle rect = ClientRectangle;
				rect.Width -= 1;
				rect.Height -= 1;
				if (isRound)
				{
					SmoothingMode mode = e.Graphics.SmoothingMode;
					e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
					using (GraphicsPath path = UT.CreateSmallRoundGraphicsPath(rect))
						e.Graphics.DrawPath(pen, path);
					e.Graphics.SmoothingMode = mode;
				}
				else
					e.Graphics.DrawRectangle(pen, rect);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawBorder(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			mouseOver = true;
			base.OnMouseEnter(e);
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			mouseOver = false;
			base.OnMouseLeave(e);
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Invalidate();
		}
	}

	/// <summary>A page of the skinned tab controls: a panel with its header images.</summary>
	public class GTabPage : Panel
	{
		private GImage gimage = new GImage();

		public GTabPage()
		{
		}

		public GImage GImage
		{
			get { return gimage; }
			set { gimage = value ?? new GImage(); }
		}
	}

	/// <summary>
	/// A skinned frame around an edit control, which fills the frame less a 3 pixel margin.
	/// </summary>
	public class GEditBase : GPanel
	{
		private Control editControl;

		public GEditBase(Control editControl)
		{
			BackColor = SystemColors.Window;
			EditControl = editControl;
		}

		public Control EditControl
		{
			get { return editControl; }
			set
			{
				if (editControl == value) return;
				if (editControl != null)
				{
					Controls.Remove(editControl);
					editControl.MouseEnter -= EditMouseEnter;
				}
				editControl = value;
				if (editControl != null)
				{
					Controls.Add(editControl);
					editControl.MouseEnter += EditMouseEnter;
					LayoutEditControl();
				}
			}
		}

		private void EditMouseEnter(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>The area the edit control takes.</summary>
		protected virtual Rectangle EditBounds
		{
			get
			{
				Rectangle r = ClientRectangle;
				r.Inflate(-3, -3);
				return r;
			}
		}

		protected void LayoutEditControl()
		{
			if (editControl == null) return;
			Rectangle r = EditBounds;
			// A single-line box keeps its own height and is centred vertically.
			int h = Math.Min(r.Height, editControl.Height);
			editControl.SetBounds(r.X, r.Y + (r.Height - h) / 2, Math.Max(r.Width, 1), h);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			LayoutEditControl();
		}

		public override string Text
		{
			get { return editControl == null ? base.Text : editControl.Text; }
			set
			{
				if (editControl == null) base.Text = value;
				else editControl.Text = value;
			}
		}

		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				if (editControl != null && value.A == 255) editControl.BackColor = value;
			}
		}
	}

	/// <summary>
	/// A skinned combo box frame: the edit control on the left and a drop-down button on the
	/// right that opens the Items in a list; choosing one puts its text in the edit control.
	/// </summary>
	public class GComboxBase : GEditBase
	{
		private const int ButtonWidth = 16;
		private readonly System.Collections.ArrayList items = new System.Collections.ArrayList();
		private readonly ListBox list = new ListBox();
		private readonly ToolStripDropDown dropDown = new ToolStripDropDown();
		private int selectedIndex = -1;

		public event EventHandler SelectedIndexChanged;

		public GComboxBase() : base(null)
		{
			list.BorderStyle = BorderStyle.None;
			list.IntegralHeight = false;
			list.MouseClick += delegate { Choose(list.SelectedIndex); };
			ToolStripControlHost host = new ToolStripControlHost(list);
			host.Margin = Padding.Empty;
			host.Padding = Padding.Empty;
			dropDown.Padding = Padding.Empty;
			dropDown.Items.Add(host);
		}

		public System.Collections.IList Items
		{
			get { return items; }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set { Choose(value); }
		}

		public object SelectedItem
		{
			get { return selectedIndex < 0 || selectedIndex >= items.Count ? null : items[selectedIndex]; }
		}

		protected override Rectangle EditBounds
		{
			get
			{
				Rectangle r = base.EditBounds;
				r.Width -= ButtonWidth;
				return r;
			}
		}

		protected Rectangle ButtonBounds
		{
			get { return new Rectangle(ClientSize.Width - ButtonWidth - 1, 1, ButtonWidth, ClientSize.Height - 2); }
		}

		public void ShowDropDown()
		{
			list.Items.Clear();
			foreach (object item in items) list.Items.Add(item);
			list.SelectedIndex = selectedIndex < list.Items.Count ? selectedIndex : -1;
			list.Font = Font;
			list.Size = new Size(Width, Math.Max(1, Math.Min(items.Count, 8)) * list.ItemHeight + 4);
			dropDown.Show(this, new Point(0, Height));
		}

		private void Choose(int index)
		{
			dropDown.Close();
			if (index < 0 || index >= items.Count) return;
			Text = items[index] == null ? "" : items[index].ToString();
			if (index != selectedIndex)
			{
				selectedIndex = index;
				if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && ButtonBounds.Contains(e.Location))
				ShowDropDown();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle b = ButtonBounds;
			Color fill = BorderColor.GetColorByState(MouseState);
			using (SolidBrush brush = new SolidBrush(fill == Color.Empty || fill.A == 0 ? SystemColors.Control : fill))
				e.Graphics.FillRectangle(brush, b);
			int cx = b.X + b.Width / 2, cy = b.Y + b.Height / 2;
			e.Graphics.FillPolygon(SystemBrushes.ControlText, new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) });
			base.OnPaint(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) dropDown.Dispose();
			base.Dispose(disposing);
		}
	}
}
