/*
 * Left-aligned, owner-drawn tab control that paints every tab itself: a colored marker strip at
 * the tab's left, a background that differs for selected, hot-tracked and idle tabs, a separator
 * line, optional image-list icons, and a blinking error icon for VerticalTabPage pages that have a
 * behavior. Each paint runs DrawControl, which draws the frame with its slanted white area below
 * the last tab, then the page area, then each tab in index order. Adding or removing pages
 * recomputes the minimum size and the frame coordinates that DrawFrame reads, and hooks each
 * page's RefreshTabPage event to a handler that redraws only the error icon and tooltip. Mouse
 * events track the hovered tab and invalidate just the tab rectangles that change.
 */
namespace PELTELOR.ElreVia.Controls.Controls {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing.Drawing2D;

	public class VerticalTabControl : TabControl {
		private System.ComponentModel.IContainer	components;

		/// <summary>
		/// Bottom edge of the lowest tab and right edge of the widest tab, set by
		/// UpdateFrameCoordinates and used by DrawFrame to place the slanted area; both are 0 until
		/// a page is added.
		/// </summary>
		private int									_triangleMaxX;
		private int									_triangleStartY;

		/// <summary>
		/// Index of the tab under the mouse, or -1 for none; after pages are removed it may point
		/// past the last page, which is why UpdateHotTrack checks it against TabCount.
		/// </summary>
		private int									_hotTrackTab = -1;
		private int									_markerWidth = 3;
		private int									_textMargin = 5;
		private int									_iconMargin = 10;
		private int									_minWidth = 500;
		/// <summary>
		/// Tab size in pixels as shown on screen (height along the left edge, width across it); the
		/// ItemSize setter rescales these and the two triangle values for the screen DPI.
		/// </summary>
		private int									_tabPageHeight = 35;
		private int									_tabPageWidth = 200;
		private int									_triangleOffset = 10;
		private int									_triangleHeight = 40;

		private bool								_bAutoMargin = true;
		private bool								_bAutoLocation = true;
		private bool								_bShowIcons = false;

		private SolidBrush							_separatorBrush = new SolidBrush(Color.White);

		private Color								_markerColor = SystemColors.Highlight;
		private Color								_tabPageBackColor = Color.White;
	
		/// <summary>
		/// Icon of a throwaway ErrorProvider, converted to a bitmap once in the constructor and
		/// drawn by DrawErrorProvider.
		/// </summary>
		private Bitmap								_errorProviderBitmap;

		public VerticalTabControl() {
			InitializeComponent();

			Dock = DockStyle.None;
			// Goes through the DPI-scaling setter below; the first component holds the tab height
			// along the left edge and the second its width, matching the rotated layout of
			// left-aligned tabs.
			ItemSize = new Size(_tabPageHeight, _tabPageWidth);
			Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			if (AutoMargin)
				Margin = new Padding(5);

			if (AutoLocation)
				Location = new Point(5, 5);

			// UserPaint, AllPaintingInWmPaint and double buffering let OnPaint draw everything
			// without flicker; ResizeRedraw repaints the whole control on resize because the frame
			// and slanted area depend on the size.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			SetMinimumSize();

			using (ErrorProvider errorProvider	= new ErrorProvider())
				_errorProviderBitmap		= errorProvider.Icon.ToBitmap();
		}

		/// <summary>
		/// Hides TabControl.ItemSize so each assignment is scaled by DpiX / 96 before it reaches
		/// the base: at 144 DPI, 35 by 200 becomes 52 by 300, with triangle offset 15 and triangle
		/// height 60; the minimum size is then recomputed from the new tab height.
		/// </summary>
		public new Size ItemSize {
			get {return base.ItemSize;}
			set {
				using (Graphics g = CreateGraphics()) {
					_tabPageHeight = (int) ((g.DpiX / 96)*value.Width);
					_tabPageWidth = (int) ((g.DpiX / 96)*value.Height);
					_triangleOffset = (int) ((g.DpiX / 96)*10);
					_triangleHeight = (int) ((g.DpiX / 96)*40);
				}

				SetMinimumSize();
				base.ItemSize = new Size(_tabPageHeight, _tabPageWidth);
			}
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		public bool AutoMargin {
			get { return _bAutoMargin; }
			set { _bAutoMargin = value; }
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		public bool AutoLocation {
			get { return _bAutoLocation; }
			set { _bAutoLocation = value; }
		}	

		[Category("Appearance")]
		[DefaultValue(false)]
		public bool ShowIcons {
			get {return _bShowIcons;}
			set {
				_bShowIcons = value;
				if (_bShowIcons)
					_markerWidth = 36;
				else
					_markerWidth = 3;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "White")]
		public Color SeparatorColor {
			get { return _separatorBrush.Color; }
			set { _separatorBrush.Color = value; }
		}


		[Category("Appearance")]
		public Color MarkerColor {
			get {return _markerColor;}
			set {
				_markerColor = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "White")]
		public Color TabPageBackColor {
			get { return _tabPageBackColor; }
			set { _tabPageBackColor = value; }
		}

		/// <summary>
		/// The base runs first, so TabPages already counts the new page when the size and frame are
		/// recomputed. RefreshTabPage is hooked only if the page has a behavior at this moment. The
		/// control's page back color is applied first and then replaced by the page's appearance
		/// color when that is not empty.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e) {
			base.OnControlAdded(e);
		
			SetMinimumSize();
			UpdateFrameCoordinates();

			if (e.Control is VerticalTabPage) {
				if ((e.Control as VerticalTabPage).VerticalTabPageBehavior != null)
					(e.Control as VerticalTabPage).RefreshTabPage += new BehaviorEventHandler(RefreshTabPage);

				e.Control.BackColor = _tabPageBackColor;

				if ((e.Control as VerticalTabPage).VerticalTabPageAppearance != null) {
					(e.Control as VerticalTabPage).ToolTipText = (e.Control as VerticalTabPage).VerticalTabPageAppearance.ToolTipText;

					if (!(e.Control as VerticalTabPage).VerticalTabPageAppearance.BackgroundColor.IsEmpty)
						e.Control.BackColor = (e.Control as VerticalTabPage).VerticalTabPageAppearance.BackgroundColor;
				}
			}
			else if (e.Control is TabPage)
				e.Control.BackColor = _tabPageBackColor;
		}

		/// <summary>
		/// Unhooking with a fresh delegate works because delegates compare equal by target and
		/// method; the same behavior-not-null test as on add decides it.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e) {
			base.OnControlRemoved(e);

			SetMinimumSize();
			UpdateFrameCoordinates();

			if (e.Control is VerticalTabPage && (e.Control as VerticalTabPage).VerticalTabPageBehavior != null)
				(e.Control as VerticalTabPage).RefreshTabPage -= new BehaviorEventHandler(RefreshTabPage);
		}

		protected override void OnPaint(PaintEventArgs pe) {
			base.OnPaint(pe);
			this.DrawControl(pe.Graphics);
		}

		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			this.UpdateHotTrack();
		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			this.UpdateHotTrack();
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			this.UpdateHotTrack();
		}

		/// <summary>
		/// Refresh repaints at once so the new selection's marker and background show immediately.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e) {
			base.OnSelectedIndexChanged (e);
			Refresh();
		}

		/// <summary>
		/// Redraws only the error icon area of the sending page and sets its tooltip: the
		/// behavior's error text when non-empty, else the appearance tooltip, else the page text.
		/// Any exception inside, for example from a null ErrorText, is swallowed.
		/// </summary>
		private void RefreshTabPage(object sender, BehaviorEventArgs e) {
			VerticalTabPage tabPage			= sender as VerticalTabPage;
			if (tabPage != null && tabPage.VerticalTabPageBehavior != null) {
				try {
					// GetTabIndex returns TabPages.Count for a page not in this control;
					// GetTabRect then throws and the catch ends the refresh.
					int		iIndex			= GetTabIndex(tabPage);
					Graphics g				= CreateGraphics();

					DrawErrorProvider(g, tabPage, iIndex);

					if (!tabPage.VerticalTabPageBehavior.ErrorText.Equals(string.Empty))
						tabPage.ToolTipText = tabPage.VerticalTabPageBehavior.ErrorText;
					else if (tabPage.VerticalTabPageAppearance != null)
						tabPage.ToolTipText = tabPage.VerticalTabPageAppearance.ToolTipText;
					else
						tabPage.ToolTipText = tabPage.Text;

					g.Dispose();
				}
				catch {}
			}
		}

		internal void DrawControl(Graphics g) {
			if (!Visible || TabPages.Count == 0)
				return;

			// Frame, page area, then tabs, so the selected tab can overwrite the page border where
			// its right edge meets the page.
			DrawFrame(g);
			DrawTabArea(g);

			int i = 0;
			foreach (TabPage tabPage in TabPages) {
				DrawTab(g, tabPage, i);
				i++;
			}
		}

		internal void DrawFrame(Graphics g) {
			// The outline is inset on left, right and bottom because DrawRectangle covers one
			// pixel beyond Width and Height; this keeps it inside the client area.
			Rectangle r = ClientRectangle;
			r.X++;
			r.Width -= 2;
			r.Height--;

			Pen pen = new Pen(SystemColors.ControlDark);
			g.DrawRectangle(pen, r);

			// With icons, a marker-colored strip at marker width runs from just below the last tab
			// down past the bottom edge.
			if (_bShowIcons) {
				Rectangle rMarker = new Rectangle(2, _triangleStartY+1, _markerWidth, _triangleStartY + r.Height - 1);
				SolidBrush markerBrush = new SolidBrush(_markerColor);
				g.FillRectangle(markerBrush, rMarker);
				markerBrush.Dispose();
			}

			// The white polygon fills the region below the last tab up to the tab column's right
			// edge, with a slanted top that starts _triangleOffset below the last tab at the left
			// and ends _triangleHeight below it at the right; with defaults and the last tab
			// ending at y 100 the slant runs from y 110 to y 140. High-quality smoothing
			// anti-aliases the slant and is restored afterwards.
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.FillPolygon(Brushes.White, new Point[] { new Point(-1, _triangleStartY+_triangleOffset), 
													                   new Point(-1, _triangleStartY+r.Height), 
													                   new Point(_triangleMaxX-2, _triangleStartY+r.Height), 
													                   new Point(_triangleMaxX-2, _triangleStartY+_triangleHeight) });
			g.DrawLine(pen, new Point(1, _triangleStartY+_triangleOffset), new Point(_triangleMaxX-2, _triangleStartY+_triangleHeight));
			g.DrawLine(pen, new Point(_triangleMaxX-2, _triangleStartY+r.Height), new Point(_triangleMaxX-2, _triangleStartY+_triangleHeight));		
			g.SmoothingMode = oldSmoothingMode;

			pen.Dispose();
		}

		internal void DrawTabArea(Graphics g) {
			// The page area is grown by the 3D border width so fill and outline cover the border
			// around DisplayRectangle; the selected page's appearance color replaces the default
			// when set, and any exception while reading it keeps the default.
			Rectangle r = DisplayRectangle;
			int border = SystemInformation.Border3DSize.Width;
			r.Inflate(border, border);
			r.Width--;
			r.Height--;

			Color backColor = _tabPageBackColor;
			try {
				if (SelectedTab is VerticalTabPage && (SelectedTab as VerticalTabPage).VerticalTabPageAppearance != null)
					if (!(SelectedTab as VerticalTabPage).VerticalTabPageAppearance.BackgroundColor.IsEmpty)
						backColor = (SelectedTab as VerticalTabPage).VerticalTabPageAppearance.BackgroundColor;
			}
			catch {}

			SolidBrush brush = new SolidBrush(backColor);
			g.FillRectangle(brush, r);

			Pen pen = new Pen(SystemColors.ControlDark);
			g.DrawRectangle(pen, r);

			brush.Dispose();
			pen.Dispose();
		}
    
		/// <summary>
		/// The selected tab fills its full rectangle, draws top and bottom lines and redraws its
		/// right edge in its own back color so it opens into the page; the hot tab shrinks one
		/// pixel top and bottom; other tabs after the first start one pixel lower, leaving
		/// untouched the separator the previous tab drew along its bottom when the rectangles
		/// touch.
		/// </summary>
		internal void DrawTab(Graphics g, TabPage tabPage, int nIndex) {
			Rectangle recBounds			= GetTabRect(nIndex);

			Rectangle markerRect		= new Rectangle(recBounds.X, recBounds.Y, _markerWidth, recBounds.Height);
			Rectangle textRect			= GetTabRect(nIndex);
			// The text box shrinks by marker width plus text margin on each side: 3 + 5 = 8 px per
			// side without icons, 36 + 5 = 41 with them.
			textRect.Inflate(-(_markerWidth + _textMargin), 0);

			Brush textBrush				= new SolidBrush(tabPage.ForeColor);
			Color colorBack				= GetTabPageColor(tabPage, nIndex);

			SolidBrush backgroundBrush	= new SolidBrush(colorBack);
			SolidBrush markerBrush		= new SolidBrush(GetMarkerColor(tabPage, nIndex));
			Pen pen						= new Pen(SystemColors.ControlDark);

			if (SelectedIndex == nIndex) {
				g.FillRectangle(backgroundBrush, recBounds);
				g.FillRectangle(markerBrush, markerRect);

				g.DrawLine(pen, new Point(recBounds.Left, recBounds.Top), new Point(recBounds.Right, recBounds.Top));
				g.DrawLine(pen, new Point(recBounds.Left, recBounds.Bottom), new Point(recBounds.Right, recBounds.Bottom));

				pen.Color = colorBack;
				g.DrawLine(pen, new Point(recBounds.Right, recBounds.Top+1), new Point(recBounds.Right, recBounds.Bottom-1));
			} 
			else if (_hotTrackTab == nIndex) { 
				recBounds.Inflate(0, -1);
				markerRect.Inflate(0, -1);

				g.FillRectangle(backgroundBrush, recBounds);
				g.FillRectangle(markerBrush, markerRect);

				g.DrawLine(pen, new Point(recBounds.Left, recBounds.Top), new Point(recBounds.Right, recBounds.Top));
				g.DrawLine(pen, new Point(recBounds.Left, recBounds.Bottom), new Point(recBounds.Right, recBounds.Bottom));
				DrawSeparator(g, tabPage, nIndex);
			} 
			else {
				if (nIndex > 0) { 
					recBounds.Height--;
					recBounds.Y++;
					markerRect.Y++;

					// Without icons the marker also loses its bottom pixel so it ends where the
					// shifted background ends.
					if (!_bShowIcons)
						markerRect.Height--;
				}

				g.FillRectangle(backgroundBrush, recBounds);
				g.FillRectangle(markerBrush, markerRect);

				DrawSeparator(g, tabPage, nIndex);
			}

			if (_bShowIcons)
				DrawIcon(g, tabPage, nIndex);

			if (tabPage is VerticalTabPage && (tabPage as VerticalTabPage).VerticalTabPageBehavior != null) {
				if (!(tabPage as VerticalTabPage).VerticalTabPageBehavior.ErrorText.Equals(string.Empty)) {
					DrawErrorProvider(g, tabPage, nIndex);
					// Leaves 24 px on the right so the text does not run under the error icon.
					textRect.Width -= 24;
				}
			}

			StringFormat stringFormat	= new StringFormat();
			stringFormat.Alignment		= StringAlignment.Near;
			stringFormat.LineAlignment	= StringAlignment.Center;
			g.DrawString(tabPage.Text, tabPage.Font, textBrush, textRect, stringFormat);

			textBrush.Dispose();
			backgroundBrush.Dispose();
			markerBrush.Dispose();
			pen.Dispose();
			stringFormat.Dispose();
		}

		/// <summary>
		/// Draws in the separator color along the tab's bottom edge; the end x is the tab width
		/// minus 25 measured from the control's left, not from the tab's X, and without icons the
		/// start moves 25 px right, so a 200 px tab at X 2 gets a line from 27 to 175.
		/// </summary>
		private void DrawSeparator(Graphics g, TabPage tabPage, int nIndex) {
			Rectangle rectTab			= GetTabRect(nIndex);

			Pen pen						= new Pen(_separatorBrush);
			Point p1					= new Point(rectTab.X, rectTab.Bottom);
			Point p2					= new Point(rectTab.Width-25, rectTab.Bottom);

			if (!_bShowIcons) {
				p1.X += 25;
			}
			
			g.DrawLine(pen, p1, p2);

			pen.Dispose();
		}

		/// <summary>
		/// Draws the page's image-list image _iconMargin from the tab's left, centered vertically:
		/// a 16 px image in a 35 px tab at Y 0 lands at 1 + (35 - 16) / 2 = 10. Nothing is drawn
		/// without an image index or image list.
		/// </summary>
		private void DrawIcon(Graphics g, TabPage tabPage, int nIndex) {
			if (tabPage.ImageIndex >= 0 && ImageList != null && ImageList.Images[tabPage.ImageIndex] != null) {
				Image iconImage			= ImageList.Images[tabPage.ImageIndex];
				Rectangle r				= GetTabRect(nIndex);
				Rectangle iconRect		= new Rectangle(r.X+_iconMargin, r.Y+1, iconImage.Width, iconImage.Height);
				
				iconRect.Y				+= (r.Height - iconImage.Height) / 2;
				
				g.DrawImage(iconImage, iconRect);

				iconImage.Dispose();
			}
		}

		/// <summary>
		/// Places the error bitmap 8 px in from the tab's X plus the tab width, centered vertically
		/// like DrawIcon. BlinkErrorProvider true draws the bitmap, false paints the same square in
		/// the tab's background color; the page's timer flipping the flag makes it blink, and the
		/// false state erases the icon once the error is resolved.
		/// </summary>
		private void DrawErrorProvider(Graphics g, TabPage tabPage, int nIndex) {
			VerticalTabPage verticalTabPage		= tabPage as VerticalTabPage;
			if (verticalTabPage != null && verticalTabPage.VerticalTabPageBehavior != null) {
				Rectangle r						= GetTabRect(nIndex);
				Rectangle iconRect				= new Rectangle(r.X+_tabPageWidth-_errorProviderBitmap.Width-8, r.Y+1, _errorProviderBitmap.Width, _errorProviderBitmap.Height);
				
				iconRect.Y						+= (r.Height - _errorProviderBitmap.Height) / 2;

				if (verticalTabPage.BlinkErrorProvider)
					g.DrawImage(_errorProviderBitmap, iconRect);
				else {
					SolidBrush bgBrush			= new SolidBrush(GetTabPageColor(tabPage, nIndex));
					g.FillRectangle(bgBrush, iconRect);
					bgBrush.Dispose();
				}
			}
		}

		/// <summary>
		/// Height is all tab heights plus the top margin plus the slanted area: 4 tabs of 35 px
		/// with margin 5 give 4 * 35 + 5 + 40 = 185; width is _minWidth, which nothing here changes
		/// from 500.
		/// </summary>
		private void SetMinimumSize() {
			int height = TabPages.Count * _tabPageHeight + Margin.Top + _triangleHeight;
			MinimumSize = new Size(_minWidth, height);
		}

		/// <summary>
		/// Converts the cursor position to client coordinates and returns the first tab rectangle
		/// containing it, or -1; using Cursor.Position lets enter and leave events share this path.
		/// </summary>
		private int GetTabUnderCursor() {
			int iReturnValue = -1;

			Point p = PointToClient(Cursor.Position);
			for (int i = 0; i < TabPages.Count; i++) {
				if (GetTabRect(i).Contains(p)) {
					iReturnValue = i;
					break;
				}
			}

			return iReturnValue;
		}

		/// <summary>
		/// Acts only when the hovered tab changes: old and new rectangles are invalidated, skipping
		/// -1 and indexes beyond TabCount, and Update paints them at once.
		/// </summary>
		private void UpdateHotTrack() {
			int tab = GetTabUnderCursor();
			if (tab != _hotTrackTab) { 
				if (_hotTrackTab != -1 && _hotTrackTab < TabCount)
					Invalidate(GetTabRect(_hotTrackTab));
				_hotTrackTab = tab;
				if (_hotTrackTab != -1 && _hotTrackTab < TabCount)
					Invalidate(GetTabRect(_hotTrackTab));
				Update();
			} 
		}

		/// <summary>
		/// Resets both values to 0, then keeps the largest bottom and the largest right edge over
		/// all tab rectangles.
		/// </summary>
		private void UpdateFrameCoordinates() {
			_triangleStartY = 0;
			_triangleMaxX = 0;
			int i = 0;
			foreach (object	o in TabPages) {
				Rectangle rect		= GetTabRect(i);

				if (rect.Y+rect.Height > _triangleStartY)
					_triangleStartY = rect.Y+rect.Height;

				if (rect.X+rect.Width > _triangleMaxX)
					_triangleMaxX = rect.X+rect.Width;

				i++;
			}
		}

		/// <summary>
		/// Selected and hot tabs use the page's appearance background color when set, otherwise the
		/// control's page back color; idle tabs use SystemColors.Control.
		/// </summary>
		private Color GetTabPageColor (TabPage tabPage, int nIndex) {
			Color colorTabPage					= _tabPageBackColor;

			if (nIndex == SelectedIndex || nIndex == _hotTrackTab) {
				if (tabPage is VerticalTabPage && (tabPage as VerticalTabPage).VerticalTabPageAppearance != null) {
					if (!(tabPage as VerticalTabPage).VerticalTabPageAppearance.BackgroundColor.IsEmpty)
						colorTabPage				= (tabPage as VerticalTabPage).VerticalTabPageAppearance.BackgroundColor;
				}
			}
			else
				colorTabPage						= SystemColors.Control;

			return colorTabPage;
		}

		/// <summary>
		/// A page's own marker color overrides the control's when set, and idle tabs get the
		/// ControlPaint.LightLight tint so the full color shows only on selected and hot tabs.
		/// </summary>
		private Color GetMarkerColor (TabPage tabPage, int nIndex) {
			Color colorMarker					= _markerColor;

			if (tabPage is VerticalTabPage && (tabPage as VerticalTabPage).VerticalTabPageAppearance != null) {
				if (!(tabPage as VerticalTabPage).VerticalTabPageAppearance.MarkerColor.IsEmpty)
					colorMarker						= (tabPage as VerticalTabPage).VerticalTabPageAppearance.MarkerColor;
			}

			if (nIndex != SelectedIndex && nIndex != _hotTrackTab)
				colorMarker							= ControlPaint.LightLight(colorMarker);

			return colorMarker;
		}

		/// <summary>
		/// Finds the page by reference; returns TabPages.Count when it is absent.
		/// </summary>
		private int GetTabIndex(TabPage tabPage) {
			int i				= 0;
			foreach (TabPage t in TabPages) {
				if (tabPage == t)
					break;

				i++;
			}

			return i;
		}

		/// <summary>
		/// The separator brush and error bitmap are released together with the designer container,
		/// which InitializeComponent creates.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
				_separatorBrush.Dispose();
				_errorProviderBitmap.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Vom Windows.Forms Designer generierter Code

		/// <summary>
		/// Fixed-size, owner-drawn tabs on the left with hot tracking and tooltips are the settings
		/// the painting and hit-testing code relies on.
		/// </summary>
		private void InitializeComponent() {
			SuspendLayout();
			// 
			// VerticalTabPage
			// 
			components	= new System.ComponentModel.Container();
			Name		= "VerticalTabPage";
			Size		= new System.Drawing.Size(372, 322);
			ResumeLayout(false);

			DrawMode			= TabDrawMode.OwnerDrawFixed;
			HotTrack			= true;
			Multiline			= true;
			SelectedIndex		= 0;
			SizeMode			= TabSizeMode.Fixed;
			Alignment			= TabAlignment.Left;
			ShowToolTips		= true;
		}
		#endregion
	}
}
