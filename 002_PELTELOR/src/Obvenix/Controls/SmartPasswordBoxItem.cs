/*
 * Wraps one LabelPasswordTextBox docked to the top of its parent and exposes its name, label, text
 * and tip text as Key, Label, Value and TipText. The constructor is internal, so items are created
 * only inside this assembly, each bound to the SmartPasswordBox passed in. TextBox hands out the
 * wrapped control itself, so the owner can place it in a layout.
 */
using Obvenix.Entities;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    public class SmartPasswordBoxItem
    {
        SmartPasswordBox _Owner;
        LabelPasswordTextBox textBox;

        internal SmartPasswordBoxItem(SmartPasswordBox owner)
        {
            _Owner = owner;
            textBox = new LabelPasswordTextBox();
            textBox.Dock = DockStyle.Top;
        }

        public string Key
        {
            get
            {
                return textBox.Name;
            }
            set
            {
                textBox.Name = value;
            }
        }

        public string Label
        {
            get
            {
                return textBox.Label;
            }
            set
            {
                textBox.Label = value;
                // Setting Label also updates the label of the confirmation field.
                textBox.ConfirmPasswordLabel = string.Format("确认{0}", value);
            }
        }

        public string Value
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                textBox.Text = value;
            }
        }

        public string TipText
        {
            get
            {
                return textBox.TipText;
            }
            set
            {
                textBox.TipText = value;
            }
        }

        public LabelPasswordTextBox TextBox
        {
            get 
            {
                return textBox;
            }
        }
    }
}
