namespace RennoFen.GMTool.Controls
{
    partial class FrmItemSearch
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmItemSearch));
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlItemList = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnClose = new RennoFen.GMTool.Controls.UButton();
            this.btnAdd = new RennoFen.GMTool.Controls.UButton();
            this.nCount = new RennoFen.GMTool.Controls.UNumberField();
            this.txtClassLimit = new RennoFen.GMTool.Controls.UTextBox();
            this.txtLevelLimit = new RennoFen.GMTool.Controls.UTextBox();
            this.txtGender = new RennoFen.GMTool.Controls.UTextBox();
            this.txtItemType = new RennoFen.GMTool.Controls.UTextBox();
            this.txtItemName = new RennoFen.GMTool.Controls.UTextBox();
            this.txtItemNo = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil10 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil09 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil08 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil07 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil06 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil05 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil04 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil03 = new RennoFen.GMTool.Controls.UTextBox();
            this.txtAbil02 = new RennoFen.GMTool.Controls.UTextBox();
            this.lblAbil01 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel1 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel2 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel3 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel4 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel5 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel6 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel7 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel8 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel9 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel10 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel11 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel12 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel13 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel14 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel16 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel15 = new RennoFen.GMTool.Controls.ULabel();
            this.uLabel17 = new RennoFen.GMTool.Controls.ULabel();
            this.lblCout = new RennoFen.GMTool.Controls.ULabel();
            this.txtAbil01 = new RennoFen.GMTool.Controls.UTextBox();
            this.cbTimeType = new RennoFen.GMTool.Controls.UComboBox();
            this.nTime = new RennoFen.GMTool.Controls.UNumberField();
            this.lblItemInfo = new RennoFen.GMTool.Controls.ULabel();
            this.lblItemList = new RennoFen.GMTool.Controls.ULabel();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.pnlItemList);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Controls.Add(this.lblItemInfo);
            this.panel1.Controls.Add(this.lblItemList);
            this.panel1.Location = new System.Drawing.Point(6, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(510, 600);
            this.panel1.TabIndex = 3;
            // 
            // pnlItemList
            // 
            this.pnlItemList.Location = new System.Drawing.Point(3, 17);
            this.pnlItemList.Name = "pnlItemList";
            this.pnlItemList.Size = new System.Drawing.Size(242, 580);
            this.pnlItemList.TabIndex = 6;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 147F));
            this.tableLayoutPanel1.Controls.Add(this.nCount, 1, 18);
            this.tableLayoutPanel1.Controls.Add(this.txtClassLimit, 1, 15);
            this.tableLayoutPanel1.Controls.Add(this.txtLevelLimit, 1, 14);
            this.tableLayoutPanel1.Controls.Add(this.txtGender, 1, 13);
            this.tableLayoutPanel1.Controls.Add(this.txtItemType, 1, 12);
            this.tableLayoutPanel1.Controls.Add(this.txtItemName, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this.txtItemNo, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil10, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil09, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil08, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil07, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil06, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil05, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil04, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil03, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil02, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblAbil01, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.uLabel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.uLabel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.uLabel3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.uLabel4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.uLabel5, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.uLabel6, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.uLabel7, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.uLabel8, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.uLabel9, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.uLabel10, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.uLabel11, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.uLabel12, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.uLabel13, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.uLabel14, 0, 14);
            this.tableLayoutPanel1.Controls.Add(this.uLabel16, 0, 15);
            this.tableLayoutPanel1.Controls.Add(this.uLabel15, 0, 16);
            this.tableLayoutPanel1.Controls.Add(this.uLabel17, 0, 17);
            this.tableLayoutPanel1.Controls.Add(this.lblCout, 0, 18);
            this.tableLayoutPanel1.Controls.Add(this.txtAbil01, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbTimeType, 1, 16);
            this.tableLayoutPanel1.Controls.Add(this.nTime, 1, 17);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(248, 17);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 19;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(262, 495);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.SystemColors.Control;
            this.btnClose.Location = new System.Drawing.Point(248, 561);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(262, 36);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "CLOSE";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Location = new System.Drawing.Point(248, 518);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(262, 36);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "ITEM ADD";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // nCount
            // 
            this.nCount.BackColor = System.Drawing.SystemColors.Window;
            this.nCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nCount.Location = new System.Drawing.Point(118, 471);
            this.nCount.MaxLength = 10;
            this.nCount.MaxValue = 2147483647;
            this.nCount.MinValue = 0;
            this.nCount.Name = "nCount";
            this.nCount.Size = new System.Drawing.Size(141, 21);
            this.nCount.TabIndex = 37;
            this.nCount.Text = "0";
            this.nCount.Value = 0;
            // 
            // txtClassLimit
            // 
            this.txtClassLimit.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtClassLimit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtClassLimit.Location = new System.Drawing.Point(118, 393);
            this.txtClassLimit.Name = "txtClassLimit";
            this.txtClassLimit.Size = new System.Drawing.Size(141, 21);
            this.txtClassLimit.TabIndex = 34;
            // 
            // txtLevelLimit
            // 
            this.txtLevelLimit.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtLevelLimit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLevelLimit.Location = new System.Drawing.Point(118, 367);
            this.txtLevelLimit.Name = "txtLevelLimit";
            this.txtLevelLimit.Size = new System.Drawing.Size(141, 21);
            this.txtLevelLimit.TabIndex = 33;
            // 
            // txtGender
            // 
            this.txtGender.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtGender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtGender.Location = new System.Drawing.Point(118, 341);
            this.txtGender.Name = "txtGender";
            this.txtGender.Size = new System.Drawing.Size(141, 21);
            this.txtGender.TabIndex = 32;
            // 
            // txtItemType
            // 
            this.txtItemType.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtItemType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtItemType.Location = new System.Drawing.Point(118, 315);
            this.txtItemType.Name = "txtItemType";
            this.txtItemType.Size = new System.Drawing.Size(141, 21);
            this.txtItemType.TabIndex = 31;
            // 
            // txtItemName
            // 
            this.txtItemName.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtItemName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtItemName.Location = new System.Drawing.Point(118, 289);
            this.txtItemName.Name = "txtItemName";
            this.txtItemName.Size = new System.Drawing.Size(141, 21);
            this.txtItemName.TabIndex = 30;
            // 
            // txtItemNo
            // 
            this.txtItemNo.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtItemNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtItemNo.Location = new System.Drawing.Point(118, 263);
            this.txtItemNo.Name = "txtItemNo";
            this.txtItemNo.Size = new System.Drawing.Size(141, 21);
            this.txtItemNo.TabIndex = 29;
            // 
            // txtAbil10
            // 
            this.txtAbil10.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil10.Location = new System.Drawing.Point(118, 237);
            this.txtAbil10.Name = "txtAbil10";
            this.txtAbil10.Size = new System.Drawing.Size(141, 21);
            this.txtAbil10.TabIndex = 28;
            // 
            // txtAbil09
            // 
            this.txtAbil09.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil09.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil09.Location = new System.Drawing.Point(118, 211);
            this.txtAbil09.Name = "txtAbil09";
            this.txtAbil09.Size = new System.Drawing.Size(141, 21);
            this.txtAbil09.TabIndex = 27;
            // 
            // txtAbil08
            // 
            this.txtAbil08.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil08.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil08.Location = new System.Drawing.Point(118, 185);
            this.txtAbil08.Name = "txtAbil08";
            this.txtAbil08.Size = new System.Drawing.Size(141, 21);
            this.txtAbil08.TabIndex = 26;
            // 
            // txtAbil07
            // 
            this.txtAbil07.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil07.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil07.Location = new System.Drawing.Point(118, 159);
            this.txtAbil07.Name = "txtAbil07";
            this.txtAbil07.Size = new System.Drawing.Size(141, 21);
            this.txtAbil07.TabIndex = 25;
            // 
            // txtAbil06
            // 
            this.txtAbil06.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil06.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil06.Location = new System.Drawing.Point(118, 133);
            this.txtAbil06.Name = "txtAbil06";
            this.txtAbil06.Size = new System.Drawing.Size(141, 21);
            this.txtAbil06.TabIndex = 24;
            // 
            // txtAbil05
            // 
            this.txtAbil05.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil05.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil05.Location = new System.Drawing.Point(118, 107);
            this.txtAbil05.Name = "txtAbil05";
            this.txtAbil05.Size = new System.Drawing.Size(141, 21);
            this.txtAbil05.TabIndex = 23;
            // 
            // txtAbil04
            // 
            this.txtAbil04.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil04.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil04.Location = new System.Drawing.Point(118, 81);
            this.txtAbil04.Name = "txtAbil04";
            this.txtAbil04.Size = new System.Drawing.Size(141, 21);
            this.txtAbil04.TabIndex = 22;
            // 
            // txtAbil03
            // 
            this.txtAbil03.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil03.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil03.Location = new System.Drawing.Point(118, 55);
            this.txtAbil03.Name = "txtAbil03";
            this.txtAbil03.Size = new System.Drawing.Size(141, 21);
            this.txtAbil03.TabIndex = 21;
            // 
            // txtAbil02
            // 
            this.txtAbil02.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil02.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil02.Location = new System.Drawing.Point(118, 29);
            this.txtAbil02.Name = "txtAbil02";
            this.txtAbil02.Size = new System.Drawing.Size(141, 21);
            this.txtAbil02.TabIndex = 20;
            // 
            // lblAbil01
            // 
            this.lblAbil01.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAbil01.BackColor = System.Drawing.Color.Transparent;
            this.lblAbil01.Location = new System.Drawing.Point(3, 0);
            this.lblAbil01.Name = "lblAbil01";
            this.lblAbil01.Size = new System.Drawing.Size(109, 26);
            this.lblAbil01.TabIndex = 0;
            this.lblAbil01.Text = "Abil 01";
            this.lblAbil01.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel1
            // 
            this.uLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel1.BackColor = System.Drawing.Color.Transparent;
            this.uLabel1.Location = new System.Drawing.Point(3, 26);
            this.uLabel1.Name = "uLabel1";
            this.uLabel1.Size = new System.Drawing.Size(109, 26);
            this.uLabel1.TabIndex = 1;
            this.uLabel1.Text = "Abil 02";
            this.uLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel2
            // 
            this.uLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel2.BackColor = System.Drawing.Color.Transparent;
            this.uLabel2.Location = new System.Drawing.Point(3, 52);
            this.uLabel2.Name = "uLabel2";
            this.uLabel2.Size = new System.Drawing.Size(109, 26);
            this.uLabel2.TabIndex = 2;
            this.uLabel2.Text = "Abil 03";
            this.uLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel3
            // 
            this.uLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel3.BackColor = System.Drawing.Color.Transparent;
            this.uLabel3.Location = new System.Drawing.Point(3, 78);
            this.uLabel3.Name = "uLabel3";
            this.uLabel3.Size = new System.Drawing.Size(109, 26);
            this.uLabel3.TabIndex = 3;
            this.uLabel3.Text = "Abil 04";
            this.uLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel4
            // 
            this.uLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel4.BackColor = System.Drawing.Color.Transparent;
            this.uLabel4.Location = new System.Drawing.Point(3, 104);
            this.uLabel4.Name = "uLabel4";
            this.uLabel4.Size = new System.Drawing.Size(109, 26);
            this.uLabel4.TabIndex = 4;
            this.uLabel4.Text = "Abil 05";
            this.uLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel5
            // 
            this.uLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel5.BackColor = System.Drawing.Color.Transparent;
            this.uLabel5.Location = new System.Drawing.Point(3, 130);
            this.uLabel5.Name = "uLabel5";
            this.uLabel5.Size = new System.Drawing.Size(109, 26);
            this.uLabel5.TabIndex = 5;
            this.uLabel5.Text = "Abil 06";
            this.uLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel6
            // 
            this.uLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel6.BackColor = System.Drawing.Color.Transparent;
            this.uLabel6.Location = new System.Drawing.Point(3, 156);
            this.uLabel6.Name = "uLabel6";
            this.uLabel6.Size = new System.Drawing.Size(109, 26);
            this.uLabel6.TabIndex = 6;
            this.uLabel6.Text = "Abil 07";
            this.uLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel7
            // 
            this.uLabel7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel7.BackColor = System.Drawing.Color.Transparent;
            this.uLabel7.Location = new System.Drawing.Point(3, 182);
            this.uLabel7.Name = "uLabel7";
            this.uLabel7.Size = new System.Drawing.Size(109, 26);
            this.uLabel7.TabIndex = 7;
            this.uLabel7.Text = "Abil 08";
            this.uLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel8
            // 
            this.uLabel8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel8.BackColor = System.Drawing.Color.Transparent;
            this.uLabel8.Location = new System.Drawing.Point(3, 208);
            this.uLabel8.Name = "uLabel8";
            this.uLabel8.Size = new System.Drawing.Size(109, 26);
            this.uLabel8.TabIndex = 8;
            this.uLabel8.Text = "Abil 09";
            this.uLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel9
            // 
            this.uLabel9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel9.BackColor = System.Drawing.Color.Transparent;
            this.uLabel9.Location = new System.Drawing.Point(3, 234);
            this.uLabel9.Name = "uLabel9";
            this.uLabel9.Size = new System.Drawing.Size(109, 26);
            this.uLabel9.TabIndex = 9;
            this.uLabel9.Text = "Abil 10";
            this.uLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel10
            // 
            this.uLabel10.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel10.BackColor = System.Drawing.Color.Transparent;
            this.uLabel10.Location = new System.Drawing.Point(3, 260);
            this.uLabel10.Name = "uLabel10";
            this.uLabel10.Size = new System.Drawing.Size(109, 26);
            this.uLabel10.TabIndex = 10;
            this.uLabel10.Text = "Item No";
            this.uLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel11
            // 
            this.uLabel11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel11.BackColor = System.Drawing.Color.Transparent;
            this.uLabel11.Location = new System.Drawing.Point(3, 286);
            this.uLabel11.Name = "uLabel11";
            this.uLabel11.Size = new System.Drawing.Size(109, 26);
            this.uLabel11.TabIndex = 11;
            this.uLabel11.Text = "Item Name";
            this.uLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel12
            // 
            this.uLabel12.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel12.BackColor = System.Drawing.Color.Transparent;
            this.uLabel12.Location = new System.Drawing.Point(3, 312);
            this.uLabel12.Name = "uLabel12";
            this.uLabel12.Size = new System.Drawing.Size(109, 26);
            this.uLabel12.TabIndex = 12;
            this.uLabel12.Text = "Type";
            this.uLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel13
            // 
            this.uLabel13.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel13.BackColor = System.Drawing.Color.Transparent;
            this.uLabel13.Location = new System.Drawing.Point(3, 338);
            this.uLabel13.Name = "uLabel13";
            this.uLabel13.Size = new System.Drawing.Size(109, 26);
            this.uLabel13.TabIndex = 13;
            this.uLabel13.Text = "Gender";
            this.uLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel14
            // 
            this.uLabel14.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel14.BackColor = System.Drawing.Color.Transparent;
            this.uLabel14.Location = new System.Drawing.Point(3, 364);
            this.uLabel14.Name = "uLabel14";
            this.uLabel14.Size = new System.Drawing.Size(109, 26);
            this.uLabel14.TabIndex = 14;
            this.uLabel14.Text = "Level Limit";
            this.uLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel16
            // 
            this.uLabel16.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel16.BackColor = System.Drawing.Color.Transparent;
            this.uLabel16.Location = new System.Drawing.Point(3, 390);
            this.uLabel16.Name = "uLabel16";
            this.uLabel16.Size = new System.Drawing.Size(109, 26);
            this.uLabel16.TabIndex = 16;
            this.uLabel16.Text = "Class Limit";
            this.uLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel15
            // 
            this.uLabel15.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel15.BackColor = System.Drawing.Color.Transparent;
            this.uLabel15.Location = new System.Drawing.Point(3, 416);
            this.uLabel15.Name = "uLabel15";
            this.uLabel15.Size = new System.Drawing.Size(109, 26);
            this.uLabel15.TabIndex = 15;
            this.uLabel15.Text = "Time Type";
            this.uLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uLabel17
            // 
            this.uLabel17.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uLabel17.BackColor = System.Drawing.Color.Transparent;
            this.uLabel17.Location = new System.Drawing.Point(3, 442);
            this.uLabel17.Name = "uLabel17";
            this.uLabel17.Size = new System.Drawing.Size(109, 26);
            this.uLabel17.TabIndex = 17;
            this.uLabel17.Text = "Time";
            this.uLabel17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCout
            // 
            this.lblCout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCout.BackColor = System.Drawing.Color.Transparent;
            this.lblCout.Location = new System.Drawing.Point(3, 468);
            this.lblCout.Name = "lblCout";
            this.lblCout.Size = new System.Drawing.Size(109, 27);
            this.lblCout.TabIndex = 18;
            this.lblCout.Text = "COUNT/DURATION";
            this.lblCout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAbil01
            // 
            this.txtAbil01.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtAbil01.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbil01.Location = new System.Drawing.Point(118, 3);
            this.txtAbil01.Name = "txtAbil01";
            this.txtAbil01.Size = new System.Drawing.Size(141, 21);
            this.txtAbil01.TabIndex = 19;
            // 
            // cbTimeType
            // 
            this.cbTimeType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTimeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeType.FormattingEnabled = true;
            this.cbTimeType.Location = new System.Drawing.Point(118, 419);
            this.cbTimeType.Name = "cbTimeType";
            this.cbTimeType.Size = new System.Drawing.Size(141, 21);
            this.cbTimeType.TabIndex = 35;
            this.cbTimeType.SelectedIndexChanged += new System.EventHandler(this.cbTimeType_SelectedIndexChanged);
            // 
            // nTime
            // 
            this.nTime.BackColor = System.Drawing.SystemColors.Window;
            this.nTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nTime.Location = new System.Drawing.Point(118, 445);
            this.nTime.MaxLength = 10;
            this.nTime.MaxValue = 2147483647;
            this.nTime.MinValue = 0;
            this.nTime.Name = "nTime";
            this.nTime.Size = new System.Drawing.Size(141, 21);
            this.nTime.TabIndex = 36;
            this.nTime.Text = "0";
            this.nTime.Value = 0;
            // 
            // lblItemInfo
            // 
            this.lblItemInfo.AutoSize = true;
            this.lblItemInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblItemInfo.Location = new System.Drawing.Point(248, 1);
            this.lblItemInfo.Name = "lblItemInfo";
            this.lblItemInfo.Size = new System.Drawing.Size(88, 13);
            this.lblItemInfo.TabIndex = 2;
            this.lblItemInfo.Text = "Item Information";
            // 
            // lblItemList
            // 
            this.lblItemList.AutoSize = true;
            this.lblItemList.BackColor = System.Drawing.Color.Transparent;
            this.lblItemList.Location = new System.Drawing.Point(-1, 1);
            this.lblItemList.Name = "lblItemList";
            this.lblItemList.Size = new System.Drawing.Size(48, 13);
            this.lblItemList.TabIndex = 0;
            this.lblItemList.Text = "Item List";
            // 
            // FrmItemSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(522, 631);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmItemSearch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Item Search";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmItemSearch_FormClosed);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private UButton btnClose;
        private UButton btnAdd;
        private ULabel lblItemInfo;
        private ULabel lblItemList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private UTextBox txtClassLimit;
        private UTextBox txtLevelLimit;
        private UTextBox txtGender;
        private UTextBox txtItemType;
        private UTextBox txtItemName;
        private UTextBox txtItemNo;
        private UTextBox txtAbil10;
        private UTextBox txtAbil09;
        private UTextBox txtAbil08;
        private UTextBox txtAbil07;
        private UTextBox txtAbil06;
        private UTextBox txtAbil05;
        private UTextBox txtAbil04;
        private UTextBox txtAbil03;
        private UTextBox txtAbil02;
        private ULabel lblAbil01;
        private ULabel uLabel1;
        private ULabel uLabel2;
        private ULabel uLabel3;
        private ULabel uLabel4;
        private ULabel uLabel5;
        private ULabel uLabel6;
        private ULabel uLabel7;
        private ULabel uLabel8;
        private ULabel uLabel9;
        private ULabel uLabel10;
        private ULabel uLabel11;
        private ULabel uLabel12;
        private ULabel uLabel13;
        private ULabel uLabel14;
        private ULabel uLabel16;
        private ULabel uLabel15;
        private ULabel uLabel17;
        private ULabel lblCout;
        private UTextBox txtAbil01;
        private UComboBox cbTimeType;
        private UNumberField nTime;
        private UNumberField nCount;
        private System.Windows.Forms.Panel pnlItemList;
        private System.Windows.Forms.Panel panel1;
    }
}
