/*
 * Frames a shape with handles: a border for moving, a circle above for rotating joined by a guide
 * line, a corner handle for resizing, and a property icon at the top right. The constructor places
 * each child outside the control's bounds with negative margins derived from BorderSize and the
 * fixed handle sizes. The Geometry properties describe the same areas in the control's own
 * coordinates, with handles enlarged by scaleRadio, for hit-testing. Locking rotate or resize
 * hides a handle and empties its geometry.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    /// <summary>
    /// 调整器,使用UserControl实现.
    /// </summary>
    public partial class CommonShapeAdjustorControl : UserControl
    {
        private static readonly double defaultBorderSize = 10;

        /// <summary>
        /// How far the property icon is pulled back inward from the outer corner of the border.
        /// </summary>
        private static readonly double showPropertyControlMargin = 10;

        /// <summary>
        /// Hit areas for handles are this many times their drawn size, so 20-unit handles get hit
        /// circles 30 units across.
        /// </summary>
        private static readonly double scaleRadio = 1.5;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CommonShapeAdjustorControl()
            : this(defaultBorderSize)
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="borderSize">边距大小相关属性</param>
        public CommonShapeAdjustorControl(double borderSize)
        {
            InitializeComponent();
            this.BorderSize = borderSize;
            // With BorderSize 10 the rotate handle's top margin is -(10 + 10 + 20) = -40, placing
            // it above the border and the guide line; its side margins of -10 widen its slot by
            // the handle size.
            this.RotateControl.Margin = new Thickness(-RotateSize / 2, -(BorderSize + LinkerHeight + RotateSize), -RotateSize / 2, 0);
            // Right and bottom margins of -(10 + 10) = -20 push the resize handle past the bottom
            // right corner by the border plus half the handle.
            this.ResizeControl.Margin = new Thickness(0, 0, -(BorderSize + ResizeSize / 2), -(BorderSize + ResizeSize / 2));
            this.ShowPropertyControl.Margin = new Thickness(0, -(BorderSize + ShowPropertySize - showPropertyControlMargin),
            -(BorderSize + ShowPropertySize - showPropertyControlMargin), 0);
            this.TranslateControl.Margin = new Thickness(-BorderSize);
            // The guide line's top margin of -20 spans the border plus LinkerHeight, reaching up
            // to the rotate handle.
            this.LinkerControl.Margin = new Thickness(-1, -(BorderSize + LinkerHeight), -1, 0);
        }

        /// <summary>
        /// 调整器的边框大小(外边距)
        /// </summary>
        public double BorderSize
        {
            get;
            private set;
        }

        /// <summary>
        /// 调整器的旋转控件大小
        /// </summary>
        public double RotateSize { get { return 20; } }

        /// <summary>
        /// 调整器的调整大小的控件的大小
        /// </summary>
        public double ResizeSize { get { return 20; } }

        /// <summary>
        /// 调整器的显示属性图标的大小
        /// </summary>
        public double ShowPropertySize { get { return 24; } }

        /// <summary>
        /// 调整器的连接线宽度
        /// </summary>
        public double LinkerWidth { get { return 2; } }

        /// <summary>
        /// 调整器的连接线高度(引导线高度)
        /// </summary>
        public double LinkerHeight { get { return 10; } }

        /// <summary>
        /// 调整器边框所占的几何区域
        /// </summary>
        public Geometry BorderGeometry
        {
            get
            {
                // Xor of the content rectangle with the larger translate rectangle leaves only the
                // frame of width BorderSize around the content.
                return Geometry.Combine(ContentGeometry, TranslateGeometry, GeometryCombineMode.Xor, null);
            }
        }

        /// <summary>
        /// 调整器内容控件区域
        /// </summary>
        public Geometry ContentGeometry
        {
            get
            {
                // Built from the Width and Height properties rather than the rendered size, as
                // every geometry here is.
                return new RectangleGeometry(new Rect(0, 0, Width, Height));
            }
        }

        /// <summary>
        /// 调整器旋转控件所占的几何区域
        /// </summary>
        public Geometry RotateGeometry
        {
            get
            {
                if (!IsLockRotate)
                {
                    // With BorderSize 10 the centre is (Width/2, -30), the middle of the rotate
                    // handle, and the radius is 10 × 1.5 = 15.
                    return new EllipseGeometry(new Point(Width / 2, -(BorderSize + LinkerHeight + RotateSize / 2)),
                        RotateSize / 2 * scaleRadio, RotateSize / 2 * scaleRadio);
                }
                else
                {
                    return Geometry.Empty;
                }
            }
        }

        /// <summary>
        /// 调整器调整大小控件所占的几何区域
        /// </summary>
        public Geometry ResizeGeometry
        {
            get
            {
                if (!IsLockResize)
                {
                    // Centred on the outer bottom right corner of the border, (Width + 10, Height
                    // + 10) by default, with radius 15.
                    return new EllipseGeometry(new Point(Width + BorderSize, Height + BorderSize), ResizeSize / 2 * scaleRadio, ResizeSize / 2 * scaleRadio);
                }
                else
                {
                    return Geometry.Empty;
                }
            }
        }

        /// <summary>
        /// 调整器边框移动控件所占的几何区域
        /// </summary>
        public Geometry TranslateGeometry
        {
            get
            {
                return new RectangleGeometry(new Rect(-BorderSize, -BorderSize, Width + BorderSize * 2, Height + BorderSize * 2));
            }
        }

        /// <summary>
        /// 调整器显示属性图标控件所占的集合区域
        /// </summary>
        public Geometry PropertyGeometry
        {
            get
            {
                double width = ShowPropertySize * scaleRadio;
                double height = ShowPropertySize * scaleRadio;
                double offsetX = ShowPropertySize / 2 - showPropertyControlMargin;
                double offsetY = ShowPropertySize / 2 - showPropertyControlMargin;
                // With the defaults the square is 36 units wide, both offsets are 24/2 - 10 = 2,
                // and its corner lands at (Width - 6, -30), which centres it on (Width + 12, -12).
                return new RectangleGeometry(new Rect(new Point(Width + BorderSize - width / 2 + offsetX, -BorderSize - height / 2 - offsetY), new Size(width, height)));
            }
        }

        /// <summary>
        /// 调整器锁定旋转控件属性
        /// </summary>
        public bool IsLockRotate
        {
            get
            {
                return this.RotateControl.Visibility == Visibility.Hidden;
            }
            set
            {
                // The guide line is hidden together with the rotate handle; Hidden keeps both in
                // layout, and the getter checks only the rotate handle.
                this.RotateControl.Visibility = this.LinkerControl.Visibility = value ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// 调整器锁定调整大小控件属性
        /// </summary>
        public bool IsLockResize
        {
            get
            {
                return this.ResizeControl.Visibility == Visibility.Hidden;
            }
            set
            {
                this.ResizeControl.Visibility = value ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// 绘制调整器
        /// </summary>
        /// <param name="drawingContext">绘制上下文</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
        }

        /// <summary>
        /// 显示属性控件效果变化
        /// </summary>
        /// <param name="style"></param>
        public void ChangePropertyStyle(string style)
        {
            this.ShowPropertyControl.ChangeStyle(style);
        }
    }
}
