/*
 * A label on the left and a single-line text box filling the rest. Text, TextChanged and
 * DoubleClick come from the inner box. While the box has focus the label takes FocusFont and
 * FocusForeColor; SetFocusStyle and ResetStyle let an owner set and undo that style. Editing clears
 * the error tip that ToolTip holds for this control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    [ToolboxItem(true)]
    [Designer(typeof(SingleLineControlDesigner))]
    public class LabelTextBox : ITipControl
    {
        private System.Windows.Forms.Label label;
        private Panel textPanel;
        private TextBox textBox;
        private Font labelFont;
        private Color labelColor = SystemColors.ControlText;

        /// <summary>
        /// 验证委托，由用户指定
        /// </summary>
        public InputControlValidateHandler ValidateCallback;

        public LabelTextBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.textPanel = new Panel();
            this.textBox = new TextBox();
            this.textPanel.SuspendLayout();
            this.SuspendLayout();
            this.label.Dock = DockStyle.Left;
            this.label.Width = 100;
            this.label.TextAlign = ContentAlignment.MiddleLeft;
            this.textBox.Dock = DockStyle.Top;
            this.textBox.TextChanged += new EventHandler(this.textBox_TextChanged);
            this.textBox.DoubleClick += new EventHandler(this.textBox_DoubleClick);
            this.textPanel.Dock = DockStyle.Fill;
            this.textPanel.Padding = new Padding(0, 3, 3, 0);
            this.textPanel.Controls.Add(this.textBox);
            this.Controls.Add(this.textPanel);
            this.Controls.Add(this.label);
            this.Size = new Size(300, 26);
            this.textPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (Tip != null)
            {
                Tip.ClearControlErrorTips(this, true);
            }
            OnTextChanged(e);
        }

        private void textBox_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            // Set before the Enter handlers run, so an owner's SetFocusStyle wins.
            if (FocusFont != null) label.Font = FocusFont;
            if (!FocusForeColor.IsEmpty) label.ForeColor = FocusForeColor;
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            ResetStyle();
            base.OnLeave(e);
        }

        /// <summary>
        /// 内部输入框
        /// </summary>
        [Browsable(false)]
        public TextBox TextBox
        {
            get { return textBox; }
        }

        [Browsable(true), Category("TextBox")]
        public override string Label
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        [Browsable(true), Category("TextBox")]
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        [Browsable(true), Category("TextBox")]
        public float LabelWidth
        {
            get { return label.Width; }
            set { label.Width = (int)value; }
        }

        [Browsable(true), Category("TextBox")]
        public ContentAlignment LabelAlign
        {
            get { return label.TextAlign; }
            set { label.TextAlign = value; }
        }

        [Browsable(true), Category("TextBox")]
        public Color LabelColor
        {
            get { return labelColor; }
            set { labelColor = value; label.ForeColor = value; }
        }

        [Browsable(true), Category("TextBox")]
        public Font LabelFont
        {
            get { return labelFont ?? label.Font; }
            set { labelFont = value; label.Font = value; }
        }

        /// <summary>
        /// 获得焦点时 Label字体
        /// </summary>
        [Browsable(true), Category("TextBox")]
        public Font FocusFont { get; set; }

        /// <summary>
        /// 获得焦点时 Label颜色
        /// </summary>
        [Browsable(true), Category("TextBox")]
        public Color FocusForeColor { get; set; }

        [Browsable(true), Category("TextBox")]
        public Color TextBackColor
        {
            get { return textBox.BackColor; }
            set { textBox.BackColor = value; }
        }

        [Browsable(true), Category("TextBox")]
        public int MaxLength
        {
            get { return textBox.MaxLength; }
            set { textBox.MaxLength = value; }
        }

        [Browsable(true), Category("TextBox")]
        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }

        [Browsable(true), Category("TextBox")]
        public bool UseSystemPasswordChar
        {
            get { return textBox.UseSystemPasswordChar; }
            set { textBox.UseSystemPasswordChar = value; }
        }

        /// <summary>
        /// Tab stop of the inner box, which is what receives focus.
        /// </summary>
        public new bool TabStop
        {
            get { return textBox.TabStop; }
            set { textBox.TabStop = value; }
        }

        public void TextFocus()
        {
            textBox.Focus();
        }

        public void SetFocusStyle(Font font, Color color)
        {
            label.Font = font;
            label.ForeColor = color;
        }

        public void ResetStyle()
        {
            label.Font = LabelFont;
            label.ForeColor = labelColor;
        }
    }
}
