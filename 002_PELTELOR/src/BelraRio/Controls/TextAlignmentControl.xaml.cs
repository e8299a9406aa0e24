/*
 * Three alignment toggle buttons that share one nullable TextAlignment value. OnInitialized maps
 * each button by its Tag, read as a TextAlignment name. The Value setter checks only the matching
 * button. A click stores the clicked alignment, unchecks the other buttons and raises
 * ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace BelraRio.Controls
{
    /// <summary>
    /// TextAlignmentControl.xaml 的交互逻辑
    /// </summary>
    public partial class TextAlignmentControl : UserControl, ITextPropsValueControl
    {
        private Dictionary<TextAlignment, ToggleButton> aligns;
        private TextAlignment? align;
        /// <summary>
        /// True while the Value setter runs, so changes made in code do not raise ValueChanged.
        /// </summary>
        private bool isUpdating;

        public TextAlignmentControl()
        {
            aligns = new Dictionary<TextAlignment, ToggleButton>();
            InitializeComponent();
        }

        public TextAlignment? Value
        {
            get { return align; }
            set
            {
                isUpdating = true;
                align = value;

                foreach (TextAlignment alignType in aligns.Keys)
                {
                    // GetValueOrDefault returns Left for null, so the null test keeps Left
                    // unchecked when Value is null. Justify, or any value without a button, leaves
                    // all three buttons unchecked.
                    aligns[alignType].IsChecked = (alignType == align.GetValueOrDefault() && align != null);
                }

                isUpdating = false;
            }
        }

        public event EventHandler ValueChanged;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Each Tag must be a TextAlignment name and the tags must differ; otherwise Enum.Parse
            // or Dictionary.Add throws.
            aligns.Add((TextAlignment)Enum.Parse(typeof(TextAlignment), this.TextAlignment_Left.Tag.ToString()), this.TextAlignment_Left);
            aligns.Add((TextAlignment)Enum.Parse(typeof(TextAlignment), this.TextAlignment_Center.Tag.ToString()), this.TextAlignment_Center);
            aligns.Add((TextAlignment)Enum.Parse(typeof(TextAlignment), this.TextAlignment_Right.Tag.ToString()), this.TextAlignment_Right);
        }

        private void JudgeCheck()
        {
            foreach (TextAlignment alignType in aligns.Keys)
            {
                // The click handler sets align just before this call, so align.Value is never read
                // while align is null here.
                if (alignType != align.Value)
                {
                    aligns[alignType].IsChecked = false;
                }
            }
        }

        private void TextAlignment_Click(object sender, RoutedEventArgs e)
        {
            // Only the buttons registered in OnInitialized are unchecked by JudgeCheck, while the
            // clicked button keeps the state its own toggle gave it.
            align = (TextAlignment)Enum.Parse(
                 typeof(TextAlignment),
                 ((ToggleButton)sender).Tag.ToString()
                 );

            JudgeCheck();

            if (!isUpdating) OnValueChanged(this, EventArgs.Empty);
        }

        private void OnValueChanged(Object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }
    }
}
