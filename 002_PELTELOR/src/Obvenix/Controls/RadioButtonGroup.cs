/*
 * Shows a titled group of radio buttons built from a key-to-value dictionary and reports the
 * current choice. Setting DataSource runs DataBind, which adds one 20-pixel button per entry,
 * checks the first and resizes the control. Each check change stores that button's key and value
 * in SelectedItem and raises SelectedChanged. Height changes made through this class raise
 * HeightChanged for layouts that follow it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Obvenix.Controls
{
    /// <summary>
    /// 单项选择控件。
    /// </summary>
    public class RadioButtonGroup : UserControl, IDynamicHeightControl
    { 
        private GroupBox nodeContains;
        private Label emptyTip;
        private IDictionary<string, string> _DataSource;
        /// <summary>
        /// Pair of the button that last raised CheckedChanged; stays the default pair, with null
        /// key and value, until then.
        /// </summary>
        private KeyValuePair<string, string> _SelectedItem;

        public RadioButtonGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.nodeContains = new System.Windows.Forms.GroupBox();
            this.emptyTip = new System.Windows.Forms.Label();
            this.nodeContains.SuspendLayout();
            this.SuspendLayout();
            // 
            // nodeContains
            // 
            this.nodeContains.Controls.Add(this.emptyTip);
            this.nodeContains.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nodeContains.Font = new System.Drawing.Font("Microsoft YaHei", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.nodeContains.ForeColor = System.Drawing.Color.FromArgb(53, 90, 136);
            this.nodeContains.Location = new System.Drawing.Point(0, 0);
            this.nodeContains.Name = "nodeContains";
            this.nodeContains.Size = new System.Drawing.Size(200, 45);
            this.nodeContains.TabIndex = 1;
            this.nodeContains.TabStop = false;
            this.nodeContains.Text = "RadioGroupTitle";
            // 
            // emptyTip
            // 
            this.emptyTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.emptyTip.Font = new System.Drawing.Font("Microsoft YaHei", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.emptyTip.Location = new System.Drawing.Point(3, 18);
            this.emptyTip.Name = "emptyTip";
            this.emptyTip.Size = new System.Drawing.Size(194, 24);
            this.emptyTip.TabIndex = 0;
            this.emptyTip.Text = "没有可选添加项";
            this.emptyTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RadioButtonGroup
            // 
            this.Controls.Add(this.nodeContains);
            this.Name = "RadioButtonGroup";
            this.Size = new System.Drawing.Size(200, 45);
            this.nodeContains.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Define
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        [Browsable(false)]
        public new Size Size
        {
            get { return base.Size; }
            // Hides the base Size, so only code holding a RadioButtonGroup reference updates
            // ActualHeight and raises HeightChanged. Resizes made through Control or by layout do
            // not.
            set { base.Size = value; ActualHeight = value.Height; if (HeightChanged != null) HeightChanged.Invoke(this, new DynamicHeightChangedEventArgs(value.Height)); }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        [Browsable(false)]
        public new int Height
        {
            get { return base.Height; }
            set { base.Height = value; ActualHeight = value; if (HeightChanged != null) HeightChanged.Invoke(this, new DynamicHeightChangedEventArgs(value)); }
        }

        /// <summary>
        /// 标题集合。
        /// </summary>
        public string Title
        {
            get { return nodeContains.Text; }
            set { nodeContains.Text = value; }
            
        }

        /// <summary>
        /// 数据源。
        /// </summary>
        [Browsable(false)]
        public IDictionary<String, String> DataSource
        {
            set { _DataSource = value; DataBind(); }
        }

        /// <summary>
        /// 当前选中的值。
        /// </summary>
        public KeyValuePair<string, string> SelectedItem
        { get { return _SelectedItem; } }
        #endregion

        /// <summary>
        /// Datas the bind.
        /// </summary>
        private void DataBind()
        {

            for (int i = nodeContains.Controls.Count - 1; i >= 0; i--)
            {
                Control old = nodeContains.Controls[i];
                if (old is RadioButton)
                {
                    nodeContains.Controls.RemoveAt(i);
                    old.Dispose();
                }
            }

            // A null or empty source shows emptyTip and leaves the height unchanged.
            if (_DataSource == null || _DataSource.Count == 0)
            {
                nodeContains.Controls.Add(emptyTip);
                return;
            }

            nodeContains.Controls.Remove(emptyTip);
            foreach (string key in _DataSource.Keys)
            {
                string value = _DataSource[key];
                RadioButton radioButton = new RadioButton();
                radioButton.Dock = DockStyle.Top;
                radioButton.Height = 20;
                radioButton.Font = new System.Drawing.Font("Microsoft YaHei", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                radioButton.ForeColor = Color.FromArgb(53, 90, 136);
                // The key serves as both caption and Name, and the value rides in Tag;
                // rb_CheckedChanged rebuilds SelectedItem from these two.
                radioButton.Text = key;
                radioButton.Tag = value;
                radioButton.Name = key;
                radioButton.CheckedChanged += new EventHandler(rb_CheckedChanged);
                this.nodeContains.Controls.Add(radioButton);
            }
            (nodeContains.Controls[0] as RadioButton).Checked = true;
            // Goes through the hiding Height so that HeightChanged fires; for example, 3 entries
            // give 3*20+25 = 85 pixels.
            this.Height = nodeContains.Controls.Count * 20 + 25;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rb control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void rb_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            // Also runs for the button being unchecked, since Checked is not tested. SelectedItem
            // therefore follows whichever button raised the event last.
            _SelectedItem = new KeyValuePair<string, string>(radioButton.Name, radioButton.Tag.ToString());
            if (SelectedChanged != null)
                SelectedChanged.Invoke(sender, e);
        }

        public event EventHandler<DynamicHeightChangedEventArgs> HeightChanged;

        public event EventHandler SelectedChanged;

        public int ActualHeight { get; set; }
    }
}
