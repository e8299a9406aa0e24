/*
 * Home page list of technology items for one category id, set through TechnologyInfoCategroyId
 * before InitSkin binds the repeater. Each bound item's Link literal is filled with a list entry.
 * The entry's label depends on that category id, and its anchor points at the item's detail URL.
 */
using System;
using System.Collections.Generic;
using Velsarel.Bill;
using Model = Velsarel.Model;
using System.Web.UI.WebControls;
using System.Web.UI;
using Job007.Common;

namespace Velsarel.Controls
{
    public class IndexListTechnology : SkinnedJobWebControl
    {
        private string skinFileName = "Index-List-Technology.ascx";
        TechnologyBill TechnologyBill = new TechnologyBill();
        string html = "";
        /// <summary>
        /// Stays "0" unless the property is set. It is read both when fetching the data and when
        /// choosing the label.
        /// </summary>
        private string _technologyinfocategoryid = "0";

        private Repeater RpIndexListNews;
        public IndexListTechnology()
        {
            if (this.SkinFileName == null)
                this.SkinFileName = this.skinFileName;
        }

        protected override void InitSkin(Control skin)
        {
            
            this.RpIndexListNews = (Repeater)skin.FindControl("RpIndexListNews");
            // The handler is attached before DataBind, so it runs for every item bound.
            this.RpIndexListNews.ItemDataBound += new RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);
            this.RpIndexListNews.DataSource = this.TechnologyBill.GetTechnologyForIndex(_technologyinfocategoryid);
            this.RpIndexListNews.DataBind();
        }

        void RpIndexListNews_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Literal TechnologyID = (Literal)e.Item.FindControl("TechnologyID");
                Literal Title = (Literal)e.Item.FindControl("Title");
                Literal ParentID = (Literal)e.Item.FindControl("ParentID");
                Literal Link = (Literal)e.Item.FindControl("Link");

                // Items whose template has no Link literal are left untouched.
                if (Link != null)
                {
                    // Categories "115" and "428" each get their own label, and any other value
                    // gets the third. For example, 428 with title T gives an li with the second
                    // label and an anchor around T.
                    if (_technologyinfocategoryid == "115")
                    {
                        html = "<li><span>[技术指导]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, TechnologyID.Text) + "'>{0}</a></li>";
                    }
                    else if (_technologyinfocategoryid == "428")
                    {
                        html = "<li><span>[病虫害]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, TechnologyID.Text) + "'>{0}</a></li>";
                    }
                    else
                    {
                        html = "<li><span>[农业常识]</span><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, TechnologyID.Text) + "'>{0}</a></li>";
                    }
                         
                     // The title replaces {0}. The html field is overwritten for each item.
                     Link.Text = string.Format(html,Title.Text);
                }
                
           }
        }

        public string TechnologyInfoCategroyId
        {
            set {_technologyinfocategoryid=value; }
        }  

    }
}
