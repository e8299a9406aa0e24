/*
 * Hosts a stack of child controls under a hidden title bar and keeps its own height equal to the
 * sum of its children plus 20 pixels. Every add, remove, update or clear on Items rebuilds the
 * inner panel. The rebuild docks each child to the top and wires the children that report their
 * own height, so a change in any of them recomputes the page height. The Height and Size setters
 * record ActualHeight and raise HeightChanged, which lets a page nested inside another page pass
 * its growth upward. SmartTextBoxItem wraps a labelled text box behind key, label, value and tip
 * properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Obvenix.Entities;

namespace Obvenix.Controls
{
    public class SmartFormPage : UserControl,IDynamicHeightControl
    {
        private Panel panel1;
        private CollapsiblePanelTitleBar titleBar;
        private Panel nodeContains;
        /// <summary>
        /// Backing delegate for HeightChanged; it is raised only from the Height and Size setters
        /// below.
        /// </summary>
        private EventHandler<DynamicHeightChangedEventArgs> HeightEvent;
        public SmartFormPage()
        {
            this.InitializeComponent();
            this.Initialize();
        }
        /// <summary>
        /// Setting Height through this type also records ActualHeight and notifies listeners;
        /// resizes made by docking or layout, or through a base Control reference, do not pass
        /// through here.
        /// </summary>
        public int Height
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
        /// <summary>
        /// Does the same bookkeeping as Height, for callers that set width and height together.
        /// </summary>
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
        public string Title
        {
            get
            {
                return titleBar.Text;
            }
            set
            {
                titleBar.Text = value;
            }
        }
        public event EventHandler<DynamicHeightChangedEventArgs> HeightChanged
        {
            add { HeightEvent += value; }
            remove
            {
                HeightEvent -= value;
            }
        }
        /// <summary>
        /// The height a parent should use when summing its children; the Height and Size setters
        /// keep it in step rather than it being read from base.Height.
        /// </summary>
        public int ActualHeight { get; set; }
        private ItemCollection<Control> itemControl;
        private List<IDynamicHeightControl> dynamicHeightControls;
        public ItemCollection<Control> Items
        {
            get
            {
                return this.itemControl;
            }
        }
        private ToolTip tip;
        public ToolTip Tip
        {
            get { return this.tip; }
            set { this.tip = value; }
        }
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.titleBar = new CollapsiblePanelTitleBar();
            this.nodeContains = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.titleBar);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(424, 18);
            this.panel1.TabIndex = 0;
            // 
            // titleBar
            // 
            this.titleBar.BackColor = Color.FromArgb(240, 240, 240);
            this.titleBar.Cursor = Cursors.Hand;
            this.titleBar.Dock = DockStyle.Top;
            this.titleBar.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.titleBar.HighlightBackColor = Color.FromArgb(255, 239, 187);
            this.titleBar.HighlightBorderColor = Color.FromArgb(229, 195, 101);
            this.titleBar.IsExpanded = true;
            this.titleBar.IsSelected = false;
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Margin = new Padding(0);
            this.titleBar.Name = "titleBar";
            this.titleBar.ShowPlusMinus = false;
            this.titleBar.Size = new Size(424, 18);
            this.titleBar.TabIndex = 0;
            this.titleBar.Text = "pageTitle";
            this.titleBar.Visible = false;
            // 
            // nodeContains
            // 
            this.nodeContains.Dock = DockStyle.Fill;
            this.nodeContains.Location = new Point(0, 18);
            this.nodeContains.Name = "nodeContains";
            this.nodeContains.Size = new Size(424, 132);
            this.nodeContains.TabIndex = 2;
            // 
            // SmartFormPage
            // 
            this.Controls.Add(this.nodeContains);
            this.Controls.Add(this.panel1);
            this.Name = "SmartFormPage";
            this.Size = new Size(424, 150);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Every change to Items ends in LoadControls, so the displayed children always mirror the
        /// collection's current contents.
        /// </summary>
        private void Initialize()
        {
            this.itemControl = new ItemCollection<Control>();
            this.itemControl.ItemAdded += new EventHandler<ItemCollectionAddEventArgs<Control>>(itemControl_ItemAdded);
            this.itemControl.ItemClearAfter += new EventHandler(itemControl_ItemClearAfter);
            this.itemControl.ItemRemoved += new EventHandler<ItemCollectionRemoveEventArgs<Control>>(itemControl_ItemRemoved);
            this.itemControl.ItemUpdated += new EventHandler<ItemCollectionUpdateEventArgs<Control>>(itemControl_ItemUpdated);
            this.dynamicHeightControls = new List<IDynamicHeightControl>();
        }

        void itemControl_ItemUpdated(object sender, ItemCollectionUpdateEventArgs<Control> e)
        {
            this.LoadControls();
        }

        void itemControl_ItemRemoved(object sender, ItemCollectionRemoveEventArgs<Control> e)
        {
            this.LoadControls();
        }

        void itemControl_ItemClearAfter(object sender, EventArgs e)
        {
            this.LoadControls();
        }

        void itemControl_ItemAdded(object sender, ItemCollectionAddEventArgs<Control> e)
        {
            this.LoadControls();
        }
        /// <summary>
        /// Rebuilds nodeContains from scratch on each change instead of patching the one item that
        /// changed.
        /// </summary>
        private void LoadControls()
        {
            this.nodeContains.Controls.Clear();
            // Handlers are detached before the list is refilled; otherwise a child that stays in
            // Items would be subscribed again on every rebuild and trigger repeated height
            // refreshes.
            foreach (IDynamicHeightControl item in this.dynamicHeightControls)
            {
                item.HeightChanged -= OnControlHeightChanged;
            }
            this.dynamicHeightControls.Clear();
            // Walks Items backwards because Dock.Top layout places the last added control highest,
            // so Items[0] ends up at the top of the page.
            for (int i = this.Items.Count - 1; i >= 0; i--)
            {
                Control control = this.Items[i];
                if (control is IDynamicHeightControl)
                {
                    IDynamicHeightControl dynamicControl = (IDynamicHeightControl)control;
                    dynamicControl.HeightChanged += OnControlHeightChanged;
                    this.dynamicHeightControls.Add(dynamicControl);
                }
                
                control.Dock = DockStyle.Top;
                // Tip text is applied only when a ToolTip is assigned, it can extend the control,
                // and the control implements ITipControl; assigning Tip after items are added has
                // no effect until the next change to Items.
                if (this.Tip != null)
                    if (this.Tip.CanExtend(control))
                        if (control is ITipControl)
                        {
                            ITipControl tip = control as ITipControl;
                            this.Tip.SetTipText(tip, tip.TipText);
                        }
                this.nodeContains.Controls.Add(control);
            }
            this.RefreshHeight();
        }
        void OnControlHeightChanged(object sender, DynamicHeightChangedEventArgs e)
        {
            RefreshHeight();
        }
        /// <summary>
        /// Sums ActualHeight for self-sizing children and plain Height for the rest, then adds 20;
        /// for example, children of 85 and 40 give 145. Assigning this.Height then raises this
        /// page's own HeightChanged.
        /// </summary>
        private void RefreshHeight()
        {
            int height = 0;
            foreach (Control item in this.Items)
            {
                IDynamicHeightControl dItem = item as IDynamicHeightControl;
                if (dItem != null)
                {
                    height += dItem.ActualHeight;
                }
                else
                    height += item.Height;
            }
            this.Height = height + 20;
        }
    }
    /// <summary>
    /// Exposes a LabelTextBox through item-level properties; it can be created only inside the
    /// assembly and is bound to the SmartTextBox passed in.
    /// </summary>
    public class SmartTextBoxItem
    {
        private SmartTextBox _Owner;
        private LabelTextBox textBox;
        internal SmartTextBoxItem(SmartTextBox owner)
        {
            this._Owner = owner;
            this.textBox = new LabelTextBox();
            this.textBox.Dock = DockStyle.Top;
            this.textBox.Enter += new EventHandler(textBox_Enter);
        }

        void textBox_Enter(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The key is stored as the text box's control Name.
        /// </summary>
        public string Key
        {
            get
            {
                return this.textBox.Name;
            }
            set
            {
                this.textBox.Name = value;
            }
        }
        public string Label
        {
            get
            {
                return this.textBox.Label;
            }
            set
            {
                this.textBox.Label = value;
            }
        }
        public string Value
        {
            get
            {
                return this.textBox.Text;
            }
            set
            {
                this.textBox.Text = value;
            }
        }
        public string TipText
        {
            get
            {
                return this.textBox.TipText;
            }
            set
            {
                this.textBox.TipText = value;
            }
        }
        /// <summary>
        /// Returns the underlying control so a container can place it; the properties above read
        /// and write this same instance.
        /// </summary>
        public LabelTextBox TextBox
        {
            get
            {
                return this.textBox;
            }
        }
    }
}
