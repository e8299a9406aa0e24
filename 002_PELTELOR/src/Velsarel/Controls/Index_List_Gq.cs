/*
 * Lists supply or demand entries, each with a bracketed label, a title link and the post date.
 * InitSkin attaches the row handler and then binds GqInfoBill.GetGqInfoForIndex for the id set
 * through GqInfoCategroyId, or "0" if it is unset. The handler fills each data row's Link literal
 * from its GqID, ParentID, Title and Postdate literals, and skips rows that have no Link.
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
using System.Collections.Generic;
namespace Velsarel.Controls
{
    public class Index_List_Gq : SkinnedJobWebControl
    {
        private GqInfoBill GqInfoBill = new GqInfoBill();
        private string skinFileName = "Index-List-Gq.ascx";
        Repeater RpIndexListNews;
        string html = "";

        string _gqinfocategoryid = "0";
        
            
        public Index_List_Gq()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
        }
            		
		protected override void InitSkin(Control skin)
		{
            RpIndexListNews = (Repeater)skin.FindControl("RpIndexListNews");
            RpIndexListNews.ItemDataBound += new RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);
            RpIndexListNews.DataSource =  GqInfoBill.GetGqInfoForIndex(_gqinfocategoryid);
           
            RpIndexListNews.DataBind();
		}
        private void RpIndexListNews_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal GqID = (Literal)e.Item.FindControl("GqID");
                Literal Title = (Literal)e.Item.FindControl("Title");
                Literal Postdate = (Literal)e.Item.FindControl("Postdate");
                Literal Link = (Literal)e.Item.FindControl("Link");
                Literal ParentID = (Literal)e.Item.FindControl("ParentID");
                if (Link != null)
                {
                    // Only the id "2" gets the first label; every other id, the default "0"
                    // included, gets the second. Both templates share one layout: {0} is the title
                    // inside the detail link and {1} is the post date.
                    if (_gqinfocategoryid == "2")
                    {
                        html = "<dl class=supNewLis><dt><span>[供]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, GqID.Text) + "' target='_blank'>{0}</a></dt><dd>{1}</dd></dl>";
                    }
                    else
                    {
                        html = "<dl class=supNewLis><dt><span>[求]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, GqID.Text) + "' target='_blank'>{0}</a></dt><dd>{1}</dd></dl>";
                    }
                    Link.Text = string.Format(html, Title.Text, Postdate.Text);
                }
            }
        }
        /// <summary>
        /// This property is write-only, and the value in force when InitSkin binds decides which
        /// entries are fetched and which label they get.
        /// </summary>
        public string GqInfoCategroyId
        {
            set { _gqinfocategoryid = value; }
        }
    }
}
