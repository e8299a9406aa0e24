/*
 * Draws a clickable title strip with a highlighted background when selected, an area for an expand
 * marker and a single-line caption, and reports an expanded flag through ExpandedStateChanged.
 * Clicks, Enter and Space flip the flag and mark the bar selected. The setters invalidate either
 * the whole control or only the marker or caption rectangle. OnPaint spots those partial
 * invalidations by comparing the clip rectangle with the rectangles stored during the last full
 * paint, and redraws only that piece.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Obvenix.Controls {

	[Designer(typeof(CollapsiblePanelTitleBarDesigner)), ToolboxItem(true)]
	public class CollapsiblePanelTitleBar : Control {

		public CollapsiblePanelTitleBar()
			: base() {
			InitializeComponent();
		}
		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler ExpandedStateChanged;

		const int flag_indent = 15;
		const int flag_width = 9;
		const int flag_height = 9;
		/// <summary>
		/// Recomputed in PaintFlag to centre the marker vertically: with Height 18 it becomes (18 -
		/// 9) / 2 + 1 = 5.
		/// </summary>
		static int flag_top = 5;

		/// <summary>
		/// Both rectangles stay Empty until the first paint fills them in.
		/// </summary>
		Rectangle flagRectangle = Rectangle.Empty;
		Rectangle textRectangle = Rectangle.Empty;

		protected override void OnClick(EventArgs e) {
			base.OnClick(e);
			// A mouse click toggles expansion only while the marker is shown, but it always
			// selects the bar.
			if (this.ShowPlusMinus) {
				this.IsExpanded = !(this.IsExpanded);
			}
			this.IsSelected = true;
		}

		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			this.IsSelected = true;
		}

		protected virtual void OnExpandedStateChanged(EventArgs e) {
			if (this.ExpandedStateChanged != null)
				this.ExpandedStateChanged(this, e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			base.OnKeyPress(e);
			// Unlike a click, the keyboard toggles expansion even when ShowPlusMinus is false.
			if (e.KeyChar == (char)Keys.Enter || e.KeyChar == (char)Keys.Space) {
				this.IsExpanded = !(this.IsExpanded);
				this.IsSelected = true;
			}
		}

		protected virtual void InitializeComponent() {
            this.BackColor = Color.FromArgb(240, 240, 240);
            _HighlightBackColor = Color.FromArgb(255, 239, 187);
            _HighlightBorderColor = Color.FromArgb(229, 195, 101);        
            this.Font = new Font("Microsoft YaHei", 9F, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.Size = new Size(200, 18);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
		}

		protected override void OnPaint(PaintEventArgs e) {
            Graphics g = e.Graphics;
            if (DesignMode || !DesignMode)
			{       
				// A clip equal to a stored rectangle comes from the IsExpanded or Text setters
				// invalidating only that area, so only that area is redrawn.
				if (this.flagRectangle == e.ClipRectangle && this.ShowPlusMinus) {
					this.PaintFlag(e);	
					return;
				}
				if (this.textRectangle == e.ClipRectangle) {
					this.PaintDrawBackground(e);
					this.PaintDrawText(e);	
					return;
				}

				this.PaintDrawBackground(e);	
					
				if (this.ShowPlusMinus) {
					this.PaintFlag(e);	
				}

				this.PaintDrawText(e);
			}
			return;


		}

		private void PaintFlag(PaintEventArgs e) {
			
			Image img = null;
			Graphics g = e.Graphics;
            flag_top = (Height - flag_height) / 2 + 1;
            this.flagRectangle = new Rectangle(flag_indent, flag_top, flag_width, flag_height);
            if (img == null) { return; }
			g.DrawImage(img, flagRectangle);
		}

		private void PaintDrawText(PaintEventArgs e) {
			using (SolidBrush brush = new SolidBrush(this.ForeColor))
			using (StringFormat drawFormat = new StringFormat())
			{
				drawFormat.LineAlignment = StringAlignment.Center;
				drawFormat.Trimming = StringTrimming.EllipsisCharacter;
				drawFormat.FormatFlags = StringFormatFlags.NoWrap;
                // Without the marker the caption moves left: x becomes 30 - 15 - 5 = 10 instead of
                // 30. With Width 200 and the marker shown, the text area is 200 - 30 - 15 = 155
                // wide and Height - 3 tall, and long text is cut with an ellipsis.
                int x = this.ShowPlusMinus ? text_indent : text_indent - flag_indent - 5;
                textRectangle = new Rectangle(x, 1, Width - x - text_right_margin, Height - 3);
                e.Graphics.DrawString(this.Text, this.Font, brush,
					textRectangle, drawFormat);
			}
			return;
		}

		private void PaintDrawBackground(PaintEventArgs e) {
			Graphics g = e.Graphics;
			// One pixel is taken off the width and the height so the border drawn by DrawRectangle
			// stays inside the control.
			Rectangle rectArea = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
			if (this.IsSelected) {
				using (SolidBrush brush = new SolidBrush(HighlightBackColor))
				using (Pen pen = new Pen(HighlightBorderColor))
				{
					g.FillRectangle(brush, rectArea);
					g.DrawRectangle(pen, rectArea);
				}
			}
			else {
				using (SolidBrush brush = new SolidBrush(this.BackColor))
				{
					g.FillRectangle(brush, rectArea);
				}
			}
			return;
		}
		#region Properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int Height {
			get { return base.Height; }
			protected set {
				base.Height = value;
				Invalidate();
			}
		}

		private bool _IsExpanded;
		[Category("Appearance"), Browsable(true)]
		public bool IsExpanded {
			get { return this._IsExpanded; }
			// Raises ExpandedStateChanged on every set, even when the value does not change.
			set {
				this._IsExpanded = value;
				this.Invalidate(flagRectangle);
				this.OnExpandedStateChanged(new EventArgs());
			}
		}

		private bool _ShowPlusMinus = true;
		[Browsable(true), Category("Appearance")]
		public bool ShowPlusMinus {
			get { return this._ShowPlusMinus; }
			set {
				this._ShowPlusMinus = value;
				// Hiding the marker forces the expanded state, which also raises
				// ExpandedStateChanged.
				if (!value) {
					this.IsExpanded = true;
				}
			}
		}

		[Category("Appearance"), Browsable(true)]
		public new string Text {
			get { return base.Text; }
			set {
				base.Text = value;
				Invalidate(this.textRectangle);
			}
		}

		private bool _IsSelected;
		[Category("Appearance"), Browsable(true)]
		public bool IsSelected {
			get { return this._IsSelected; }
			set {
				this._IsSelected = value;
				this.Invalidate();
			}
		}


		private Color _HighlightBackColor;
		[Browsable(true), Category("配色方案")]
		public Color HighlightBackColor {
			get { return _HighlightBackColor; }
			set {
				_HighlightBackColor = value;
				Invalidate();
			}
		}

		private Color _HighlightBorderColor;
		[Browsable(true), Category("配色方案")]
		public Color HighlightBorderColor {
			get { return _HighlightBorderColor; }
			set {
				_HighlightBorderColor = value;
				Invalidate();
			}
		}

		int text_indent = 30;
		int text_right_margin = 15;
		#endregion
	}

}
