/*
 * Shows companies as blocks, each with a picture, a shortened description and a detail link.
 * InitSkin attaches the row handler and then binds CompanyDa.GetCompanyForIndex for the id set
 * through CompanyInfoCategroyId, which defaults to "0". For each data row, the handler builds an
 * image URL from the current host plus the path PictureBill returns for the company id, then fills
 * in the title and a shortened description.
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
using Job007.Common;
namespace Velsarel.Controls
{
    public class Index_List_Company : SkinnedJobWebControl
    {
        private CompanyDa CompanyDa = new CompanyDa();
        private string skinFileName = "Index-List-Company.ascx";
        Repeater RpIndexListNews;
        string html = "";

        string _companyinfocategoryid = "0";
        
        public Index_List_Company()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
        }
            		
		protected override void InitSkin(Control skin)
		{
            RpIndexListNews = (Repeater)skin.FindControl("RpIndexListNews");
            RpIndexListNews.ItemDataBound += new RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);
            RpIndexListNews.DataSource = CompanyDa.GetCompanyForIndex(_companyinfocategoryid);
            RpIndexListNews.DataBind();
		}
        private void RpIndexListNews_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            //绑定图片
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal CompanyID = (Literal)e.Item.FindControl("CompanyID");
                Literal Title = (Literal)e.Item.FindControl("Title");
                Literal Description = (Literal)e.Item.FindControl("Description");
                Literal ParentID = (Literal)e.Item.FindControl("ParentID");
                Literal Link = (Literal)e.Item.FindControl("Link");
                if (Link != null)
                {
                    html = "<div class=entArtTil>{0}</div><div class=entArt><div style='float: left; margin-right:10px; margin-bottom:2px;'><img src='http://" + Job007.Common.WebContext.GetCurrentFullHost() + new Velsarel.Bill.PictureBill().GetOnePictureByCateogryid(CompanyID.Text) + "' width='96px' height='96px' ></div>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;{1}<a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, CompanyID.Text) + "' target='_blank'>详细</a>";
                    // {0} receives the title, and {1} receives the description passed to
                    // InterceptString with a limit of 255 and "......." as the trailing text.
                    Link.Text = string.Format(html, Title.Text, Strings.InterceptString(Description.Text, ".......", 255));
                }
            }
        }
        public string CompanyInfoCategroyId
        {
            set { _companyinfocategoryid = value; }
        }
    }
}
