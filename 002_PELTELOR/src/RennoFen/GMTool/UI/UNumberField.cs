using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoFen.UI.Controls
{
    /// <summary>
    /// Text box for a whole number between MinValue and MaxValue; only digits can be typed.
    /// </summary>
    public class UNumberField : TextBox
    {
        private int minValue = 0;
        private int maxValue = int.MaxValue;

        public UNumberField()
        {
            TextAlign = HorizontalAlignment.Right;
            Text = "0";
        }

        [DefaultValue(0)]
        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        [DefaultValue(int.MaxValue)]
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        /// <summary>
        /// The number shown, kept within MinValue and MaxValue; text that is no number reads as
        /// MinValue.
        /// </summary>
        public int Value
        {
            get
            {
                long v;
                if (!long.TryParse(Text, out v))
                    return minValue;
                return (int)Math.Max(minValue, Math.Min(maxValue, v));
            }
            set
            {
                Text = Math.Max(minValue, Math.Min(maxValue, value)).ToString();
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && !(e.KeyChar == '-' && minValue < 0))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            Value = Value;
            base.OnLeave(e);
        }
    }
}
