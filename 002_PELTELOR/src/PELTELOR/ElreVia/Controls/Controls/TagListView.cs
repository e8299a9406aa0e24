/*
 * Lays out a provider's tags as rounded, word-wrapped buttons on a scrollable panel and lets the
 * user toggle them by clicking. Every paint first re-measures all tags into _positions. The click
 * and mouse-move handlers hit-test against that list, so they see the layout of the last paint. A
 * hidden 1x1 child placed just below the last line gives AutoScroll its content height. A click
 * flips a hit tag between Enabled and Disabled, and single-selection mode leaves only the clicked
 * tag enabled; TagStateChanged is raised for each tag the click touches.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	#region class TagListView

	public partial class TagListView : Panel
	{
		#region Fields
		/// <summary>
		/// One rectangle per entry of _tags, in the same order and in client coordinates already
		/// shifted by the scroll offset; rebuilt on every paint.
		/// </summary>
		private List<Rectangle> _positions = new List<Rectangle>();

		private Color _backgroundColor = Color.LightGray;
		private Brush _backgroundBrush = new SolidBrush(Color.LightGray);

		private Color _fontColor = Color.WhiteSmoke;
		private Brush _fontBrush = new SolidBrush(Color.WhiteSmoke);

		private Font _font = new Font("Arial",9F,FontStyle.Regular);

		/// <summary>
		/// Index of the tag under the mouse pointer, set by the mouse-move handler; -1 when the
		/// pointer is over no tag.
		/// </summary>
		private int _iCurrentSelectedTag = -1;
		/// <summary>
		/// Height the tags need, set during layout; stays -1 until a layout has run with tags
		/// loaded.
		/// </summary>
		private int _iNecessaryHeight = -1;
		/// <summary>
		/// Latest vertical scale factor received through ScaleControl; layout multiplies
		/// NecessaryHeight by it.
		/// </summary>
		private float _fFactorHeight = 1.0f;

		private ITagListViewItemProvider _provider;
		private TagListViewItem[] _tags;

		private TagListViewSelectionMode _selectionMode;
		private Color _activeColor = Color.Lime;
		private Brush _activeBrush = new SolidBrush(Color.FromArgb(100, Color.Lime));

		private Brush _selectionBrush = new SolidBrush(Color.FromArgb(100, Color.White));

		#endregion

		#region C'tor
		/// <summary>
		/// Double buffering matters here because every paint refills the whole surface and redraws
		/// every tag.
		/// </summary>
		public TagListView()
		{
			InitializeComponent();

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.AutoScroll = true;
			this.DoubleBuffered = true;

			// Parks the scroll marker at the top-left until the first layout moves it below the
			// last line.
			_dummy.SetBounds(0, 0, 1, 1);
		}

		#endregion

		#region public methods
		/// <summary>
		/// Stores the source, then reloads the tags and repaints at once; a null provider is stored
		/// but leaves the current tags and display unchanged.
		/// </summary>
		public void SetTagListViewItemProvider(ITagListViewItemProvider provider)
		{
			this._provider = provider;
			this.SetProviderItems();
		}

		#endregion

		#region Properties
		/// <summary>
		/// Hides the base Font: the value lives in _font, which layout and text drawing use;
		/// setting it requests no repaint, so the change shows on the next paint.
		/// </summary>
		[Browsable(true)]
		new public Font Font
		{
			get
			{
				return this._font;
			}
			set
			{
				this._font = value;
			}
		}

		[Browsable(true)]
		public Color TagFontColor
		{
			get
			{
				return this._fontColor;
			}
			set
			{
				this._fontColor = value;
				this._fontBrush = new SolidBrush(this._fontColor);
			}
		}
		/// <summary>
		/// Enabled tags get an overlay in this color at alpha 100 of 255, drawn over the button
		/// gradient.
		/// </summary>
		[Browsable(true)]
		public Color ActiveColor
		{
			get
			{
				return this._activeColor;
			}
			set
			{
				this._activeColor = value;
				this._activeBrush = new SolidBrush(Color.FromArgb(100,this._activeColor));
			}
		}

		[Browsable(true)]
		public Color BackgroundColor
		{
			get
			{
				return this._backgroundColor;
			}
			set
			{
				this._backgroundColor = value;
				this._backgroundBrush = new SolidBrush(this._backgroundColor);
			}
		}
		
		/// <summary>
		/// Computed while painting; reads 0 when the tag array is empty and -1 before any layout
		/// with tags.
		/// </summary>
		public int NecessaryHeight
		{
			get 
			{
				return this._iNecessaryHeight;
			}
		}

		public float FactorHeight
		{
			get
			{
				return this._fFactorHeight;
			}
		}
		public TagListViewSelectionMode SelectionMode
		{
			get
			{
				return this._selectionMode;
			}
			set
			{
				this._selectionMode = value;
			}
		}

		/// <summary>
		/// The index follows the mouse pointer, so this returns the tag currently under the
		/// pointer, or null when there is none or no tags are loaded.
		/// </summary>
		public TagListViewItem SelectedItem
		{
			get
			{
				if(this._tags != null && this._iCurrentSelectedTag >= 0 && this._iCurrentSelectedTag < this._tags.Length)
				{
					return this._tags[this._iCurrentSelectedTag];
				}

				return null;
			}
		}


		#endregion

		#region private methodss
		/// <summary>
		/// Keeps the provider's array itself; clicks later change the State of its items in place.
		/// </summary>
		private void SetProviderItems()
		{
			if(this._provider == null)
			{
				return;
			}
			this._tags = this._provider.GetTagListViewItems();
			this.UpdateControls();
		}

		#endregion

		#region Events

		private WeakMulticastDelegate _ehTagStateChanged;

		public event EventHandler TagStateChanged
		{
			add
			{
				_ehTagStateChanged = WeakMulticastDelegate.CombineUnique(_ehTagStateChanged, value);
			}
			remove
			{
				_ehTagStateChanged = WeakMulticastDelegate.Remove(_ehTagStateChanged, value);
			}
		}

		protected virtual void OnTagStateChanged(TagStateChangeEventArgs e)
		{
			if (this._ehTagStateChanged != null)
			{
				// Sender and arguments are passed as an object array matching EventHandler's two
				// parameters.
				this._ehTagStateChanged.Invoke(new object[]{this, e});
			}
		}
		#endregion

		#region Draw

		/// <summary>
		/// Flows tags left to right into lines of fixed height, then widens each finished line to
		/// fill the width. Line height is 2.5 times the font size in points, truncated: a 12 pt
		/// font gives 30 px, and each rectangle is 2 px shorter to leave a gap. A tag is its text
		/// width plus 10 px, with 2 px between tags.
		/// </summary>
		private void MessureTagRectangles(Graphics g)
		{
			if(g == null)
			{
				return;
			}
			if(this._tags == null)
			{
				return;
			}
			
			int iCurrentLine = 0;
			int iPositionX = 0;
			int iLineHeight = (int)(_font.SizeInPoints*2.5);
			int iMaxWidth = this.Width;

			// Leaves room for the vertical scrollbar while it is shown, so tags at the right are
			// not hidden under it.
			if(this.VScroll)
			{
				iMaxWidth -= SystemInformation.VerticalScrollBarWidth;
			}

			int iCurrentWidth = iMaxWidth;
			this._positions.Clear();
			int iFirstItemInLine = 0;
			foreach(TagListViewItem i in this._tags)
			{
				SizeF stringSize = g.MeasureString(i.Text,this._font);
				stringSize.Width += 10;
				// A tag that does not fit the rest of the line closes that line: the leftover
				// space is spread over the tags already on it, and a new line starts at x = 0.
				if(stringSize.Width > (iCurrentWidth-iPositionX))
				{
					SetRemainingSpace(iFirstItemInLine, this._positions.Count, iCurrentWidth-iPositionX);
					
					iCurrentLine++;
					iPositionX = 0;
					iFirstItemInLine = this._positions.Count;
				}
				// AutoScrollPosition.Y is zero or negative, so scrolled lines get the on-screen Y
				// that hit tests compare against.
				this._positions.Add(new Rectangle(iPositionX,iCurrentLine*iLineHeight+this.AutoScrollPosition.Y,(int)stringSize.Width,iLineHeight-2));

				iPositionX += (int)stringSize.Width + 2;
			}
			// Stretches the final line as well, so every line ends at the right edge.
			SetRemainingSpace(iFirstItemInLine, this._positions.Count, iCurrentWidth - iPositionX);
			this._iNecessaryHeight = (iCurrentLine+1)*iLineHeight;
			// Moving the hidden child to the bottom of the content makes AutoScroll size its
			// scroll range to the laid-out lines.
			_dummy.SetBounds(0, this._iNecessaryHeight, 1, 1);
			// Example: 3 lines of 30 px give 90, plus 30 + 5 gives 125, which is then multiplied
			// by FactorHeight.
			this._iNecessaryHeight += iLineHeight + 5;
			this._iNecessaryHeight = (int)(this._iNecessaryHeight * this._fFactorHeight);
			if(this._tags.Length == 0)
				this._iNecessaryHeight = 0;
		}
		#endregion

		#region events

		/// <summary>
		/// Layout is redone on each paint rather than on resize or data change, so any repaint
		/// takes positions from the current width and font.
		/// </summary>
		private void _panelTags_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			this.MessureTagRectangles(g);

			g.FillRectangle(this._backgroundBrush,this.DisplayRectangle);

			for(int i=0; i<this._positions.Count; i++) 
			{
				if(this._positions[i].Width > 0) 
				{
					if (this._positions[i].Height > 0) 
					{
						// The flag passed here is the hover index, so the tag under the pointer
						// gets the white overlay.
						this.DrawButton(g, _positions[i], _tags[i], i == _iCurrentSelectedTag);
						using (StringFormat oFormat = GetStringFormat())
						{
							g.DrawString(this._tags[i].Text,this._font,this._fontBrush,this._positions[i], oFormat);
						}
					}
				}
			}
		}

		#endregion

		#region SetRemainingSpace
		/// <summary>
		/// Spreads iRemainingSpace evenly over positions [iStartIndex, iEndIndex) with integer
		/// division. It then lays them out again from x = 0 with 2 px gaps and stretches the last
		/// one to end 1 px short of the usable width, which absorbs rounding remainders. Example: 3
		/// tags with 31 px left give fInc 10; the first two grow by 10 and the third runs to the
		/// edge.
		/// </summary>
		private void SetRemainingSpace(int iStartIndex, int iEndIndex,int iRemainingSpace)
		{
			if(iEndIndex < iStartIndex)
			{
				return;
			}
			// An empty range is widened to one so the division below cannot divide by zero; the
			// Count check then skips an index that has no rectangle yet.
			if(iEndIndex == iStartIndex)
			{
				iEndIndex++;
			}

			int iMaxWidth = this.Width;

			if(this.VScroll)
			{
				iMaxWidth -= SystemInformation.VerticalScrollBarWidth;
			}

			int fInc = iRemainingSpace/(iEndIndex-iStartIndex);
			int fPosInc = 0;
			for(int i = iStartIndex; i<iEndIndex; i++)
			{				
				if(i < this._positions.Count)
				{
					Rectangle oCurrentPosition = this._positions[i];
					if(i==(iEndIndex-1))
					{
						oCurrentPosition.Width = iMaxWidth - fPosInc -1;
					}
					else
					{
						oCurrentPosition.Width += fInc;
					}
					oCurrentPosition.X = fPosInc;
					this._positions[i] = oCurrentPosition;
					fPosInc = oCurrentPosition.X+oCurrentPosition.Width+2;
				}
			}
		}
		#endregion

		#region ScaleControl
		/// <summary>
		/// Only the height factor of the latest scaling call is kept; it is not multiplied with
		/// earlier factors.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified) 
		{
			if ((specified & BoundsSpecified.Height) != 0 && this._fFactorHeight != factor.Height) 
			{
				this._fFactorHeight = factor.Height;
			}
			base.ScaleControl (factor, specified);
		}
		#endregion

		#region UpdateControls
		/// <summary>
		/// Invalidate followed by Update paints synchronously, so layout and NecessaryHeight are
		/// current when this returns.
		/// </summary>
		public void UpdateControls()
		{
			this.Invalidate();
			this.Update();
		}
		#endregion

		/// <summary>
		/// A width change alters line wrapping, so the control repaints at once.
		/// </summary>
		private void _panelTags_Resize(object sender, System.EventArgs e)
		{
			this.UpdateControls();
		}

		private void _panelTags_Click(object sender, System.EventArgs e)
		{
			this.Focus();
			MouseEventArgs click = e as MouseEventArgs;
			if(click != null)
			{
				bool bRefresh = false;
				int iTagNumber=-1;
				TagListViewSelectionMode eMode = this._selectionMode;
				// Holding Shift inverts the configured mode for this one click.
				if((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					if(eMode == TagListViewSelectionMode.SingleTagSelection)
					{
						eMode = TagListViewSelectionMode.MultipleTagSelection;
					}
					else
					{
						eMode = TagListViewSelectionMode.SingleTagSelection;
					}
				}
				for(int i=0; i < this._positions.Count; i++)
				{
					if(this._positions[i].Contains(click.Location))
					{
						iTagNumber = i;
						// The hit tag is toggled; in single-selection mode it is then forced back
						// to Enabled, so clicking the only enabled tag keeps it enabled.
						if(this._tags[i].State == TagListViewItemState.Disabled)
						{
							this._tags[i].State = TagListViewItemState.Enabled;
						}
						else
						{
							this._tags[i].State = TagListViewItemState.Disabled;
						}
						if(bRefresh == true || eMode == TagListViewSelectionMode.SingleTagSelection)
						{
							this._tags[i].State = TagListViewItemState.Enabled;
						}
						this.OnTagStateChanged(new TagStateChangeEventArgs(this._tags[i]));
					}
				}
				// Every other tag is disabled and announced, including those already disabled, so
				// handlers can receive several events for one click.
				if(eMode == TagListViewSelectionMode.SingleTagSelection && iTagNumber >= 0)
				{
					for(int i=0; i<this._positions.Count; i++)
					{
						if(i!=iTagNumber)
						{
							this._tags[i].State = TagListViewItemState.Disabled;
							this.OnTagStateChanged(new TagStateChangeEventArgs(this._tags[i]));
						}
					}
				}

				if(iTagNumber >= 0)
				{
					this.Invalidate();
				}

			}
			
		}

		/// <summary>
		/// Centered on both axes on one line, with an ellipsis when the text is wider than its
		/// rectangle; callers own the returned object and must dispose it.
		/// </summary>
		public static StringFormat GetStringFormat()
		{
			StringFormat oFormat = null;
			oFormat = new StringFormat(StringFormatFlags.NoWrap);
			oFormat.Trimming = StringTrimming.EllipsisCharacter;
			oFormat.Alignment = StringAlignment.Center;
			oFormat.LineAlignment = StringAlignment.Center;
			
			float[] stops = {50.0f,50.0f};
			oFormat.SetTabStops(0, stops);
			return oFormat;
		}

		/// <summary>
		/// Draws up to three layers in the same rounded shape: a fixed vertical gradient, the
		/// translucent active color for Enabled tags, then the translucent white hover overlay. All
		/// layers share one outline pen.
		/// </summary>
		private void DrawButton(Graphics g, Rectangle rect, TagListViewItem item, bool bSelected)
		{
			g.SmoothingMode = SmoothingMode.HighQuality;
			LinearGradientBrush oBrush = new LinearGradientBrush(rect,Color.FromArgb(-6710887),Color.FromArgb(-11711155),LinearGradientMode.Vertical);
			Pen oPen = new Pen(Color.FromArgb(-9211021));
			ColorBlend oBlend = new ColorBlend();
			oBlend.Positions = new float[] 
						{
							0.0f,0.2668500f,0.4811000f,0.6772000f,
							0.861200f,1.0f
						};

			oBlend.Colors = new Color[] 
						{
							Color.FromArgb(-6710887),Color.FromArgb(-6908266),Color.FromArgb(-7566196),Color.FromArgb(-8684677),
							Color.FromArgb(-10263709),Color.FromArgb(-11711155)
						};

			oBrush.InterpolationColors = oBlend;
			
			this.DrawRoundRect(g,rect,oBrush,oPen);
			if(item.State == TagListViewItemState.Enabled)
			{
				this.DrawRoundRect(g,rect,this._activeBrush,oPen);
			}

			if (bSelected)
			{
				this.DrawRoundRect(g, rect, _selectionBrush, oPen);
			}
			oPen.Dispose();
			oBrush.Dispose();
		}

		/// <summary>
		/// Builds a rounded rectangle from four straight edges and four 90-degree corner arcs of a
		/// 10 px box, going clockwise from the top edge, then fills it and draws its outline.
		/// </summary>
		private void DrawRoundRect(Graphics g, Rectangle rect, Brush brush, Pen pen)
		{
			GraphicsPath gp = new GraphicsPath();
			int iTagRoundness = 10;
			Size szTag = new Size(iTagRoundness,iTagRoundness);
			gp.AddLine(rect.Left+szTag.Width/2,rect.Top,rect.Right-szTag.Width/2, rect.Top);
			gp.AddArc(rect.Right-szTag.Width, rect.Top, szTag.Width, szTag.Height,270.0f,90.0f);
			gp.AddLine(rect.Right, rect.Top + szTag.Height/2, rect.Right, rect.Bottom-szTag.Height/2);
			gp.AddArc(rect.Right-szTag.Width, rect.Bottom-szTag.Height, szTag.Width,szTag.Height,0.0f,90.0f);
			gp.AddLine(rect.Right-szTag.Width/2, rect.Bottom, rect.Left+szTag.Width/2, rect.Bottom);
			gp.AddArc(rect.Left,rect.Bottom-szTag.Height,szTag.Width,szTag.Height,90.0f,90.0f);
			
			gp.AddLine(rect.Left, rect.Bottom-szTag.Height/2, rect.Left, rect.Top+szTag.Height/2);
			gp.AddArc(rect.Left, rect.Top, szTag.Width, szTag.Height,180.0f, 90.0f);

			g.FillPath(brush,gp);
			g.DrawPath(pen,gp);
			gp.Dispose();
		}

		#region Event handling

		/// <summary>
		/// The last rectangle containing the point wins. A repaint is requested only when a tag is
		/// or was under the pointer, so moving across empty space does not repaint.
		/// </summary>
		private void _panelTags_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MouseEventArgs mouse = e as MouseEventArgs;
			if(mouse != null)
			{
				int iPreviousSelectedTag = _iCurrentSelectedTag;
				_iCurrentSelectedTag = -1;
				for(int i=0; i < this._positions.Count; i++)
				{
					if(this._positions[i].Contains(mouse.Location))
					{
						_iCurrentSelectedTag = i;
					}
				}
				if(_iCurrentSelectedTag >= 0 || iPreviousSelectedTag >= 0)
				{
					this.Invalidate();
				}
			}
		}

		#endregion
	}
	#endregion

	#region class TagStateChangeEventArgs

	/// <summary>
	/// Carries the tag whose State a click has just changed.
	/// </summary>
	[Serializable()]
	public class TagStateChangeEventArgs : EventArgs
	{
		#region fields

		private TagListViewItem _item;

		#endregion

        #region constructors

		public TagStateChangeEventArgs(TagListViewItem item)
		{
			this._item = item;
		}

		#endregion

		#region properties

		public TagListViewItem Item
		{
			get
			{
				return this._item;
			}
		}

		#endregion

	}

	#endregion

	#region class DoubleBufferedPanel

	/// <summary>
	/// Panel that paints itself entirely in WM_PAINT, double-buffered, and repaints on resize.
	/// </summary>
	internal class DoubleBufferedPanel : Panel
	{
		public DoubleBufferedPanel()
		{
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
						  System.Windows.Forms.ControlStyles.ResizeRedraw |
						  System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
						  System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer,true);

			this.DoubleBuffered = true;
		}
	}

	#endregion
}
