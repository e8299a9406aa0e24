/*
 * A WPF user control for picking a baseline alignment through toggle buttons whose Tag holds the
 * name of a BaselineAlignment member. The dictionary links each alignment to its button. Setting
 * Value checks the matching button, and a click stores the clicked button's alignment, unchecks
 * the other buttons and raises ValueChanged. The dictionary is filled in OnInitialized, so Value
 * only affects buttons after initialization.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelraRio.Controls
{
    /// <summary>
    /// BaselineAlignmentControl.xaml 的交互逻辑
    /// </summary>
    public partial class BaselineAlignmentControl : UserControl, ITextPropsValueControl
    {
        /// <summary>
        /// Filled from the Superscript and Subscript buttons only; it stays empty until
        /// OnInitialized has run.
        /// </summary>
        private Dictionary<BaselineAlignment, ToggleButton> aligns;
        /// <summary>
        /// Null means no selection: the Value setter then unchecks every button, because no key
        /// equals null.
        /// </summary>
        private BaselineAlignment? align;
        private bool isUpdating;

        public BaselineAlignmentControl()
            : base()
        {
            aligns = new Dictionary<BaselineAlignment, ToggleButton>();
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Enum.Parse throws if the Tag is not a string naming an enum member, and Add throws
            // if two buttons carry the same tag.
            aligns.Add((BaselineAlignment)Enum.Parse(typeof(BaselineAlignment), (string)BaselineAlignmentControl_Superscript.Tag), BaselineAlignmentControl_Superscript);
            aligns.Add((BaselineAlignment)Enum.Parse(typeof(BaselineAlignment), (string)BaselineAlignmentControl_Subscript.Tag), BaselineAlignmentControl_Subscript);
        }
        #region IValueControl<BaselineAlign> Members

        public BaselineAlignment? Value
        {
            get
            {
                return align;
            }
            set
            {
                isUpdating = true;
                align = value;
                // For example, Value = Subscript checks the Subscript button and unchecks
                // Superscript.
                foreach (var i in aligns.Keys)
                {
                    aligns[i].IsChecked = (i == align);
                }
                isUpdating = false;
            }
        }

        public event EventHandler ValueChanged;

        #endregion
        /// <summary>
        /// Called only after align has been assigned, so align.Value cannot be null here.
        /// </summary>
        private void JudgeCheck()
        {
            foreach (var i in aligns.Keys)
            {
                if (i != align.Value)
                {
                    aligns[i].IsChecked = false;
                }
            }
        }
        private void BaselineAlignment_Click(object sender, RoutedEventArgs e)
        {
            align = (BaselineAlignment)Enum.Parse(typeof(BaselineAlignment), (string)(sender as ToggleButton).Tag);
            JudgeCheck();
            // Setting IsChecked in the Value setter does not raise Click, so a click always
            // reports a change.
            if (!isUpdating)
            {
                OnValueChanged(this, EventArgs.Empty);
            }
        }
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(sender, e);
        }
    }
}
