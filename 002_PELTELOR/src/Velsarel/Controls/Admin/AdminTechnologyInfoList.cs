/*
 * An admin list of technology info records with filtering, paging and bulk deletion. InitSkin
 * calls AlertMessage with Login.aspx when the session has no CookieUserId. It then wires the query
 * and delete buttons and binds the list at once. DataBinder builds a WHERE clause from the hidden
 * category value and the title box, and asks ListBill for one page of Table_TechnologyInfo. Both
 * button handlers end by calling DataBinder again, so the list reflects the current filters and
 * data.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Velsarel.Dbclass;
using Velsarel.Dbclass.Da;
using Velsarel.Bill;
using TongZhuang.Bill;
namespace Velsarel.Controls.Admin
{
    public class AdminTechnologyInfoList : SkinnedJobWebControl
    {
        private string skinFileName = "manage/AdminTechnologyInfoList.ascx";
        private TongZhuang.Bill.WebContexts webContext = new TongZhuang.Bill.WebContexts();
        private Velsarel.Model.Table_InfoModel Table_InfoModel = new Velsarel.Model.Table_InfoModel();
        private InfoBill InfoBill = new InfoBill();
        private ListBill ListBill = new ListBill();
        private CategoryBill CategoryBill = new CategoryBill();
        private string id = "0";
        HiddenField CategoryValue;
		TextBox CategoryName, Title;
		protected WebControls.CustomRepeater DataList1;
        Button btnQuery;
		protected WebControls.ConfirmButton Delete;
		protected WebControls.Pager Page1;
		
        public AdminTechnologyInfoList()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
        }
            		
		protected override void InitSkin(Control skin)
		{
            if (HttpContext.Current.Session["CookieUserId"] == null)
            {
                Velsarel.Bill.Globals.AlertMessage("请先登陆!", true, "Login.aspx");
            }
			CategoryValue=(HiddenField)skin.FindControl("CategoryValue");
			CategoryName=(TextBox)skin.FindControl("CategoryName");
			Title=(TextBox)skin.FindControl("Title");
			DataList1=(WebControls.CustomRepeater)skin.FindControl("DataList1");
            btnQuery = (Button)skin.FindControl("btnQuery");
			btnQuery.Click +=new EventHandler(btnQuery_Click);
			Delete =(WebControls.ConfirmButton)skin.FindControl("Delete");
			Delete.Click +=new EventHandler(Delete_Click);
			Page1=(WebControls.Pager)skin.FindControl("Page1");
			DataBinder();
		}
		private void btnQuery_Click(object sender, EventArgs e)
		{
			DataBinder();
		}

		private void Delete_Click(object sender, EventArgs e)
		{
            // The posted form field "id" holds the checked record ids joined by commas; for
            // example, "12,15" deletes 12 and then 15, with one call each. If the field is missing
            // or empty, nothing happens, not even a rebind.
            string strDelect = HttpContext.Current.Request.Form["id"];
            if (strDelect != string.Empty && strDelect != null)
            {
                foreach (string strId in strDelect.Split(','))
                {
                    Table_InfoModel.ID = strId;
                    // The table name is looked up again on every iteration, and the id field
                    // passed here stays "0".
                    InfoBill.Table_InfoDelete(this.Table_InfoModel, CategoryBill.GetTableNameByParentId("3", 2), id);
                }
                DataBinder();
            }
		}
        private void DataBinder()
        {
            // Quotes in user input are doubled before they are embedded, so a title of Tom's
            // becomes Title LIKE '%Tom''s%'. With both filters set the clause reads
            // CategoryID='..' AND Title LIKE '%..%'; with neither set it stays empty.
            string strWhere = "";
            if (CategoryValue.Value.Trim() != string.Empty)
            {
                strWhere += string.Format("CategoryID='{0}'", CategoryValue.Value.Trim().Replace("'", "''"));
            }
            if (Title.Text.Trim() != string.Empty)
            {
                if (strWhere.Trim() != string.Empty) strWhere += " AND ";
                strWhere += string.Format("Title LIKE '%{0}%'", Title.Text.Trim().Replace("'", "''"));
            }
            int pageSize = 20;
            int totalRecords = 0;
            // webContext.Page selects the page, with 20 rows per page and the newest PostDate
            // first. totalRecords comes back by ref with the full match count, which sizes the
            // pager.
            DataList1.DataSource = ListBill.ListReturnTable("Table_TechnologyInfo", strWhere, webContext.Page, pageSize, "PostDate DESC", ref totalRecords);
            DataList1.DataBind();
            // With no matches the pager is hidden rather than showing an empty page range.
            if (totalRecords > 0)
            {
                Page1.Visible = true;
                Page1.RecordCount = totalRecords;
                Page1.PageSize = pageSize;
            }
            else
                Page1.Visible = false;
        }
	}
}
