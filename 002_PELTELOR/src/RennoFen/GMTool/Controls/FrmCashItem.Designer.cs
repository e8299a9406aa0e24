using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Xml.Serialization;
using System.Xml.Xsl;
using RennoFen.GMTool.CommonUtil;
using RennoFen.GMTool.GmClientCommon;

namespace RennoFen.GMTool.Controls
{   /// <summary>
	/// 캐쉬 아이템 추가 폼
	/// </summary>
	public class FrmCashItem : FrmBase
	{
		private IContainer components = null;
		/// <summary>
		/// 캐쉬아이템 아이템 리스트
		/// </summary>
		private DataTable dtItems = new DataTable();
		/// <summary>
		/// 캐쉬아이템 가격 리스트
		/// </summary>
		private DataTable dtPrices = new DataTable();
		/// <summary>
		/// 현재 화면에 보여지는지 여부
		/// </summary>
		private bool isShow = false;
		/// <summary>
		/// 상품 수정 여부. true인경우 수정
		/// </summary>
		private bool isModify = false;
		/// <summary>
		/// 모달창으로 부모창의 캐쉬아이템 정보테이블
		/// </summary>
		private DataTable dtCashItem;
		private CashItem currentItem = null;

		public FrmCashItem(DataTable dt, ref DataTable cashItem, DataTable dtCashItemDisplayType)
		{
			InitializeComponent();

			dtCashItem = cashItem;

			this.btnCancel.Image = RennoFen.GMTool.Controls.Properties.Resources.Refresh.GetThumbnailImage(40, 40, null, new IntPtr());
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

			this.pnlItemList.Controls.Add(AcItemList.Instance);

            foreach (DataGridView dgv in AcItemList.Instance.ItemGroups.Values)
				dgv.RowEnter += new DataGridViewCellEventHandler(this.dgv_RowEnter);

			DataView dvMain = new DataView(dt);
			dvMain.Sort = "Rank";
			dvMain.RowFilter = "Step = 0";

			DataView dvSub = new DataView(dt);
			dvSub.Sort = "Rank";
			dvSub.RowFilter = string.Format("Step = 1 AND ParentIdx = {0}", dvMain[0].Row["Idx"]);

			this.cbMainCategory.DataSource = dvMain;
			this.cbMainCategory.DisplayMember = "Name";
			this.cbMainCategory.ValueMember = "Idx";
			this.cbMainCategory.SelectedValueChanged += new EventHandler(this.cbMainCategory_SelectedValueChanged);

			this.cbSubCategory.DataSource = dvSub;
			this.cbSubCategory.DisplayMember = "Name";
			this.cbSubCategory.ValueMember = "Idx";

			UIUtil.Instance.commonComboBoxDataSet(this.cbTimeType, DataUtil.Instance.CommonDatas["CASHITEM_TIMETYPE"]);
			UIUtil.Instance.commonComboBoxDataSet(this.cbSaleStatus, DataUtil.Instance.CommonDatas["CASHITEM_STATUS"]);
			UIUtil.Instance.commonComboBoxDataSet(this.cbSaleType, DataUtil.Instance.CommonDatas["CASHITEM_SALETYPE"]);
			this.cbDisplayType.DataSource = dtCashItemDisplayType;
			this.cbDisplayType.DisplayMember = "Memo";
			this.cbDisplayType.ValueMember = "Idx";

			this.cbTimeType.SelectionChangeCommitted += new EventHandler(cbTimeType_SelectionChangeCommitted);

			//아이템 리스트 추가
			DataUtil.Instance.addColumn(dtItems, "Idx", typeof(int));
			DataUtil.Instance.addColumn(dtItems, "CashItemIdx", typeof(int));
			DataUtil.Instance.addColumn(dtItems, "ItemNo", typeof(int));
			DataUtil.Instance.addColumn(dtItems, "ItemName", typeof(string));
			DataUtil.Instance.addColumn(dtItems, "ItemCount", typeof(int));

			UIUtil.Instance.SetColumnToGridView(dtItems.Columns["ItemName"], ColumnType.String, "Name", 100, 0, true);
			UIUtil.Instance.SetColumnToGridView(dtItems.Columns["ItemCount"], ColumnType.Int, "Count", 50, 1, false);

			//Item 리스트
			this.uItemList.Bind(dtItems);

			//가격정보 추가
			DataUtil.Instance.addColumn(dtPrices, "Idx", typeof(int));
			DataUtil.Instance.addColumn(dtPrices, "CashItemIdx", typeof(int));
			DataUtil.Instance.addColumn(dtPrices, "TimeType", typeof(byte));
			DataUtil.Instance.addColumn(dtPrices, "TimeTypeString", typeof(string));
			DataUtil.Instance.addColumn(dtPrices, "ItemUseTime", typeof(short));
			DataUtil.Instance.addColumn(dtPrices, "Cash", typeof(int));
			DataUtil.Instance.addColumn(dtPrices, "IsDiscount", typeof(bool));
			DataUtil.Instance.addColumn(dtPrices, "DiscountCash", typeof(int));
			DataUtil.Instance.addColumn(dtPrices, "ExtendCash", typeof(int));
			DataUtil.Instance.addColumn(dtPrices, "DiscountExtendCash", typeof(int));
			DataUtil.Instance.addColumn(dtPrices, "IsExtendDiscount", typeof(bool));
            DataUtil.Instance.addColumn(dtPrices, "IsOnlyMileage", typeof(bool));

			UIUtil.Instance.SetColumnToGridView(dtPrices.Columns["TimeTypeString"], ColumnType.String, "TimeType", 60, 0, true);
			UIUtil.Instance.SetColumnToGridView(dtPrices.Columns["ItemUseTime"], ColumnType.Int, "UseTime", 50, 1, true);
			UIUtil.Instance.SetColumnToGridView(dtPrices.Columns["Cash"], ColumnType.Int, "Price", 50, 2, true);
			UIUtil.Instance.SetColumnToGridView(dtPrices.Columns["DiscountCash"], ColumnType.Int, "Discount", 50, 3, true);
			UIUtil.Instance.SetColumnToGridView(dtPrices.Columns["ExtendCash"], ColumnType.Int, "ExtPrice", 50, 4, true);
			UIUtil.Instance.SetColumnToGridView(dtPrices.Columns["DiscountExtendCash"], ColumnType.Int, "ExtDiscount", 60, 5, true);

			this.uPriceList.Bind(dtPrices);
			
			cbImageList.DataSource = new BindingSource(Util.Instance.CashItemImages, null);
			cbImageList.DisplayMember = "key";
			cbImageList.ValueMember = "value";
			cbImageList.SelectionChangeCommitted += new EventHandler(cbImageList_SelectionChangeCommitted);

			this.pbFullImage.Image = this.cbImageList.SelectedValue as Image;
			this.pbFullImage.Paint += new PaintEventHandler(pbFullImage_Paint);

			this.pbFullImage.MouseMove += new MouseEventHandler(pbFullImage_MouseMove);
			this.pbFullImage.MouseClick += new MouseEventHandler(pbFullImage_MouseClick);

			this.Shown += new EventHandler(FrmCashItem_Shown);
		}

		/// <summary>
		/// 서브 카테고리값 반영
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbMainCategory_SelectedValueChanged(object sender, EventArgs e)
		{
			(this.cbSubCategory.DataSource as DataView).RowFilter =
				string.Format("Step = 1 AND ParentIdx = {0}", (sender as ComboBox).SelectedValue);
		}

		private void pbFullImage_MouseClick(object sender, MouseEventArgs e)
		{
			ImageInfo info = new ImageInfo(mousePoint.X / 70, mousePoint.Y / 70, this.cbImageList.Text);

			pbItemImage.Tag = info;

			if (Util.Instance.CashItemImages.ContainsKey(info.ImageName))
				pbItemImage.Image = UIUtil.Instance.CropImage(Util.Instance.CashItemImages[info.ImageName] as Bitmap, new Rectangle(info.X * 70, info.Y * 70, 70, 70)).GetThumbnailImage(60, 60, null, new IntPtr());
			
			pnlImageSelect.Visible = false;
		}

		private void pbFullImage_MouseMove(object sender, MouseEventArgs e)
		{
			mousePoint = e.Location;
			pbFullImage.Refresh();
		}

		private Point mousePoint = new Point();
		private void pbFullImage_Paint(object sender, PaintEventArgs e)
		{
			for (int y = 0; y < 7; y++)
			{
				for (int x = 0; x < 7; x++)
				{
					if (!(mousePoint.X >= x * 70 && mousePoint.X < (x * 70) + 70 && mousePoint.Y >= y * 70 && mousePoint.Y < (y * 70) + 70))
					{
						using (SolidBrush brush = new SolidBrush(Color.FromArgb(150, Color.Black)))
							e.Graphics.FillRectangle(brush, new Rectangle(x * 70, y * 70, 70, 70));
					}
				}
			}
		}

		private void cbImageList_SelectionChangeCommitted(object sender, EventArgs e)
		{
			this.pbFullImage.Image = (sender as ComboBox).SelectedValue as Image;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.pnlImageSelect.Visible = false;
		}

		/// <summary>
		/// 캐쉬아이템 Time Type 선택시 이벤트 핸들러
		/// 1인경우 기간제 : Time타입을 입력받는다
		/// 2인경우 수량제 : 수량을 입력받는다
		/// 3인경우 무제한 : Time타입을 입력받지 않는다(값은 0)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cbTimeType_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (Convert.ToByte((sender as ComboBox).SelectedValue) == 3)
			{
				this.nUseTime.Value = 0;
				this.nUseTime.ReadOnly = true;
			}
			else
				this.nUseTime.ReadOnly = false;
		}

		/// <summary>
		/// 데이터 그리드뷰 Row changed envent handler. 아이템 리스트에서 아이템 선택시 하단 정보 보여짐
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dgv_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && isShow)
				this.setSelectItem(((DataRowView)((DataGridView)sender).Rows[e.RowIndex].DataBoundItem).Row);
		}

		/// <summary>
		/// 검색된 하단의 아이템 정보중 선택된값 폼에 보여주기
		/// </summary>
		/// <param name="dr"></param>
		private void setSelectItem(DataRow dr)
		{
			this.txtSelectedItem.Text = dr["namestring"].ToString();
			this.txtSelectedItem.Tag = dr["itemno"];
		}

		/// <summary>
		/// /폼 생성 후 실행됨
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FrmCashItem_Shown(object sender, EventArgs e)
		{
			this.isShow = true;
			if (pnlItemList.Controls.Count <= 0)
			{
                this.pnlItemList.Controls.Add(AcItemList.Instance);
			}
			AcItemList.Instance.ListenRowEnter(this.dgv_RowEnter, true);
		}

		public void setInitData(int parentIdx, int idx)
		{
			currentItem = new CashItem();
			this.isModify = false;
			this.btnAdd.Text = "ADD";

			this.pbItemImage.Image = null;
			this.txtItemName.Text = "";
			if (cbMainCategory.Items.Count > 0)
				this.cbMainCategory.SelectedValue = parentIdx;
			if (cbSubCategory.Items.Count > 0)
				this.cbSubCategory.SelectedValue = idx;
			this.nMileage.Value = 0;
			if (cbSaleType.Items.Count > 0)
				this.cbSaleType.SelectedIndex = 0;

			this.txtSelectedItem.Text = "";
			this.txtSelectedItem.Tag = null;
			this.nItemCount.Value = 1;
			dtItems.Rows.Clear();

			if (cbTimeType.Items.Count > 0)
				this.cbTimeType.SelectedIndex = 0;
			this.nUseTime.Value = 0;
			this.nSalePrice.Value = 0;
			this.nDiscount.Value = 0;
			this.nExtendSalePrice.Value = 0;
			this.nExtendDiscount.Value = 0;
			dtPrices.Rows.Clear();
			if (cbSaleStatus.Items.Count > 0)
				this.cbSaleStatus.SelectedIndex = 0;
			if (cbDisplayType.Items.Count > 0)
				this.cbDisplayType.SelectedIndex = 0;
			this.txtDescription.Text = "";
		}

		public void SetItemInfo(CashItem item)
		{
			currentItem = item;
			this.isModify = true;
			this.btnAdd.Text = "MODIFY";

			pbItemImage.Image = UIUtil.Instance.GetCashItemImage(item, 60, 60);	
			pbItemImage.Tag = new ImageInfo((int)item.UVIndex, item.IconPath);
			this.txtItemName.Text = item.ItemName;
			if (cbMainCategory.Items.Count > 0)
			this.cbMainCategory.SelectedValue = (cbMainCategory.DataSource as DataView).Table.Compute("MAX(ParentIdx)", string.Format("Idx={0}", item.CashItemCategoryIdx));
			if (cbSubCategory.Items.Count > 0)
			this.cbSubCategory.SelectedValue = item.CashItemCategoryIdx;
			this.nMileage.Value = item.Mileage;
			if (cbSaleType.Items.Count > 0)
				this.cbSaleType.SelectedValue = item.SaleType;

			this.txtSelectedItem.Text = "";
			this.txtSelectedItem.Tag = null;
			this.nItemCount.Value = 1;
			dtItems.Rows.Clear();
			foreach (CashItemRef citem in item.Refs)
			{
				DataRow dr = dtItems.NewRow();
				dr["Idx"] = citem.Idx;
				dr["CashItemIdx"] = citem.CashItemIdx;
				dr["ItemNo"] = citem.ItemNo;
				dr["ItemName"] = citem.ItemName;
				dr["ItemCount"] = citem.ItemCount;

				dtItems.Rows.Add(dr);
				dr.AcceptChanges();
				if (citem.Data.RowState == DataRowState.Added)
					dr.SetAdded();
			}

			if (cbTimeType.Items.Count > 0)
				this.cbTimeType.SelectedIndex = 0;
			this.nUseTime.Value = 0;
			this.nSalePrice.Value = 0;
			this.nDiscount.Value = 0;
			this.nExtendSalePrice.Value = 0;
			this.nExtendDiscount.Value = 0;
			dtPrices.Rows.Clear();
			foreach (CashItemPrice price in item.Prices)
			{
				DataRow dr = dtPrices.NewRow();
				dr["Idx"] = price.Idx;
				dr["CashItemIdx"] = price.CashItemIdx;
				dr["TimeType"] = price.TimeType;
                dr["TimeTypeString"] = Util.Instance.getTimeTypeString(price.ItemUseTime == 0 ? 3 : Convert.ToInt32(price.TimeType));
				dr["ItemUseTime"] = price.ItemUseTime;
				dr["Cash"] = price.Cash;
				dr["IsDiscount"] = price.IsDiscount;
				dr["DiscountCash"] = price.DiscountCash;
				dr["ExtendCash"] = price.ExtendCash;
				dr["DiscountExtendCash"] = price.DiscountExtendCash;
				dr["IsExtendDiscount"] = price.IsExtendDiscount;
                dr["IsOnlyMileage"] = price.IsOnlyMileage;

				dtPrices.Rows.Add(dr);
				dr.AcceptChanges();
				if (price.Data.RowState == DataRowState.Added)
					dr.SetAdded();
			}
			if (cbSaleStatus.Items.Count > 0)
			this.cbSaleStatus.SelectedValue = item.Status;
			if (cbDisplayType.Items.Count > 0)
			this.cbDisplayType.SelectedValue = item.CashitemDisplayTypeIdx;
			this.txtDescription.Text = item.Description;
		}

		void FrmCashItem_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.isShow = false;
			AcItemList.Instance.ListenRowEnter(this.dgv_RowEnter, false);
		}

		private void btnAddItem_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(this.txtSelectedItem.Text.Trim()))
			{
				int deleteCount = 0;
				if (dtItems.GetChanges(DataRowState.Deleted) != null)
				{
					deleteCount = dtItems.GetChanges(DataRowState.Deleted).Rows.Count;
				}
				if (Convert.ToInt32(this.cbSaleType.SelectedValue) != 3 && dtItems.Rows.Count-deleteCount > 0)
				{
					UIUtil.Instance.SetMessage("package only if multiple items can be registered.", Color.Red);
					return;
				}
				DataRow dr = dtItems.NewRow();
				dr["Idx"] = 0;
				dr["CashItemIdx"] = isModify ? (object)currentItem.Idx : dtCashItem.Compute("MAX(Idx)+1", "");
				dr["ItemNo"] = this.txtSelectedItem.Tag;
				dr["ItemName"] = this.txtSelectedItem.Text;
				dr["ItemCount"] = this.nItemCount.Value;
				dtItems.Rows.Add(dr);
			}
		}
		/// <summary>
		/// 선택된 아이템 삭제
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnItemDelete_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in uItemList.GridView.SelectedRows)
			{
				(row.DataBoundItem as DataRowView).Row.Delete();
			}
		}

		private void btnAddPrice_Click(object sender, EventArgs e)
		{
			if (this.nUseTime.Value == 0 && Convert.ToInt32(this.cbTimeType.SelectedValue) != 3)
			{
				UIUtil.Instance.SetMessage("Please enter the period or count.", Color.Red);
				this.nUseTime.Focus();
				return;
			}
			if (this.nSalePrice.Value == 0)
			{
				UIUtil.Instance.SetMessage("Please enter the price.", Color.Red);
				this.nSalePrice.Focus();
				return;
			}
			if (this.nExtendSalePrice.Value == 0 && Convert.ToInt32(this.cbTimeType.SelectedValue) < 3)
			{
				UIUtil.Instance.SetMessage("Please enter the extend price.", Color.Red);
				this.nExtendSalePrice.Focus();
				return;
			}

			int deleteCount = 0;
			if (dtPrices.GetChanges(DataRowState.Deleted) != null)
			{
				deleteCount = dtPrices.GetChanges(DataRowState.Deleted).Rows.Count;
			}
			if (dtPrices.Rows.Count-deleteCount >= 3)
			{
				UIUtil.Instance.SetMessage("You can register no more than three.", Color.Red);
				return;
			}
			DataRow dr = this.dtPrices.NewRow();
			dr["Idx"] = 0;
			dr["CashItemIdx"] = isModify ? (object)currentItem.Idx : dtCashItem.Compute("MAX(Idx)+1", "");
			dr["TimeType"] = this.cbTimeType.SelectedValue;
			dr["TimeTypeString"] = this.cbTimeType.Text;
			dr["ItemUseTime"] = this.nUseTime.Value;
			dr["Cash"] = this.nSalePrice.Value;
			dr["DiscountCash"] = this.nDiscount.Value;
			dr["IsDiscount"] = this.nDiscount.Value > 0 ? true : false;
			dr["ExtendCash"] = this.nExtendSalePrice.Value;
			dr["DiscountExtendCash"] = this.nExtendDiscount.Value;
			dr["IsExtendDiscount"] = this.nExtendDiscount.Value > 0 ? true : false;
            dr["IsOnlyMileage"] = false;
			this.dtPrices.Rows.Add(dr);
		}

		private void btnPriceDelete_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in uPriceList.GridView.SelectedRows)
			{
				(row.DataBoundItem as DataRowView).Row.Delete();
			}
		}

		private void btnImageSelect_Click(object sender, EventArgs e)
		{
			this.pnlImageSelect.Visible = true;
		}

		/// <summary>
		/// 확인버튼으로 캐시아이템 추가
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (!checkInput())
				return;

			if (isModify)
			{
				currentItem.Data["IconPath"] = "../Data/6_UI/icon/cash/" + (pbItemImage.Tag as ImageInfo).ImageName + ".tga";
				currentItem.Data["UVIndex"] = (pbItemImage.Tag as ImageInfo).UVIndex;
				currentItem.Data["U"] = 7;
				currentItem.Data["V"] = 7;

				currentItem.Data["ItemName"] = this.txtItemName.Text.Trim();
				currentItem.Data["CashItemCategoryIdx"] = this.cbSubCategory.SelectedValue;
				currentItem.Data["Mileage"] = this.nMileage.Value;
				currentItem.Data["SaleType"] = this.cbSaleType.SelectedValue;

				foreach (DataRow child in currentItem.Data.GetChildRows("CASHITEM_REF"))
					if (child.RowState == DataRowState.Added)
						child.Delete();
				foreach (DataRow dr in dtItems.Rows)
				{
					if (dr.RowState == DataRowState.Added)
					{
						currentItem.Data.Table.ChildRelations["CASHITEM_REF"].ChildTable.ImportRow(dr);
					}
					else if (dr.RowState == DataRowState.Deleted)
					{
						dr.RejectChanges();
						DataRow[] drs = dtCashItem.ChildRelations["CASHITEM_REF"].ChildTable.Select(string.Format("Idx = {0}", dr["Idx"]));
						if (drs.Length > 0)
							drs[0].Delete();
						dr.Delete();
					}
				}
				foreach (DataRow child in currentItem.Data.GetChildRows("CASHITEM_PRICE"))
					if (child.RowState == DataRowState.Added)
						child.Delete();
				foreach (DataRow dr in dtPrices.Rows)
				{
					if (dr.RowState == DataRowState.Added)
					{
						dtCashItem.ChildRelations["CASHITEM_PRICE"].ChildTable.ImportRow(dr);
					}
					else if (dr.RowState == DataRowState.Deleted)
					{
						dr.RejectChanges();
						DataRow[] drs = currentItem.Data.Table.ChildRelations["CASHITEM_PRICE"].ChildTable.Select(string.Format("Idx = {0}", dr["Idx"]));
						if (drs.Length > 0)
							drs[0].Delete();
						dr.Delete();
					}
				}
				currentItem.Data["Status"] = this.cbSaleStatus.SelectedValue;
				currentItem.Data["CashItemDisplayTypeIdx"] = this.cbDisplayType.SelectedValue;
				currentItem.Data["Description"] = this.txtDescription.Text.Trim();
			}
			else
			{
				DataRow dr = dtCashItem.NewRow();

				dr["Idx"] = dtCashItem.Compute("MAX(Idx)+1", "");
				dr["CashItemCategoryIdx"] = this.cbSubCategory.SelectedValue;
				dr["CashItemDisplayTypeIdx"] = this.cbDisplayType.SelectedValue;
				dr["DisplayRank"] = dtCashItem.Compute("MAX(DisplayRank)+1", "");
				dr["ItemName"] = this.txtItemName.Text.Trim();
				dr["Status"] = this.cbSaleStatus.SelectedValue;
				dr["Description"] = this.txtDescription.Text.Trim();
				dr["SaleType"] = this.cbSaleType.SelectedValue;
				dr["SaleStartDate"] = DBNull.Value;
				dr["SaleEndDate"] = DBNull.Value;
				dr["Mileage"] = this.nMileage.Value;
				dr["IconPath"] = "../Data/6_UI/icon/cash/" + (pbItemImage.Tag as ImageInfo).ImageName + ".tga";
				dr["U"] = 7;
				dr["V"] = 7;
				dr["UVIndex"] = (pbItemImage.Tag as ImageInfo).UVIndex;
				dr["RegDate"] = DateTime.Now;
				dr["RegIP"] = RennoFen.GMTool.GmClientCommon.Env.Instance.Ip;
				dtCashItem.Rows.Add(dr);

				foreach (DataRow rlDr in dtItems.Rows)
				{
					dtCashItem.ChildRelations["CASHITEM_REF"].ChildTable.ImportRow(rlDr);
				}
				foreach (DataRow rlDr in dtPrices.Rows)
				{
					dtCashItem.ChildRelations["CASHITEM_PRICE"].ChildTable.ImportRow(rlDr);
				}
			}

			this.Close();
		}

		/// <summary>
		/// 입력값 체크
		/// </summary>
		/// <returns></returns>
		private bool checkInput()
		{
			if (this.pbItemImage.Image == null)
			{
				UIUtil.Instance.SetMessage("Please select an image.", Color.Red);
				this.btnImageSelect.Focus();
				return false;
			}
			if (string.IsNullOrEmpty(this.txtItemName.Text.Trim()))
			{
				UIUtil.Instance.SetMessage("Please input Item Name.", Color.Red);
				this.txtItemName.Focus();
				return false;
			}
			if (this.dtItems.Select().Length <= 0)
			{
				UIUtil.Instance.SetMessage("Please add an Item.", Color.Red);
				this.btnAddItem.Focus();
				return false;
			}
			if (this.dtPrices.Select().Length <= 0)
			{
				UIUtil.Instance.SetMessage("Please add an Price.", Color.Red);
				this.btnAddPrice.Focus();
				return false;
			}
			if (string.IsNullOrEmpty(this.txtDescription.Text.Trim()))
			{ 
			    UIUtil.Instance.SetMessage("Please input Description.", Color.Red);
			    this.txtDescription.Focus();
			    return false;
			}
			UIUtil.Instance.SetMessage("", Color.Blue);
			return true;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// 폼 소멸자
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region [ design code ]
		private Panel pnlMain;
		private Panel pnlItemList;
		private ULabel lblItemList;
		private UCommonList uItemList;
		private UButton btnAddItem;
		private UNumberField nItemCount;
		private UTextBox txtSelectedItem;
		private ULabel uLabel1;
		private UCommonList uPriceList;
		private UNumberField nUseTime;
		private ULabel uLabel8;
		private UComboBox cbTimeType;
		private UComboBox cbSubCategory;
		private UComboBox cbMainCategory;
		private ULabel uLabel6;
		private UTextBox txtItemName;
		private ULabel uLabel5;
		private UButton btnItemDelete;
		private ULabel uLabel12;
		private UNumberField nDiscount;
		private ULabel uLabel11;
		private ULabel uLabel10;
		private UNumberField nMileage;
		private ULabel uLabel14;
		private UNumberField nExtendSalePrice;
		private UNumberField nExtendDiscount;
		private ULabel uLabel13;
		private UNumberField nSalePrice;
		private ULabel uLabel18;
		private UComboBox cbDisplayType;
		private ULabel uLabel17;
		private UComboBox cbSaleStatus;
		private UTextBox txtDescription;
		private ULabel uLabel20;
		private UButton btnImageSelect;
		private UButton btnPriceDelete;
		private ULabel uLabel7;
		private UButton btnClose;
		private UButton btnAdd;
		private PictureBox pbItemImage;
		private UButton btnAddPrice;
		private Panel pnlImageSelect;
		private UComboBox cbImageList;
		private PictureBox pbFullImage;
		private ULabel btnCancel;
		private ULabel uLabel2;
		private UComboBox cbSaleType;
		private ULabel uLabel3;

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCashItem));
			this.pnlMain = new Panel();
			this.pnlImageSelect = new Panel();
			this.btnCancel = new ULabel();
			this.cbImageList = new UComboBox();
			this.pbFullImage = new PictureBox();
			this.cbSaleType = new UComboBox();
			this.uLabel3 = new ULabel();
			this.btnAddPrice = new UButton();
			this.uLabel2 = new ULabel();
			this.txtSelectedItem = new UTextBox();

			this.btnClose = new UButton();
			this.nItemCount = new UNumberField();

			this.btnAdd = new UButton();
			this.btnAddItem = new UButton();
			this.pbItemImage = new PictureBox();
			this.uItemList = new UCommonList();
			this.btnPriceDelete = new UButton();
			this.btnItemDelete = new UButton();
			this.uLabel7 = new ULabel();
			this.txtDescription = new UTextBox();
			this.uLabel20 = new ULabel();
			this.btnImageSelect = new UButton();
			this.uLabel18 = new ULabel();
			this.cbDisplayType = new UComboBox();
			this.uLabel17 = new ULabel();
			this.cbSaleStatus = new UComboBox();
			this.uLabel14 = new ULabel();
			this.nExtendSalePrice = new UNumberField();
			this.nExtendDiscount = new UNumberField();
			this.uLabel13 = new ULabel();
			this.nSalePrice = new UNumberField();
			this.uLabel12 = new ULabel();
			this.nDiscount = new UNumberField();
			this.uLabel11 = new ULabel();
			this.uLabel10 = new ULabel();
			this.nMileage = new UNumberField();
			this.uPriceList = new UCommonList();
			this.nUseTime = new UNumberField();
			this.uLabel8 = new ULabel();
			this.cbTimeType = new UComboBox();
			this.cbSubCategory = new UComboBox();
			this.cbMainCategory = new UComboBox();
			this.uLabel6 = new ULabel();
			this.txtItemName = new UTextBox();
			this.uLabel5 = new ULabel();
			this.uLabel1 = new ULabel();
			this.pnlItemList = new Panel();
			this.lblItemList = new ULabel();
			this.pnlMain.SuspendLayout();
			this.pnlImageSelect.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbFullImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbItemImage)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pnlMain.Controls.Add(this.pnlImageSelect);
			this.pnlMain.Controls.Add(this.cbSaleType);
			this.pnlMain.Controls.Add(this.uLabel3);
			this.pnlMain.Controls.Add(this.btnAddPrice);
			this.pnlMain.Controls.Add(this.uLabel2);
			this.pnlMain.Controls.Add(this.txtSelectedItem);

			this.pnlMain.Controls.Add(this.btnClose);
			this.pnlMain.Controls.Add(this.nItemCount);

			this.pnlMain.Controls.Add(this.btnAdd);
			this.pnlMain.Controls.Add(this.btnAddItem);
			this.pnlMain.Controls.Add(this.pbItemImage);
			this.pnlMain.Controls.Add(this.uItemList);
			this.pnlMain.Controls.Add(this.btnPriceDelete);
			this.pnlMain.Controls.Add(this.btnItemDelete);
			this.pnlMain.Controls.Add(this.uLabel7);
			this.pnlMain.Controls.Add(this.txtDescription);
			this.pnlMain.Controls.Add(this.uLabel20);
			this.pnlMain.Controls.Add(this.btnImageSelect);
			this.pnlMain.Controls.Add(this.uLabel18);
			this.pnlMain.Controls.Add(this.cbDisplayType);
			this.pnlMain.Controls.Add(this.uLabel17);
			this.pnlMain.Controls.Add(this.cbSaleStatus);
			this.pnlMain.Controls.Add(this.uLabel14);
			this.pnlMain.Controls.Add(this.nExtendSalePrice);
			this.pnlMain.Controls.Add(this.nExtendDiscount);
			this.pnlMain.Controls.Add(this.uLabel13);
			this.pnlMain.Controls.Add(this.nSalePrice);
			this.pnlMain.Controls.Add(this.uLabel12);
			this.pnlMain.Controls.Add(this.nDiscount);
			this.pnlMain.Controls.Add(this.uLabel11);
			this.pnlMain.Controls.Add(this.uLabel10);
			this.pnlMain.Controls.Add(this.nMileage);
			this.pnlMain.Controls.Add(this.uPriceList);
			this.pnlMain.Controls.Add(this.nUseTime);
			this.pnlMain.Controls.Add(this.uLabel8);
			this.pnlMain.Controls.Add(this.cbTimeType);
			this.pnlMain.Controls.Add(this.cbSubCategory);
			this.pnlMain.Controls.Add(this.cbMainCategory);
			this.pnlMain.Controls.Add(this.uLabel6);
			this.pnlMain.Controls.Add(this.txtItemName);
			this.pnlMain.Controls.Add(this.uLabel5);
			this.pnlMain.Controls.Add(this.uLabel1);
			this.pnlMain.Controls.Add(this.pnlItemList);
			this.pnlMain.Controls.Add(this.lblItemList);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(3, 23);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(603, 603);
			this.pnlMain.TabIndex = 3;
			// 
			// pnlImageSelect
			// 
			this.pnlImageSelect.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pnlImageSelect.Controls.Add(this.btnCancel);
			this.pnlImageSelect.Controls.Add(this.cbImageList);
			this.pnlImageSelect.Controls.Add(this.pbFullImage);
			this.pnlImageSelect.Location = new System.Drawing.Point(0, 0);
			this.pnlImageSelect.Name = "pnlImageSelect";
			this.pnlImageSelect.Size = new System.Drawing.Size(603, 603);
			this.pnlImageSelect.TabIndex = 56;
			this.pnlImageSelect.Visible = false;
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.Transparent;
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.Location = new System.Drawing.Point(540, 7);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(40, 40);
			this.btnCancel.TabIndex = 2;
			// 
			// cbImageList
			// 
			this.cbImageList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbImageList.FormattingEnabled = true;
            this.cbImageList.Location = new System.Drawing.Point(56, 65);
			this.cbImageList.Name = "cbImageList";
			this.cbImageList.Size = new System.Drawing.Size(490, 21);
			this.cbImageList.TabIndex = 1;
			// 
			// pbFullImage
			// 
			this.pbFullImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFullImage.Location = new System.Drawing.Point(56, 92);
			this.pbFullImage.Name = "pbFullImage";
			this.pbFullImage.Size = new System.Drawing.Size(490, 490);
			this.pbFullImage.TabIndex = 0;
			this.pbFullImage.TabStop = false;
			// 
			// cbSaleType
			// 
			this.cbSaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSaleType.FormattingEnabled = true;
			this.cbSaleType.Location = new System.Drawing.Point(391, 85);
			this.cbSaleType.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.cbSaleType.Name = "cbSaleType";
			this.cbSaleType.Size = new System.Drawing.Size(209, 21);
			this.cbSaleType.TabIndex = 57;
			// 
			// uLabel3
			// 
			this.uLabel3.AutoSize = true;
			this.uLabel3.BackColor = System.Drawing.Color.Transparent;
			this.uLabel3.Location = new System.Drawing.Point(324, 88);
			this.uLabel3.Name = "uLabel3";
			this.uLabel3.Size = new System.Drawing.Size(61, 13);
			this.uLabel3.TabIndex = 56;
			this.uLabel3.Text = "Sale Type :";
			// 
			// btnAddPrice
			// 
			this.btnAddPrice.BackColor = System.Drawing.SystemColors.Control;
			this.btnAddPrice.Location = new System.Drawing.Point(547, 242);
			this.btnAddPrice.Name = "btnAddPrice";
			this.btnAddPrice.Size = new System.Drawing.Size(53, 67);
			this.btnAddPrice.TabIndex = 55;
			this.btnAddPrice.Text = "Add Price";
			this.btnAddPrice.UseVisualStyleBackColor = false;
			this.btnAddPrice.Click += new System.EventHandler(this.btnAddPrice_Click);
			// 
			// uLabel2
			// 
			this.uLabel2.AutoSize = true;
			this.uLabel2.BackColor = System.Drawing.Color.Transparent;
			this.uLabel2.Location = new System.Drawing.Point(254, 113);
			this.uLabel2.Name = "uLabel2";
			this.uLabel2.Size = new System.Drawing.Size(80, 13);
			this.uLabel2.TabIndex = 10;
			this.uLabel2.Text = "Selected Item :";
			// 
			// txtSelectedItem
			// 
			this.txtSelectedItem.BackColor = System.Drawing.SystemColors.Window;
			this.txtSelectedItem.Location = new System.Drawing.Point(340, 110);
			this.txtSelectedItem.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.txtSelectedItem.Name = "txtSelectedItem";
			this.txtSelectedItem.ReadOnly = true;
			this.txtSelectedItem.Size = new System.Drawing.Size(167, 21);
			this.txtSelectedItem.TabIndex = 11;
			// 
			// btnClose
			// 
			this.btnClose.BackColor = System.Drawing.SystemColors.Control;
			this.btnClose.Location = new System.Drawing.Point(430, 575);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(170, 23);
			this.btnClose.TabIndex = 54;
			this.btnClose.Text = "CLOSE";
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// nItemCount
			// 
			this.nItemCount.BackColor = System.Drawing.SystemColors.Window;
			this.nItemCount.Location = new System.Drawing.Point(513, 110);
			this.nItemCount.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.nItemCount.MaxLength = 10;
			this.nItemCount.MaxValue = 999;
			this.nItemCount.MinValue = 1;
			this.nItemCount.Name = "nItemCount";
			this.nItemCount.Size = new System.Drawing.Size(33, 21);
			this.nItemCount.TabIndex = 13;
			this.nItemCount.Text = "1";
			this.nItemCount.Value = 1;
			// 
			// btnAdd
			// 
			this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
			this.btnAdd.Location = new System.Drawing.Point(254, 575);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(170, 23);
			this.btnAdd.TabIndex = 53;
			this.btnAdd.Text = "ITEM ADD";
			this.btnAdd.UseVisualStyleBackColor = false;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnAddItem
			// 
			this.btnAddItem.BackColor = System.Drawing.SystemColors.Control;
			this.btnAddItem.Location = new System.Drawing.Point(552, 109);
			this.btnAddItem.Name = "btnAddItem";
			this.btnAddItem.Size = new System.Drawing.Size(48, 21);
			this.btnAddItem.TabIndex = 14;
			this.btnAddItem.Text = "Add";
			this.btnAddItem.UseVisualStyleBackColor = false;
			this.btnAddItem.Click += new System.EventHandler(this.btnAddItem_Click);
			// 
			// pbItemImage
			// 
			this.pbItemImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbItemImage.Location = new System.Drawing.Point(257, 18);
			this.pbItemImage.Name = "pbItemImage";
			this.pbItemImage.Size = new System.Drawing.Size(60, 60);
			this.pbItemImage.TabIndex = 52;
			this.pbItemImage.TabStop = false;
			// 
			// uItemList
			// 
			this.uItemList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.uItemList.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.uItemList.Location = new System.Drawing.Point(257, 132);
			this.uItemList.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.uItemList.Name = "uItemList";
			this.uItemList.Size = new System.Drawing.Size(343, 83);
			this.uItemList.TabIndex = 15;
			// 
			// btnPriceDelete
			// 
			this.btnPriceDelete.BackColor = System.Drawing.SystemColors.Control;
			this.btnPriceDelete.Location = new System.Drawing.Point(257, 410);
			this.btnPriceDelete.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.btnPriceDelete.Name = "btnPriceDelete";
			this.btnPriceDelete.Size = new System.Drawing.Size(343, 21);
			this.btnPriceDelete.TabIndex = 51;
			this.btnPriceDelete.Text = "Selected Price Delete";
			this.btnPriceDelete.UseVisualStyleBackColor = false;
			this.btnPriceDelete.Click += new System.EventHandler(this.btnPriceDelete_Click);
			// 
			// btnItemDelete
			// 
			this.btnItemDelete.BackColor = System.Drawing.SystemColors.Control;
			this.btnItemDelete.Location = new System.Drawing.Point(257, 217);
			this.btnItemDelete.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.btnItemDelete.Name = "btnItemDelete";
			this.btnItemDelete.Size = new System.Drawing.Size(343, 21);
			this.btnItemDelete.TabIndex = 17;
			this.btnItemDelete.Text = "Selected Item Delete";
			this.btnItemDelete.UseVisualStyleBackColor = false;
			this.btnItemDelete.Click += new System.EventHandler(this.btnItemDelete_Click);
			// 
			// uLabel7
			// 
			this.uLabel7.AutoSize = true;
			this.uLabel7.BackColor = System.Drawing.Color.Transparent;
			this.uLabel7.Location = new System.Drawing.Point(410, 291);
			this.uLabel7.Name = "uLabel7";
			this.uLabel7.Size = new System.Drawing.Size(55, 13);
			this.uLabel7.TabIndex = 50;
			this.uLabel7.Text = "Discount :";
			// 
			// txtDescription
			// 
			this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
			this.txtDescription.Location = new System.Drawing.Point(327, 456);
			this.txtDescription.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDescription.Size = new System.Drawing.Size(273, 115);
			this.txtDescription.TabIndex = 49;
			// 
			// uLabel20
			// 
			this.uLabel20.AutoSize = true;
			this.uLabel20.BackColor = System.Drawing.Color.Transparent;
			this.uLabel20.Location = new System.Drawing.Point(254, 459);
			this.uLabel20.Name = "uLabel20";
			this.uLabel20.Size = new System.Drawing.Size(67, 13);
			this.uLabel20.TabIndex = 48;
			this.uLabel20.Text = "Description :";
			// 
			// btnImageSelect
			// 
			this.btnImageSelect.BackColor = System.Drawing.SystemColors.Control;
			this.btnImageSelect.Location = new System.Drawing.Point(257, 82);
			this.btnImageSelect.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.btnImageSelect.Name = "btnImageSelect";
			this.btnImageSelect.Size = new System.Drawing.Size(60, 21);
			this.btnImageSelect.TabIndex = 47;
			this.btnImageSelect.Text = "Select";
			this.btnImageSelect.UseVisualStyleBackColor = false;
			this.btnImageSelect.Click += new System.EventHandler(this.btnImageSelect_Click);
			// 
			// uLabel18
			// 
			this.uLabel18.AutoSize = true;
			this.uLabel18.BackColor = System.Drawing.Color.Transparent;
			this.uLabel18.Location = new System.Drawing.Point(425, 436);
			this.uLabel18.Name = "uLabel18";
			this.uLabel18.Size = new System.Drawing.Size(75, 13);
			this.uLabel18.TabIndex = 44;
			this.uLabel18.Text = "Display Type :";
			// 
			// cbDisplayType
			// 
			this.cbDisplayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDisplayType.FormattingEnabled = true;
			this.cbDisplayType.Location = new System.Drawing.Point(506, 433);
			this.cbDisplayType.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.cbDisplayType.Name = "cbDisplayType";
			this.cbDisplayType.Size = new System.Drawing.Size(94, 21);
			this.cbDisplayType.TabIndex = 43;
			// 
			// uLabel17
			// 
			this.uLabel17.AutoSize = true;
			this.uLabel17.BackColor = System.Drawing.Color.Transparent;
			this.uLabel17.Location = new System.Drawing.Point(254, 436);
			this.uLabel17.Name = "uLabel17";
			this.uLabel17.Size = new System.Drawing.Size(68, 13);
			this.uLabel17.TabIndex = 42;
			this.uLabel17.Text = "Sale Status :";
			// 
			// cbSaleStatus
			// 
			this.cbSaleStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSaleStatus.FormattingEnabled = true;
			this.cbSaleStatus.Location = new System.Drawing.Point(326, 433);
			this.cbSaleStatus.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.cbSaleStatus.Name = "cbSaleStatus";
			this.cbSaleStatus.Size = new System.Drawing.Size(93, 21);
			this.cbSaleStatus.TabIndex = 41;
			// 
			// uLabel14
			// 
			this.uLabel14.AutoSize = true;
			this.uLabel14.BackColor = System.Drawing.Color.Transparent;
			this.uLabel14.Location = new System.Drawing.Point(254, 291);
			this.uLabel14.Name = "uLabel14";
			this.uLabel14.Size = new System.Drawing.Size(74, 13);
			this.uLabel14.TabIndex = 39;
			this.uLabel14.Text = "Extend Price :";
			// 
			// nExtendSalePrice
			// 
			this.nExtendSalePrice.BackColor = System.Drawing.SystemColors.Window;
			this.nExtendSalePrice.Location = new System.Drawing.Point(334, 288);
			this.nExtendSalePrice.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.nExtendSalePrice.MaxLength = 10;
			this.nExtendSalePrice.MaxValue = int.MaxValue;
			this.nExtendSalePrice.MinValue = 0;
			this.nExtendSalePrice.Name = "nExtendSalePrice";
			this.nExtendSalePrice.Size = new System.Drawing.Size(70, 21);
			this.nExtendSalePrice.TabIndex = 38;
			this.nExtendSalePrice.Text = "0";
			this.nExtendSalePrice.Value = 0;
			// 
			// nExtendDiscount
			// 
			this.nExtendDiscount.BackColor = System.Drawing.SystemColors.Window;
			this.nExtendDiscount.Location = new System.Drawing.Point(471, 288);
			this.nExtendDiscount.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.nExtendDiscount.MaxLength = 10;
			this.nExtendDiscount.MaxValue = int.MaxValue;
			this.nExtendDiscount.MinValue = 0;
			this.nExtendDiscount.Name = "nExtendDiscount";
			this.nExtendDiscount.Size = new System.Drawing.Size(70, 21);
			this.nExtendDiscount.TabIndex = 36;
			this.nExtendDiscount.Text = "0";
			this.nExtendDiscount.Value = 0;
			// 
			// uLabel13
			// 
			this.uLabel13.AutoSize = true;
			this.uLabel13.BackColor = System.Drawing.Color.Transparent;
			this.uLabel13.Location = new System.Drawing.Point(268, 268);
			this.uLabel13.Name = "uLabel13";
			this.uLabel13.Size = new System.Drawing.Size(60, 13);
			this.uLabel13.TabIndex = 35;
			this.uLabel13.Text = "Sale Price :";
			// 
			// nSalePrice
			// 
			this.nSalePrice.BackColor = System.Drawing.SystemColors.Window;
			this.nSalePrice.Location = new System.Drawing.Point(334, 265);
			this.nSalePrice.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.nSalePrice.MaxLength = 10;
			this.nSalePrice.MaxValue = int.MaxValue;
			this.nSalePrice.MinValue = 0;
			this.nSalePrice.Name = "nSalePrice";
			this.nSalePrice.Size = new System.Drawing.Size(70, 21);
			this.nSalePrice.TabIndex = 34;
			this.nSalePrice.Text = "0";
			this.nSalePrice.Value = 0;
			// 
			// uLabel12
			// 
			this.uLabel12.AutoSize = true;
			this.uLabel12.BackColor = System.Drawing.Color.Transparent;
			this.uLabel12.Location = new System.Drawing.Point(410, 268);
			this.uLabel12.Name = "uLabel12";
			this.uLabel12.Size = new System.Drawing.Size(55, 13);
			this.uLabel12.TabIndex = 33;
			this.uLabel12.Text = "Discount :";
			// 
			// nDiscount
			// 
			this.nDiscount.BackColor = System.Drawing.SystemColors.Window;
			this.nDiscount.Location = new System.Drawing.Point(471, 265);
			this.nDiscount.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.nDiscount.MaxLength = 10;
			this.nDiscount.MaxValue = int.MaxValue;
			this.nDiscount.MinValue = 0;
			this.nDiscount.Name = "nDiscount";
			this.nDiscount.Size = new System.Drawing.Size(70, 21);
			this.nDiscount.TabIndex = 32;
			this.nDiscount.Text = "0";
			this.nDiscount.Value = 0;
			// 
			// uLabel11
			// 
			this.uLabel11.AutoSize = true;
			this.uLabel11.BackColor = System.Drawing.Color.Transparent;
			this.uLabel11.Location = new System.Drawing.Point(582, 65);
			this.uLabel11.Name = "uLabel11";
			this.uLabel11.Size = new System.Drawing.Size(18, 13);
			this.uLabel11.TabIndex = 31;
			this.uLabel11.Text = "%";
			// 
			// uLabel10
			// 
			this.uLabel10.AutoSize = true;
			this.uLabel10.BackColor = System.Drawing.Color.Transparent;
			this.uLabel10.Location = new System.Drawing.Point(324, 65);
			this.uLabel10.Name = "uLabel10";
			this.uLabel10.Size = new System.Drawing.Size(50, 13);
			this.uLabel10.TabIndex = 30;
			this.uLabel10.Text = "Mileage :";
			// 
			// nMileage
			// 
			this.nMileage.BackColor = System.Drawing.SystemColors.Window;
			this.nMileage.Location = new System.Drawing.Point(380, 62);
			this.nMileage.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.nMileage.MaxLength = 10;
			this.nMileage.MaxValue = int.MaxValue;
			this.nMileage.MinValue = 0;
			this.nMileage.Name = "nMileage";
			this.nMileage.Size = new System.Drawing.Size(196, 21);
			this.nMileage.TabIndex = 29;
			this.nMileage.Text = "0";
			this.nMileage.Value = 0;
			// 
			// uPriceList
			// 
			this.uPriceList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.uPriceList.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.uPriceList.Location = new System.Drawing.Point(257, 311);
			this.uPriceList.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.uPriceList.Name = "uPriceList";
			this.uPriceList.Size = new System.Drawing.Size(343, 97);
			this.uPriceList.TabIndex = 28;
			// 
			// nUseTime
			// 
			this.nUseTime.BackColor = System.Drawing.SystemColors.Window;
			this.nUseTime.Location = new System.Drawing.Point(444, 242);
			this.nUseTime.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.nUseTime.MaxLength = 10;
			this.nUseTime.MaxValue = int.MaxValue;
			this.nUseTime.MinValue = 0;
			this.nUseTime.Name = "nUseTime";
			this.nUseTime.ReadOnly = true;
			this.nUseTime.Size = new System.Drawing.Size(97, 21);
			this.nUseTime.TabIndex = 26;
			this.nUseTime.Text = "0";
			this.nUseTime.Value = 0;
			// 
			// uLabel8
			// 
			this.uLabel8.AutoSize = true;
			this.uLabel8.BackColor = System.Drawing.Color.Transparent;
			this.uLabel8.Location = new System.Drawing.Point(292, 245);
			this.uLabel8.Name = "uLabel8";
			this.uLabel8.Size = new System.Drawing.Size(36, 13);
			this.uLabel8.TabIndex = 25;
			this.uLabel8.Text = "Time :";
			// 
			// cbTimeType
			// 
			this.cbTimeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTimeType.FormattingEnabled = true;
			this.cbTimeType.Location = new System.Drawing.Point(334, 242);
			this.cbTimeType.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.cbTimeType.Name = "cbTimeType";
			this.cbTimeType.Size = new System.Drawing.Size(104, 21);
			this.cbTimeType.TabIndex = 24;
			// 
			// cbSubCategory
			// 
			this.cbSubCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSubCategory.FormattingEnabled = true;
			this.cbSubCategory.Location = new System.Drawing.Point(497, 39);
			this.cbSubCategory.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.cbSubCategory.Name = "cbSubCategory";
			this.cbSubCategory.Size = new System.Drawing.Size(103, 21);
			this.cbSubCategory.TabIndex = 23;
			// 
			// cbMainCategory
			// 
			this.cbMainCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMainCategory.FormattingEnabled = true;
			this.cbMainCategory.Location = new System.Drawing.Point(389, 39);
			this.cbMainCategory.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.cbMainCategory.Name = "cbMainCategory";
			this.cbMainCategory.Size = new System.Drawing.Size(102, 21);
			this.cbMainCategory.TabIndex = 21;
			// 
			// uLabel6
			// 
			this.uLabel6.AutoSize = true;
			this.uLabel6.BackColor = System.Drawing.Color.Transparent;
			this.uLabel6.Location = new System.Drawing.Point(324, 42);
			this.uLabel6.Name = "uLabel6";
			this.uLabel6.Size = new System.Drawing.Size(59, 13);
			this.uLabel6.TabIndex = 20;
			this.uLabel6.Text = "Category :";
			// 
			// txtItemName
			// 
			this.txtItemName.BackColor = System.Drawing.SystemColors.Window;
			this.txtItemName.Location = new System.Drawing.Point(396, 16);
			this.txtItemName.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.txtItemName.Name = "txtItemName";
			this.txtItemName.Size = new System.Drawing.Size(204, 21);
			this.txtItemName.TabIndex = 19;
			// 
			// uLabel5
			// 
			this.uLabel5.AutoSize = true;
			this.uLabel5.BackColor = System.Drawing.Color.Transparent;
			this.uLabel5.Location = new System.Drawing.Point(324, 19);
			this.uLabel5.Name = "uLabel5";
			this.uLabel5.Size = new System.Drawing.Size(66, 13);
			this.uLabel5.TabIndex = 18;
			this.uLabel5.Text = "Item Name :";
			// 
			// uLabel1
			// 
			this.uLabel1.AutoSize = true;
			this.uLabel1.BackColor = System.Drawing.Color.Transparent;
			this.uLabel1.Location = new System.Drawing.Point(261, 2);
			this.uLabel1.Name = "uLabel1";
			this.uLabel1.Size = new System.Drawing.Size(88, 13);
			this.uLabel1.TabIndex = 9;
			this.uLabel1.Text = "Item Information";
			// 
			// pnlItemList
			// 
			this.pnlItemList.Location = new System.Drawing.Point(6, 18);
			this.pnlItemList.Name = "pnlItemList";
			this.pnlItemList.Size = new System.Drawing.Size(242, 580);
			this.pnlItemList.TabIndex = 8;
			// 
			// lblItemList
			// 
			this.lblItemList.AutoSize = true;
			this.lblItemList.BackColor = System.Drawing.Color.Transparent;
			this.lblItemList.Location = new System.Drawing.Point(2, 2);
			this.lblItemList.Name = "lblItemList";
			this.lblItemList.Size = new System.Drawing.Size(48, 13);
			this.lblItemList.TabIndex = 7;
			this.lblItemList.Text = "Item List";
			// 
			// FrmCashItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(609, 629);
			this.Controls.Add(this.pnlMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCashItem";
			this.Text = "Cash Item";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmCashItem_FormClosed);
			this.Controls.SetChildIndex(this.pnlMain, 0);
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.pnlImageSelect.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbFullImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbItemImage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
