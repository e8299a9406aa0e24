/*
 * Renders business entries as linked list items, each with a bracketed label chosen by category
 * id. InitSkin attaches the ItemDataBound handler and then binds BusinessBill.GetBusinessForIndex,
 * using the id given through BusinessInfoCategroyId, or "0" if it was never set. Each row's
 * literals supply the id, title and parent id that make up the detail link.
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
    public class Index_List_Business : SkinnedJobWebControl
    {
        private BusinessBill BusinessBill = new BusinessBill();

        private string skinFileName = "Index-List-Business.ascx";
        Repeater RpIndexListNews;
        string html = "";

        string _businessinfocategoryid = "0";
        
            
        public Index_List_Business()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
        }
            		
		protected override void InitSkin(Control skin)
		{
            RpIndexListNews = (Repeater)skin.FindControl("RpIndexListNews");
            // The handler is attached before DataBind because binding raises ItemDataBound for
            // each row as that row is created.
            RpIndexListNews.ItemDataBound += new RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);
            RpIndexListNews.DataSource =  BusinessBill.GetBusinessForIndex(_businessinfocategoryid);
            RpIndexListNews.DataBind();
		}
        private void RpIndexListNews_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data literals, so only data rows are
            // formatted. Rows without a Link literal are left as the template made them.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal Businessid = (Literal)e.Item.FindControl("Businessid");
                Literal Title = (Literal)e.Item.FindControl("Title");
                Literal Link = (Literal)e.Item.FindControl("Link");
                Literal ParentID = (Literal)e.Item.FindControl("ParentID");
                if (Link != null)
                {
                    // Categories "435", "434" and "433" each get their own label text, and any
                    // other value, including the default "0", gets the generic label. The detail
                    // URL is built from the row's ParentID and Businessid, and {0} is then filled
                    // with the row title.
                    switch (_businessinfocategoryid)
                    {
                        case "435":
                            html = "<li><span>[排名服务]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, Businessid.Text) + "' target='_blank'>{0}</a></li>";
                            break;
                        case "434":
                            html = "<li><span>[建站服务]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, Businessid.Text) + "' target='_blank'>{0}</a></li>";
                            break;
                        case "433":
                            html = "<li><span>[广告服务]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, Businessid.Text) + "' target='_blank'>{0}</a></li>";
                            break;
                        default:
                            html = "<li><span>[商机在线]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, Businessid.Text) + "' target='_blank'>{0}</a></li>";
                            break;
                    }
                    Link.Text = string.Format(html, Title.Text);
                }
            }
        }
        /// <summary>
        /// This property is write-only, and its value is read when InitSkin binds the data.
        /// </summary>
        public string BusinessInfoCategroyId
        {
            set { _businessinfocategoryid = value; }
        }
    }
}
