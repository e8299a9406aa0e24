using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
    partial class FrmGachaCashItem
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGachaCashItem));
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtDescription = new UTextBox();
            this.btnClose = new UButton();
            this.btnAdd = new UButton();
            this.btnSelectedItemDelete = new UButton();
            this.btnSelectedItemAdd = new UButton();
            this.uItemList = new UCommonList();
            this.btnIconSelect = new UButton();
            this.uLabel3 = new ULabel();
            this.pbItemIcon = new System.Windows.Forms.PictureBox();
            this.txtSelectedItem = new UTextBox();
            this.uLabel2 = new ULabel();
            this.txtItemName = new UTextBox();
            this.uLabel1 = new ULabel();
            this.pnlItemList = new System.Windows.Forms.Panel();
            this.pnlImageSelect = new System.Windows.Forms.Panel();
            this.btnCancel = new ULabel();
            this.cbImageList = new UComboBox();
            this.pbFullImage = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbItemIcon)).BeginInit();
            this.pnlImageSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbFullImage)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.txtDescription);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.btnSelectedItemDelete);
            this.panel1.Controls.Add(this.btnSelectedItemAdd);
            this.panel1.Controls.Add(this.uItemList);
            this.panel1.Controls.Add(this.btnIconSelect);
            this.panel1.Controls.Add(this.uLabel3);
            this.panel1.Controls.Add(this.pbItemIcon);
            this.panel1.Controls.Add(this.txtSelectedItem);
            this.panel1.Controls.Add(this.uLabel2);
            this.panel1.Controls.Add(this.txtItemName);
            this.panel1.Controls.Add(this.uLabel1);
            this.panel1.Controls.Add(this.pnlItemList);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(526, 554);
            this.panel1.TabIndex = 3;
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
            this.txtDescription.Location = new System.Drawing.Point(271, 329);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(245, 191);
            this.txtDescription.TabIndex = 13;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.SystemColors.Control;
            this.btnClose.Location = new System.Drawing.Point(401, 526);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(115, 23);
            this.btnClose.TabIndex = 12;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAdd.Location = new System.Drawing.Point(271, 526);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(115, 23);
            this.btnAdd.TabIndex = 11;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSelectedItemDelete
            // 
            this.btnSelectedItemDelete.BackColor = System.Drawing.SystemColors.Control;
            this.btnSelectedItemDelete.Location = new System.Drawing.Point(271, 181);
            this.btnSelectedItemDelete.Name = "btnSelectedItemDelete";
            this.btnSelectedItemDelete.Size = new System.Drawing.Size(245, 23);
            this.btnSelectedItemDelete.TabIndex = 10;
            this.btnSelectedItemDelete.Text = "Selected Item Delete";
            this.btnSelectedItemDelete.UseVisualStyleBackColor = false;
            this.btnSelectedItemDelete.Click += new System.EventHandler(this.btnSelectedItemDelete_Click);
            // 
            // btnSelectedItemAdd
            // 
            this.btnSelectedItemAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnSelectedItemAdd.Location = new System.Drawing.Point(271, 152);
            this.btnSelectedItemAdd.Name = "btnSelectedItemAdd";
            this.btnSelectedItemAdd.Size = new System.Drawing.Size(245, 23);
            this.btnSelectedItemAdd.TabIndex = 9;
            this.btnSelectedItemAdd.Text = "Item ADD";
            this.btnSelectedItemAdd.UseVisualStyleBackColor = false;
            this.btnSelectedItemAdd.Click += new System.EventHandler(this.btnSelectedItemAdd_Click);
            // 
            // uItemList
            // 
            this.uItemList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uItemList.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uItemList.Location = new System.Drawing.Point(271, 210);
            this.uItemList.Name = "uItemList";
            this.uItemList.Size = new System.Drawing.Size(245, 113);
            this.uItemList.TabIndex = 8;
            // 
            // btnIconSelect
            // 
            this.btnIconSelect.BackColor = System.Drawing.SystemColors.Control;
            this.btnIconSelect.Location = new System.Drawing.Point(366, 96);
            this.btnIconSelect.Name = "btnIconSelect";
            this.btnIconSelect.Size = new System.Drawing.Size(60, 23);
            this.btnIconSelect.TabIndex = 7;
            this.btnIconSelect.Text = "Search";
            this.btnIconSelect.UseVisualStyleBackColor = false;
            this.btnIconSelect.Click += new System.EventHandler(this.btnIconSelect_Click);
            // 
            // uLabel3
            // 
            this.uLabel3.AutoSize = true;
            this.uLabel3.BackColor = System.Drawing.Color.Transparent;
            this.uLabel3.Location = new System.Drawing.Point(268, 30);
            this.uLabel3.Name = "uLabel3";
            this.uLabel3.Size = new System.Drawing.Size(92, 13);
            this.uLabel3.TabIndex = 6;
            this.uLabel3.Text = "Item Icon Select :";
            // 
            // pbItemIcon
            // 
            this.pbItemIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbItemIcon.Location = new System.Drawing.Point(366, 30);
            this.pbItemIcon.Name = "pbItemIcon";
            this.pbItemIcon.Size = new System.Drawing.Size(60, 60);
            this.pbItemIcon.TabIndex = 5;
            this.pbItemIcon.TabStop = false;
            // 
            // txtSelectedItem
            // 
            this.txtSelectedItem.BackColor = System.Drawing.SystemColors.Window;
            this.txtSelectedItem.Location = new System.Drawing.Point(366, 125);
            this.txtSelectedItem.Name = "txtSelectedItem";
            this.txtSelectedItem.ReadOnly = true;
            this.txtSelectedItem.Size = new System.Drawing.Size(150, 21);
            this.txtSelectedItem.TabIndex = 4;
            // 
            // uLabel2
            // 
            this.uLabel2.AutoSize = true;
            this.uLabel2.BackColor = System.Drawing.Color.Transparent;
            this.uLabel2.Location = new System.Drawing.Point(280, 128);
            this.uLabel2.Name = "uLabel2";
            this.uLabel2.Size = new System.Drawing.Size(80, 13);
            this.uLabel2.TabIndex = 3;
            this.uLabel2.Text = "Selected Item :";
            // 
            // txtItemName
            // 
            this.txtItemName.BackColor = System.Drawing.SystemColors.Window;
            this.txtItemName.Location = new System.Drawing.Point(366, 3);
            this.txtItemName.Name = "txtItemName";
            this.txtItemName.Size = new System.Drawing.Size(150, 21);
            this.txtItemName.TabIndex = 2;
            // 
            // uLabel1
            // 
            this.uLabel1.AutoSize = true;
            this.uLabel1.BackColor = System.Drawing.Color.Transparent;
            this.uLabel1.Location = new System.Drawing.Point(294, 6);
            this.uLabel1.Name = "uLabel1";
            this.uLabel1.Size = new System.Drawing.Size(66, 13);
            this.uLabel1.TabIndex = 1;
            this.uLabel1.Text = "Item Name :";
            // 
            // pnlItemList
            // 
            this.pnlItemList.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlItemList.Location = new System.Drawing.Point(0, 0);
            this.pnlItemList.Name = "pnlItemList";
            this.pnlItemList.Size = new System.Drawing.Size(257, 552);
            this.pnlItemList.TabIndex = 0;
            // 
            // pnlImageSelect
            // 
            this.pnlImageSelect.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlImageSelect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlImageSelect.Controls.Add(this.btnCancel);
            this.pnlImageSelect.Controls.Add(this.cbImageList);
            this.pnlImageSelect.Controls.Add(this.pbFullImage);
            this.pnlImageSelect.Location = new System.Drawing.Point(3, 23);
            this.pnlImageSelect.Name = "pnlImageSelect";
            this.pnlImageSelect.Size = new System.Drawing.Size(526, 554);
            this.pnlImageSelect.TabIndex = 0;
            this.pnlImageSelect.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.Location = new System.Drawing.Point(501, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(20, 20);
            this.btnCancel.TabIndex = 3;
            // 
            // cbImageList
            // 
            this.cbImageList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImageList.FormattingEnabled = true;
            this.cbImageList.Location = new System.Drawing.Point(15, 32);
            this.cbImageList.Name = "cbImageList";
            this.cbImageList.Size = new System.Drawing.Size(490, 21);
            this.cbImageList.TabIndex = 1;
            // 
            // pbFullImage
            // 
            this.pbFullImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbFullImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFullImage.Location = new System.Drawing.Point(15, 59);
            this.pbFullImage.Name = "pbFullImage";
            this.pbFullImage.Size = new System.Drawing.Size(490, 490);
            this.pbFullImage.TabIndex = 0;
            this.pbFullImage.TabStop = false;
            // 
            // FrmGachaCashItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(532, 580);
            this.Controls.Add(this.pnlImageSelect);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGachaCashItem";
            this.Text = "Item ADD";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.pnlImageSelect, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbItemIcon)).EndInit();
            this.pnlImageSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbFullImage)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlItemList;
        private System.Windows.Forms.PictureBox pbItemIcon;
        private UTextBox txtSelectedItem;
        private ULabel uLabel2;
        private UTextBox txtItemName;
        private ULabel uLabel1;
        private ULabel uLabel3;
        private UButton btnClose;
        private UButton btnAdd;
        private UButton btnSelectedItemDelete;
        private UButton btnSelectedItemAdd;
        private UCommonList uItemList;
        private UButton btnIconSelect;
        private System.Windows.Forms.Panel pnlImageSelect;
        private UComboBox cbImageList;
        private System.Windows.Forms.PictureBox pbFullImage;
        private ULabel btnCancel;
        private UTextBox txtDescription;
    }
}
