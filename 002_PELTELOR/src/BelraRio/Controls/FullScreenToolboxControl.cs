/*
 * Draggable toolbox that keeps two ordered lists of elements and mirrors them into ToolPanel and
 * MoreToolPanel. Each add or remove changes a list and then rebuilds the matching panel, while
 * OnInitialized rebuilds both and applies IsShowMoreTool once the panels exist. Pressing the left
 * button on a Rectangle captures the mouse, and moving it updates Position. Position clamps into
 * the range 0 to MaxLeft minus the width and 0 to MaxTop minus the height, writes Canvas.Left and
 * Canvas.Top, and raises PositionChanged. MaxLeft and MaxTop should be set before any drag, since
 * both clamps use them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace BelraRio.Controls
{
    /// <summary>
    /// FullScreenToolboxControl.xaml 的交互逻辑
    /// </summary>
    public partial class FullScreenToolboxControl : UserControl
    {
        /// <summary>
        /// Pointer position, in this control's own coordinates, where the drag started; it is not
        /// updated during the drag because the control moves along with the pointer.
        /// </summary>
        private Point lastPoint;
        private Point position;
        /// <summary>
        /// Ordered source lists for the two panels; each element may appear only once, since WPF
        /// throws when one element is added to a panel twice.
        /// </summary>
        private List<UIElement> tools;
        private List<UIElement> moreTools;
        private bool isShowMoreTool;

        public FullScreenToolboxControl()
        {
            tools = new List<UIElement>();
            moreTools = new List<UIElement>();
            InitializeComponent();
        }

        public Point Position
        {
            get { return position; }
            set
            {
                // The comparison runs before clamping, so assigning a value equal to the stored,
                // already clamped position does nothing and raises no event.
                if (position != value)
                {
                    position = value;
                    // The upper clamp runs first and the lower clamp second. Example: with MaxLeft
                    // 800 and ActualWidth 100, X 750 gives 850 > 800, so X becomes 700. If MaxLeft
                    // is smaller than the width, the upper clamp gives a negative X and the lower
                    // clamp turns it into 0.
                    position.X = (position.X+this.ActualWidth) > MaxLeft ? MaxLeft - this.ActualWidth : position.X;
                    position.X = position.X < 0 ? 0 : position.X;
                    position.Y = (position.Y + this.ActualHeight) > MaxTop ? MaxTop - this.ActualHeight : position.Y;
                    position.Y = position.Y < 0 ? 0 : position.Y;
                    OnPositionChanged(this, EventArgs.Empty);
                }
            }
        }

        public double MaxLeft { get; set; }
        public double MaxTop { get; set; }

        public bool IsShowMoreTool
        {
            get { return isShowMoreTool; }
            set
            {
                // The flag is stored even while MoreToolPanel is still null; OnInitialized applies
                // it later.
                isShowMoreTool = value;
                OnShowMoreToolChanged(); 
            }
        }

        public void AddTool(UIElement tool)
        {
            if (tool != null)
            {
                tools.Add(tool);
                // Rebuilds the whole panel, so the panel's children keep the same order as the
                // list.
                BindTools();
            }
        }

        public void AddMoreTool(UIElement tool)
        {
            if (tool != null)
            {
                moreTools.Add(tool);
                BindMoreTools();
            }
        }

        public void RemoveTool(UIElement tool)
        {
            if (tools.Contains(tool))
            {
                tools.Remove(tool);
                BindTools();
            }
        }

        public void RemoveMoreTool(UIElement tool)
        {
            if (moreTools.Contains(tool))
            {
                moreTools.Remove(tool);
                BindMoreTools();
            }
        }

        public void Clear()
        {
            moreTools.Clear();
            BindMoreTools();
            tools.Clear();
            BindTools();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Tools added before the named panels were available only reached the lists; these
            // calls copy them into the panels and apply the more-tools visibility.
            BindTools();
            BindMoreTools();
            OnShowMoreToolChanged();
        }

        /// <summary>
        /// 事件集
        /// </summary>
        public event EventHandler PositionChanged;

        private void OnPositionChanged(Object sender, EventArgs e)
        {
            // Canvas.Left and Canvas.Top take effect only when the parent is a Canvas.
            Canvas.SetLeft(this,Position.X);
            Canvas.SetTop(this, Position.Y);

            if (PositionChanged != null)
            {
                PositionChanged(sender, e);
            }
        }

        private void OnShowMoreToolChanged()
        {
            if (MoreToolPanel != null)
            {
                if (IsShowMoreTool)
                {
                    MoreToolPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    MoreToolPanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 绑定工具
        /// </summary>
        private void BindTools()
        {
            if (ToolPanel != null)
            {
                // Clearing first detaches every element, so adding them again does not break WPF's
                // rule that an element has one parent.
                ToolPanel.Children.Clear();
                foreach (var i in tools)
                {
                    ToolPanel.Children.Add(i);
                }
            }
        }

        private void BindMoreTools()
        {
            if (MoreToolPanel != null)
            {
                MoreToolPanel.Children.Clear();
                foreach (var i in moreTools)
                {
                    MoreToolPanel.Children.Add(i);
                }
            }
        }

        private void MoveButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle element = sender as Rectangle;
            // Capturing keeps MouseMove and MouseLeftButtonUp coming to the rectangle even if the
            // pointer leaves it during a fast drag.
            element.CaptureMouse();

            lastPoint = e.GetPosition(this);
        }

        private void MoveButton_MouseMove(object sender, MouseEventArgs e)
        {
            Rectangle element = sender as Rectangle;
            if (e.LeftButton == MouseButtonState.Pressed && element.IsMouseCaptured)
            {
                Point newPoint = e.GetPosition(this);
                // Adds the pointer's offset from lastPoint to the current position; because the
                // control has already moved by earlier offsets, this brings the grab point back
                // under the pointer. Example: grabbed at (10,10) with the pointer now at (25,12)
                // moves the control by (+15,+2).
                Point currentPoint = new Point(position.X + (newPoint.X - lastPoint.X), position.Y + (newPoint.Y - lastPoint.Y));
                this.Position = currentPoint;
            }
        }

        private void MoveButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Rectangle element = sender as Rectangle;
            // Ends the drag: after the capture is released, MouseMove no longer passes the
            // IsMouseCaptured check.
            element.ReleaseMouseCapture();
        }
    }
}
