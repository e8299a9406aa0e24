namespace BelraRio.Controls
{
    /// <summary>
    /// 动画速度
    /// </summary>
    public enum Speeds
    {
        /// <summary>
        /// 非常慢
        /// </summary>
        VeryLow,
        /// <summary>
        /// 慢
        /// </summary>
        Low,
        /// <summary>
        /// 中速
        /// </summary>
        Medium,
        /// <summary>
        /// 快
        /// </summary>
        High,
        /// <summary>
        /// 非常快
        /// </summary>
        VeryHigh
    }
}
