/*
 * An admin list of info records, each stored in a table chosen from the ParentId query string
 * through CategoryBill.GetTableNameByParentId. InitSkin finds the controls, wires the query and
 * delete buttons, sets the heading literal and binds the first page. DataBinder builds a WHERE
 * clause from the category and title inputs, fetches a 20-row page ordered by infoid DESC, and
 * shows the pager only when there are records. Delete_Click removes each posted ID and then
 * rebinds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Velsarel.Bill;
using Velsarel.Model;
using TongZhuang.Bill;

namespace Velsarel.Controls.Admin
{
	public class AdminGqInfoList : SkinnedJobWebControl
	{
		protected WebControls.CustomRepeater DataList1;
		#region 经要控件
		protected WebControls.ConfirmButton Delete;
		private TextBox CategoryName;
		private HiddenField CategoryValue;
		private TextBox Title;
		private Button btnQuery;
		private Literal literal_cateogryname;
		protected WebControls.Pager Page1;
		#endregion

		#region 变量定义
		private string skinFileName = "manage/AdminGqInfoList.ascx";
		/// <summary>
		/// Supplies webContext.Page, the page number passed to ListReturnTable.
		/// </summary>
		private WebContexts webContext = new WebContexts();
		Table_InfoModel Table_InfoModel = new Table_InfoModel();
		InfoBill InfoBill = new InfoBill();
		ListBill ListBill = new ListBill();
		CategoryBill CategoryBill = new CategoryBill();
		private string id = "0";
		#endregion

		#region 构造函数
		public AdminGqInfoList()
		{
			if( SkinFileName == null )
				SkinFileName = skinFileName;
		}
		#endregion

		#region 页面加载对象

		protected override void InitSkin( Control skin )
		{

			if (HttpContext.Current.Session["CookieUserId"] == null) 
			{
				Globals.AlertMessage("请先登陆!",true,"Login.aspx");
			}

			literal_cateogryname = (Literal)skin.FindControl("literal_cateogryname");
			CategoryValue = (HiddenField)skin.FindControl("CategoryValue");
			CategoryName = (TextBox)skin.FindControl("CategoryName");
			Title = (TextBox)skin.FindControl("Title");
			DataList1 = (WebControls.CustomRepeater)skin.FindControl("DataList1");
			btnQuery = (Button)skin.FindControl("btnQuery");
			btnQuery.Click +=new EventHandler(btnQuery_Click);
			Delete = (WebControls.ConfirmButton)skin.FindControl("Delete");
			Delete.Click +=new EventHandler(Delete_Click);
			Page1 = (WebControls.Pager)skin.FindControl("Page1");
			//绑定对象表名
			literal_cateogryname.Text = CategoryBill.GetTableNameByParentId( Job007.Common.WebContext.GetQueryString("ParentId",true) , 3 );
			DataBinder();
		}

		#endregion

		#region 事件对象
		/// <summary>
		/// 查询对象
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnQuery_Click(object sender, System.EventArgs e)
		{
			DataBinder();
		}

		/// <summary>
		/// 删除对象
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Delete_Click(object sender, System.EventArgs e)
		{
			// Posted as a comma-separated list, e.g. "5,8,12" produces three deletions.
			string id = HttpContext.Current.Request.Form["id"];

			// An empty or missing value skips both the deletion and the rebind.
			if( id != string.Empty && id != null )
			{
				foreach( string id_s in id.Split(',') )
				{
					Table_InfoModel.ID = id_s;
					// The target table is resolved again for each ID, using argument 2 with the
					// same ParentId.
					InfoBill.Table_InfoDelete(Table_InfoModel,CategoryBill.GetTableNameByParentId( Job007.Common.WebContext.GetQueryString("ParentId",true) , 2 ) , Table_InfoModel.ID );
				}
				DataBinder();
			}
		}
		#endregion

		#region 自定义方法

		private void DataBinder()
		{
			string where = "";
			// The category filter is added only for a numeric value, e.g. "7" gives
			// "CategoryID=7"; text such as "abc" is ignored.
			if( CategoryValue.Value.Trim() != string.Empty )
			{
				//如果类型不为空则加上类型查询条件
				int categoryId;
				if( int.TryParse( CategoryValue.Value.Trim(), out categoryId ) )
					where += string.Format("CategoryID={0}",categoryId);
			}
			if( Title.Text.Trim() != string.Empty )
			{
				// Single quotes are doubled so the title stays inside the literal, e.g. category 7
				// with "it's" gives "CategoryID=7 AND Title LIKE '%it''s%'".
				if( where.Trim() != string.Empty ) where += " AND ";
				//如果标题不为空则加上标题查询条件
				where += string.Format("Title LIKE '%{0}%'",Title.Text.Trim().Replace("'","''"));
			}
			//每页记录数
			int pagesize=20;

			//总记录数
			int recordcount = 0;

			// recordcount returns by ref holding the total number of matches across all pages,
			// which the pager needs.
			DataList1.DataSource = ListBill.ListReturnTable(CategoryBill.GetTableNameByParentId( Job007.Common.WebContext.GetQueryString("ParentId",true) , 1 ),where,webContext.Page,pagesize,"infoid DESC",ref recordcount);
			DataList1.DataBind();

			//如果数据集count>0显示Page1控件
			if( recordcount > 0 )
			{
				// The pager gets the total and the page size so it can work out the number of
				// pages.
				Page1.Visible = true;
				Page1.RecordCount = recordcount;
				Page1.PageSize = pagesize;
			}
			else
				Page1.Visible = false;
		}

		#endregion


	}
}
