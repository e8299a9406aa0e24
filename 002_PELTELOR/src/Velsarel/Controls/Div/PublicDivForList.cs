/*
 * Renders a list of links built from a table chosen by the TableName property and filtered by
 * Where, newest PostDate first, with "20" passed as the row-count argument to the query. Both
 * properties have to be set before InitSkin runs, because binding happens there.
 */
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using Velsarel.Bill;

namespace Velsarel.Controls.Div
{
	public class PublicDivForList : SkinnedJobWebControl
	{
		private string skinFileName = "/Div/PublicDivForList.ascx";
		private Repeater Repeater1;
		private string tableName="";
		private string where="";
		public PublicDivForList() : base()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
		}
		#region Properties
		protected override void InitSkin(Control skin)
		{
			// The default empty name, or any name of three characters or fewer, skips binding, so
			// nothing is listed.
			if(tableName.Length>3)
			{
				Repeater1 = (Repeater) skin.FindControl("Repeater1");
				Repeater1.ItemDataBound +=new RepeaterItemEventHandler(Repeater1_ItemDataBound);
				Repeater1.DataSource = new DetailBill().GetDataTableByIDHaveNumber(tableName,"ID,TopCategoryID,Title,PostDate",where,"PostDate desc","20");
				Repeater1.DataBind();
			}
		}

		private void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			Literal infoId = (Literal)e.Item.FindControl("infoId");
			Literal TopCategoryID = (Literal)e.Item.FindControl("TopCategoryID");
			Literal PostDate = (Literal)e.Item.FindControl("PostDate");
			Literal title = (Literal)e.Item.FindControl("title");
			Literal link = (Literal)e.Item.FindControl("link");
			// Items without a link literal, such as a header or footer, are left as they are; for
			// data items the anchor text is the post date followed by the title, and the href
			// points to that item's detail page.
			if(link!=null)
			{
				string format = "<a target='_blank' href='"+SiteUrls.GetSiteUrls().InfoDetail(TopCategoryID.Text,infoId.Text)+"'>{0}{1}</a>";
				link.Text = string.Format(format,PostDate.Text,title.Text);
			}
		}

		public string TableName
		{
			get{return tableName;}
			set{tableName =value;}
		}
		public string Where
		{
			get{return where;}
			set{where =value;}
		}
		#endregion
	}
}
