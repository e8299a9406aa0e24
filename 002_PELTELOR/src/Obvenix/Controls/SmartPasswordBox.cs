/*
 * Keeps one main password box in a top row and a panel of per-item password boxes below it,
 * rebuilding that panel and the main box's combined hint whenever the lazily created item
 * collection changes. While collapsed and in sync, edits in the main box are copied into every
 * item. The arrow button toggles expansion: expanding copies the main value down and disables the
 * main box, and collapsing either copies a shared item value back up or shows a read-only edit
 * prompt when the items differ. Heights are reported to the host through HeightChanged, from a row
 * height of 52, or 26 when only one box is shown, times the number of visible rows.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    [ToolboxItem(true)]
    [System.ComponentModel.Designer(typeof(SingleLineControlDesigner))]
    public class SmartPasswordBox : UserControl, IComplexTipControl<SmartPasswordBoxItem>, IDynamicHeightControl
    {

        // 记录动态高度接口事件
        public event EventHandler<DynamicHeightChangedEventArgs> HeightChanged;

        /// <summary>
        /// Holds the item text boxes, docked to fill below the top row; every control added or
        /// removed here triggers RefreshHeight.
        /// </summary>
        private System.Windows.Forms.Panel nodeContains;
        private System.Windows.Forms.Panel panel2;
        private LabelPasswordTextBox mainTextBox;
        private System.Windows.Forms.Panel panel3;
        private ArrowButton arrowButton1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// 绑定集合为一个子输入框
        /// </summary>
        private ItemCollection<SmartPasswordBoxItem> _Items;

        /// <summary>
        /// 是否为设置密码
        /// 是：将显示 2 个密码框，否：将显示 1 个密码框
        /// </summary>
        private bool isCreatePassword = true;

        /// <summary>
        /// 控件的缩进量，当此控件的标签长度相对其它标签比较小时就可以明显的看到
        /// </summary>
        private int indent = 10;

        /// <summary>
        /// 为了在展开模式下面能够设置再返回普通模式下面正常显示同步值
        /// </summary>
        bool isSyncMainTextBox = true;

        /// <summary>
        /// Shown in the main box when the items hold different values; other methods compare the
        /// main box's Text against it to detect that state, so it serves as both display text and
        /// marker.
        /// </summary>
        string editTip = "双击编辑 ... ";

        public SmartPasswordBox()
        {
            InitializeComponent();
        }

        #region 属性

        /// <summary>
        /// 获取或设置此控件的标签
        /// </summary>
        public string Label
        {
            get { return this.mainTextBox.Label; }
            set { this.mainTextBox.Label = value; }
        }

        /// <summary>
        /// 获取或设置此控件的标签宽度
        /// </summary>
        public int LabelWidth
        {
            get { return this.mainTextBox.LabelWdith; }
            set
            {
                this.mainTextBox.LabelWdith = value;
                foreach (SmartPasswordBoxItem item in this.Items)
                {
                    // Item labels are the main label width plus the indent, so they sit shifted
                    // right; for example LabelWidth 100 with indent 10 gives 110.
                    item.TextBox.LabelWdith = this.Indent + value;
                }
            }
        }

        /// <summary>
        /// 获取或设置控件的缩进量，当此控件的标签长度相对其它标签比较小时就可以明显的看到
        /// </summary>
        public int Indent
        {
            get { return this.indent; }
            set
            {
                this.indent = value;
                foreach (SmartPasswordBoxItem item in this.Items)
                {
                    // LabelWidth reads the main box, so items keep the main label width plus the
                    // new indent.
                    item.TextBox.LabelWdith = this.LabelWidth + value;
                }
            }
        }

        /// <summary>
        /// Hides the base property, so only assignments made through this type record ActualHeight
        /// and raise HeightChanged; setting Height through a Control reference skips both.
        /// </summary>
        public new int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                this.ActualHeight = value;
                base.Height = value;
                if (HeightChanged != null)
                {
                    HeightChanged(this, new DynamicHeightChangedEventArgs(this.ActualHeight));
                }
            }
        }

        /// <summary>
        /// Hidden like Height; the base size is applied before ActualHeight is recorded and
        /// listeners are told.
        /// </summary>
        public new System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                this.ActualHeight = value.Height;
                if (HeightChanged != null)
                {
                    HeightChanged(this, new DynamicHeightChangedEventArgs(this.ActualHeight));
                }
            }
        }
        /// <summary>
        /// 获取是否为展开模式
        /// </summary>
        public bool IsExpanded { get { return arrowButton1.IsSelected; } }

        /// <summary>
        /// 是否为设置密码模式
        /// 是：将显示 2 个密码框，否：将显示 1 个密码框
        /// </summary>
        public bool IsCreatePassword
        {
            get
            {
                return isCreatePassword;
            }
            set
            {
                // Stores the mode and passes it to the main box in one chained assignment.
                this.mainTextBox.IsCreatePassword = isCreatePassword = value;
                foreach (SmartPasswordBoxItem item in this.Items)
                {
                    item.TextBox.IsCreatePassword = value;
                }
                // Row height depends on this mode (52 with confirmation, 26 without), so the
                // reported height must be recomputed.
                this.RefreshHeight();
            }
        }

        /// <summary>
        /// 获取主输入框
        /// </summary>
        public LabelPasswordTextBox MainTextBox { get { return this.mainTextBox; } }

        /// <summary>
        /// 获取子输入框集合
        /// </summary>
        public ItemCollection<SmartPasswordBoxItem> Items
        {
            get
            {
                // Created on first access, with the change handlers attached once, so every later
                // change to the collection rebuilds the panel and hint.
                if (this._Items == null)
                {
                    this._Items = new ItemCollection<SmartPasswordBoxItem>();
                    this._Items.ItemAdded += this._Items_ItemAdded;
                    this._Items.ItemClearAfter += this._Items_ItemClearAfter;
                    this._Items.ItemClearBefore += this._Items_ItemClearBefore;
                    this._Items.ItemRemoved += this._Items_ItemRemoved;
                    this._Items.ItemRemoving += this._Items_ItemRemoving;
                    this._Items.ItemUpdated += this._Items_ItemUpdated;
                }
                return this._Items;
            }
        }

        #endregion

        /// <summary>
        /// 添加一个新的子输入框
        /// </summary>
        public SmartPasswordBoxItem Add(string key, string name, string tipText)
        {
            // The item is given this control as its owner before it is added, and adding raises
            // ItemAdded, which rebuilds the layout.
            var item = new SmartPasswordBoxItem(this) { Key = key, Label=name, TipText = tipText };
            this.Items.Add(item);
            return item;
        }

        /// <summary>
        /// 设置验证失败的提示内容
        /// </summary>
        public void SetErrorTip(SmartPasswordBoxItem item, string errorTip) { }

        #region 集合内容修改事件

        /// <summary>
        /// Moves the tooltip from the replaced item's box to the new one, then rebuilds.
        /// </summary>
        private void _Items_ItemUpdated(object sender, ItemCollectionUpdateEventArgs<SmartPasswordBoxItem> e)
        {
            if (this.Tip != null)
            {
                this.Tip.SetTipText(e.OriginalItem.TextBox, string.Empty);
                this.Tip.SetTipText(e.NewItem.TextBox, e.NewItem.TipText);
            }
            this.LoadTextBox();
        }

        /// <summary>
        /// Both the removing and removed notifications rebuild, as do the two clear notifications.
        /// </summary>
        private void _Items_ItemRemoving(object sender, ItemCollectionRemoveEventArgs<SmartPasswordBoxItem> e)
        {
            this.LoadTextBox();
        }
        private void _Items_ItemRemoved(object sender, ItemCollectionRemoveEventArgs<SmartPasswordBoxItem> e)
        {
            this.LoadTextBox();
        }
        private void _Items_ItemClearBefore(object sender, EventArgs e)
        {
            this.LoadTextBox();
        }
        private void _Items_ItemClearAfter(object sender, EventArgs e)
        {
            this.LoadTextBox();
        }

        /// <summary>
        /// The tooltip is only set here and on update, so items added before Tip is assigned get
        /// none.
        /// </summary>
        private void _Items_ItemAdded(object sender, ItemCollectionAddEventArgs<SmartPasswordBoxItem> e)
        {
            if (this.Tip != null)
            {
                this.Tip.SetTipText(e.NewItem.TextBox, e.NewItem.TipText);
            }
            this.LoadTextBox();
        }

        /// <summary>
        /// Rebuilds the item panel from scratch and regenerates the main box's hint: a heading line
        /// with this control's label, then for each item a bullet line with its label and an
        /// indented line with its tip text.
        /// </summary>
        private void LoadTextBox()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("请输入 {0} 。输入内容请符合以下所有内容，也可以点击右侧箭头单独设置。", this.Label);
            sb.AppendLine();
            // Each removal here and each later Add raises a nodeContains control event, so one
            // rebuild can raise HeightChanged many times.
            this.nodeContains.Controls.Clear();

            //控件在 controls 里面的顺序是反的，所以这里面反向读取集合 index
            for (int i = this.Items.Count - 1; i >= 0; i--)
            {
                var textbox = this.Items[i].TextBox;

                // Reapplies the label width on every rebuild so newly added items match the
                // current LabelWidth and Indent.
                textbox.LabelWdith = this.LabelWidth + this.Indent;
                // Tab order follows collection order starting at 1, whatever order the controls
                // are added in.
                textbox.TabIndex = i + 1;
                sb.AppendFormat(" · {0} ：", textbox.Label);
                sb.AppendLine();
                sb.AppendFormat("   {0}  ", textbox.TipText);
                sb.AppendLine();
                this.nodeContains.Controls.Add(this.Items[i].TextBox);
            }
            this.mainTextBox.TipText = sb.ToString();
            // Reports the final height once all items are back in the panel.
            this.RefreshHeight();
        }

        /// <summary>
        /// 刷新控件大小
        /// </summary>
        private void RefreshHeight()
        {
            // Example: confirmation mode with 3 items expanded gives 52 + 52 * 3 = 208, collapsed
            // gives 52; without confirmation, expanded gives 26 + 26 * 3 = 104.
            int controlHeight = 52;
            if (!this.isCreatePassword)
            {
                controlHeight = 26;
            }
            int height = this.IsExpanded ? controlHeight + controlHeight * this.Items.Count : controlHeight;
            // Only reports the computed height; it changes neither Height nor ActualHeight.
            if (this.HeightChanged != null)
            {
                this.HeightChanged(this, new DynamicHeightChangedEventArgs(height));
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// Tooltip used for item tip texts; it must be assigned before items are added to take
        /// effect on them.
        /// </summary>
        public ToolTip Tip { get; set; }
        #endregion

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.mainTextBox = new LabelPasswordTextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.arrowButton1 = new ArrowButton();
            this.nodeContains = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(300, 52);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.mainTextBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(274, 52);
            this.panel2.TabIndex = 2;
            // 
            // mainTextBox
            // 
            this.mainTextBox.ConfirmPassword = "";
            this.mainTextBox.ConfirmPasswordLabel = "确认密码";
            this.mainTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTextBox.IsCreatePassword = true;
            this.mainTextBox.Label = "输入密码";
            this.mainTextBox.LabelWdith = 100;
            this.mainTextBox.Location = new System.Drawing.Point(0, 0);
            this.mainTextBox.Name = "mainTextBox";
            this.mainTextBox.Password = "";
            this.mainTextBox.PasswordLabel = "输入密码";
            this.mainTextBox.ReadOnly = false;
            this.mainTextBox.Size = new System.Drawing.Size(274, 52);
            this.mainTextBox.TabIndex = 0;
            this.mainTextBox.Tip = null;
            this.mainTextBox.UseSystemPasswordChar = true;
            this.mainTextBox.PasswordChanged += new System.EventHandler(this.mainTextBox_PasswordChanged);
            this.mainTextBox.OrigionPasswordTextBoxDoubleClick += new System.EventHandler(this.mainTextBox_DoubleClick);
            this.mainTextBox.ConfirmPasswordChanged += new System.EventHandler(this.mainTextBox_ConfirmPasswordChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.arrowButton1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(274, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(26, 52);
            this.panel3.TabIndex = 1;
            // 
            // arrowButton1
            // 
            this.arrowButton1.AutoSelect = true;
            this.arrowButton1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.arrowButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.arrowButton1.FocusBackColor = System.Drawing.Color.FromArgb(95, 95, 95);
            this.arrowButton1.FocusForeColor = System.Drawing.Color.FromArgb(29, 31, 32);
            this.arrowButton1.InitialForeColor = System.Drawing.Color.FromArgb(159, 159, 159);
            this.arrowButton1.Location = new System.Drawing.Point(9, 9);
            this.arrowButton1.Name = "arrowButton1";
            this.arrowButton1.SelectedBackColor = System.Drawing.Color.FromArgb(128, 216, 248);
            this.arrowButton1.SelectedForeColor = System.Drawing.Color.FromArgb(30, 199, 247);
            this.arrowButton1.Size = new System.Drawing.Size(9, 9);
            this.arrowButton1.TabIndex = 0;
            this.arrowButton1.TabStop = false;
            this.arrowButton1.Text = "arrowButton1";
            this.arrowButton1.UseVisualStyleBackColor = true;
            this.arrowButton1.ArrowDirectionChanged += new System.EventHandler(this.arrowButton1_ArrowDirectionChanged);
            // 
            // nodeContains
            // 
            this.nodeContains.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nodeContains.Location = new System.Drawing.Point(0, 52);
            this.nodeContains.Name = "nodeContains";
            this.nodeContains.Size = new System.Drawing.Size(300, 0);
            this.nodeContains.TabIndex = 1;
            this.nodeContains.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.nodeContains_ControlChanged);
            this.nodeContains.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.nodeContains_ControlChanged);
            // 
            // SmartPasswordBox
            // 
            this.Controls.Add(this.nodeContains);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SmartPasswordBox";
            this.Size = new System.Drawing.Size(300, 52);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private void mainTextBox_ConfirmPasswordChanged(object sender, EventArgs e)
        {
            // Only while collapsed and in sync, so typing in the main box never overwrites items
            // that were set separately.
            if (isSyncMainTextBox)
            {
                foreach (var item in this.Items)
                {
                    item.TextBox.ConfirmPassword = this.mainTextBox.ConfirmPassword;
                }
            }
        }

        private void mainTextBox_PasswordChanged(object sender, EventArgs e)
        {
            if (isSyncMainTextBox)
            {
                foreach (var item in this.Items)
                {
                    // The main box's Password is copied into each item's Text.
                    item.TextBox.Text = this.mainTextBox.Password;
                }
            }
        }

        /// <summary>
        /// Toggles between the collapsed single row and the expanded view with one row per item;
        /// assigning this.Height goes through the hiding setter, so ActualHeight updates and
        /// HeightChanged fires.
        /// </summary>
        private void arrowButton1_ArrowDirectionChanged(object sender, EventArgs e)
        {
            int controlHeight = 52;
            if (!this.isCreatePassword)
            {
                controlHeight = 26;
            }
            if (arrowButton1.IsSelected)
            {
                this.Height = controlHeight + controlHeight * this.Items.Count;
                this.mainTextBox.Enabled = false;
                this.isSyncMainTextBox = false;

                // When the main box shows the edit prompt, the items keep their own values instead
                // of receiving the prompt text.
                foreach (var item in this.Items)
                {
                    if (this.mainTextBox.Text != editTip)
                    {
                        item.TextBox.Text = this.mainTextBox.Text;
                        item.TextBox.ConfirmPassword = this.mainTextBox.ConfirmPassword;
                    }
                    item.TextBox.TabStop = true;
                }
                // The main box is emptied while expanded; its value now lives only in the items.
                this.mainTextBox.Text = "";
                this.mainTextBox.ConfirmPassword = "";
                this.mainTextBox.UseSystemPasswordChar = true;
            }
            else
            {
                this.Height = controlHeight;

                bool isSync = true;//是否要同步主输入框和子输入框的值
                // The first item is the reference value; with no items isSync stays true and the
                // main box is set to empty strings.
                string moleval = this.Items.Count > 0 ? this.Items[0].Value : string.Empty;
                string moleval_cp = this.Items.Count > 0 ? this.Items[0].TextBox.ConfirmPassword : string.Empty;
                if (this.Items.Count > 0)
                {
                    foreach (SmartPasswordBoxItem item in this.Items)
                    {
                        item.TextBox.TabStop = false;
                        // Both the password and the confirmation must match the first item for the
                        // values to count as shared.
                        if (item.Value != moleval || item.TextBox.ConfirmPassword != moleval_cp)
                        {
                            isSync = false;
                        }
                    }
                }
                if (isSync)
                {
                    // All items agree, so the main box takes their value and resumes copying its
                    // edits into every item.
                    this.isSyncMainTextBox = true;
                    this.mainTextBox.Enabled = true;
                    this.mainTextBox.ReadOnly = false;
                    this.mainTextBox.Text = moleval;
                    this.mainTextBox.ConfirmPassword = moleval_cp;
                    this.mainTextBox.UseSystemPasswordChar = true;
                }
                else//如果不能同步值，则把只读属性设置为 true，为了让用户知道不能更改值
                {
                    // The main box stays enabled but read-only, showing the prompt in plain text
                    // so the user sees the values cannot be edited here.
                    this.isSyncMainTextBox = false;
                    this.mainTextBox.Enabled = true;
                    this.mainTextBox.Text = this.editTip;
                    this.mainTextBox.ConfirmPassword = string.Empty;
                    this.mainTextBox.ReadOnly = true;
                    this.mainTextBox.UseSystemPasswordChar = false;
                }
            }
        }

        private void mainTextBox_DoubleClick(object sender, EventArgs e)
        {
            // Only acts while collapsed and showing the prompt; on OK the main box becomes
            // editable and empty, and what is typed next goes to every item.
            if (this.mainTextBox.ReadOnly && this.mainTextBox.Text == this.editTip && !this.arrowButton1.IsSelected)
            {
                if (DialogResult.OK == MessageBox.Show(this, "编辑输入框会丢失子输入框内容，是否要编辑呢？", "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                {
                    this.mainTextBox.ReadOnly = false;
                    this.mainTextBox.Text = string.Empty;
                    this.mainTextBox.UseSystemPasswordChar = true;
                    this.isSyncMainTextBox = true;
                }
            }
        }

        /// <summary>
        /// Handles both adds and removes of item boxes.
        /// </summary>
        private void nodeContains_ControlChanged(object sender, ControlEventArgs e)
        {
            this.RefreshHeight();
        }

        #region IDynamicHeightControl 成员


        /// <summary>
        /// Last height set through Height or Size; RefreshHeight reports heights without updating
        /// it.
        /// </summary>
        public int ActualHeight
        {
            get;
            set;
        }

        #endregion


        #region IComplexTipControl<SmartPasswordBoxItem> 成员


        /// <summary>
        /// Explicit interface member that forwards to the control's own Name.
        /// </summary>
        string IComplexTipControl<SmartPasswordBoxItem>.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        #endregion
    }
}
