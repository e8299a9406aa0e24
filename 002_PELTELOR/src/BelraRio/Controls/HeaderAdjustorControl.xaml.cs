/*
 * Frame drawn around an item. It holds its sizes as dependency properties and derives geometries
 * from them and its own Width and Height. The geometries are the item rectangle, an outer frame,
 * the border between the two, a resize circle past the bottom-right corner and a property box
 * above the top-right corner. Each geometry is built anew on every read. The named ResizeControl
 * and ShowPropertyControl parts are driven through IsLockResize and ChangePropertyStyle. If Width
 * or Height is unset, both are NaN and the geometries are NaN too.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System;

namespace BelraRio.Controls
{
	/// <summary>
	/// HeaderAdjustorControl.xaml 的交互逻辑
	/// </summary>
	public partial class HeaderAdjustorControl : UserControl
	{
		#region Dependency Properties
		/// <summary>
		/// Plain metadata with no layout or render flags, so a change redraws nothing by itself;
		/// callers must read the geometries again.
		/// </summary>
		static DependencyProperty HeaderSizeProperty = DependencyProperty.Register("HeaderSize",typeof(double),typeof(HeaderAdjustorControl),new PropertyMetadata((double)0));
		static DependencyProperty BorderSizeProperty = DependencyProperty.Register("BorderSize",typeof(double),typeof(HeaderAdjustorControl),new PropertyMetadata((double)0));
		static DependencyProperty ResizeSizeProperty = DependencyProperty.Register("ResizeSize",typeof(double),typeof(HeaderAdjustorControl),new PropertyMetadata((double)0));
		static DependencyProperty ShowPropertySizeProperty = DependencyProperty.Register("ShowPropertySize",typeof(double),typeof(HeaderAdjustorControl),new PropertyMetadata((double)0));
		#endregion
		#region Public members
		public double HeaderSize
		{
			get{ return (double)GetValue(HeaderSizeProperty); }
			set{ SetValue(HeaderSizeProperty,value); }
		}

		public double BorderSize
		{
			get{ return (double)GetValue(BorderSizeProperty); }
			set{ SetValue(BorderSizeProperty,value); }
		}

		public double ResizeSize
		{
			get{ return (double)GetValue(ResizeSizeProperty); }
			set{ SetValue(ResizeSizeProperty,value); }
		}

		public double ShowPropertySize
		{
			get{ return (double)GetValue(ShowPropertySizeProperty); }
			set{ SetValue(ShowPropertySizeProperty,value); }
		}

		public Geometry BorderGeometry
		{
			// Xor keeps only the area covered by exactly one shape. Because the frame encloses the
			// item, the result is the frame with the item cut out, for example the 114 by 74 frame
			// with a 100 by 50 hole.
			get{ return Geometry.Combine(ContentGeometry,TranslateGeometry,System.Windows.Media.GeometryCombineMode.Xor,null); }
		}

		public Geometry ContentGeometry
		{
			get{ return new RectangleGeometry(new Rect(0,0,Width,Height)); }
		}

		public Geometry ResizeGeometry
		{
			// A circle of diameter ResizeSize whose bounding box starts at the bottom-right
			// corner; ResizeSize 10 on a 100 by 50 item gives centre (105, 55) and radius 5.
			get{ return new EllipseGeometry(new Point(Width + ResizeSize / 2,Height + ResizeSize / 2),ResizeSize / 2,ResizeSize / 2); }
		}

		public Geometry TranslateGeometry
		{
			// The frame starts half a header to the left and a full header above the item. For
			// HeaderSize 20, BorderSize 4 and a 100x50 item this gives x -10, y -20, width 114,
			// height 74.
			get{ return new RectangleGeometry(new Rect(-(HeaderSize / 2),-HeaderSize,Width + (HeaderSize / 2) + BorderSize,Height + HeaderSize + BorderSize)); }
		}

		public Geometry PropertyGeometry
		{
			// A square of side ShowPropertySize placed right of and above the top-right corner; 16
			// on a 100-wide item spans x 100 to 116 and y -16 to 0.
			get{ return new RectangleGeometry(new Rect(Width,-ShowPropertySize,ShowPropertySize,ShowPropertySize)); }
		}

		public bool IsLockResize{
		    set {
		    	// Hidden keeps the part's layout space, unlike Collapsed; the property has no
		    	// getter.
		    	ResizeControl.Visibility = value?Visibility.Hidden:Visibility.Visible;
		    }
		}
		#endregion
		
		#region Constructor and Event Function
		public HeaderAdjustorControl()
		{
			this.InitializeComponent();
			// Assigned after InitializeComponent, so it replaces any Background set in the markup.
			this.Background = Brushes.LightSkyBlue;
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
		}
		#endregion
		
		public void ChangePropertyStyle(string style)
		{
			ShowPropertyControl.ChangeStyle(style);
		}
		
	}
}
