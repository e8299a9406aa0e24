/*
 * Admin list of the detail rows that belong to one info record, named by the InfoID query value.
 * InitSkin parses InfoID, finds the skin controls, wires the row Delete command and the batch
 * Delete button, and shows the record's title. It then calls DataBinder, which fills the repeater
 * one page at a time and drives the pager. Both delete paths call DataBinder again, so the list
 * shows the removal in the same response.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Job007.Common;
using Bill = Velsarel.Bill;
using Model = Velsarel.Model;
using WebControls;

namespace Velsarel.Controls.Admin
{
    public class Admin_InfoDetail_List : SkinnedJobWebControl
    {
        private string skinFileName = "manage/Admin_InfoDetail_List.ascx";
        WebContext webContext = new WebContext();
        protected System.Web.UI.WebControls.Repeater DataList1;
        protected WebControls.ConfirmButton Delete;

        protected WebControls.Pager Page1;
        protected System.Web.UI.WebControls.Label InfoTitle;
        Bill.DetailBill DetailBill = new Bill.DetailBill();
        Model.DetailModel DetailModel = new Model.DetailModel();

        Bill.InfoPictureBill InfoPictureBill = new Velsarel.Bill.InfoPictureBill();
        Model.InfoPictureModel InfoPictureMode = new Model.InfoPictureModel();

        /// <summary>
        /// Holds the parsed InfoID as text, or "0". It is set in InitSkin and read by DataBinder
        /// and the title query, so InitSkin must run before DataBinder.
        /// </summary>
        string infoID = "";

        public Admin_InfoDetail_List()
        {
            // Field initializers run before the constructor body, so this test always sees the
            // non-empty default and always assigns it.
            if (this.skinFileName != "")
                this.SkinFileName = this.skinFileName;
        }
        protected override void InitSkin(Control skin)
        {
            int parsedInfoId;
            // A missing or non-numeric InfoID becomes "0": "12x" gives "0" and "12" gives "12".
            // The value spliced into the where clauses is therefore always an integer.
            infoID = int.TryParse(WebContext.GetQueryString("InfoID", true), out parsedInfoId) ? parsedInfoId.ToString() : "0";

            this.InfoTitle = (System.Web.UI.WebControls.Label)skin.FindControl("InfoTitle");
            this.DataList1 = (System.Web.UI.WebControls.Repeater)skin.FindControl("DataList1");
            this.DataList1.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.DataList1_ItemCommand);

            this.Delete = (ConfirmButton)skin.FindControl("Delete");
            this.Delete.Click += new System.EventHandler(this.Delete_Click);


            this.Page1 = (Pager)skin.FindControl("Page1");

            Bill.InfoBill infoBill = new Velsarel.Bill.InfoBill();
            // The table name comes from the category lookup on the ParentId query value. The
            // record is then fetched by ID, and only its Title is shown.
            this.InfoTitle.Text = infoBill.GetRecord(new Bill.CategoryBill().GetTableNameByParentId(WebContext.GetQueryString("ParentId", true), 1), "*", "ID=" + infoID).Title;

            this.DataBinder();
        }
        private void DataBinder()
        {
            int iPageSize = 12; //每页记录数
            int iRecordCount = 0;
            // Asks for one page of this info's rows, oldest PostDate first, at 12 rows per page.
            // The page comes from the Page query value (default 1), and iRecordCount receives the
            // total across all pages.
            DataList1.DataSource = this.DetailBill.ListReturnTable("Table_InfoDetail", " infoID=" + infoID, WebContext.GetQueryInt("Page", 1), iPageSize, "PostDate asc", out iRecordCount);
            DataList1.DataBind();
            // The pager is hidden when there are no rows. Otherwise it gets the total and the page
            // size and lays out its links from them.
            if (iRecordCount > 0)
            {
                this.Page1.Visible = true;
                this.Page1.RecordCount = iRecordCount;
                this.Page1.PageSize = iPageSize;
            }
            else
                this.Page1.Visible = false;
        }
        /// <summary>
        /// DataList项目集命令事件。
        /// </summary>
        void DataList1_ItemCommand(object sender, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
        {
            // The row's ID literal supplies the key. Only the Delete command is acted on; other
            // command names do nothing.
            System.Web.UI.WebControls.Literal ID = (System.Web.UI.WebControls.Literal)e.Item.FindControl("ID");
            switch (e.CommandName)
            {
                case "Delete":
                    DetailModel.ID = ID.Text;
                    // Unlike the batch path, this removes only the detail row and makes no
                    // matching InfoPicture delete.
                    DetailBill.Table_InfoDetailDelete(DetailModel);
                    this.DataBinder();
                    break;
            }
        }

        //批量删除
        void Delete_Click(object sender, System.EventArgs e)
        {
            // Expects a comma-separated list of ids: "4,7" deletes rows 4 and 7 and their
            // pictures. Each entry is used exactly as posted, without trimming.
            string strItemID = WebContext.GetFormString("id", true);
            if (strItemID != string.Empty && strItemID != null)
            {
                string[] listId = strItemID.Split(',');
                for (int i = 0; i < listId.Length; i++)
                {
                    DetailModel.ID = listId[i];
                    DetailBill.Table_InfoDetailDelete(DetailModel);
                    // The same id keys the picture delete, so pictures are tied to the detail row
                    // through InfoId. DetailModel and InfoPictureMode are fields reused on every
                    // pass.
                    InfoPictureMode.InfoId = DetailModel.ID;
                    InfoPictureBill.Table_InfoPictureDelete(InfoPictureMode);
                }
                this.DataBinder();
            }
        }
    }
}
