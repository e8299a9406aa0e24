using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using RennoFen.GMTool.GmClientCommon;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// The item list shared by the forms that pick an item: one grid per item group over the item
    /// master. There is one instance; a form takes it into its own panel when shown.
    /// </summary>
    public class AcItemList : UserControl
    {
        private static AcItemList instance;

        /// <summary>
        /// The shared list; made again once a closed form has disposed it with its controls.
        /// </summary>
        public static AcItemList Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                    instance = new AcItemList();
                return instance;
            }
        }

        private DataTable dt;
        private Dictionary<string, DataGridView> itemGroups = new Dictionary<string, DataGridView>();

        private AcItemList()
        {
            Dock = DockStyle.Fill;
            dt = GameData.Instance.GetItemMaster();
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            foreach (DataRow group in GameData.Instance.GetItemGroups().Rows)
            {
                DataView dv = new DataView(dt);
                dv.RowFilter = string.Format("groupno = {0}", group["groupno"]);
                DataGridView dgv = new DataGridView();
                dgv.Dock = DockStyle.Fill;
                dgv.ReadOnly = true;
                dgv.AllowUserToAddRows = false;
                dgv.AllowUserToDeleteRows = false;
                dgv.RowHeadersVisible = false;
                dgv.MultiSelect = false;
                dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                dgv.AutoGenerateColumns = false;
                dgv.Columns.Add(TextColumn("itemno", "No", 60));
                dgv.Columns.Add(TextColumn("namestring", "Name", 140));
                dgv.Columns.Add(TextColumn("levellimit", "Level", 50));
                dgv.DataSource = dv;
                TabPage page = new TabPage(group["groupname"].ToString());
                page.Controls.Add(dgv);
                tabs.TabPages.Add(page);
                itemGroups[group["groupname"].ToString()] = dgv;
            }
            Controls.Add(tabs);
        }

        private static DataGridViewTextBoxColumn TextColumn(string property, string header, int width)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = property;
            col.HeaderText = header;
            col.Width = width;
            return col;
        }

        /// <summary>The item master.</summary>
        public DataTable Dt { get { return dt; } }

        /// <summary>The grid of each item group, by group name.</summary>
        public Dictionary<string, DataGridView> ItemGroups { get { return itemGroups; } }

        /// <summary>
        /// Hooks a form's handler to RowEnter of every group grid, once only, or unhooks it: a form
        /// listens while it is shown, so a closed form keeps no handler on the shared grids.
        /// </summary>
        public void ListenRowEnter(DataGridViewCellEventHandler handler, bool listen)
        {
            foreach (DataGridView dgv in itemGroups.Values)
            {
                dgv.RowEnter -= handler;
                if (listen)
                    dgv.RowEnter += handler;
            }
        }
    }
}
