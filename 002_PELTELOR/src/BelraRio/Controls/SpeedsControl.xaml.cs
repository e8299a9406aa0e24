/*
 * Offers the five speed levels in a combo box, each item labelled with the text SR.Get returns for
 * its name and tagged with its Speeds value. The dictionary maps each level to its item, so the
 * Speed setter can select it directly. SpeedChanged is raised only for selections made through the
 * combo box, not for those made through that setter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelraRio.Controls
{
    /// <summary>
    /// 速度控制组件,提供相应的选择功能
    /// </summary>
    public partial class SpeedsControl : UserControl
    {
        /// <summary>
        /// Filled once in the constructor with one item per level, added from VeryLow to VeryHigh,
        /// which is the order shown in the list.
        /// </summary>
        private Dictionary<Speeds, ComboBoxItem> speeds;

        /// <summary>
        /// True only while the Speed setter changes the selection, which suppresses SpeedChanged
        /// for that change.
        /// </summary>
        private bool isSelfSet = false;

        /// <summary>
        /// 初始化组件
        /// </summary>
        public SpeedsControl()
        {
            InitializeComponent();
            speeds = new Dictionary<Speeds, ComboBoxItem>();
            AddSpeedItem(Speeds.VeryLow);
            AddSpeedItem(Speeds.Low);
            AddSpeedItem(Speeds.Medium);
            AddSpeedItem(Speeds.High);
            AddSpeedItem(Speeds.VeryHigh);
            SpeedsListControl.SelectionChanged += new SelectionChangedEventHandler(SpeedsListControl_SelectionChanged);
        }

        /// <summary>
        /// 组件的速度
        /// </summary>
        public Speeds Speed
        {
            get
            {
                // The Tag of the selected item holds its Speeds value; nothing is selected until a
                // speed is set or picked, so a selection must exist before reading.
                return (Speeds)(SpeedsListControl.SelectedItem as ComboBoxItem).Tag;
            }
            set
            {
                isSelfSet = true;
                SpeedsListControl.SelectedItem = speeds[value];
                isSelfSet = false;
            }
        }

        /// <summary>
        /// 添加速度
        /// </summary>
        /// <param name="speed"></param>
        private void AddSpeedItem(Speeds speed)
        {
            // The resource key is "Speeds." plus the enum name, for example "Speeds.Medium".
            speeds.Add(speed, new ComboBoxItem() { Content = SR.Get(string.Format("Speeds.{0}", speed.ToString())), Tag = speed });
            SpeedsListControl.Items.Add(speeds[speed]);
        }

        /// <summary>
        /// 速度列表框改变输入选择事件
        /// 触发速度改变事件
        /// </summary>
        /// <param name="sender">输入事件发送者</param>
        /// <param name="e">输入事件参数</param>
        private void SpeedsListControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isSelfSet)
                OnSpeedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 控件速度改变事件
        /// </summary>
        public event EventHandler SpeedChanged;

        /// <summary>
        /// 触发速度改变事件
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void OnSpeedChanged(object sender, EventArgs e)
        {
            if (SpeedChanged != null)
            {
                SpeedChanged(sender, e);
            }
        }
    }
}
