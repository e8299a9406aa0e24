/*
 * Renders a home page list of entries from FortuneyBill.GetFortuneyDaForIndex for the category id
 * set through FortuneyInfoCategroyId. For each data item that has a Link literal, it writes a 96
 * by 96 pixel picture, a shortened description and a detail link built from the item's ParentID
 * and FortuneyID.
 */
using System;
using Velsarel.Bill;

namespace Velsarel.Controls
{
    /// <summary>
    /// 显示掌上生活列表
    /// </summary>
    public class Index_List_Fortuney : SkinnedJobWebControl
    {
        private System.Web.UI.WebControls.Repeater RpIndexListNews;


        FortuneyBill FortuneyBill = new FortuneyBill();
        private string skinFileName = "Index-List-Fortuney.ascx";    //skins文件夹下的模板文件名

        public Index_List_Fortuney()
        {
            if (SkinFileName == null) SkinFileName = skinFileName;
        }

        protected override void InitSkin(System.Web.UI.Control skin)
        {
            RpIndexListNews = ((System.Web.UI.WebControls.Repeater)skin.FindControl("RpIndexListNews"));

            RpIndexListNews.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);//绑定数据到控件

            // Reads _fortuneyinfocategoryid, so the property has to be set before InitSkin runs.
            RpIndexListNews.DataSource = FortuneyBill.GetFortuneyDaForIndex(_fortuneyinfocategoryid);
            RpIndexListNews.DataBind();
        }

        string html = "";
        private void RpIndexListNews_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Only Item and AlternatingItem rows get markup.
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
            {

                System.Web.UI.WebControls.Literal FortuneyID = (System.Web.UI.WebControls.Literal)e.Item.FindControl("FortuneyID");
                System.Web.UI.WebControls.Literal Description = (System.Web.UI.WebControls.Literal)e.Item.FindControl("Description");
                System.Web.UI.WebControls.Literal LinkLiteral = (System.Web.UI.WebControls.Literal)e.Item.FindControl("Link");

                System.Web.UI.WebControls.Literal ParentIDLiteral = (System.Web.UI.WebControls.Literal)e.Item.FindControl("ParentID");

                if (LinkLiteral != null)
                {
                    html = "<div style='float: left; margin-right:10px; margin-bottom:2px;'><img src='http://" + Job007.Common.WebContext.GetCurrentFullHost() + new PictureBill().GetOnePictureByCateogryid(FortuneyID.Text) + "' width='96px' height='96px' ></div>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;{0}"
                         + "<a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentIDLiteral.Text, FortuneyID.Text) + "' target='_blank'>详细</a>";

                    // Passes the description through Strings.InterceptString with a "......"
                    // suffix and 255, then puts the result in place of {0}.
                    LinkLiteral.Text = String.Format(html, Strings.InterceptString(Description.Text, "......", 255));
                }
            }
        }

        /// <summary>
        /// Category id used when the page does not set one.
        /// </summary>
        string _fortuneyinfocategoryid = "0";
        public string FortuneyInfoCategroyId
        {
            set { _fortuneyinfocategoryid = value; }
        }
    }
}
