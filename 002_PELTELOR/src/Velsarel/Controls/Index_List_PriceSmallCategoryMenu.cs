/*
 * Renders a menu of the second-level categories under the ParentId that the page sets. Each data
 * row becomes a fixed block of list markup in which only the bolded category name changes. Every
 * other column is literal text inside the html string.
 */
using System;
using Velsarel.Bill;

namespace Velsarel.Controls
{
	/// <summary>
	/// 显示价格小类菜单的控件
	/// </summary>
	public class Index_List_PriceSmallCategoryMenu : SkinnedJobWebControl
	{
		private System.Web.UI.WebControls.Repeater RpIndexListNews;
		

		CategoryBill CategoryBill=new CategoryBill();
        private string skinFileName = "Index-List-GqSmallCategoryMenu.ascx";    //skins文件夹下的模板文件名

        public Index_List_PriceSmallCategoryMenu()
		{
			if ( SkinFileName == null )SkinFileName = skinFileName;
		}

		protected override void InitSkin(System.Web.UI.Control skin)
		{
            RpIndexListNews = ((System.Web.UI.WebControls.Repeater)skin.FindControl("RpIndexListNews"));

            RpIndexListNews.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);//绑定数据到控件
            // _parentId defaults to "0" when the property has not been set before InitSkin runs.
            RpIndexListNews.DataSource = CategoryBill.GetSecondCategory(_parentId);
            RpIndexListNews.DataBind();
		}

        string html = "";
        private void RpIndexListNews_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Only data rows are formatted.
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Literal CategoryId = (System.Web.UI.WebControls.Literal)e.Item.FindControl("CategoryID");
                System.Web.UI.WebControls.Literal CategoryName = (System.Web.UI.WebControls.Literal)e.Item.FindControl("CategoryName");
                System.Web.UI.WebControls.Literal LinkLiteral = (System.Web.UI.WebControls.Literal)e.Item.FindControl("Link");
                if (LinkLiteral != null)
                {
                    // Fixed row markup. Only {0} varies.
                    html = "<ul  class='marList'><li class=proNam><strong>{0}</strong></li><li class=proDre>广东广州</li><li class=proPri>1700</li><li class=proFre><span class=up>2</span></li><li class=proTim>2009-12-05</li><li class=treDia><span class=cur><a href='#'>趋势图</a></span></li></ul>";
                
               }
               string CateoryId = CategoryId.Text;
                // Fills {0} with this item's category name.
                LinkLiteral.Text = String.Format(html, CategoryName.Text);
            }
        }

        /// <summary>
        /// Parent category id used when the page does not set ParentId.
        /// </summary>
        string _parentId = "0";
        public string ParentId
        {
            set { _parentId = value; }
        }
    }
}
