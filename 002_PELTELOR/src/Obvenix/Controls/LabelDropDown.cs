/*
 * A label on the left and a drop-down list filling the rest; ToolTip tints its list on an error
 * and focuses it through TextFocus.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    [ToolboxItem(true)]
    [Designer(typeof(SingleLineControlDesigner))]
    public class LabelDropDown : ITipControl
    {
        private System.Windows.Forms.Label label;
        private ComboBox dropDown;

        public LabelDropDown()
        {
            this.label = new System.Windows.Forms.Label();
            this.dropDown = new ComboBox();
            this.SuspendLayout();
            this.label.Dock = DockStyle.Left;
            this.label.Width = 100;
            this.label.TextAlign = ContentAlignment.MiddleLeft;
            this.dropDown.Dock = DockStyle.Fill;
            this.dropDown.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Controls.Add(this.dropDown);
            this.Controls.Add(this.label);
            this.Size = new Size(300, 26);
            this.ResumeLayout(false);
        }

        [Browsable(true), Category("TextBox")]
        public override string Label
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        [Browsable(true), Category("TextBox")]
        public Color TextBackColor
        {
            get { return dropDown.BackColor; }
            set { dropDown.BackColor = value; }
        }

        public void TextFocus()
        {
            dropDown.Focus();
        }
    }
}
