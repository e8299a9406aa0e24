/*
 * Draws a group-box style header on a panel: an optional triangle icon, the header text and a
 * two-tone line running to the right edge. When Collapsible is on, clicking the icon and text
 * area, or pressing Left, Right or Space while the box has focus, switches the box between its
 * saved expanded height and the height of the header panel. The expanded height is recorded on
 * resize only while the box is expanded. SetBoundsCore holds the height at the collapsed height
 * while collapsed. The rectangle computed in DrawHeader is reused for mouse hit-testing, hover
 * highlighting and tooltip placement, so those only work once the header has been painted. A
 * designer and an action list expose the header settings on the smart-tag panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace PELTELOR.ElreVia.Controls.Controls
{
	#region --- ExpandableGroupBox ---
	[Designer(typeof(ExpandableGroupBoxDesigner))]
    [DefaultProperty("Text")]
	[ToolboxBitmap(typeof(GroupBox))]
	public class ExpandableGroupBox : Panel
	{
		public event EventHandler AfterExpand;
		public event EventHandler AfterCollapse;

		#region Fields
		private const int WM_SETFOCUS = 0x0007;
		private const int WM_KILLFOCUS = 0x0008;
		/// <summary>
		/// Shared font used whenever no HeaderFont is set; ShouldSerializeHeaderFont then returns
		/// false, so the designer does not write it out.
		/// </summary>
		public static Font s_HeaderDefaultFont = new Font("Tahoma",9.75f,FontStyle.Regular,GraphicsUnit.Point, ((System.Byte)(0)));
		private bool _bCollapsible = false;
        private bool _bCollapsed = false;
		private string _stText = null;
		private SizeF _HeaderTextSize;
		/// <summary>
		/// Height that Expand restores; Collapse saves the current height here just before
		/// shrinking.
		/// </summary>
		private int _iExpandedHeight = 0;
        /// <summary>
        /// Follows the header panel height through _pnlHeader_SizeChanged; SetBoundsCore only uses
        /// it when it is above zero.
        /// </summary>
        private int _iCollapsedHeight = 0;
        private Font _HeaderFont = null;
        private string _stHeaderTooltip = null;
        /// <summary>
        /// Rebuilt on every DrawHeader call in header coordinates; the header sits at (0,0), so it
        /// also matches this control's client coordinates.
        /// </summary>
        private Rectangle _rFocusRectangle;
        /// <summary>
        /// Remembers the last hit-test result so that the enter and leave handlers run only when it
        /// changes.
        /// </summary>
        private bool _bFocusRectancleEntered = false;
		private System.ComponentModel.IContainer components;
		private DoubleBufferedPanel _pnlHeader;
		private ToolTip _ttHeaderTooltip;
		/// <summary>
		/// One-shot timer: MouseHover starts it with the tooltip's InitialDelay, and the Tick
		/// handler switches it off first.
		/// </summary>
		private Timer _TooltipTimer;
		#endregion

		#region Constructor
        public ExpandableGroupBox()
        {
            // This call is required by the Windows.Forms designer.
            InitializeComponent();
			// Keyboard focus on the box itself is enabled only in collapsible mode; the
			// Collapsible setter keeps this style in step.
			this.SetStyle(ControlStyles.Selectable, _bCollapsible);
			// Captures the default size set in InitializeComponent (250x150, header 30) as the
			// starting expanded and collapsed heights.
			if (Collapsed == false)
                _iExpandedHeight = Height;
            _iCollapsedHeight = _pnlHeader.Height;
			
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            // Goes through the Text setter, so a non-empty name is measured and the header resized
            // at once.
            this.Text = this.Name;
        }
		#endregion

        [Browsable(false)]
        public int ExpandedHeight
        {
            get { return _iExpandedHeight; }
            set { _iExpandedHeight = value; }
        }

		#region HeaderFont
        public Font HeaderFont
        {
            // Falls back to the shared default, so a null value (set by ResetHeaderFont) means
            // "use the default".
            get {
					if (_HeaderFont != null)
						return _HeaderFont;
					else
						return s_HeaderDefaultFont;
				}
            // Remeasures the text so the header panel height follows the new font before
            // repainting.
            set { 
					_HeaderFont = value;
					OnHeaderTextChanged();
					Refresh();
				}
        }

        public bool ShouldSerializeHeaderFont()
        {
            return _HeaderFont != null;
        }

        public void ResetHeaderFont()
        {
            this.HeaderFont = null;
        }
		#endregion

		#region Tooltip
        [Category("Appearance"), Description("Specifies the header tooltip delay."), DefaultValue(500)]
        public int HeaderTooltipDelay
        {
            // Also used by MouseHover as the timer interval, so it sets how long the mouse must
            // rest before the tooltip appears.
            get { return _ttHeaderTooltip.InitialDelay; }
            set { _ttHeaderTooltip.InitialDelay = value; }
        }

        [Category("Appearance"), Description("Specifies the header tooltip AutoPopDelay."), DefaultValue(5000)]
        public int HeaderTooltipAutoPopDelay
        {
            // A value above zero is passed to ToolTip.Show as an explicit display duration in the
            // timer tick.
            get { return _ttHeaderTooltip.AutoPopDelay; }
            set { _ttHeaderTooltip.AutoPopDelay = value; }
        }

        [Category("Appearance"), Description("Specifies the tooltip text to be shown on header text.")]
        public string HeaderTooltip
        {
            // When this is null or whitespace, MouseHover never starts the tooltip timer.
            get { return _stHeaderTooltip; }
            set { _stHeaderTooltip = value; }
        }
		#endregion

		#region Collapsing
		[Category("Appearance"),DefaultValue(false), Description("Specifies if the panel should be collapsible.")]
		public bool Collapsible
		{
			get { return _bCollapsible; }
			// Besides switching the focus style, invalidates the header so the collapse icon
			// appears or disappears.
			set 
			{ 
				_bCollapsible = value; 
				this.SetStyle(ControlStyles.Selectable, _bCollapsible);
				this.Invalidate(_pnlHeader.DisplayRectangle);
			}
		}

		[Category("Appearance"), DefaultValue(false), Description("Collapses the control when set to true")]
		public bool Collapsed
		{
			// Collapse and Expand do nothing when already in the requested state, but Refresh
			// still runs.
			get { return _bCollapsed; }
			set 
			{
				if(value == true )
					this.Collapse();	
					
				else
					this.Expand();
				
				Refresh();
			}
		} 
		
		/// <summary>
		/// Raised after the height has already been reduced.
		/// </summary>
		protected virtual void OnAfterCollapse(EventArgs e)
		{
			if (this.AfterCollapse != null)
				AfterCollapse(this, e);
		}

		protected virtual void OnAfterExpand(EventArgs e)
		{
			if (this.AfterExpand != null)
				AfterExpand(this, e);
		}

		#endregion

		#region Text
		/// <summary>
		/// When Text property is set, it should be drawn on header. It's on control's client area.
		/// </summary>
        [Category("Appearance"), Description("Text to show in panel's header"), Browsable(true)]
        public override string Text
        {
            get { return _stText; }
            set {
					_stText = value; 
					OnHeaderTextChanged();
					Refresh();
				}
        }

        /// <summary>
        /// Measures the text on a screen Graphics limited to the control width, so long text wraps
        /// and makes the header taller. The header panel height is the measured height rounded up,
        /// e.g. 17.3 becomes 18. A collapsed box snaps to that height; an expanded one grows only
        /// if it is shorter than the header. Empty text zeroes the stored size and leaves the
        /// header height as it is.
        /// </summary>
        private void OnHeaderTextChanged()
        {
			if(string.IsNullOrEmpty(_stText) == false)
			{
				using(Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					using(StringFormat sf = new StringFormat(StringFormat.GenericTypographic.FormatFlags | StringFormatFlags.MeasureTrailingSpaces))
						_HeaderTextSize = g.MeasureString(Text, HeaderFont, Width, sf);
					_pnlHeader.Height = (int)Math.Ceiling(_HeaderTextSize.Height);

					if(Collapsed == true)
						Height = _pnlHeader.Height;
					else
						Height = Math.Max(_pnlHeader.Height, Height);
				}
			}
			else
				_HeaderTextSize = new SizeF();
        }
		#endregion

		#region KeyInput
		/// <summary>
		/// Left collapses an expanded box, Right expands a collapsed one and Space toggles; these
		/// return false without calling the base. Tab on a collapsed box jumps past its hidden
		/// children to the next control in the whole window and consumes the key.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if(Focused)
			{
                if ((keyData == Keys.Left && Collapsed == false) || (keyData == Keys.Right && Collapsed == true) || keyData == Keys.Space)
                {
                    OnFocusRectancleClick();
                    return false;
                }
                else if (keyData == Keys.Tab )
				{
					if(_bCollapsed == true)
					{
						Control ctrl = GetHighestTabIndexControl(this);
						GetRootControl(ctrl).SelectNextControl(ctrl, true, true, true, true);
						return true;
					}
				}
			}

			return base.ProcessDialogKey(keyData);
		}

        /// <summary>
        /// Walks the tab order inside ctrl until GetNextControl returns null and returns the last
        /// control reached; with no children it returns ctrl itself.
        /// </summary>
        public static Control GetHighestTabIndexControl(Control ctrl)
        {
            Control last = ctrl;
            while (true)
            {
                Control next = ctrl.GetNextControl(last, true);
                if (next == null)
                    break;
                else
                    last = next;
            }
            return last;
        }

        /// <summary>
        /// Follows Parent up to the top-level control, such as the form.
        /// </summary>
        public static Control GetRootControl(Control ctrl)
		{
            if (ctrl.Parent != null)
				return GetRootControl(ctrl.Parent);
			else 
				return ctrl;
		}
		#endregion

		#region Events

		protected override void WndProc(ref Message m)
		{
			// Messages that arrive after disposal are dropped.
			if(IsDisposed == true)
				return;

			if(_bCollapsible == true)
			{
                // In collapsible mode, focus gain and loss go only to the default window
                // procedure, followed by a repaint that adds or removes the focus rectangle.
                if (m.Msg == WM_SETFOCUS)
                {
                    DefWndProc(ref m);
                    Invalidate();
                    return;
                }
                else if (m.Msg == WM_KILLFOCUS)
                {
                    DefWndProc(ref m);
                    Invalidate();
                    return;
                }
			}

			base.WndProc(ref m);
		}

        /// <summary>
        /// Keeps the header as wide as the control. Saving the height only while expanded stops a
        /// collapse from overwriting the height that Expand restores.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
           
            _pnlHeader.Width = Width;
			if(Collapsed == false)
	            _iExpandedHeight = Height;
			
			Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            _pnlHeader.Width = Width;
			if(Collapsed == false)
	            _iExpandedHeight = Height;
	            
 			Invalidate();
       }

        /// <summary>
        /// Scales the stored heights by the factor with truncation, e.g. 150 at 1.25 becomes 187.
        /// It then scales every child except the header one by one, because ScaleChildren returns
        /// false. The header's width comes from OnResize and its height from text measurement.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
			if((specified & BoundsSpecified.Height) != BoundsSpecified.None)
			{
				_iExpandedHeight = (int)(_iExpandedHeight * factor.Height);
				_iCollapsedHeight = (int)(_iCollapsedHeight * factor.Height);
			}

			base.ScaleControl(factor, specified);

			foreach(Control ctrl in Controls)
			{
				if(ctrl != _pnlHeader)
					ctrl.Scale(factor);
			}
        }

        protected override bool ScaleChildren
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// While collapsed, any requested height (from layout, anchoring or the designer) is
        /// replaced with the collapsed height.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (Collapsed == true && _iCollapsedHeight > 0)
                height = _iCollapsedHeight;

            base.SetBoundsCore(x, y, width, height, specified);
        }

		/// <summary>
		/// The base paints the background first, so the header is drawn over it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			DrawHeader (e);
		}
		#endregion

		#region Paint methods
		/// <summary>
		/// Paints the header of the GroupBox
		/// </summary>
		/// <param name="e"></param>
		private void DrawHeader(PaintEventArgs e)
		{
			Rectangle rHeader = _pnlHeader.ClientRectangle;
			Graphics g = e.Graphics;
			int iOffsetFromText = 8;
			int iXOffset = 0;
			int iDefaultYOffset = 5;
			// With no measured text the line sits at y 2 (5 / 2 in integer math); otherwise it
			// sits at half the text height.
			int iLineY = iDefaultYOffset / 2;
			if(_HeaderTextSize.Height > 0)
				iLineY = (int)_HeaderTextSize.Height / 2;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			if(_bCollapsible == true)	// Draw collapse icon
			{
				// Example with text 60 wide and 16 high: the icon returns 6, so the text starts at
				// x 14, the line starts at 14 + 60 + 8 = 82, and the focus rectangle is (0, 0, 82,
				// 16).
				iXOffset += DrawCollapseIcon(g, iDefaultYOffset, iXOffset, iLineY);
				iXOffset += iOffsetFromText;
			}

			if(string.IsNullOrEmpty(Text) == false)
			{
				// The text is highlighted on hover only when clicking it would actually toggle.
				if(MouseInFocusRectangle == true && Collapsible == true)
					g.DrawString(Text, HeaderFont, SystemBrushes.MenuHighlight, iXOffset, 0.0f);
				else
					g.DrawString(Text, HeaderFont, SystemBrushes.ControlText, iXOffset, 0.0f);

				iXOffset += (int)_HeaderTextSize.Width + iOffsetFromText;
			}
			
			// Save previous FocusRectangle for mouse events
			_rFocusRectangle = new Rectangle(0, 0, iXOffset, (int)_HeaderTextSize.Height);
        
			if(_bCollapsible == true &&	Focused && ShowFocusCues )
				ControlPaint.DrawFocusRectangle(g, _rFocusRectangle);
        
			// Draw Lines on Panel header
			g.DrawLine(Pens.DarkGray, new Point(iXOffset, iLineY), new Point(rHeader.Width, iLineY));
			// The white line one pixel under the dark one gives the two-tone line.
			g.DrawLine(Pens.White, new Point(iXOffset, iLineY + 1), new Point(rHeader.Width, iLineY + 1));
		}

		/// <summary>
		/// Draws the collapse icon on panel header.
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="iHeight">Size of the icon</param>
		/// <param name="xOffset">Minimum horizontal offset</param>
		/// <param name="yOffset">Minimum vertical offset</param>
        private int DrawCollapseIcon(Graphics g, int iHeight, int xOffset, int yOffset)
		{
			// Triangle with its apex at (0, h) and its base from (-h, 0) to (h, 0), centred on the
			// origin so it can be rotated about it.
			Point[] points = new Point[3];
			points[0]= new Point(0, iHeight);
			points[1] = new Point(-iHeight, 0);
			points[2] = new Point(iHeight, 0);					

			Matrix matrix = new Matrix();
			// A rotation of -90 degrees moves the apex to (h, 0), pointing right for collapsed;
			// -45 degrees points it down and to the right for expanded.
			if( this._bCollapsed == true )
				matrix.RotateAt(-90f, new PointF(0f,0f),MatrixOrder.Append);
			else
				matrix.RotateAt(-45f, new PointF(0f,0f),MatrixOrder.Append);

			// l is sqrt(h^2 + (h/2)^2) with integer h/2; for h = 5 that is sqrt(29) ≈ 5.39. The
			// translation keeps the shape at least that far from the top-left corner.
			float l = (float)Math.Sqrt(Math.Pow(iHeight,2) + Math.Pow(iHeight / 2,2));
			matrix.Translate(Math.Max(xOffset, l), Math.Max(l, yOffset), MatrixOrder.Append);
			matrix.TransformPoints(points);
			matrix.Dispose();

			if(MouseInFocusRectangle)
			{
				g.DrawPolygon(SystemPens.MenuHighlight, points);
				// Only the expanded icon is filled; the collapsed icon is an outline.
				if(_bCollapsed == false)
					g.FillPolygon(SystemBrushes.MenuHighlight, points);
			}
			else
			{
				g.DrawPolygon(SystemPens.ButtonShadow, points);
				if(_bCollapsed == false)
					g.FillPolygon(SystemBrushes.ButtonShadow, points);
			}
			// Returns the horizontal space the icon takes, e.g. 6 for h = 5.
			return (int)Math.Ceiling(l);
		}
		#endregion

		#region Collapsing and Expanding the panel

		private void Collapse()
		{
			if (_bCollapsed == false )
			{
				_bCollapsed = true;
				// Must run before Height changes, because OnResize stops updating the expanded
				// height once _bCollapsed is true.
				_iExpandedHeight = Height; //save the size for the later expand
				
				this.Height = _iCollapsedHeight;
				
				// Moves focus from a child that is about to be hidden onto the box itself.
				if(ContainsFocus == true)
					this.Select();

				Invalidate();
				OnAfterCollapse(EventArgs.Empty);
			}
		}

		private void Expand()
		{		
			if (_bCollapsed == true)
			{
				// The flag is cleared before the height is set, because SetBoundsCore would
				// otherwise force the collapsed height back.
				_bCollapsed = false;
				this.Height = _iExpandedHeight;
				Invalidate();
				OnAfterExpand(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Clicks on the line part of the header, outside the focus rectangle, are ignored.
		/// </summary>
		private void _pnlHeader_Click(object sender, EventArgs e)
		{
			if(MouseInFocusRectangle)
				OnFocusRectancleClick();
		}

		private void OnFocusRectancleClick()
		{
			if(_bCollapsible == true)
				Collapsed = !Collapsed;

			// Stops a pending tooltip and hides a visible one whether or not the box toggled.
			_TooltipTimer.Enabled = false;
			_ttHeaderTooltip.Hide(_pnlHeader);
		}

		#endregion

		/// <summary>
		/// When focus enters a collapsed box, for example by tabbing into a hidden child, it moves
		/// to the box itself.
		/// </summary>
		private void LineSeparatorPanel_Enter(object sender, EventArgs e)
		{
			if(_bCollapsed == true)
				this.Focus();
		}

        public override Rectangle DisplayRectangle
        {
            get
            {
				// The area left to children starts below the header and is Height minus the header
				// height, e.g. 150 - 30 = 120, or 0 when collapsed.
				int iHeight = Height - _pnlHeader.Height;
                Rectangle r = base.DisplayRectangle;
                r.Height = iHeight;
				int headerHeight = r.Location.Y + _pnlHeader.Height;
                r.Location = new Point(r.X, headerHeight);
                return r;
            }
        }


		#region private methods
		private void _ToolTipTimer_Tick(object sender, EventArgs e)
		{
			_TooltipTimer.Enabled = false;
			// The mouse may have left during the delay, so the position is checked again before
			// showing the tooltip just right of the rectangle.
			if(MouseInFocusRectangle)
			{
				if(_ttHeaderTooltip.AutoPopDelay > 0)
					_ttHeaderTooltip.Show(_stHeaderTooltip, _pnlHeader, _rFocusRectangle.X + _rFocusRectangle.Width, 0, _ttHeaderTooltip.AutoPopDelay);
				else
					_ttHeaderTooltip.Show(_stHeaderTooltip, _pnlHeader, _rFocusRectangle.X + _rFocusRectangle.Width, 0);
			}
		}

		private void _pnlHeader_MouseEnter(object sender, EventArgs e)
		{
			// Enter, leave and move events all go through OnHeaderMouseEvent, which hit-tests the
			// current mouse position itself.
			OnHeaderMouseEvent();
		}

		private void _pnlHeader_MouseLeave(object sender, EventArgs e)
		{
			OnHeaderMouseEvent();
		}

		private void _pnlHeader_MouseHover(object sender, EventArgs e)
		{
			// A timer that is already running is not restarted, so repeated hover events do not
			// push the tooltip back.
			if(String.IsNullOrWhiteSpace(_stHeaderTooltip) == false && _TooltipTimer.Enabled == false)
			{
				_TooltipTimer.Interval = _ttHeaderTooltip.InitialDelay;
				_TooltipTimer.Enabled = true;
			}
		}

		private void _pnlHeader_MouseMove(object sender, MouseEventArgs e)
		{
			OnHeaderMouseEvent();
		}

		private void OnHeaderMouseEvent()
		{
			if(MouseInFocusRectangle && _bFocusRectancleEntered == false)
				OnFocusRectancleEnter();
			else if(!MouseInFocusRectangle && _bFocusRectancleEntered == true)
				OnFocusRectangleLeave();
		}

		private void OnFocusRectancleEnter()
		{
			_bFocusRectancleEntered = true;
			if(Collapsible == true)
				Cursor = Cursors.Hand;
			// Update paints the highlight at once instead of waiting for the next paint cycle.
			this.Invalidate(_rFocusRectangle);
			this.Update();
		}

		private void OnFocusRectangleLeave()
		{
			_bFocusRectancleEntered = false;
			Cursor = Cursors.Arrow;
			
			_TooltipTimer.Enabled = false;
			_ttHeaderTooltip.Hide(_pnlHeader);
			// Repaints the whole header to remove the highlight from the text and the icon.
			this.Invalidate(_pnlHeader.ClientRectangle);
			this.Update();
		}
	
		private bool MouseInFocusRectangle
		{
			get 
			{
				bool bMouseInRectangle = false;
				// Reads the current screen mouse position instead of using event data, so this
				// also works from the timer, click and paint code.
				bMouseInRectangle = _rFocusRectangle.Contains(PointToClient(MousePosition));

				return bMouseInRectangle;
			}
		}
		#endregion

		private void _pnlHeader_SizeChanged(object sender, EventArgs e)
		{
			// Keeps the collapsed height equal to the header height, e.g. after a font or text
			// change, and snaps a collapsed box to it.
			_iCollapsedHeight = _pnlHeader.Height;
			if(Collapsed == true)
				Height = _pnlHeader.Height;
		}

        #region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// The tooltip and the timer were created in this container, so disposing it
					// releases them too.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._ttHeaderTooltip = new ToolTip(components);
			this._TooltipTimer = new Timer(components);
			this._pnlHeader = new PELTELOR.ElreVia.Controls.Controls.DoubleBufferedPanel();
			this.SuspendLayout();
			// 
			// _TooltipTimer
			// 
			_TooltipTimer.Interval = 1;
			this._TooltipTimer.Tick += new EventHandler(this._ToolTipTimer_Tick);
			//
			// _pnlHeader
			// 
			this._pnlHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._pnlHeader.BackColor = System.Drawing.Color.Transparent;
			this._pnlHeader.Location = new System.Drawing.Point(0, 0);
			this._pnlHeader.Margin = new Padding(0);
			this._pnlHeader.Name = "_pnlHeader";
			this._pnlHeader.Size = new System.Drawing.Size(249, 30);
			this._pnlHeader.TabIndex = 0;
			this._pnlHeader.SizeChanged += _pnlHeader_SizeChanged;
			this._pnlHeader.Click += new System.EventHandler(this._pnlHeader_Click);
			this._pnlHeader.MouseEnter += new System.EventHandler(this._pnlHeader_MouseEnter);
			this._pnlHeader.MouseLeave += new System.EventHandler(this._pnlHeader_MouseLeave);
			this._pnlHeader.MouseHover += new System.EventHandler(this._pnlHeader_MouseHover);
			this._pnlHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this._pnlHeader_MouseMove);
			//
			// ExpandableGroupBox
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._pnlHeader);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Size = new System.Drawing.Size(250, 150);
			this.Enter += new System.EventHandler(LineSeparatorPanel_Enter);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
	#endregion
    #region --- ExpandableGroupBoxActionList ---
    /// <summary>
    /// Shows ExpandableGroupBox settings on the smart-tag panel. Getters read the control directly;
    /// setters go through TypeDescriptor property descriptors so the designer is notified of the
    /// change.
    /// </summary>
    internal class ExpandableGroupBoxActionList : DesignerActionList
    {
        public ExpandableGroupBoxActionList(IComponent component)
            :
            base(component)
        {
        }

        /// <summary>
        /// Exposes the control's Text under the name Title.
        /// </summary>
        public string Title
        {
            get
            {
                return ((ExpandableGroupBox)Component).Text;
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["Text"].SetValue(Component, value);
            }
        }

        public Font HeaderFont
        {
            get
            {
                return ((ExpandableGroupBox)Component).HeaderFont;
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["HeaderFont"].SetValue(Component, value);
            }
        }

        public string HeaderTooltip
        {
            get
            {
                return ((ExpandableGroupBox)Component).HeaderTooltip;
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["HeaderTooltip"].SetValue(Component, value);
            }
        }

        public int HeaderTooltipDelay
        {
            get
            {
                return ((ExpandableGroupBox)Component).HeaderTooltipDelay;
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["HeaderTooltipDelay"].SetValue(Component, value);
            }
        }

        public int HeaderTooltipAutoPopDelay
        {
            get
            {
                return ((ExpandableGroupBox)Component).HeaderTooltipAutoPopDelay;
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["HeaderTooltipAutoPopDelay"].SetValue(Component, value);
            }
        }

        public bool Collapsible
        {
            get
            {
                return ((ExpandableGroupBox)Component).Collapsible;
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["Collapsible"].SetValue(Component, value);
            }
        }

        public bool Collapsed
        {
            get
            {
                return ((ExpandableGroupBox)Component).Collapsed;
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["Collapsed"].SetValue(Component, value);
            }
        }
        /// <summary>
        /// The property names passed to each item must match the properties of this class; the
        /// second argument is the label shown and the third is the category.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            items.Add(new DesignerActionHeaderItem("General Settings"
                                                   , "General"));

            items.Add(new DesignerActionPropertyItem("Title"
                                                     , "Header Text"
                                                     , "General"));

            items.Add(new DesignerActionPropertyItem("HeaderFont"
                                                     , "Header Font"
                                                     , "General"));
            items.Add(new DesignerActionPropertyItem("Collapsible"
                                                     , "Collapsible"
                                                     , "General"));

            items.Add(new DesignerActionPropertyItem("Collapsed"
                                                     , "Collapsed"
                                                     , "General"));

            items.Add(new DesignerActionHeaderItem("Tooltip Settings"
                                                   , "Tooltip"));
            items.Add(new DesignerActionPropertyItem("HeaderTooltip"
                                                     , "Header Tooltip"
                                                     , "Tooltip"));
            items.Add(new DesignerActionPropertyItem("HeaderTooltipDelay"
                                                     , "Tooltip Delay (ms)"
                                                     , "Tooltip"));
            items.Add(new DesignerActionPropertyItem("HeaderTooltipAutoPopDelay"
                                                     , "Tooltip AutoPopDelay (ms)"
                                                     , "Tooltip"));



            return items;
        }
    }
	#endregion

	#region --- ExpandableGroupBoxDesigner ---
	/// <summary>
	/// ParentControlDesigner lets child controls be dropped into the box on the design surface.
	/// </summary>
	internal class ExpandableGroupBoxDesigner : ParentControlDesigner
	{
		public override DesignerActionListCollection ActionLists
        {
            get
            {
				DesignerActionListCollection c = new DesignerActionListCollection();
				if(Control != null && Control is ExpandableGroupBox)
				{
					ExpandableGroupBox _ExpandableGroupBox = (ExpandableGroupBox)Control;
					// Each time the smart tags are requested, an empty Text is filled with the
					// control's name.
					if(!string.IsNullOrEmpty(_ExpandableGroupBox.Name) && string.IsNullOrEmpty(_ExpandableGroupBox.Text))
						_ExpandableGroupBox.Text = _ExpandableGroupBox.Name;
				}

                c.Add(new ExpandableGroupBoxActionList(this.Control));
                return c;
            }
        }
	}
	#endregion
}
