/*
 * Builds a menu of the subcategories under a parent set through ParentId, which defaults to "0".
 * InitSkin attaches the row handler and then binds CategoryBill.GetSecondCategory for that parent,
 * and each data row becomes a list item linking to that category's info list.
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
namespace Velsarel.Controls
{
    public class Index_List_GqSmallCategoryMenu : SkinnedJobWebControl
    {
        private CategoryBill CategoryBill = new CategoryBill();
        private string skinFileName = "Index-List-GqSmallCategoryMenu.ascx";
        Repeater RpIndexListNews;
        string html = "";
        string _parentId = "0";
        
            
        public Index_List_GqSmallCategoryMenu()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
        }
            		
		protected override void InitSkin(Control skin)
		{
            RpIndexListNews = (Repeater)skin.FindControl("RpIndexListNews");
            RpIndexListNews.ItemDataBound += new RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);
            RpIndexListNews.DataSource = CategoryBill.GetSecondCategory(_parentId);
            RpIndexListNews.DataBind();
		}
        private void RpIndexListNews_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal CategoryID = (Literal)e.Item.FindControl("CategoryID");
                Literal CategoryName = (Literal)e.Item.FindControl("CategoryName");
                Literal Link = (Literal)e.Item.FindControl("Link");
                if (Link != null)
                {
                    // The link always uses the control's _parentId with the row's CategoryID, so
                    // every entry points under the same parent, and the category name replaces
                    // {0}. Header and footer items, and rows without a Link literal, are left
                    // unchanged.
                    html = "<li><a href='" + SiteUrls.GetSiteUrls().InfoList(_parentId, CategoryID.Text) + "'>{0}</a></li>";
                    Link.Text = string.Format(html, CategoryName.Text);
                }
            }
        }
        public string ParentId
        {
            set { _parentId = value; }
        }
    }
}
