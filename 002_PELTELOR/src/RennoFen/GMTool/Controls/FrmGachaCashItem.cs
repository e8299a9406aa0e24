/*
 * Builds or edits a gacha cash item group from a name, a description, an icon cut from a 70-pixel
 * grid on an image sheet, and a list of item numbers held in dtItem. A row entered in one of the
 * shared AcItemList grids fills the read-only selected-item box, and "Item ADD" copies that item
 * into dtItem. The icon picker is pnlImageSelect, which sits over panel1 at the same bounds; it is
 * shown by Search and hidden by a grid click or by btnCancel. ClearInfo or SetInfo prepares the
 * form, and btnAdd_Click validates it and leaves the result in the public gachaCashItemGroup and
 * dtItem.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using RennoFen.GMTool.CommonUtil;
using RennoFen.GMTool.BaseData;

namespace RennoFen.GMTool.Controls
{
    public partial class FrmGachaCashItem : FrmBase
    {
        /// <summary>
        /// Holds Idx and itemno for each chosen item; itemname is an expression column that looks
        /// up the item's name through a relation.
        /// </summary>
        public DataTable dtItem = new DataTable();

        /// <summary>
        /// Last mouse position over pbFullImage in pixels, shared by Paint for the highlight and
        /// MouseClick for the cell choice.
        /// </summary>
        private Point mousePoint = new Point();

        /// <summary>
        /// Gates dgv_RowEnter, so grid row events before Shown or after closing do not change the
        /// selected item.
        /// </summary>
        private bool isShow = false;
        /// <summary>
        /// Chooses between Update and a new group in btnAdd_Click; SetInfo sets it and ClearInfo
        /// clears it.
        /// </summary>
        private bool isModify = false;
        public GachaCashItemGroup gachaCashItemGroup;

        public FrmGachaCashItem()
        {
            InitializeComponent();

            btnCancel.Image = RennoFen.GMTool.Controls.Properties.Resources.Refresh.GetThumbnailImage(20, 20, null, System.IntPtr.Zero);
            btnCancel.Click += new EventHandler(btnCancel_Click);

            // AcItemList.Instance is one shared control, and adding it here reparents it into this
            // panel; Shown adds it again if another parent has taken it.
            pnlItemList.Controls.Add(AcItemList.Instance);
            foreach (DataGridView dgv in AcItemList.Instance.ItemGroups.Values)
            {
                dgv.RowEnter += new DataGridViewCellEventHandler(dgv_RowEnter);
            }

            Shown += new EventHandler(FrmGachaCashItem_Shown);

            this.FormClosed += new FormClosedEventHandler(FrmGachaCashItem_FormClosed);

            DataUtil.Instance.addColumn(dtItem, "Idx", typeof(int));
            DataUtil.Instance.addColumn(dtItem, "itemno", typeof(int));
            // The relation must exist before the itemname expression below refers to it by name.
            DataUtil.Instance.AddDSMainRelation("GACHA_CASH_GROUP_ITEMNAME", dtItem, CommonData.Instance.DtDefaultItemInfo.Columns["itemno"], dtItem.Columns["itemno"]);
            DataUtil.Instance.addColumn(dtItem, "itemname", typeof(string), "Parent(GACHA_CASH_GROUP_ITEMNAME).namestring");
            UIUtil.Instance.SetColumnToGridView(dtItem.Columns["itemname"], ColumnType.주입력, "Item Name", 100, 0, true);

            uItemList.Bind(dtItem);

            // The dictionary entries are bound as key/value pairs, so the combo shows image names
            // and SelectedValue is the image.
            cbImageList.DataSource = new BindingSource(Util.Instance.CashItemImages, null);
            cbImageList.DisplayMember = "key";
            cbImageList.ValueMember = "value";
            cbImageList.SelectionChangeCommitted += new EventHandler(cbImageList_SelectionChangeCommitted);
            // SelectionChangeCommitted fires only on a user change, so the first image is set
            // here.
            pbFullImage.Image = cbImageList.SelectedValue as System.Drawing.Image;
            pbFullImage.Paint += new PaintEventHandler(pbFullImage_Paint);
            pbFullImage.MouseMove += new MouseEventHandler(pbFullImage_MouseMove);
            pbFullImage.MouseClick += new MouseEventHandler(pbFullImage_MouseClick);
        }

        void FrmGachaCashItem_FormClosed(object sender, FormClosedEventArgs e)
        {
            isShow = false;
            AcItemList.Instance.ListenRowEnter(dgv_RowEnter, false);
        }

        void pbFullImage_MouseClick(object sender, MouseEventArgs e)
        {
            // Integer division maps the pixel to a cell: a click at (150, 75) gives cell (2, 1),
            // later cropped from (140, 70, 70, 70).
            ImageInfo imageInfo = new ImageInfo(mousePoint.X / 70, mousePoint.Y / 70, cbImageList.Text);
            pbItemIcon.Tag = imageInfo;

            if (Util.Instance.CashItemImages.ContainsKey(imageInfo.ImageName))
            {
                // The 70-pixel cell is shrunk to 60x60 to fit pbItemIcon; the Tag above is set
                // even when the sheet name is not found.
                pbItemIcon.Image = UIUtil.Instance.CropImage(Util.Instance.CashItemImages[imageInfo.ImageName] as Bitmap, new Rectangle(imageInfo.X * 70, imageInfo.Y * 70, 70, 70))
                    .GetThumbnailImage(60, 60, null, System.IntPtr.Zero);
            }

            pnlImageSelect.Visible = false;
        }

        void pbFullImage_MouseMove(object sender, MouseEventArgs e)
        {
            mousePoint = e.Location;
            // Refresh forces Paint, so the highlight follows the mouse.
            pbFullImage.Refresh();
        }

        void pbFullImage_Paint(object sender, PaintEventArgs e)
        {
            // Shades every cell of the 7x7 grid (490 px, the picture's size) except the one under
            // the mouse; with the mouse outside the grid, all 49 cells are shaded.
            for (int row = 0; row < 7; row++)
            {
                for (int col = 0; col < 7; col++)
                {
                    if (mousePoint.X < (col * 70) || mousePoint.X >= (col * 70) + 70 ||
                        mousePoint.Y < (row * 70) || mousePoint.Y >= (row * 70) + 70)
                    {
                        using (SolidBrush brush = new SolidBrush(Color.FromArgb(150, Color.Black))) e.Graphics.FillRectangle(brush, new Rectangle(col * 70, row * 70, 70, 70));
                    }
                }
            }
        }

        void cbImageList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            pbFullImage.Image = (sender as ComboBox).SelectedValue as System.Drawing.Image;
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            pnlImageSelect.Visible = false;
        }

        void FrmGachaCashItem_Shown(object sender, EventArgs e)
        {
            isShow = true;

            // The panel is empty when the shared list was moved to another parent.
            if (pnlItemList.Controls.Count <= 0)
            {
                pnlItemList.Controls.Add(AcItemList.Instance);
            }
            AcItemList.Instance.ListenRowEnter(dgv_RowEnter, true);
        }

        /// <summary>
        /// Resets every input and the result, so the next Add creates a new group.
        /// </summary>
        public void ClearInfo()
        {
            txtItemName.Text = string.Empty;
            pbItemIcon.Tag = null;
            pbItemIcon.Image= null;
            dtItem.Clear();
            txtSelectedItem.Text = string.Empty;
            txtSelectedItem.Tag = null;
            txtDescription.Text = string.Empty;

            gachaCashItemGroup = null;
            isModify = false;
            btnAdd.Text = "Add";
        }

        /// <summary>
        /// Loads an existing group for editing; rows must have Idx and ItemNo columns, and dtItem
        /// is not cleared here, so they append to what it holds.
        /// </summary>
        public void SetInfo(GachaCashItemGroup itemgroup, DataRow[] rows)
        {
            txtItemName.Text = itemgroup.Title;
            pbItemIcon.Tag = new ImageInfo(itemgroup.UVIndex, itemgroup.IconPath);
            if (Util.Instance.CashItemImages.ContainsKey((pbItemIcon.Tag as ImageInfo).ImageName))
            {
                pbItemIcon.Image = UIUtil.Instance.CropImage(Util.Instance.CashItemImages[(pbItemIcon.Tag as ImageInfo).ImageName] as Bitmap, new Rectangle((pbItemIcon.Tag as ImageInfo).X * 70, (pbItemIcon.Tag as ImageInfo).Y * 70, 70, 70))
                    .GetThumbnailImage(60, 60, null, System.IntPtr.Zero);
            }

            foreach (DataRow item in rows)
            {
                DataRow dr = dtItem.NewRow();
                dr["Idx"] = item["Idx"];
                dr["itemno"] = item["ItemNo"];
                dtItem.Rows.Add(dr);
            }
            // Marks the loaded rows Unchanged, so later additions and deletions show as Added or
            // Deleted row states.
            dtItem.AcceptChanges();
            
            txtDescription.Text = itemgroup.Description;

            gachaCashItemGroup = itemgroup;
            isModify = true;
            btnAdd.Text = "Modify";
        }

        void dgv_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row; isShow ignores events while the form is not open.
            if (e.RowIndex >= 0 && isShow)
            {
                setSelectItem((((DataGridView)sender).Rows[e.RowIndex].DataBoundItem as DataRowView).Row);
            }
        }

        void setSelectItem(DataRow dr)
        {
            // The bound row must carry namestring and itemno columns.
            txtSelectedItem.Text = dr["namestring"].ToString();
            txtSelectedItem.Tag = dr["itemno"];
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        void btnSelectedItemAdd_Click(object sender, EventArgs e)
        {
            // Tag stays null until a grid row has been entered; the same itemno can be added more
            // than once, and Idx is left empty.
            if (txtSelectedItem.Tag != null)
            {
                DataRow dr = dtItem.NewRow();
                dr["itemno"] = txtSelectedItem.Tag;
                dr["itemname"] = txtSelectedItem.Text;
                dtItem.Rows.Add(dr);
            }
        }

        void btnSelectedItemDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in uItemList.GridView.SelectedRows)
            {
                (dr.DataBoundItem as DataRowView).Delete();
            }
        }

        /// <summary>
        /// btnAdd carries DialogResult.OK, so each failed check sets None to keep the dialog open.
        /// </summary>
        void btnAdd_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtItemName.Text.Trim()))
            {
                UIUtil.Instance.SetMessage("Please input item name.");
                txtItemName.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            if (pbItemIcon.Tag == null)
            {
                UIUtil.Instance.SetMessage("Please select item icon.");
                btnIconSelect.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            // Select() with no filter skips Deleted rows, so a list whose rows were all deleted
            // counts as empty.
            if (dtItem.Select().Length <= 0)
            {
                UIUtil.Instance.SetMessage("Please select item.");
                DialogResult = DialogResult.None;
                return;
            }

            if (isModify)
            {
                // Convert.ToInt16 throws OverflowException if UVIndex lies outside the range of a
                // short.
                gachaCashItemGroup.Update(Convert.ToInt16((pbItemIcon.Tag as ImageInfo).UVIndex), (pbItemIcon.Tag as ImageInfo).ImageName, txtItemName.Text.Trim(), txtDescription.Text.Trim());
            }
            else
            {
                gachaCashItemGroup = new GachaCashItemGroup(Convert.ToInt16((pbItemIcon.Tag as ImageInfo).UVIndex), (pbItemIcon.Tag as ImageInfo).ImageName, txtItemName.Text.Trim(), txtDescription.Text.Trim());
            }
        }

        void btnIconSelect_Click(object sender, EventArgs e)
        {
            pnlImageSelect.Visible = true;
        }
    }
}
