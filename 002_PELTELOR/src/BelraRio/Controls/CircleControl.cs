/*
 * Draws a disc or ring centred on the element's own origin rather than inside a layout box. The
 * five dependency properties are all registered with AffectsRender, so changing any of them makes
 * WPF call OnRender again. OnRender rebuilds the geometry from the current values.
 */
using System.Windows;
using System.Windows.Media;
using Media = System.Windows.Media;

namespace BelraRio.Controls
{
    /// <summary>
    /// 用于在白板框上显示圆 控件特效Circle
    /// </summary>
    public class CircleControl : FrameworkElement
    {
        /// <summary>
        /// Zero size means layout reserves no space, and with ClipToBounds off the drawing, which
        /// spreads around (0,0), stays visible outside the element.
        /// </summary>
        public CircleControl()
        {
            Width = 0;
            Height = 0;
            ClipToBounds = false;
        }

        #region Circle Control 属性
        /// <summary>
        /// Defaults to a 2-unit outer radius.
        /// </summary>
        private static DependencyProperty OutRadiusProperty = DependencyProperty.Register("OutRadius", typeof(double), typeof(CircleControl), new FrameworkPropertyMetadata((double)2, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// An inner radius of 0 has no area, so the default shape is a solid disc.
        /// </summary>
        private static DependencyProperty InRadiusProperty = DependencyProperty.Register("InRadius", typeof(double), typeof(CircleControl), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender));
        private static DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(CircleControl), new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
        private static DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(CircleControl), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));
        private static DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(CircleControl), new FrameworkPropertyMetadata((double)1, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion

        #region 公共属性
        public double OutRadius
        {
            get { return (double)GetValue(OutRadiusProperty); }
            set { SetValue(OutRadiusProperty, value); }
        }

        public double InRadius
        {
            get { return (double)GetValue(InRadiusProperty); }
            set { SetValue(InRadiusProperty, value); }
        }

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public Brush Stroke           //原意为描边
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }


        #endregion

        #region 私有方法

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            GeometryGroup geometryGroup = new GeometryGroup();
            // GeometryGroup uses the EvenOdd fill rule by default, so the region inside both
            // circles is left unfilled. For example, OutRadius 10 with InRadius 6 fills a band 4
            // units wide.
            geometryGroup.Children.Add(new EllipseGeometry(new Point(0, 0), OutRadius, OutRadius));
            geometryGroup.Children.Add(new EllipseGeometry(new Point(0, 0), InRadius, InRadius));

            // The pen outlines both circles, so a ring shows a stroke on its inner and outer
            // edges.
            dc.DrawGeometry(Fill, new Pen(Stroke, StrokeThickness), geometryGroup);
        }
        #endregion
    }
}
