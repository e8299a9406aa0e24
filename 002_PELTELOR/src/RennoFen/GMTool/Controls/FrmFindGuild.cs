/*
 * Provides a modal dialog for picking one guild row from a DataTable that the caller passes to
 * Bind before showing the form. Each time the form is shown, it resets the search type and text
 * and clears the row filter, so a reused dialog starts with every row visible. Search narrows the
 * grid by setting a LIKE filter on the table's DefaultView. Double-clicking a data row stores its
 * DataRow in SelectedRow and closes with OK. The "None selected guild" button closes with Cancel
 * through its DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using RennoFen.GMTool.CommonUtil;
using System.Data;
using System.Windows.Forms;

namespace RennoFen.GMTool.Controls
{
    public class FrmFindGuild : FrmBase
    {
        /// <summary>
        /// Holds the underlying DataRow of the last double-clicked grid row. Read it through
        /// SelectedRow once ShowDialog returns OK.
        /// </summary>
        DataRow selectedRow;

        private System.ComponentModel.IContainer components = null;
        private UComboBox cbSearchType;
        private UTextBox txtSearchText;
        private UButton btnSearch;
        private UButton btnNone;
        private UCommonList uGuildList;

        public DataRow SelectedRow
        {
            get
            {
                return selectedRow;
            }
        }

        public FrmFindGuild()
        {
            InitializeComponent();
            cbSearchType.SelectedIndex = 0;
            this.uGuildList.GridView.MultiSelect = false;
            this.uGuildList.GridView.AllowUserToDeleteRows = false;
            this.uGuildList.GridView.CellDoubleClick += new DataGridViewCellEventHandler(GridView_CellDoubleClick);
            this.Shown += new EventHandler(FrmFindGuild_Shown);
        }

        /// <summary>
        /// The cast expects the grid's DataSource to be a DataTable, so the table must be bound
        /// before the form is shown.
        /// </summary>
        private void FrmFindGuild_Shown(object sender, EventArgs e)
        {
            cbSearchType.SelectedIndex = 0;
            this.txtSearchText.Text = "";
            (uGuildList.GridView.DataSource as DataTable).DefaultView.RowFilter = "";
        }

        private void GridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a column header reports RowIndex -1, and there is no row to return
            // for it.
            if (e.RowIndex < 0)
                return;
            // The code goes through the row view to the DataRow itself, so the caller gets the
            // table row no matter how the filter has reordered or hidden the grid rows.
            selectedRow = ((sender as DataGridView).Rows[e.RowIndex].DataBoundItem as DataRowView).Row;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void setUI()
        {
            base.setUI();

            base.setBasicUI(UIConfig.Instance.FindGuildNode);
        }

        public void Bind(DataTable dt)
        {
            uGuildList.Bind(dt);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            string filter = "";
            string searchText = EscapeFilterValue(txtSearchText.Text.Trim());
            // Index 0 filters the GuildName column and any other index filters the Name column.
            // For example, the text A'b% becomes the filter GuildName like '%A''b[%]%'.
            if (cbSearchType.SelectedIndex == 0)
                filter = string.Format("GuildName like '%{0}%'", searchText);
            else
                filter = string.Format("Name like '%{0}%'", searchText);
            (uGuildList.GridView.DataSource as DataTable).DefaultView.RowFilter = filter;
        }

        /// <summary>
        /// Makes user text literal inside a DataView LIKE pattern. The characters *, % and [ or ]
        /// are each wrapped in brackets so they match themselves rather than acting as wildcards. A
        /// single quote is doubled so it does not end the string literal. For example, x*[ becomes
        /// x[*][[].
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFindGuild));
            this.uGuildList = new UCommonList();
            this.cbSearchType = new UComboBox();
            this.btnNone = new UButton();
            this.btnSearch = new UButton();
            this.txtSearchText = new UTextBox();
            this.SuspendLayout();
            // 
            // uGuildList
            // 
            this.uGuildList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uGuildList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.uGuildList.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uGuildList.Location = new System.Drawing.Point(8, 55);
            this.uGuildList.Name = "uGuildList";
            this.uGuildList.Size = new System.Drawing.Size(435, 472);
            this.uGuildList.TabIndex = 7;
            // 
            // cbSearchType
            // 
            this.cbSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSearchType.FormattingEnabled = true;
            this.cbSearchType.Items.AddRange(new object[] {
            "Guild Name",
            "Guild Master"});
            this.cbSearchType.Location = new System.Drawing.Point(11, 26);
            this.cbSearchType.Name = "cbSearchType";
            this.cbSearchType.Size = new System.Drawing.Size(107, 21);
            this.cbSearchType.TabIndex = 3;
            // 
            // btnNone
            // 
            this.btnNone.BackColor = System.Drawing.SystemColors.Control;
            this.btnNone.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNone.Location = new System.Drawing.Point(329, 26);
            this.btnNone.Name = "btnNone";
            this.btnNone.Size = new System.Drawing.Size(111, 23);
            this.btnNone.TabIndex = 6;
            this.btnNone.Text = "None selected guild";
            this.btnNone.UseVisualStyleBackColor = false;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.SystemColors.Control;
            this.btnSearch.Location = new System.Drawing.Point(258, 26);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(65, 23);
            this.btnSearch.TabIndex = 5;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtSearchText
            // 
            this.txtSearchText.BackColor = System.Drawing.SystemColors.Window;
            this.txtSearchText.Location = new System.Drawing.Point(124, 26);
            this.txtSearchText.Name = "txtSearchText";
            this.txtSearchText.Size = new System.Drawing.Size(128, 21);
            this.txtSearchText.TabIndex = 4;
            // 
            // FrmFindGuild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(451, 535);
            this.Controls.Add(this.uGuildList);
            this.Controls.Add(this.cbSearchType);
            this.Controls.Add(this.btnNone);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.txtSearchText);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFindGuild";
            this.Padding = new System.Windows.Forms.Padding(8, 23, 8, 8);
            this.Text = "Find Guild";
            this.Controls.SetChildIndex(this.txtSearchText, 0);
            this.Controls.SetChildIndex(this.btnSearch, 0);
            this.Controls.SetChildIndex(this.btnNone, 0);
            this.Controls.SetChildIndex(this.cbSearchType, 0);
            this.Controls.SetChildIndex(this.uGuildList, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
