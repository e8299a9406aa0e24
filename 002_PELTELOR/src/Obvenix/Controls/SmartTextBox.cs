  /*
   * Provides a form input that shows one labelled main box above a panel of labelled sub-boxes,
   * which opens and closes with an arrow button. Items added to the Items collection fire events
   * that rebuild the sub-box panel, tab order and the main box's tooltip through LoadTextBox. The
   * isSyncMainTextBox flag decides whether typing in the main box is copied into every sub-box. It
   * is true only while the panel is closed and all sub-values agree. Height changes are reported
   * through HeightChanged so a container can re-flow. Focus in any box swaps BackColor to a
   * derived focus color and restores the cached one on leave.
   */
  using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Obvenix.Controls
{
    [ToolboxItem(true)]
    [Designer(typeof(SingleLineControlDesigner))]
    public class SmartTextBox : UserControl, IComplexTipControl<SmartTextBoxItem>, IDynamicHeightControl
    {
        private TableLayoutPanel tableLayoutPanel1;

        private Panel panel1;

        private LabelTextBox mainTextBox;

        private Panel panel2;

        private ArrowButton arrowButton;

        private Panel nodeContains;

        /// <summary>
        /// Holds the background color from before focus, so OnLostFocused can restore it.
        /// </summary>
        private Color bkCache;

        private int bkCache_R, bkCache_G, bkCache_B, bkCache_A;

        /// <summary>
        /// Derived from BackColor by InitFocusBackColor, and recomputed whenever BackColor is set
        /// to anything else.
        /// </summary>
        private Color focusBackColor;

        ItemCollection<SmartTextBoxItem> _Items;

        /// <summary>
        /// When true, every change to the main box's text is copied into all sub-boxes by
        /// mainTextBox_TextChanged.
        /// </summary>
        bool isSyncMainTextBox;

        /// <summary>
        /// Shown read-only in the main box when the sub-values differ; it is compared by value to
        /// detect that state.
        /// </summary>
        string editTip = "双击编辑 ... ";

        /// <summary>
        /// Extra label width that sub-boxes get beyond the main box's LabelWidth.
        /// </summary>
        int _Indent = 10;

        public SmartTextBox()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because Initialize reads arrowButton.IsSelected.
            Initialize();
        }

        /// <summary>
        /// nodeContains is added before tableLayoutPanel1, so the table docks first and takes the
        /// top 26-pixel row. The sub-box panel then fills the space left below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.mainTextBox = new LabelTextBox();
            this.panel2 = new Panel();
            this.arrowButton = new ArrowButton();
            this.nodeContains = new Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Top;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(300, 26);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mainTextBox);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(274, 26);
            this.panel1.TabIndex = 0;
            // 
            // mainTextBox
            // 
            this.mainTextBox.Dock = DockStyle.Fill;
            this.mainTextBox.FocusFont = new Font("微软雅黑", 8.5F);
            this.mainTextBox.FocusForeColor = Color.FromArgb(21, 36, 53);
            this.mainTextBox.Label = "label";
            this.mainTextBox.LabelAlign = ContentAlignment.MiddleRight;
            this.mainTextBox.LabelColor = Color.FromArgb(53, 90, 136);
            this.mainTextBox.LabelFont = new Font("微软雅黑", 8.5F);
            this.mainTextBox.LabelWidth = 100F;
            this.mainTextBox.Location = new Point(0, 0);
            this.mainTextBox.MaxLength = 32767;
            this.mainTextBox.Name = "mainTextBox";
            this.mainTextBox.ReadOnly = false;
            this.mainTextBox.Size = new Size(274, 26);
            this.mainTextBox.TabIndex = 0;
            this.mainTextBox.Tip = null;
            this.mainTextBox.UseSystemPasswordChar = false;
            this.mainTextBox.DoubleClick += new EventHandler(this.mainTextBox_DoubleClick);
            this.mainTextBox.TextChanged += new EventHandler(this.mainTextBox_TextChanged);
            this.mainTextBox.Enter += new EventHandler(this.OnFocused);
            this.mainTextBox.Leave += new EventHandler(this.OnLostFocused);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.arrowButton);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(274, 0);
            this.panel2.Margin = new Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(26, 26);
            this.panel2.TabIndex = 1;
            // 
            // arrowButton
            // 
            this.arrowButton.AutoSelect = true;
            this.arrowButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.arrowButton.Cursor = Cursors.Hand;
            this.arrowButton.FocusBackColor = Color.FromArgb(95, 95, 95);
            this.arrowButton.FocusForeColor = Color.FromArgb(29, 31, 32);
            this.arrowButton.InitialForeColor = Color.FromArgb(159, 159, 159);
            this.arrowButton.Location = new Point(9, 9);
            this.arrowButton.Name = "arrowButton";
            this.arrowButton.SelectedBackColor = Color.FromArgb(128, 216, 248);
            this.arrowButton.SelectedForeColor = Color.FromArgb(30, 199, 247);
            this.arrowButton.Size = new Size(9, 9);
            this.arrowButton.TabIndex = 0;
            this.arrowButton.TabStop = false;
            this.arrowButton.Text = "arrowButton1";
            this.arrowButton.UseVisualStyleBackColor = true;
            this.arrowButton.ArrowDirectionChanged += new EventHandler(this.arrowButton_ArrowDirectionChanged);
            // 
            // nodeContains
            // 
            this.nodeContains.Dock = DockStyle.Fill;
            this.nodeContains.Location = new Point(0, 26);
            this.nodeContains.Name = "nodeContains";
            this.nodeContains.Size = new Size(300, 0);
            this.nodeContains.TabIndex = 1;
            this.nodeContains.ControlAdded += new ControlEventHandler(this.nodeContains_ControlChanged);
            this.nodeContains.ControlRemoved += new ControlEventHandler(this.nodeContains_ControlChanged);
            // 
            // SmartTextBox
            // 
            this.Controls.Add(this.nodeContains);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SmartTextBox";
            this.Size = new Size(300, 26);
            this.Leave += new EventHandler(this.SmartTextBox_Leave);
            this.Enter += new EventHandler(this.SmartTextBox_Enter);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        //外观方法
        #region 外观方法

        int expendHeight = 26;//展开区域显示时的高度

        /// <summary>
        /// Unlocks the main box only when it shows the placeholder and the panel is closed, and
        /// only after the user confirms in a dialog. Clearing the text removes the placeholder so
        /// the box can take new input.
        /// </summary>
        private void mainTextBox_DoubleClick(object sender, EventArgs e)
        {
            if (mainTextBox.ReadOnly == true && mainTextBox.Text == editTip)
            {
                if (arrowButton.IsSelected == false && DialogResult.OK == MessageBox.Show(this, "编辑输入框会丢失子输入框内容，是否要编辑呢？", "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                {
                    mainTextBox.ReadOnly = false;
                    mainTextBox.Text = "";
                }
            }
        }

        private void mainTextBox_TextChanged(object sender, EventArgs e)
        {
            // The flag is off while the panel is open or the sub-values differ, so the main box's
            // text does not overwrite them then.
            if (isSyncMainTextBox)
            {
                foreach (SmartTextBoxItem subTextBox in _Items)
                {//如果主输入框发生改变，则把数据传递到所有子输入框内
                    subTextBox.TextBox.Text = this.Text;
                }
            }
        }

        private void nodeContains_ControlChanged(object sender, ControlEventArgs e)
        {//节点数量发生改变时，改变展开区域的显示高度
            // One 26-pixel row per sub-box plus the main row, e.g. 3 sub-boxes give 3*26+26 = 104.
            // The height is applied at once only while the panel is open.
            expendHeight = nodeContains.Controls.Count * 26 + 26;
            if (arrowButton.IsSelected == true)
            {
                Height = expendHeight;
            }
        }

        void Initialize()
        {
            _Items = new ItemCollection<SmartTextBoxItem>();
            _Items.ItemAdded += new EventHandler<ItemCollectionAddEventArgs<SmartTextBoxItem>>(_Items_ItemAdded);
            _Items.ItemClearBefore += new EventHandler(_Items_ItemClearBefore);
            _Items.ItemRemoving += new EventHandler<ItemCollectionRemoveEventArgs<SmartTextBoxItem>>(_Items_ItemRemoving);
            _Items.ItemRemoved += new EventHandler<ItemCollectionRemoveEventArgs<SmartTextBoxItem>>(_Items_ItemRemoved);
            _Items.ItemUpdated += new EventHandler<ItemCollectionUpdateEventArgs<SmartTextBoxItem>>(_Items_ItemUpdated);
            _Items.ItemClearAfter += new EventHandler(_Items_ItemClearAfter);
            // The panel starts closed unless the button is already selected, so syncing starts
            // enabled in that case.
            isSyncMainTextBox = !arrowButton.IsSelected;

            FocusTitleFont = new Font("Microsoft YaHei", 8.5f, FontStyle.Bold);
            FocusTitleForeColor = Color.Black;
            InitFocusBackColor();
        }

        void _Items_ItemClearAfter(object sender, EventArgs e)
        {
            LoadTextBox();
        }

        void _Items_ItemRemoved(object sender, ItemCollectionRemoveEventArgs<SmartTextBoxItem> e)
        {
            LoadTextBox();
        }

        void _Items_ItemUpdated(object sender, ItemCollectionUpdateEventArgs<SmartTextBoxItem> e)
        {
            if (Tip != null)
            {
                // Moves the tooltip from the replaced item's box to the new one so the old box
                // keeps no stale text.
                Tip.SetTipText(e.OriginalItem.TextBox, string.Empty);
                Tip.SetTipText(e.NewItem.TextBox, e.NewItem.TipText);
            }
            LoadTextBox();
        }

        void _Items_ItemRemoving(object sender, ItemCollectionRemoveEventArgs<SmartTextBoxItem> e)
        {
            // Runs before the item leaves the collection, so its box is still known here.
            // ItemRemoved then rebuilds the panel.
            nodeContains.Controls.Remove(e.RemoveItem.TextBox);
        }

        void _Items_ItemClearBefore(object sender, EventArgs e)
        {
            nodeContains.Controls.Clear();
        }

        void _Items_ItemAdded(object sender, ItemCollectionAddEventArgs<SmartTextBoxItem> e)
        {
            if (Tip != null)
            {
                Tip.SetTipText(e.NewItem.TextBox, e.NewItem.TipText);
            }
            LoadTextBox();
        }

        /// <summary>
        /// Rebuilds the whole sub-box panel from _Items and recomposes the main box's tooltip as a
        /// header line plus a label line and a tip line per item.
        /// </summary>
        void LoadTextBox()
        {
            StringBuilder currentLineText = new StringBuilder();
            currentLineText.AppendFormat("请输入 {0} 信息。", Label);
            currentLineText.AppendLine();
            // Clearing first means repeated calls do not add a box twice.
            nodeContains.Controls.Clear();
            // Adds boxes from last to first, but TabIndex i+1 still follows collection order,
            // after the main box at 0.
            for (int i = _Items.Count - 1; i >= 0; i--)
            {
                this.nodeContains.Controls.Add(_Items[i].TextBox);
                // For example, LabelWidth 100 and Indent 10 give each sub-box a 110-pixel label.
                _Items[i].TextBox.LabelWidth = LabelWidth + Indent;
                _Items[i].TextBox.TabIndex = i + 1;
                _Items[i].TextBox.Enter -= new EventHandler(OnFocused);
                _Items[i].TextBox.Leave -= new EventHandler(OnLostFocused);
                _Items[i].TextBox.Enter += new EventHandler(OnFocused);
                _Items[i].TextBox.Leave += new EventHandler(OnLostFocused);

                currentLineText.AppendFormat(" · {0} ：", _Items[i].Label);
                currentLineText.AppendLine();
                currentLineText.AppendFormat("   {0}  ", _Items[i].TipText);
                currentLineText.AppendLine();
            }
            mainTextBox.TipText = currentLineText.ToString();
        }

        void OnFocused(object sender, EventArgs e)
        {
            //焦点在子输入框时，设置父控件边框显示
            if (BackColor != focusBackColor)
            {
                if (bkCache != BackColor)
                {
                    bkCache = BackColor;
                }
            }
            // Setting the focus color does not trigger InitFocusBackColor, because the BackColor
            // setter skips values equal to focusBackColor.
            BackColor = focusBackColor;
            mainTextBox.SetFocusStyle(FocusTitleFont, FocusTitleForeColor);
        }

        void OnLostFocused(object sender, EventArgs e)
        {
            //失去焦点后恢复父控件边框
            BackColor = bkCache;
            mainTextBox.ResetStyle();
        }

        #endregion

        // 属性
        #region 属性

        public SmartTextBoxItem Add(string key, string name, string tipText)
        {
            // Adding to the collection fires ItemAdded, which sets the tooltip and rebuilds the
            // panel.
            SmartTextBoxItem subTextBox = new SmartTextBoxItem(this) { Key = key, Label = name, TipText = tipText };
            this._Items.Add(subTextBox);
            return subTextBox;
        }

        #region 基本属性 属性分类:TextBox
        // 基本属性 属性分类:TextBox

        /// <summary>
        /// 设置/获取 Label文本 
        /// </summary>
        [Browsable(true)]
        [Category("TextBox")]
        public string Label
        {
            get
            {
                return this.mainTextBox.Label;
            }
            set
            {
                this.mainTextBox.Label = value;
            }
        }

        //错误提示控件(弹窗)
        [Browsable(false)]
        public ToolTip Tip
        {
            get;
            set;
        }
       
        /// <summary>
        /// 设置/获取 文本 
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("TextBox")]
        public string Text
        {
            get
            {
                return this.mainTextBox.Text;
            }
            set
            {
                this.mainTextBox.Text = value;
            }
        }

        /// <summary>
        /// 设置/获取 Label相对于其他控件的缩进
        /// </summary>
        [Category("TextBox")]
        [Browsable(true)]
        public int Indent
        {
            get
            {
                return _Indent;
            }
            set
            {
                // The new value is used directly because _Indent is assigned only after the loop.
                foreach (SmartTextBoxItem sub in _Items)
                {//如果Label宽度发生改变，则子textbox的labelwidth应该发生相对的改变
                    sub.TextBox.LabelWidth = LabelWidth + value;
                }
                _Indent = value;
            }
        }

        /// <summary>
        /// 设置/获取 Label宽度
        /// </summary>
        [Browsable(true)]
        [Category("TextBox")]
        public int LabelWidth
        {
            get
            {
                return (int)mainTextBox.LabelWidth;
            }
            set
            {
                mainTextBox.LabelWidth = value;
                foreach (SmartTextBoxItem sub in _Items)
                {//如果Label宽度发生改变，则子textbox的labelwidth应该发生相对的改变
                    sub.TextBox.LabelWidth = value + Indent;
                }
            }
        }

        /// <summary>
        /// 设置/获取 高度
        /// </summary>
        [Browsable(false)]
        public new int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
                ActualHeight = value;
                if (_HeightChanged != null)
                {
                    _HeightChanged(this, new DynamicHeightChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// 设置/获取 显示区域大小
        /// </summary>
        [Browsable(false)]
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                ActualHeight = value.Height;
                if (_HeightChanged != null)
                {
                    _HeightChanged(this, new DynamicHeightChangedEventArgs(value.Height));
                }
            }
        }

        /// <summary>
        /// 设置/获取 底色
        /// </summary>
        [Browsable(true)]
        public new Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Color.Empty is ignored as a background, but it still goes on to the focus-color
                // recomputation.
                if (value != Color.Empty)
                {
                    base.BackColor = value;
                }
                if (value != focusBackColor)
                {
                    InitFocusBackColor();
                }
            }
        }

        /// <summary>
        /// 设置/获取 获得焦点时 Label字体
        /// </summary>
        [Category("TextBox")]
        [Browsable(true)]
        public Font FocusTitleFont
        {
            get;
            set;
        }

        /// <summary>
        /// 设置/获取 获得焦点时 Label颜色
        /// </summary>
        [Category("TextBox")]
        [Browsable(true)]
        public Color FocusTitleForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// Moves each RGB channel 16 toward the middle and keeps alpha. For example,
        /// ARGB(255,200,100,50) becomes (255,184,116,66). If every component is zero, as for
        /// Color.Empty, a semi-transparent light grey is used instead.
        /// </summary>
        void InitFocusBackColor()
        {
            int aa = BackColor.A;
            int rr = BackColor.R;
            int gg = BackColor.G;
            int bb = BackColor.B;
            if ((aa + rr + gg + bb) == 0)
            {
                this.focusBackColor = Color.FromArgb(50, 241, 241, 241);
                return;
            }
            if (rr >= 128)
            {
                rr -= 16;
            }
            else
            {
                rr += 16;
            }
            if (gg >= 128)
            {
                gg -= 16;
            }
            else
            {
                gg += 16;
            }
            if (bb >= 128)
            {
                bb -= 16;
            }
            else
            {
                bb += 16;
            }
            this.focusBackColor = Color.FromArgb(aa, rr, gg, bb);
        }

        #endregion

        /// <summary>
        /// Private backing delegate, raised by the Height and Size setters with the new height.
        /// </summary>
        event EventHandler<DynamicHeightChangedEventArgs> _HeightChanged;
        public event EventHandler<DynamicHeightChangedEventArgs> HeightChanged
        {
            add
            {
                _HeightChanged += value;
            }
            remove
            {
                _HeightChanged -= value;
            }
        }

        internal LabelTextBox MainTextBox
        {
            get
            {
                return mainTextBox;
            }
        }

        public ItemCollection<SmartTextBoxItem> Items
        {
            get
            {
                return _Items;
            }
        }

        private void arrowButton_ArrowDirectionChanged(object sender, EventArgs e)
        {
            // Opening the panel stops syncing and disables the main box. It then pushes the main
            // value into every sub-box and clears the main box.
            if (arrowButton.IsSelected == true)
            {
                isSyncMainTextBox = false;
                mainTextBox.Enabled = false;//箭头向上
                // The placeholder is not copied, so sub-boxes that already differ keep their own
                // values.
                foreach (SmartTextBoxItem subTextBox in _Items)
                {
                    if (mainTextBox.Text != editTip)
                    {
                        subTextBox.TextBox.Text = mainTextBox.Text;
                    }
                    // Sub-boxes are tab stops only while the panel is open. Closing it turns
                    // the tab stops off again.
                    subTextBox.TextBox.TabStop = true;
                }
                mainTextBox.Text = "";
                Height = expendHeight;
            }
            else
            {//箭头向下
                // Closing the panel compares every sub-value with the first one. If they all
                // match, the shared value returns to the main box and syncing resumes. Otherwise
                // the main box shows the read-only placeholder.
                bool consolidated = true;
                {
                    string firstValue = string.Empty;
                    if (_Items.Count != 0)
                    {
                        firstValue = _Items[0].Value;
                        foreach (SmartTextBoxItem itemTextBox in _Items)
                        {
                            itemTextBox.TextBox.TabStop = false;
                            if (itemTextBox.Value != firstValue)
                            {
                                consolidated = false;
                            }
                        }
                    }
                    if (consolidated)
                    {
                        isSyncMainTextBox = true;
                        mainTextBox.Enabled = true;
                        mainTextBox.ReadOnly = false;
                        mainTextBox.Text = firstValue;
                    }
                    else
                    {
                        isSyncMainTextBox = false;
                        mainTextBox.Enabled = true;
                        mainTextBox.Text = editTip;
                        mainTextBox.ReadOnly = true;
                    }
                    // Collapses to the single 26-pixel main row.
                    Height = 26;
                }
            }
        }

        /// <summary>
        /// Clears error tips from the main box and every sub-box. It does nothing when no Tip
        /// control is set.
        /// </summary>
        void clearTipError()
        {
            if (Tip != null)
            {
                Tip.RemoveErrorTip(mainTextBox);
                foreach (SmartTextBoxItem subTextBox in Items)
                {
                    Tip.RemoveErrorTip(subTextBox.TextBox);
                }
            }
        }

        /// <summary>
        /// Mirrors the last height set through Height or Size.
        /// </summary>
        public int ActualHeight
        {
            get;
            set;
        }

        #endregion

        // 事件
        #region 事件
        private void SmartTextBox_Enter(object sender, EventArgs e)
        {
            this.OnFocused(sender, e);
        }

        private void SmartTextBox_Leave(object sender, EventArgs e)
        {
            this.OnLostFocused(sender, e);
        }

        #endregion
        /// <summary>
        /// Explicit interface member that maps straight onto Control.Name.
        /// </summary>
        string IComplexTipControl<SmartTextBoxItem>.Name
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
    }
}
