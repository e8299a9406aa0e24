/*
 * Pairs two LabelTextBox inputs, a password box and a confirm box, stacked in a two-row table of
 * 26-pixel rows, and exposes them as one tip-aware input control. Most appearance setters write
 * the same value to both boxes, while Label, Password and Text reach only the first box.
 * IsCreatePassword makes the control 52 or 26 pixels tall, which shows or hides the confirm row.
 * It also gates ValidateConfirmPassword, which throws outside create mode. The inner boxes'
 * TextChanged, DoubleClick and Leave events are re-raised through the private delegate fields that
 * back the public events. Text changes also clear error tips on the shared ToolTip.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Obvenix.Controls
{
    [System.ComponentModel.ToolboxItem(true)]
    [System.ComponentModel.Designer(typeof(SingleLineControlDesigner))]
    public class LabelPasswordTextBox : ITipControl
    {
        #region 私有成员
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        private LabelTextBox origionPassword;
        private LabelTextBox confirmPassword;
        private ToolTip tip;
        /// <summary>
        /// Backing delegates for the public events declared with explicit add and remove accessors;
        /// each stays null until a handler subscribes, so every raise site here checks for null
        /// first.
        /// </summary>
        private EventHandler passwordChanged;
        private EventHandler confirmPasswordChanged;
        private EventHandler heightChanged;
        private EventHandler originTextboxDoubleClick;
        private EventHandler passwordLeave;
        private EventHandler confirmPasswordLeave;
        /// <summary>
        /// 验证委托，由用户指定
        /// </summary>
        public InputControlValidateHandler ValidateCallback;
        /// <summary>
        /// Holds the last result computed by Validate, which is the only method shown that writes
        /// it.
        /// </summary>
        private bool validateResult;
        /// <summary>
        /// Backing field for IsCreatePassword; the constructor sets it to true, so a new control
        /// starts in create mode.
        /// </summary>
        private bool isCreatePassword;
        #endregion

        #region 公共属性
        /// <summary>
        /// Same as PasswordLabel: only the password box's label changes, and the confirm box keeps
        /// its own label.
        /// </summary>
        public override string Label
        {
            get { return origionPassword.Label; }
            set
            {
                origionPassword.Label = value;
            }
        }

        /// <summary>
        /// Reads the width from the password box only, truncated to int, but the setter writes both
        /// boxes so the two labels stay aligned.
        /// </summary>
        public int LabelWdith
        {
            get
            {
                return (int)origionPassword.LabelWidth;
            }
            set
            {
                origionPassword.LabelWidth = confirmPassword.LabelWidth = value;
            }
        }
        /// <summary>
        /// 是否可以编辑 
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return origionPassword.ReadOnly;
            }
            set
            {
                origionPassword.ReadOnly = confirmPassword.ReadOnly = value;
            }
        }
        /// <summary>
        /// 是否使用系统密码字符
        /// </summary>
        public bool UseSystemPasswordChar
        {
            get
            {
                return origionPassword.UseSystemPasswordChar;
            }
            set
            {
                origionPassword.UseSystemPasswordChar = confirmPassword.UseSystemPasswordChar = value;
            }
        }

        /// <summary>
        /// 获取或设置输出密码
        /// </summary>
        public override string Text
        {
            // Text is an alias for Password, so it carries the first box's text only, never the
            // confirm box's.
            get
            {
                return this.Password;
            }
            set
            {
                this.Password = value;
            }
        }

        public override ToolTip Tip
        {
            get
            {
                return tip;
            }
            // The chained assignment hands the same ToolTip to both inner boxes and keeps it here,
            // where the TextChanged handlers use it to clear tips.
            set
            {
                tip = origionPassword.Tip = confirmPassword.Tip = value;
            }
        }

        /// <summary>
        /// 原始密码输入框标签
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("TextBox")]
        public string PasswordLabel
        {
            get { return origionPassword.Label; }
            set { origionPassword.Label = value; }
        }
        /// <summary>
        /// 确认密码输入框标签
        /// </summary>
        [System.ComponentModel.Category("TextBox")]
        [System.ComponentModel.Browsable(true)]
        public string ConfirmPasswordLabel
        {
            get { return confirmPassword.Label; }
            set { confirmPassword.Label = value; }
        }
        /// <summary>
        /// 密码
        /// </summary>
        [System.ComponentModel.Category("TextBox")]
        [System.ComponentModel.Browsable(true)]
        public string Password
        {
            get
            {
                return origionPassword.Text;
            }
            set
            {
                origionPassword.Text = value;
            }
        }
        /// <summary>
        /// 确认密码
        /// </summary>
        [System.ComponentModel.Category("TextBox")]
        [System.ComponentModel.Browsable(true)]
        public string ConfirmPassword
        {
            get
            {
                return confirmPassword.Text;
            }
            set
            {
                confirmPassword.Text = value;
            }
        }
        /// <summary>
        /// 密码是否处于新建模式中，影响控件高度
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("TextBox")]
        public bool IsCreatePassword
        {
            get
            {
                // Create mode is kept in its own field, so docking or scaling the height does not
                // change it.
                return isCreatePassword;
            }
            set
            {
                isCreatePassword = value;
                // 52 shows both 26-pixel table rows, while 26 leaves only the first row, the
                // password box, visible. Going through Height rather than base.Height raises
                // HeightChanged.
                this.Height = value ? 52 : 26;
            }
        }
        /// <summary>
        /// 控件高度
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public new int Height
        {
            get
            {
                return base.Height;
            }
            // Height hides the base property rather than overriding it, so the event is raised
            // only when Height is set through a LabelPasswordTextBox-typed reference. A set
            // through a Control reference skips it.
            set
            {
                base.Height = value;
                if (heightChanged != null)
                {
                    heightChanged(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// 控件尺寸大小
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            // Goes straight to the base, so HeightChanged is not raised here even when the new
            // size changes the height.
            set
            {
                base.Size = value;
            }
        }
        /// <summary>
        /// 密码输入框背景颜色
        /// </summary>
        [System.ComponentModel.Category("TextBox")]
        [System.ComponentModel.Browsable(true)]
        public Color TextBackColor
        {
            get
            {
                return origionPassword.TextBackColor;
            }
            set
            {
                origionPassword.TextBackColor = confirmPassword.TextBackColor = value;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// Focuses the password box only, never the confirm box.
        /// </summary>
        public void TextFocus()
        {
            origionPassword.TextFocus();
        }
        #endregion

        #region 公共成员

        /// <summary>
        /// 原始密码输入框
        /// </summary>
        public LabelTextBox PasswordTextBox
        {
            get { return origionPassword; }
        }
        /// <summary>
        /// 确认密码输入框
        /// </summary>
        public LabelTextBox ConfirmPasswordTextBox
        {
            get { return confirmPassword; }
        }
        /// <summary>
        /// 当输入值改变时发生
        /// </summary>
        public event EventHandler PasswordChanged
        {
            add
            {
                passwordChanged += value;
            }
            remove
            {
                passwordChanged -= value;
            }
        }
        /// <summary>
        /// 当确认输入值改变时发生
        /// </summary>
        public event EventHandler ConfirmPasswordChanged
        {
            add { confirmPasswordChanged += value; }
            remove { confirmPasswordChanged -= value; }
        }
        /// <summary>
        /// 当控件高度变化时发生
        /// </summary>
        public event EventHandler HeightChanged
        {
            add { heightChanged += value; }
            remove { heightChanged -= value; }
        }
        /// <summary>
        /// 原始输入框双击事件
        /// </summary>
        public event EventHandler OrigionPasswordTextBoxDoubleClick
        {
            add { originTextboxDoubleClick += value; }
            remove { originTextboxDoubleClick -= value; }
        }
        /// <summary>
        /// 当密码输入框失去焦点
        /// </summary>
        public event EventHandler PasswordLeave
        {
            add { passwordLeave += value; }
            remove { passwordLeave -= value; }
        }
        /// <summary>
        /// 当确认密码输入框失去焦点
        /// </summary>
        public event EventHandler ConfirmPasswordLeave
        {
            add { confirmPasswordLeave += value; }
            remove { confirmPasswordLeave -= value; }
        }
        #endregion

        /// <summary>
        /// 验证确认密码是否一致
        /// </summary>
        /// <returns>确认密码是否一致</returns>
        public bool ValidateConfirmPassword()
        {
            // This is plain ordinal string equality, so case matters, and two empty boxes count as
            // matching.
            if (this.IsCreatePassword)
            {
                return this.confirmPassword.Text == this.origionPassword.Text;
            }
            // Callers must check IsCreatePassword first; confirmPassword_Leave does so before
            // calling this.
            throw new Exception("非创建密码状态，不可以执行验证确认密码操作。");
        }

        /// <summary>
        /// 执行前台验证操作
        /// </summary>
        /// <returns>验证结果，失败或成功</returns>
        public bool Validate()
        {
            // Outside create mode there is no confirm box to compare, so the password counts as valid.
            validateResult = !this.IsCreatePassword || this.ValidateConfirmPassword();
            // Passes the password box as sender, the same sender origionPassword_Leave uses, so
            // one PasswordLeave handler serves both the real leave and this explicit validation.
            if (passwordLeave != null)
            {
                passwordLeave(this.origionPassword, new EventArgs());//显示Tip
            }
            return validateResult;
        }

        #region 构造
        /// <summary>
        /// 构造方法
        /// </summary>
        public LabelPasswordTextBox()
        {
            // Runs after InitializeComponent, so the two-row layout exists before create mode
            // fixes the height at 52; no HeightChanged subscriber can exist yet at this point.
            InitializeComponent();
            this.IsCreatePassword = true;
        }
        #endregion



        #region 组件设计器生成的代码

        /// <summary>
        /// Builds a one-column table with two fixed 26-pixel rows. Row 0 holds panel1 with the
        /// password box and row 1 holds panel2 with the confirm box, each docked to fill. Both
        /// boxes start masked with a label width of 100. Both have TextChanged and Leave wired to
        /// the handlers below, and only the password box also has DoubleClick wired.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.confirmPassword = new Obvenix.Controls.LabelTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.origionPassword = new Obvenix.Controls.LabelTextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(300, 52);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.confirmPassword);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 26);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(300, 26);
            this.panel2.TabIndex = 1;
            // 
            // confirmPassword
            // 
            this.confirmPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.confirmPassword.Label = "确认密码";
            this.confirmPassword.LabelColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(90)))), ((int)(((byte)(136)))));
            this.confirmPassword.LabelWidth = 100F;
            this.confirmPassword.Location = new System.Drawing.Point(0, 0);
            this.confirmPassword.Name = "confirmPassword";
            this.confirmPassword.ReadOnly = false;
            this.confirmPassword.Size = new System.Drawing.Size(300, 26);
            this.confirmPassword.TabIndex = 1;
            this.confirmPassword.Tip = null;
            this.confirmPassword.TipText = "请再次输入上面的内容，以确认。";
            this.confirmPassword.UseSystemPasswordChar = true;
            this.confirmPassword.TextChanged += new System.EventHandler(this.confirmPassword_TextChanged);
            this.confirmPassword.Leave += new System.EventHandler(this.confirmPassword_Leave);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.origionPassword);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 26);
            this.panel1.TabIndex = 0;
            // 
            // origionPassword
            // 
            this.origionPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.origionPassword.Label = "输入密码";
            this.origionPassword.LabelColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(90)))), ((int)(((byte)(136)))));
            this.origionPassword.LabelWidth = 100F;
            this.origionPassword.Location = new System.Drawing.Point(0, 0);
            this.origionPassword.Name = "origionPassword";
            this.origionPassword.ReadOnly = false;
            this.origionPassword.Size = new System.Drawing.Size(300, 26);
            this.origionPassword.TabIndex = 0;
            this.origionPassword.Tip = null;
            this.origionPassword.UseSystemPasswordChar = true;
            this.origionPassword.DoubleClick += new System.EventHandler(this.origionPassword_DoubleClick);
            this.origionPassword.TextChanged += new System.EventHandler(this.origionPassword_TextChanged);
            this.origionPassword.Leave += new System.EventHandler(this.origionPassword_Leave);
            // 
            // LabelPasswordTextBox
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LabelPasswordTextBox";
            this.Size = new System.Drawing.Size(300, 52);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Re-raises the change with this control as sender rather than the inner box. It then
        /// calls ClearControlErrorTips on the whole composite control, so either box being edited
        /// clears tips for both.
        /// </summary>
        private void confirmPassword_TextChanged(object sender, EventArgs e)
        {
            if (confirmPasswordChanged != null)
            {
                confirmPasswordChanged(this, e);
            }
            if (Tip != null)
            {
                Tip.ClearControlErrorTips(this, true);
            }
        }

        /// <summary>
        /// Same pattern as confirmPassword_TextChanged, applied to the password box.
        /// </summary>
        private void origionPassword_TextChanged(object sender, EventArgs e)
        {
            if (passwordChanged != null)
            {
                passwordChanged(this, e);
            }
            if (Tip != null)
            {
                Tip.ClearControlErrorTips(this, true);
            }
        }

        /// <summary>
        /// The sender becomes this control, so subscribers see the composite rather than the inner
        /// box.
        /// </summary>
        private void origionPassword_DoubleClick(object sender, EventArgs e)
        {
            if (originTextboxDoubleClick != null)
            {
                originTextboxDoubleClick(this, e);
            }
        }

        /// <summary>
        /// Unlike the TextChanged and DoubleClick handlers, this forwards the inner LabelTextBox as
        /// sender, not this control.
        /// </summary>
        private void origionPassword_Leave(object sender, EventArgs e)
        {
            if (passwordLeave != null)
            {
                passwordLeave(sender, e);
            }
        }

        private void confirmPassword_Leave(object sender, EventArgs e)
        {
            // The result is dropped; the call runs only in create mode.
            if (this.IsCreatePassword)
            {
                this.ValidateConfirmPassword();
            }
            // Raised in both modes, after the comparison, with the confirm box as sender.
            if (confirmPasswordLeave != null)
            {
                confirmPasswordLeave(sender, e);
            }
        }
    }
}
