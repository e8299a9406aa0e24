/*
 * Renders the top navigation as links, one for each subcategory of the parent set through
 * ParentId, which defaults to "0". InitSkin attaches the row handler before binding
 * CategoryBill.GetSecondCategory, so each data row is formatted as it binds.
 */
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
    public class TopMenu : SkinnedJobWebControl
    {
        private CategoryBill CategoryBill = new CategoryBill();
        private string skinFileName = "TopMenu.ascx";
        Repeater RpTopMenu;
        string html = "";
        string _parentId = "0";
        
            
        public TopMenu()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
        }
            		
		protected override void InitSkin(Control skin)
		{
            RpTopMenu = (Repeater)skin.FindControl("RpTopMenu");
            RpTopMenu.ItemDataBound += new RepeaterItemEventHandler(RpTopMenu_ItemDataBound);
            RpTopMenu.DataSource = CategoryBill.GetSecondCategory(_parentId);
            RpTopMenu.DataBind();
		}
        private void RpTopMenu_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal CategoryID = (Literal)e.Item.FindControl("CategoryID");
                Literal Parent = (Literal)e.Item.FindControl("Parent");
                Literal CategoryName = (Literal)e.Item.FindControl("CategoryName");
                Literal Link = (Literal)e.Item.FindControl("Link");
                if (Link != null)
                {
                    // The list URL takes its parent from each row's own Parent literal, not from
                    // _parentId, together with the row's CategoryID, so rows can point under
                    // different parents. {0} becomes the category name, and rows without a Link
                    // literal are left unchanged.
                    html = "<a href='" + SiteUrls.GetSiteUrls().InfoList(Parent.Text, CategoryID.Text) + "'>{0}</a>";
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
