/*
 * Carries the start point, current point, position and size of a build step to event handlers; the
 * values are fixed at construction because the setters are private.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    /// <summary>
    /// 定义构建事件参数.
    /// 包含关键点的值
    /// </summary>
    public class BuildEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves every value at its default: points at (0,0) and a zero size.
        /// </summary>
        public BuildEventArgs()
        {

        }

        public BuildEventArgs(Point startPoint, Point currentPoint, Point position, Size size)
        {
            this.StartPoint = startPoint;
            this.CurrentPoint = currentPoint;
            this.Position = position;
            this.Size = size;
        }

        public Point StartPoint
        {
            get;
            private set;
        }

        public Point CurrentPoint
        {
            get;
            private set;
        }

        public Point Position
        {
            get;
            private set;
        }

        public Size Size
        {
            get;
            private set;
        }
    }
}
