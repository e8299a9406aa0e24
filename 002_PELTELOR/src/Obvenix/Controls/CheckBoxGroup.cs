/*
 * Shows one checkbox per dictionary entry inside a titled group box, or an italic placeholder
 * label when there are none, and sizes itself to the number of boxes. Checking a box adds that
 * entry's value to a running list, unchecking removes it, and each change raises CheckedChanged.
 * Binding sets Height, which records ActualHeight and raises HeightChanged so a hosting form page
 * can resize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Obvenix.Controls
{
    public class CheckBoxGroup : UserControl, IDynamicHeightControl
    {
        private GroupBox nodeContains;
        /// <summary>
        /// Holds the values, not the keys, of the currently checked boxes; the list is created
        /// lazily on first read or first change.
        /// </summary>
        private List<string> _CheckedValues;
        private Label emptyTip;
        public CheckBoxGroup()
        {
            this.InitializeComponent();
        }
        private void InitializeComponent()
        {
            this.nodeContains = new GroupBox();
            this.emptyTip = new Label();
            this.nodeContains.SuspendLayout();
            this.SuspendLayout();
            // 
            // nodeContains
            // 
            this.nodeContains.Controls.Add(this.emptyTip);
            this.nodeContains.Dock = DockStyle.Fill;
            this.nodeContains.Font = new Font("Microsoft YaHei", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.nodeContains.ForeColor = Color.FromArgb(53, 90, 136);
            this.nodeContains.Location = new Point(0, 0);
            this.nodeContains.Name = "nodeContains";
            this.nodeContains.Size = new Size(200, 45);
            this.nodeContains.TabIndex = 0;
            this.nodeContains.TabStop = false;
            this.nodeContains.Text = "CheckBoxGroupTitle";
            // 
            // emptyTip
            // 
            this.emptyTip.Dock = DockStyle.Fill;
            this.emptyTip.Font = new Font("Microsoft YaHei", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(134)));
            this.emptyTip.Location = new Point(3, 18);
            this.emptyTip.Name = "emptyTip";
            this.emptyTip.Size = new Size(194, 24);
            this.emptyTip.TabIndex = 0;
            this.emptyTip.Text = "没有可选添加项";
            this.emptyTip.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // CheckBoxGroup
            // 
            this.Controls.Add(this.nodeContains);
            this.Name = "CheckBoxGroup";
            this.Size = new Size(200, 45);
            this.nodeContains.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        [System.ComponentModel.Browsable(false)]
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
                if (HeightEvent != null) HeightEvent(this, new DynamicHeightChangedEventArgs(value.Height));
            }
        }
        [System.ComponentModel.Browsable(false)]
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
                if (HeightEvent != null) HeightEvent(this, new DynamicHeightChangedEventArgs(value));
            }
        }
        private IDictionary<string, string> _DataSource;
        /// <summary>
        /// Write-only; each assignment rebuilds all checkboxes immediately.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IDictionary<string, string> DataSource
        {
            set
            {
                this._DataSource = value;
                this._CheckedValues = null;
                this.DataBind();
            }
        }
        /// <summary>
        /// Returns a copy, so callers cannot change the tracked list; the array is empty before any
        /// box is checked.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string[] CheckedValues
        {
            get
            {
                if (this._CheckedValues == null)
                    this._CheckedValues = new List<string>();
                return this._CheckedValues.ToArray();
            }
        }
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Appearance")]
        public string Title
        {
            get
            {
                return this.nodeContains.Text;
            }
            set
            {
                this.nodeContains.Text = value;
            }
        }
        private void DataBind()
        {
            // Also removes the placeholder label, which is added back only when there is nothing
            // to show.
            List<Control> removed = new List<Control>();
            foreach (Control control in this.nodeContains.Controls)
                removed.Add(control);
            this.nodeContains.Controls.Clear();
            foreach (Control control in removed)
            {
                if (control == this.emptyTip) continue;
                Font font = control.Font;
                control.Dispose();
                font.Dispose();
            }
            // Null or empty input shows only the placeholder and returns without changing Height.
            if (this._DataSource == null||this._DataSource.Count==0)
            {
                this.nodeContains.Controls.Add(this.emptyTip);
                return;
            }
            foreach (string key in this._DataSource.Keys)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.AutoSize = true;
                checkBox.Dock = DockStyle.Top;
                checkBox.Height = 20;
                checkBox.Font = new Font("Microsoft YaHei", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                checkBox.ForeColor = Color.FromArgb(53, 90, 136);
                // The key becomes the visible text and the control name; the value rides in Tag
                // and is what CheckedValues reports.
                checkBox.Text = checkBox.Name = key;
                checkBox.Tag = this._DataSource[key];
                checkBox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
                this.nodeContains.Controls.Add(checkBox);
            }
            // Allows 20 pixels per checkbox plus 25 for the group box frame and caption; three
            // entries give 3 * 20 + 25 = 85.
            this.Height = this.nodeContains.Controls.Count * 20 + 25;
        }

        void checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;
            if (this._CheckedValues == null)
                this._CheckedValues = new List<string>();
            // List.Remove drops only the first equal string, so two boxes sharing a value each
            // keep their own entry while checked.
            if (checkbox.Checked)
                this._CheckedValues.Add(checkbox.Tag.ToString());
            else this._CheckedValues.Remove(checkbox.Tag.ToString());
            if (this.CheckedChangedEvent != null) this.CheckedChangedEvent(this, e);
        }
        EventHandler<DynamicHeightChangedEventArgs> HeightEvent;
        EventHandler CheckedChangedEvent;
        public event EventHandler<DynamicHeightChangedEventArgs> HeightChanged
        {
            add { HeightEvent += value; }
            remove
            {
                HeightEvent -= value;
            }
        }
        public event EventHandler CheckedChanged
        {
            add { CheckedChangedEvent += value; }
            remove
            {
                CheckedChangedEvent -= value;
            }
        }
        public InputControlValidateHandler ValidateCallback;
        /// <summary>
        /// Passes when no callback is set or the callback returns null; any non-null result fails.
        /// </summary>
        public bool Validate()
        {
            return this.ValidateCallback == null || this.ValidateCallback() == null;
        }


        public int ActualHeight { get; set; }
    }
}
