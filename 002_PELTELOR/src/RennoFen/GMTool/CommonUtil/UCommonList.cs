using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// List of table rows in a grid. Columns marked by UIUtil.SetColumnToGridView are shown in
    /// their order; a table with no marked column shows all of its columns.
    /// </summary>
    public class UCommonList : UserControl
    {
        private DataGridView gridView;

        public UCommonList()
        {
            gridView = new DataGridView();
            gridView.Dock = DockStyle.Fill;
            gridView.AllowUserToAddRows = false;
            gridView.AllowUserToResizeRows = false;
            gridView.RowHeadersVisible = false;
            gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridView.BackgroundColor = Color.White;
            Controls.Add(gridView);
        }

        public DataGridView GridView { get { return gridView; } }

        public void Bind(DataTable dt)
        {
            List<KeyValuePair<DataColumn, GridColumnInfo>> marked = new List<KeyValuePair<DataColumn, GridColumnInfo>>();
            foreach (DataColumn col in dt.Columns)
            {
                GridColumnInfo info = col.ExtendedProperties[GridColumnInfo.Key] as GridColumnInfo;
                if (info != null)
                    marked.Add(new KeyValuePair<DataColumn, GridColumnInfo>(col, info));
            }
            marked.Sort(delegate(KeyValuePair<DataColumn, GridColumnInfo> a, KeyValuePair<DataColumn, GridColumnInfo> b) { return a.Value.Index.CompareTo(b.Value.Index); });

            gridView.DataSource = null;
            gridView.Columns.Clear();
            gridView.AutoGenerateColumns = marked.Count == 0;
            foreach (KeyValuePair<DataColumn, GridColumnInfo> m in marked)
            {
                DataGridViewTextBoxColumn gc = new DataGridViewTextBoxColumn();
                gc.Name = m.Key.ColumnName;
                gc.DataPropertyName = m.Key.ColumnName;
                gc.HeaderText = m.Value.Header;
                gc.Width = m.Value.Width;
                gc.ReadOnly = m.Value.ReadOnly;
                if (m.Value.Type == ColumnType.Int)
                {
                    gc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    gc.DefaultCellStyle.Format = "N0";
                }
                else if (m.Value.Type == ColumnType.주입력)
                {
                    gc.DefaultCellStyle.BackColor = Color.LightYellow;
                    gc.DefaultCellStyle.Font = new Font(Font, FontStyle.Bold);
                }
                gridView.Columns.Add(gc);
            }
            gridView.ReadOnly = marked.Count == 0;
            gridView.DataSource = dt;
        }
    }
}
