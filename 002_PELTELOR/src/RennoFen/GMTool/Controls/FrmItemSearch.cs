/*
 * An item picker dialog that hosts the shared AcItemList control, shows the fields of whichever
 * grid row the user enters, and hands the chosen item to its owner. Construction wires things up
 * only when Util.Instance.IsRun is true: it places the shared list in pnlItemList, takes its
 * DataTable, hooks RowEnter on every group grid and resets the fields. Row events only fill the
 * fields while isShow is true, which lasts from Shown until FormClosed, and FormClosed unhooks the
 * handler through ListenRowEnter. ITEM ADD copies time type, time and count into the single reused
 * Item field and raises Accept.
 */
using System;
using System.Data;
using System.Windows.Forms;

using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
    public partial class FrmItemSearch : FrmBase
    {
        /// <summary>
        /// Raised by ITEM ADD only when itemNo is non-zero; the args wrap the form's own item
        /// field.
        /// </summary>
        public event EventHandler<AcceptEventArgs> Accept;
        /// <summary>
        /// Raised by the second button whatever its caption; that button does not close the form,
        /// only Escape does.
        /// </summary>
        public event EventHandler Clear;
        /// <summary>
        /// Holds the current selection; itemNo 0 means nothing selected, which setInitData
        /// restores.
        /// </summary>
        Item item = new Item();
        /// <summary>
        /// Source for the itemNo lookup in the public setItemInfo; stays null when IsRun is false.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// Gates dgv_RowEnter so grid events while the form is not shown leave the fields alone.
        /// </summary>
        bool isShow;
        
        /// <summary>
        /// Changes the text of the count label.
        /// </summary>
        /// <param name="title"></param>
        public void SetCountLabel(string title)
        {
            lblCout.Text = title;
        }

        public FrmItemSearch()
        {
            InitializeComponent();
            if (Util.Instance.IsRun)
            {
                // AcItemList.Instance is one shared control, and Controls.Add moves it out of any
                // earlier parent.
                pnlItemList.Controls.Add(AcItemList.Instance);
                this.dt = AcItemList.Instance.Dt;
                foreach (DataGridView dgv in AcItemList.Instance.ItemGroups.Values)
                {
                    // A handler is added to the shared grids each time a form is built. It is
                    // removed when the form closes and added again when the form is shown.
                    dgv.RowEnter += new DataGridViewCellEventHandler(dgv_RowEnter);
                }

                setInitData();
                UIUtil.Instance.commonComboBoxDataSet(cbTimeType, DataUtil.Instance.CommonDatas["COMMON_TIMETYPE"]);
            }
            
            Shown += new EventHandler(FrmItemSearch_Shown);
            this.KeyPress += new KeyPressEventHandler(FrmItemSearch_KeyPress);
        }

        void dgv_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && isShow)
            {
                // DataBoundItem is cast to DataRowView, so the grids must be bound to a DataTable
                // or DataView.
                setItemInfo(((DataRowView)((DataGridView)sender).Rows[e.RowIndex].DataBoundItem).Row);
            }
            
        }

        public FrmItemSearch(bool isTime) : this()
        {
            if(isTime == false)
            {
                cbTimeType.Enabled = false;
                nTime.Enabled = false;
            }
        }

        /// <summary>
        /// Runs after this() and this(isTime), so the time settings are already applied.
        /// </summary>
        public FrmItemSearch(bool isTime, bool isCount) : this(isTime)
        {
            nCount.Enabled = isCount;
        }


        public FrmItemSearch(bool isTime, bool isCount, bool isClear) : this(isTime, isCount)
        {
            if (isClear)
            {
                // Only the caption changes; the click still raises Clear.
                this.btnClose.Text = "CLEAR";
            }

        }


        #region FrmItemSearch Event
        void FrmItemSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Escape))
            {
                this.Close();
            }
        }

        

        void FrmItemSearch_Shown(object sender, EventArgs e)
        {
            isShow = true;
            // Another form may have taken the shared list since construction, leaving this panel
            // empty, so it is re-added.
            if (pnlItemList.Controls.Count <= 0)
            {
                pnlItemList.Controls.Add(AcItemList.Instance);
            }
            
            foreach (DataGridView dgv in AcItemList.Instance.ItemGroups.Values)
            {
                // Clears any highlighted row, so no row looks selected before the user picks one.
                dgv.ClearSelection();
            }
            AcItemList.Instance.ListenRowEnter(dgv_RowEnter, true);
        }
        #endregion



        public void setInitData()
        {
            item.itemNo = 0;
            // 3 is the time type for which the change handler disables nTime.
            cbTimeType.SelectedValue = 3;
            nTime.Value = 0;
            nCount.Value = 0;
            txtAbil01.Text = "";
            txtAbil02.Text = "";
            txtAbil03.Text = "";
            txtAbil04.Text = "";
            txtAbil05.Text = "";
            txtAbil06.Text = "";
            txtAbil07.Text = "";
            txtAbil08.Text = "";
            txtAbil09.Text = "";
            txtAbil10.Text = "";

            txtItemNo.Text = "";
            txtItemName.Text = "";
            txtItemType.Text = "";
            txtGender.Text = "";
            txtLevelLimit.Text = "";
            txtClassLimit.Text = "";
        }


        private void cbTimeType_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            // Time type 3 disables nTime and any other value enables it; a null SelectedValue
            // converts to 0 and so enables it.
            if (Convert.ToByte(cbTimeType.SelectedValue) == 3)
            {
                this.nTime.Enabled = false;
            }
            else
            {
                this.nTime.Enabled = true;
            }
        }

        /// <summary>
        /// itemNo is put into the Select filter as is, so it must be numeric text; with no match
        /// the form is unchanged. Count, time type and time are set after setItemInfo(dr), because
        /// that call runs setInitData, which zeroes them.
        /// </summary>
        public void setItemInfo(string itemNo, byte timetype, int time, int count)
        {
            
            DataRow[] drItem = dt.Select(string.Format("itemno = {0}", itemNo));
            if (drItem.Length > 0)
            {
                setItemInfo(drItem[0]);
                Util.Instance.ControlBindData(nCount, count);
                cbTimeType.SelectedValue = timetype;
                Util.Instance.ControlBindData(nTime, time);
            }
        }

        private void setItemInfo(DataRow dr)
        {
            // Resets first so no value from the previous selection survives; int.Parse throws
            // FormatException on empty text, which DBNull gives.
            setInitData();
            item.abil01 = int.Parse(dr["Abil01"].ToString());
            item.abil02 = int.Parse(dr["Abil02"].ToString());
            item.abil03 = int.Parse(dr["Abil03"].ToString());
            item.abil04 = int.Parse(dr["Abil04"].ToString());
            item.abil05 = int.Parse(dr["Abil05"].ToString());
            item.abil06 = int.Parse(dr["Abil06"].ToString());
            item.abil07 = int.Parse(dr["Abil07"].ToString());
            item.abil08 = int.Parse(dr["Abil08"].ToString());
            item.abil09 = int.Parse(dr["Abil09"].ToString());
            item.abil10 = int.Parse(dr["Abil10"].ToString());
            item.itemNo = int.Parse(dr["itemno"].ToString());
            item.itemName = dr["namestring"].ToString();
            item.itemType = int.Parse(dr["type"].ToString());
            item.gender = int.Parse(dr["gender"].ToString());
            item.levelLimit = int.Parse(dr["levellimit"].ToString());
            // Class limit is parsed as long, unlike the other numeric columns.
            item.classLimit = long.Parse(dr["classlimit"].ToString());

            this.txtAbil01.Text = item.abil01.ToString();
            this.txtAbil02.Text = item.abil02.ToString();
            this.txtAbil03.Text = item.abil03.ToString();
            this.txtAbil04.Text = item.abil04.ToString();
            this.txtAbil05.Text = item.abil05.ToString();
            this.txtAbil06.Text = item.abil06.ToString();
            this.txtAbil07.Text = item.abil07.ToString();
            this.txtAbil08.Text = item.abil08.ToString();
            this.txtAbil09.Text = item.abil09.ToString();
            this.txtAbil10.Text = item.abil10.ToString();

            this.txtItemNo.Text = item.itemNo.ToString();
            this.txtItemName.Text = item.itemName;
            this.txtItemType.Text = item.itemType.ToString();
            this.txtGender.Text = item.gender.ToString();
            this.txtLevelLimit.Text = item.levelLimit.ToString();
            this.txtClassLimit.Text = item.classLimit.ToString();
        }

        
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (item.itemNo != 0)
            {
                // Read at click time, so edits made after choosing the row are included.
                item.timeType = Convert.ToByte(cbTimeType.SelectedValue);
                item.time = nTime.Value;
                item.count = nCount.Value;
                if (this.Accept != null)
                {
                    this.Accept(this, new AcceptEventArgs(item));
                }
            }
            else
            {
                UIUtil.Instance.SetMessage("Please select an item.");
            }
        }

        private void FrmItemSearch_FormClosed(object sender, FormClosedEventArgs e)
        {
            isShow = false;
            // false unhooks the handler that Shown hooked with true.
            AcItemList.Instance.ListenRowEnter(dgv_RowEnter, false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (this.Clear != null)
            {
                this.Clear(this, EventArgs.Empty);
            }
        }
    }
}
