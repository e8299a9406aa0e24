namespace Vendor.DriveServiceTool.Controls
{
    partial class ParaGrid
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParaGrid));
            this.Timer_ParaUpdate = new System.Windows.Forms.Timer(this.components);
            this.Timer_UpdateList = new System.Windows.Forms.Timer(this.components);
            this.imageList_Status = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.search_textBox = new System.Windows.Forms.TextBox();
            this.search_comboBox = new System.Windows.Forms.ComboBox();
            this.c1FlexGrid1 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // Timer_ParaUpdate
            // 
            this.Timer_ParaUpdate.Interval = 700;
            this.Timer_ParaUpdate.Tick += new System.EventHandler(this.Timer_ParaUpdate_Tick);
            // 
            // Timer_UpdateList
            // 
            this.Timer_UpdateList.Interval = 8;
            this.Timer_UpdateList.Tick += new System.EventHandler(this.Timer_UpdateList_Tick);
            // 
            // imageList_Status
            // 
            PlaceholderImages.Fill(this.imageList_Status, System.Drawing.Color.LimeGreen, System.Drawing.Color.Silver);
            this.imageList_Status.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Status.Images.SetKeyName(0, "editable.bmp");
            this.imageList_Status.Images.SetKeyName(1, "noteditable.bmp");
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.search_textBox);
            this.panel1.Controls.Add(this.search_comboBox);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // search_textBox
            // 
            this.search_textBox.AccessibleDescription = null;
            this.search_textBox.AccessibleName = null;
            resources.ApplyResources(this.search_textBox, "search_textBox");
            this.search_textBox.BackgroundImage = null;
            this.search_textBox.Name = "search_textBox";
            this.search_textBox.TextChanged += new System.EventHandler(this.search_textBox_TextChanged);
            // 
            // search_comboBox
            // 
            this.search_comboBox.AccessibleDescription = null;
            this.search_comboBox.AccessibleName = null;
            resources.ApplyResources(this.search_comboBox, "search_comboBox");
            this.search_comboBox.BackgroundImage = null;
            this.search_comboBox.Font = null;
            this.search_comboBox.FormattingEnabled = true;
            this.search_comboBox.Items.AddRange(new object[] {
            resources.GetString("search_comboBox.Items"),
            resources.GetString("search_comboBox.Items1"),
            resources.GetString("search_comboBox.Items2"),
            resources.GetString("search_comboBox.Items3"),
            resources.GetString("search_comboBox.Items4")});
            this.search_comboBox.Name = "search_comboBox";
            this.search_comboBox.SelectedIndexChanged += new System.EventHandler(this.search_comboBox_SelectedIndexChanged);
            // 
            // c1FlexGrid1
            // 
            this.c1FlexGrid1.AccessibleDescription = null;
            this.c1FlexGrid1.AccessibleName = null;
            this.c1FlexGrid1.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
            this.c1FlexGrid1.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            resources.ApplyResources(this.c1FlexGrid1, "c1FlexGrid1");
            this.c1FlexGrid1.AutoClipboard = true;
            this.c1FlexGrid1.AutoGenerateColumns = false;
            this.c1FlexGrid1.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.c1FlexGrid1.BackColor = System.Drawing.Color.White;
            this.c1FlexGrid1.BackgroundImage = null;
            this.c1FlexGrid1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.c1FlexGrid1.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Automatic;
            this.c1FlexGrid1.ExtendLastCol = true;
            this.c1FlexGrid1.Font = null;
            this.c1FlexGrid1.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.c1FlexGrid1.Name = "c1FlexGrid1";
            this.c1FlexGrid1.Rows.Count = 13;
            this.c1FlexGrid1.Rows.DefaultSize = 17;
            this.c1FlexGrid1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.c1FlexGrid1.ShowCursor = true;
            this.c1FlexGrid1.ShowErrors = true;
            this.c1FlexGrid1.ShowSort = false;
            this.c1FlexGrid1.StyleInfo = resources.GetString("c1FlexGrid1.StyleInfo");
            this.c1FlexGrid1.Tree.Column = 0;
            this.c1FlexGrid1.Tree.Indent = 32;
            this.c1FlexGrid1.Tree.NodeImageCollapsed = ((System.Drawing.Image)(resources.GetObject("c1FlexGrid1.Tree.NodeImageCollapsed")));
            this.c1FlexGrid1.Tree.NodeImageExpanded = ((System.Drawing.Image)(resources.GetObject("c1FlexGrid1.Tree.NodeImageExpanded")));
            this.c1FlexGrid1.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.SimpleLeaf;
            this.c1FlexGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.c1FlexGrid1_KeyDown);
            this.c1FlexGrid1.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.c1FlexGrid1_AfterScroll);
            this.c1FlexGrid1.StartDrag += new System.Windows.Forms.DragEventHandler(this.c1FlexGrid1_StartDrag);
            this.c1FlexGrid1.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.c1FlexGrid1_AfterEdit);
            this.c1FlexGrid1.Resize += new System.EventHandler(this.c1FlexGrid1_Resize);
            this.c1FlexGrid1.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.c1FlexGrid1_AfterResizeColumn);
            this.c1FlexGrid1.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.c1FlexGrid1_AfterCollapse);
            this.c1FlexGrid1.BeforeScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.c1FlexGrid1_BeforeScroll);
            this.c1FlexGrid1.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.c1FlexGrid1_BeforeEdit);
            // 
            // ParaGrid
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = null;
            this.Controls.Add(this.c1FlexGrid1);
            this.Controls.Add(this.panel1);
            this.Font = null;
            this.Name = "ParaGrid";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer Timer_ParaUpdate;
        private System.Windows.Forms.Timer Timer_UpdateList;
        private System.Windows.Forms.ImageList imageList_Status;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox search_textBox;
        private System.Windows.Forms.ComboBox search_comboBox;
        public C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1;
    }
}
