/*
 * Renders a ranked list of info items on the home page. InitSkin binds
 * NewsInfoBill.GetNewsInfoForIndex, called with the category id, 1 and the kind, to the repeater.
 * Each data item then builds its HTML in RpIndexListNews_ItemDataBound. The two write-only
 * properties must be set before InitSkin runs, or the defaults "0" and "" are used.
 */
using System;
using Velsarel.Bill;

namespace Velsarel.Controls
{
	/// <summary>
	/// 显示案例排行列表的控件
	/// </summary>
	public class Index_List_Example : SkinnedJobWebControl
	{
		private System.Web.UI.WebControls.Repeater RpIndexListNews;
		

		ExampleBill ExampleBill=new ExampleBill();
        private string skinFileName = "Index-List-Example.ascx";    //skins文件夹下的模板文件名

        public Index_List_Example()
		{
			if ( SkinFileName == null )SkinFileName = skinFileName;
		}

		protected override void InitSkin(System.Web.UI.Control skin)
		{
            RpIndexListNews = ((System.Web.UI.WebControls.Repeater)skin.FindControl("RpIndexListNews"));

            RpIndexListNews.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);//绑定数据到控件

            NewsInfoBill newsInfoBill = new NewsInfoBill();

            RpIndexListNews.DataSource = newsInfoBill.GetNewsInfoForIndex(_exampleinfocategoryid, 1,_kind);
            RpIndexListNews.DataBind();
		}

        /// <summary>
        /// Shared between items and overwritten for each one before use.
        /// </summary>
        string html = "";
        private void RpIndexListNews_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Only data rows are handled. Header, footer and separator rows are skipped.
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Literal ID = (System.Web.UI.WebControls.Literal)e.Item.FindControl("ID");
                System.Web.UI.WebControls.Literal TitleLiteral = (System.Web.UI.WebControls.Literal)e.Item.FindControl("Title");
                System.Web.UI.WebControls.Literal LinkLiteral = (System.Web.UI.WebControls.Literal)e.Item.FindControl("Link");

                System.Web.UI.WebControls.Literal ParentIDLiteral = (System.Web.UI.WebControls.Literal)e.Item.FindControl("ParentID");

                // Runs only when the item template has a Link literal. The ID, Title and ParentID
                // literals are read without a null check.
                if (LinkLiteral != null)
                { 
                      // The rank image comes from the item's position plus 1, so the first row
                      // uses rank_1.png and the third uses rank_3.png. The link is built from
                      // ParentID and ID, and {0} is filled with the title.
                      html = "<div class=rankList>"
                       + "<ul>"
                       + "<li class=num><img src='/Style/images/home/rank_" + (e.Item.ItemIndex + 1) + ".png'></li>"
                       + "<li class=comNam><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentIDLiteral.Text, ID.Text)  + "'  target='_blank'>{0}</a></li>"
                       + "</ul>"
                       + "</div>"; 
                    string InfoId=ID.Text;
                    LinkLiteral.Text = String.Format(html, TitleLiteral.Text);
               }
            }
        }

        /// <summary>
        /// Defaults used when the page does not set ExampleInfoCategroyId or Kind.
        /// </summary>
        string _exampleinfocategoryid = "0",_kind="";
        public string ExampleInfoCategroyId
        {
            set { _exampleinfocategoryid = value; }
        }
        public string Kind
        {
            set { _kind = value; }
        }
    }
}
