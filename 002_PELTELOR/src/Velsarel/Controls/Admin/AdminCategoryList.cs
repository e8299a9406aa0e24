/*
 * Shows the child categories of one parent in a paged repeater and lets an admin delete them one
 * row at a time or in bulk from posted checkbox ids. InitSkin first checks the login session, then
 * finds the skin's repeater, delete button and pager, wires their events and binds the first page.
 * Both delete paths reuse the one CategoryModel field, setting only CategoryID before each
 * CategoryBill.CategoryDelete call, and both call DataBinder again afterwards so the shown page
 * matches the table.
 */
using System;
using System.Web;
using TongZhuang.Bill;
using Velsarel.Model;
using Velsarel.Bill;


using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using Job007.Common;

using WebControls;


namespace Velsarel.Controls.Admin
{
	public class AdminCategoryList:SkinnedJobWebControl
	{
		private string skinFileName = "manage/AdminCategoryList.ascx";

		private WebContexts webContext=new WebContexts();
		private CategoryBill CategoryBill = new CategoryBill();
		private CategoryModel CategoryModel = new CategoryModel();
		protected CustomRepeater DataList1;
		protected WebControls.ConfirmButton Delete;
		protected WebControls.Pager Page1;


		public AdminCategoryList():base()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
		}

		#region Properties
		#endregion

		#region Page function
		#endregion

		#region Event handling function

		protected override void InitSkin(Control skin)
		{
			if(HttpContext.Current.Session["CookieUserId"]==null)
			{
				Globals.AlertMessage("请先登陆!",true,"Login.aspx");
			}
			
			DataList1 = (CustomRepeater)skin.FindControl("DataList1");
			DataList1.ItemCommand +=new RepeaterCommandEventHandler(DataList1_ItemCommand);

			Delete= (WebControls.ConfirmButton) skin.FindControl("Delete");
			Delete.Click +=new System.EventHandler(Delete_Click);

			Page1= (WebControls.Pager) skin.FindControl("Page1");
			// Binding here fills the list on a plain load; the delete handlers bind again after
			// they change data.
			DataBinder();
		}

		private void DataList1_ItemCommand(object sender, RepeaterCommandEventArgs e)
		{
			// The row's hidden ID literal carries the category id as text; Convert.ToInt32 throws
			// if it is empty or not a number.
			Literal ID = (Literal)e.Item.FindControl("ID");
			switch (e.CommandName)
			{
				case "Delete":		//删除
					CategoryModel.CategoryID = Convert.ToInt32(ID.Text);
					CategoryBill.CategoryDelete(CategoryModel);

					DataBinder();
					break;
			}
		}

        private void Delete_Click(object sender, System.EventArgs e)
        {
            // Same-named checkboxes arrive as one comma-joined form value, so "3,7,12" deletes
            // three categories in turn.
            string DeleteList = System.Web.HttpContext.Current.Request.Form["id"];
            // With no ids posted nothing is deleted and the list is not rebound.
            if (DeleteList != String.Empty && DeleteList != null)
            {
                string[] Id = DeleteList.Split(Convert.ToChar(","));
                for (int i = 0; i < Id.Length; i++)
                {
                    CategoryModel.CategoryID = Convert.ToInt32(Id[i]);
                    CategoryBill.CategoryDelete(CategoryModel);
                }
                DataBinder();
            }
        }

		private void DataBinder()
		{
			// 每页记录数。
            int PageSize = 12;
			int RecordCount = 0;
			// The filter text is built as Parent='<parent>', for example Parent='5'; RecordCount
			// comes back as the total of matching rows, not the rows on this page, and drives the
			// pager.
			DataList1.DataSource = CategoryBill.CategoryReturnTable(string.Format("Parent='{0}'",webContext.Parent),webContext.Page ,PageSize, "CategoryID DESC", out RecordCount );
			DataList1.DataBind();
			// With zero matches the pager is hidden rather than shown with no pages.
			if(RecordCount>0)
			{
				Page1.Visible = true;
				Page1.RecordCount = RecordCount;
				Page1.PageSize = PageSize;
			}
			else Page1.Visible = false;
		}
	
		#endregion
	}
}
