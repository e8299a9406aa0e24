/*
 * Category picker dialog that lists the child categories of the Parent value read through
 * webcontext. It shows 12 per page in CategoryID order and shows the pager only when at least one
 * category matches.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Velsarel.Bill;
using Job007.Common;
using WebControls;

namespace Velsarel.Controls.Dialogs
{
	public class SelectCategory : SkinnedJobWebControl
	{
		private string skinFileName = "Dialogs/SelectCategory.ascx";
		TongZhuang.Bill.WebContexts webcontext = new TongZhuang.Bill.WebContexts();
		CategoryBill CategoryBill = new CategoryBill();

		protected WebControls.CustomRepeater DataList1;

		protected WebControls.Pager Page1;
		public SelectCategory()
		{
			if ( skinFileName != "" )
				this.SkinFileName = skinFileName;
		}
		protected override void InitSkin( Control skin )
		{
			this.DataList1 = ( WebControls.CustomRepeater ) skin.FindControl( "DataList1" );
			this.Page1 = ( Pager ) skin.FindControl( "Page1" );
			this.DataBinder();
		}

		private void DataBinder()
		{
			int iPageSize = 12; //每页记录数
			int iRecordCount = 0;

			// Parent and Page both come from webcontext. Parent is quoted into the filter, so
			// Parent 5 gives Parent='5'.
			this.DataList1.DataSource = CategoryBill.CategoryReturnTable( string.Format( "Parent='{0}'", webcontext.Parent ), webcontext.Page, iPageSize, "CategoryID Asc", out iRecordCount );
			this.DataList1.DataBind();
            // The pager is hidden when there are no rows. Otherwise it gets the total and the page
            // size.
            if (iRecordCount > 0)
            {
                this.Page1.Visible = true;
                this.Page1.RecordCount = iRecordCount;
                this.Page1.PageSize = iPageSize;
            }
            else
                this.Page1.Visible = false;
		}
	}
}
