/*
 * A user control that shows provider-supplied items as owner-drawn thumbnails in a double-buffered
 * list view, with a zoom track bar and a text filter. Setting the provider, changing the filter
 * text, or releasing the zoom bar or setting ZoomValue fetches items again at the current zoom and
 * rebuilds the list. Items whose text starts with the filter come before those that only contain
 * it. OnDrawItem fits each image to its cell, loads it on demand when the provider supports that,
 * and keeps shrunk bitmaps per item in _ImageCache, which a zoom change empties. Selection, drag
 * and mouse-up are raised again with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.UtilitiesContrib;
using PELTELOR.ElreVia.Utilities;


namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ZoomableImageListView : System.Windows.Forms.UserControl
	{
		private ElreVia.Controls.Controls.DoubleBufferedListView _lvImages;
		private System.Windows.Forms.TrackBar _tbZoom;
		private System.Windows.Forms.Label _lbItems;
		private System.Windows.Forms.TextBox _tbFilter;
		private System.Windows.Forms.ImageList _imageList;
		private System.ComponentModel.IContainer components;
		private static SolidBrush _whiteBrush = new SolidBrush(System.Drawing.Color.White);
		/// <summary>
		/// Static, so the find icon loaded by the constructor is shared by every instance, and each
		/// new instance overwrites it.
		/// </summary>
		private static Image _findBMP = null;

		private System.Windows.Forms.PictureBox _pbFind;

		/// <summary>
		/// Null until SetZoomableImageListViewItemProvider is called. While it is null, rebuilding
		/// does nothing and no image is loaded on demand.
		/// </summary>
		private IZoomableImageListViewItemProvider _provider;
	
		// box for bitmaps to give back by list ImageCache
		// because bitmaps on list view items cannot improve the speed when zoom is being changed
		private Dictionary<ZoomableImageListViewItem,Image> _ImageCache 
			= new Dictionary<ZoomableImageListViewItem, Image>();
	
		public ZoomableImageListView()
		{
			if (!DesignMode)
				_findBMP = ResourceHelper.LoadBitmap(this.GetType(), "PELTELOR.ElreVia.Controls.Controls.Find.bmp");

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set default values
			_tbFilter.Text = string.Empty;
			// The track bar range is 16 to 200, set in InitializeComponent. A TrackBar throws
			// ArgumentOutOfRangeException for values outside that range.
			_tbZoom.Value = 100;
			// The image list size follows the zoom, so the list view lays out zoom-by-zoom cells
			// that OnDrawItem then fills.
			_lvImages.LargeImageList.ImageSize = new Size(100,100);

			if (!DesignMode)
				_pbFind.Image = _findBMP;
		}

		public void SetZoomableImageListViewItemProvider(IZoomableImageListViewItemProvider provider)
		{
			_provider = provider;
			UpdateProviderItemsForSpecificSizeAndFilter();
			// Invalidate(true) also repaints the child controls, so the list redraws with the new
			// items.
			Invalidate(true);
		}

		public int ZoomValue
		{
			set
			{
				// The value must lie within 16 to 200, or the TrackBar throws before the cache or
				// the list is touched.
				_tbZoom.Value = value;
				_ImageCache.Clear();
				_lvImages.LargeImageList.ImageSize = new Size(value, value);
				UpdateProviderItemsForSpecificSizeAndFilter();
			}
			get
			{
				return _tbZoom.Value;
			}
		}

		public string FilterText
		{
			set
			{
				// Assigning different text raises TextChanged, and that handler rebuilds the list.
				_tbFilter.Text = value;
			}
			get
			{
				return _tbFilter.Text;
			}
		}

		/// <summary>
		/// Matching ignores case. For the filter "ca", "Cat" goes in the first group, "Pica" in the
		/// second, and "Dog" is left out. With an empty filter, every item goes in the first group
		/// in provider order.
		/// </summary>
		private void UpdateProviderItemsForSpecificSizeAndFilter()
		{
			if (_provider == null)
				return;

			// Paired with EndUpdate below, so the list does not redraw while it is cleared and
			// filled again.
			_lvImages.BeginUpdate();

			List<ZoomableImageListViewItem> itemsWithFilterBeginning = new List<ZoomableImageListViewItem>();
			List<ZoomableImageListViewItem> itemsWithFilterContaining = new List<ZoomableImageListViewItem>();

			string filterLC = _tbFilter.Text.ToLowerInvariant();
			// The current zoom is passed so the provider can supply items for that size.
			foreach(ZoomableImageListViewItem item in _provider.GetZoomableImageListViewItems(_tbZoom.Value))
			{
				if (string.IsNullOrEmpty(filterLC))
				{
					itemsWithFilterBeginning.Add(item);
					continue;
				}
				if (item.Text.ToLowerInvariant().StartsWith(filterLC))
				{
					itemsWithFilterBeginning.Add(item);
					continue;
				}
				if (item.Text.ToLowerInvariant().IndexOf(filterLC) >= 0)
				{
					itemsWithFilterContaining.Add(item);
					continue;
				}
			}

			// The image list is only used for cell sizing. OnDrawItem draws item.Image itself.
			_imageList.Images.Clear();
			_lvImages.Items.Clear();
			foreach(ZoomableImageListViewItem item in itemsWithFilterBeginning)
			{
				_lvImages.Items.Add(item);
			}
			foreach(ZoomableImageListViewItem item in itemsWithFilterContaining)
			{
				_lvImages.Items.Add(item);
			}
		
			_lbItems.Text = string.Format("{0} items", _lvImages.Items.Count);
		
			_lvImages.EndUpdate();
		}

		public ZoomableImageListViewItem SelectedItem
		{
			get
			{
				// Returns null unless exactly one item is selected.
				if (_lvImages.SelectedItems.Count == 0 || _lvImages.SelectedItems.Count > 1)
					return null;
				return _lvImages.SelectedItems[0] as ZoomableImageListViewItem;
			}
			set
			{
				// The selection is cleared first, so a null value or an item not in the list
				// leaves nothing selected.
				_lvImages.SelectedItems.Clear();
				if (value == null)
					return;

				if (value != null && _lvImages.Items.Contains(value))
				{
					int index = _lvImages.Items.IndexOf(value);
					_lvImages.Items[index].Selected = true;
				}
			}
		}

		private void OnDrawItem(object sender, DrawListViewItemEventArgs e)
		{
			// The label is one font line high, or two when the text is wider than the cell. With
			// font height 13, a 100x113 cell and wide text, the label is 26 high, the image frame
			// is 100x87, and the label frame is 96 wide at y+87.
			int labelHeight = _lvImages.Font.Height;
			SizeF size =  e.Graphics.MeasureString(e.Item.Text, _lvImages.Font);
			if (size.Width > e.Bounds.Width)
				labelHeight *= 2;

			//too small to draw an image and a label
			if (e.Bounds.Height <= labelHeight)
				return;

			Rectangle orgBound = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

			Rectangle rImageFrame = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height-labelHeight);
			Rectangle rImage = new Rectangle();
			Rectangle rLabelFrame = orgBound;
			rLabelFrame.X += 2;
			rLabelFrame.Width -= 4;
			rLabelFrame.Y += rImageFrame.Height;
			rLabelFrame.Height = labelHeight;
		
			e.DrawBackground(); //draw blue background when selected

			ZoomableImageListViewItem item = e.Item as ZoomableImageListViewItem;
			Image image = null;
			if (item != null)
			{
				// The image is loaded during painting, only when the item has none and the
				// provider implements IZoomableImageOnDemandProvider.
				if (_provider != null && item.Image == null && _provider is IZoomableImageOnDemandProvider)
					((IZoomableImageOnDemandProvider)_provider).LoadImageFromItem(item, _tbZoom.Value);

				// underlying image, may be larger than rectangle
				image = item.Image;
				if (image != null)
				{
					// projected rectangle of image, same ratio as the original image but smaller or equal than the image rectangle
					GraphicsUnit unit = GraphicsUnit.Pixel;
					rImage = Rectangle.Truncate(image.GetBounds(ref unit));
					// For a 300x150 image in a 100x87 frame, dWRatio is 3 and dHRatio is about
					// 1.72, so the first branch gives 100x50. The third branch is reached only
					// when both ratios are equal and above 1. An image that fits in the frame
					// keeps its own size.
					double dWRatio = rImage.Width*1.0/rImageFrame.Width;
					double dHRatio = rImage.Height*1.0/rImageFrame.Height;
					if (dWRatio > dHRatio && dWRatio > 1.0)
					{
						rImage.Width = (int)(rImage.Width/dWRatio);
						rImage.Height = (int)(rImage.Height/dWRatio);
					}
					else if (dHRatio > dWRatio && dHRatio > 1.0)
					{
						rImage.Width = (int)(rImage.Width/dHRatio);
						rImage.Height = (int)(rImage.Height/dHRatio);
					}
					else if (dWRatio > 1.0 || dHRatio > 1.0)
					{
						rImage.Width = (int)(rImage.Width/dWRatio);
						rImage.Height = (int)(rImage.Height/dHRatio);
					}

					// Keeps at least one pixel in each dimension, since Bitmap rejects a zero
					// width or height.
					rImage.Width = Math.Max(1, rImage.Width);
					rImage.Height = Math.Max(1, rImage.Height);
					Center(ref rImage, ref rImageFrame);

					// get stored bitmap for item to give back in case the underlying image is larger than image rectangles
					Image imageToUse = image;
					// Only shrunk images are cached, keyed by item. A cached bitmap is reused
					// until a zoom change clears the cache, even across filter rebuilds.
					if (dWRatio > 1.0 || dHRatio > 1.0)
					{
						if (!_ImageCache.TryGetValue(item, out imageToUse))
						{
							// The bitmap is made at the target size, so the later DrawImage call
							// does not rescale it.
							Bitmap rszedBitmap = new Bitmap(rImage.Width,rImage.Height);
							Graphics drawer = Graphics.FromImage(rszedBitmap);
							drawer.DrawImage(image, 0, 0, rImage.Width, rImage.Height);
							drawer.Dispose();
							imageToUse = rszedBitmap;

							_ImageCache.Add(item, imageToUse);
						}
					}

					e.Graphics.DrawImage(imageToUse, rImage);
				}
			}

			bool bSelected = false;
			// A selected item gets a half-transparent blue layer over the image, a solid blue
			// label bar and white text.
			if (e.Item.Selected)
			{
				// selected, use blue package

				// transparent(50%) center blue
				Brush borderBrush = new SolidBrush(Color.FromArgb(128, 51, 153, 255));
				// strong label bar
				Brush labelBrush = new SolidBrush(Color.FromArgb(255, 51, 153, 255));

				if (image != null)
					e.Graphics.FillRectangle(borderBrush, rImage);

				e.Graphics.FillRectangle(labelBrush, rLabelFrame);
				borderBrush.Dispose();
				labelBrush.Dispose();
				bSelected = true;
			}
			// The text is trimmed with an ellipsis, centered, and aligned to the bottom of the
			// label frame.
			StringFormat format = new StringFormat();
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Far;
			using (Brush textBrush = new SolidBrush(bSelected?Color.White:Color.Black))
				e.Graphics.DrawString(e.Item.Text, _lvImages.Font, textBrush, rLabelFrame, format);
			format.Dispose();
		}

		private void Center(ref Rectangle rToAdjust, ref Rectangle rect)
		{
			// Uses integer halves. Frame (0,0,100,87) and a 100x50 image give the center (50,43)
			// and the result (0,18,100,50).
			Point cent = new Point(rect.X+rect.Width/2, rect.Y+rect.Height/2);
			Rectangle r = new Rectangle(cent.X-rToAdjust.Width/2, cent.Y-rToAdjust.Height/2
				, rToAdjust.Width, rToAdjust.Height);

			rToAdjust = r;
		}

		/// <summary>
		/// Drops the resized bitmaps of the old zoom size, releasing them.
		/// </summary>
		private void DisposeImageCache()
		{
			// The cache only holds bitmaps created in OnDrawItem, so disposing them never touches
			// an item's own Image.
			foreach (Image cached in _ImageCache.Values)
				cached.Dispose();
			_ImageCache.Clear();
		}

		/// <summary>
		/// While the bar is dragged, only the cell size changes and the current items are rescaled
		/// when drawn. Items are fetched again on MouseUp.
		/// </summary>
		private void _tbZoom_Scroll(object sender, System.EventArgs e)
		{
			int iZoomValue = _tbZoom.Value;
			DisposeImageCache();
			_lvImages.LargeImageList.ImageSize = new Size(iZoomValue, iZoomValue);
		}

		private void _tbZoom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int iZoomValue = _tbZoom.Value;
			DisposeImageCache();
			_lvImages.LargeImageList.ImageSize = new Size(iZoomValue, iZoomValue);

			UpdateProviderItemsForSpecificSizeAndFilter();
		}

		private void _tbFilter_TextChanged(object sender, System.EventArgs e)
		{
			UpdateProviderItemsForSpecificSizeAndFilter();
		}


#region "Item drag"
		private void HandleItemDrag(object sender, ItemDragEventArgs e)
		{
			// Only ZoomableImageListViewItem drags are raised again, through this control's
			// ItemDrag.
			ZoomableImageListViewItem item = e.Item as ZoomableImageListViewItem;
			if (item != null)
			{
				ItemDragEventArgs alteredEvent = new ItemDragEventArgs(e.Button, item);
				OnItemDrag(alteredEvent);
			}
		}
		/// <summary>
		/// Handlers are kept through WeakMulticastDelegate.CombineUnique and Remove, and Invoke is
		/// called with an array of sender and arguments.
		/// </summary>
		private WeakMulticastDelegate _ehSelectedIndexChanged = null;
		public event EventHandler SelectedIndexChanged
		{
			add { _ehSelectedIndexChanged = WeakMulticastDelegate.CombineUnique(_ehSelectedIndexChanged, value); }
			remove { _ehSelectedIndexChanged = WeakMulticastDelegate.Remove(_ehSelectedIndexChanged, value); }
		}

		private void _lvImages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The argument carries SelectedItem, which is null when the selection is empty.
			SelectedItemChangeEventArgs alteredSelArgs = new SelectedItemChangeEventArgs( SelectedItem );
			OnSelectedIndexChanged(alteredSelArgs);
		}

		protected virtual void OnSelectedIndexChanged(SelectedItemChangeEventArgs e)
		{
			// Does nothing when no handler has been added.
			_ehSelectedIndexChanged?.Invoke(new object[] { this, e });
		}

		private WeakMulticastDelegate _ehItemDrag = null;
		public event ItemDragEventHandler ItemDrag
		{
			add { _ehItemDrag = WeakMulticastDelegate.CombineUnique(_ehItemDrag, value); }
			remove { _ehItemDrag = WeakMulticastDelegate.Remove(_ehItemDrag, value); }
		}

		protected virtual void OnItemDrag(ItemDragEventArgs e)
		{
			_ehItemDrag?.Invoke(new object[] { this, e });
		}
#endregion

#region WndProc
#region Mouse callbacks
		private void HandleMouseUp(object sender, MouseEventArgs e)
		{
			// The MouseEventArgs are passed on unchanged, so the coordinates are relative to the
			// inner list view, not to this control.
			OnMouseUpInView(e);
		}

		WeakMulticastDelegate _ehMouseUp = null;

		public event MouseEventHandler MouseUpInView
		{
			add { _ehMouseUp = WeakMulticastDelegate.CombineUnique(_ehMouseUp, value); }
			remove { _ehMouseUp = WeakMulticastDelegate.Remove(_ehMouseUp, value); }
		}

		protected virtual void OnMouseUpInView(MouseEventArgs e)
		{
			_ehMouseUp?.Invoke(new object[] { this, e });
		}

#endregion
#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomableImageListView));
			this._imageList = new System.Windows.Forms.ImageList(this.components);
			this._tbZoom = new System.Windows.Forms.TrackBar();
			this._lbItems = new System.Windows.Forms.Label();
			this._tbFilter = new System.Windows.Forms.TextBox();
			this._pbFind = new System.Windows.Forms.PictureBox();
			this._lvImages = new PELTELOR.ElreVia.Controls.Controls.DoubleBufferedListView();
			((System.ComponentModel.ISupportInitialize)(this._tbZoom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pbFind)).BeginInit();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this._imageList, "_imageList");
			this._imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// _tbZoom
			// 
			resources.ApplyResources(this._tbZoom, "_tbZoom");
			this._tbZoom.Maximum = 200;
			this._tbZoom.Minimum = 16;
			this._tbZoom.Name = "_tbZoom";
			this._tbZoom.TickStyle = System.Windows.Forms.TickStyle.None;
			this._tbZoom.Value = 16;
			this._tbZoom.Scroll += new System.EventHandler(this._tbZoom_Scroll);
			this._tbZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this._tbZoom_MouseUp);
			// 
			// _lbItems
			// 
			resources.ApplyResources(this._lbItems, "_lbItems");
			this._lbItems.Name = "_lbItems";
			// 
			// _tbFilter
			// 
			resources.ApplyResources(this._tbFilter, "_tbFilter");
			this._tbFilter.Name = "_tbFilter";
			this._tbFilter.TextChanged += new System.EventHandler(this._tbFilter_TextChanged);
			// 
			// _pbFind
			// 
			resources.ApplyResources(this._pbFind, "_pbFind");
			this._pbFind.Name = "_pbFind";
			this._pbFind.TabStop = false;
			// 
			// _lvImages
			// 
			resources.ApplyResources(this._lvImages, "_lvImages");
			this._lvImages.LargeImageList = this._imageList;
			this._lvImages.MultiSelect = false;
			this._lvImages.Name = "_lvImages";
			this._lvImages.OwnerDraw = true;
			this._lvImages.UseCompatibleStateImageBehavior = false;
			this._lvImages.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.OnDrawItem);
			this._lvImages.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.HandleItemDrag);
			this._lvImages.SelectedIndexChanged += new System.EventHandler(this._lvImages_SelectedIndexChanged);
			this._lvImages.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HandleMouseUp);
			// 
			// ZoomableImageListView
			// 
			this.Controls.Add(this._tbFilter);
			this.Controls.Add(this._pbFind);
			this.Controls.Add(this._lbItems);
			this.Controls.Add(this._tbZoom);
			this.Controls.Add(this._lvImages);
			this.Name = "ZoomableImageListView";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this._tbZoom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pbFind)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	/// <summary>
	/// Event data for selection changes. Item may be null when nothing is selected.
	/// </summary>
	[Serializable]
	public class SelectedItemChangeEventArgs : EventArgs
	{
		ZoomableImageListViewItem _item;

		public SelectedItemChangeEventArgs( ZoomableImageListViewItem item )
		{
			_item = item;
		}

		public ZoomableImageListViewItem Item
		{
			get { return _item; }
		}
	}
}
