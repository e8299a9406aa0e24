/*
 * Builds an index news block made of a headline list plus one picture link. InitSkin first binds
 * the repeater from NewsInfoBill.GetNewsInfoForIndex for the id set through NewsInfoCategroyId. It
 * then asks GetFirstHavePicinfoByCategroyId for a row that has a picture, and writes an image link
 * into Literal_ShowPicture. The fields TopCategoryID, newsid and html are overwritten on each use
 * and hold only the latest values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Velsarel.Dbclass;
using Velsarel.Dbclass.Da;
using Velsarel.Bill;
namespace Velsarel.Controls
{
    public class Index_List_News : SkinnedJobWebControl
    {
        private NewsInfoBill NewsInfoBill = new NewsInfoBill();
        private string skinFileName = "Index-List-News.ascx";
        Repeater RpIndexListNews;
        Literal Literal_ShowPicture;
        string html = "";
        string pictureurl = "";
        string TopCategoryID = "";
        string newsid = "";
        string _newsinfocategoryid = "0";
                    
		public Index_List_News()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
        }
            		
		protected override void InitSkin(Control skin)
		{
            Literal_ShowPicture = (Literal)skin.FindControl("Literal_ShowPicture");
            RpIndexListNews = (Repeater)skin.FindControl("RpIndexListNews");
            RpIndexListNews.ItemDataBound += new RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);
            RpIndexListNews.DataSource = NewsInfoBill.GetNewsInfoForIndex(_newsinfocategoryid,0,"");
            RpIndexListNews.DataBind();

            DataTable table = NewsInfoBill.GetFirstHavePicinfoByCategroyId(_newsinfocategoryid);
            // With no picture row, the picture literal keeps whatever the skin gave it, and the
            // list, already bound, still renders.
            if (table.Rows.Count == 0) return;
            TopCategoryID = table.Rows[0]["TopCategoryID"].ToString();
            newsid = table.Rows[0]["infoid"].ToString();
            string CategoryID = table.Rows[0]["ID"].ToString();
            // Only row 0 is used. The link targets that row's TopCategoryID and ID, while the
            // image is looked up by its infoid, so the two ids can differ.
            Literal_ShowPicture.Text = "<a href='" + SiteUrls.GetSiteUrls().InfoDetail(TopCategoryID, CategoryID) + "'><img src='http://" + Job007.Common.WebContext.GetCurrentFullHost() + new Velsarel.Bill.PictureBill().GetOnePictureByCateogryid(newsid) + "' width='103px' height='80px'></a> "; 
		}
        private void RpIndexListNews_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal Show = (Literal)e.Item.FindControl("Show");
                Literal NewsID = (Literal)e.Item.FindControl("NewsID");
                Literal Title = (Literal)e.Item.FindControl("Title");
                Literal Postdate = (Literal)e.Item.FindControl("Postdate");
                Literal Link = (Literal)e.Item.FindControl("Link");
                Literal ParentID = (Literal)e.Item.FindControl("ParentID");
                // ItemIndex counts data rows from zero, so the sixth row makes the Show literal
                // visible, and lists with five or fewer rows leave it as the skin defines it.
                if (e.Item.ItemIndex == 5)
                {
                    Show.Visible = true;
                }
                if (Link != null)
                {
                    // {0} is the title inside the detail link built from ParentID and NewsID, and
                    // {1} is the post date.
                    html = "<li><div class=tex><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, NewsID.Text) + "'  target='_blank'>{0}</a></div><div class=time>{1}</div></li>";
                    Link.Text = string.Format(html, Title.Text, Postdate.Text);
                }
            }
        }
        public string NewsInfoCategroyId
        {
            set { _newsinfocategoryid = value; }
        }
    }
}
