using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;


namespace BelraRio.Controls
{
    /// <summary>
    /// 背景主题
    /// </summary>
    public class BackgroundPanel : Canvas
    {
        /// <summary>
        /// 背景面板
        /// </summary>
        private Panel backgroundPanel;

        public BackgroundPanel()
        {
            //默认初始主题
            this.DefaultBackground = Brushes.White;
            //添加现在主题
            backgroundPanel = new Grid();
            this.Children.Add(backgroundPanel);

            SizeChanged += Panel_SizeChanged;            
        }

        #region 属性
        /// <summary>
        /// 默认主题
        /// </summary>
        public Brush DefaultBackground
        {
            get { return base.Background; }
            set { base.Background = value; }
        }

        /// <summary>
        /// 背景
        /// </summary>
        public new Brush Background
        {
            get { return backgroundPanel.Background; }
            set { backgroundPanel.Background = value; }
        }

        /// <summary>
        /// 背景效果
        /// </summary>
        public new Effect Effect
        {
            get { return backgroundPanel.Effect; }
            set { backgroundPanel.Effect = value; }
        }
        #endregion


        #region 事件
        /// <summary>
        /// 大小改变
        /// </summary>
        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Copies the rendered size, so the grid covers the panel even when no
            // explicit Width or Height is set.
            backgroundPanel.Width = e.NewSize.Width;
            backgroundPanel.Height = e.NewSize.Height;
        }
        #endregion
    }
}
