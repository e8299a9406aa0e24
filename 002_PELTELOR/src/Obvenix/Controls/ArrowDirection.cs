/*
 * Directions of the arrow that ArrowButton draws through GraphicsTools.DrawArrow.
 */
namespace Obvenix.Controls
{
    public enum ArrowDirection
    {
        /// <summary>
        /// 向左的三角。
        /// </summary>
        Left,
        /// <summary>
        /// 直角在左下的三角。
        /// </summary>
        LeftBottom
    }
}
