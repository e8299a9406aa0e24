/*
 * Shows a banner image in the top bar only on pages whose path contains "Index". The check is a
 * case-sensitive substring test on AbsolutePath, so "/index.aspx" doesn't match, and on other
 * pages the showtoppic literal keeps its skin settings.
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
    public class TopBar : SkinnedJobWebControl
    {
        private string skinFileName = "/Top/TopBar.ascx";
        Literal showtoppic;
        public TopBar()
        {
            if (SkinFileName == null) SkinFileName = skinFileName;
        }
        protected override void InitSkin(Control skin)
        {
            showtoppic = (Literal)skin.FindControl("showtoppic");

            if (HttpContext.Current.Request.Url.AbsolutePath.IndexOf("Index") > -1)
            {
                showtoppic.Visible = true;
                showtoppic.Text = "<div class=pubbaner><img src='/Style/images/pubaner.jpg'></div>";
            }
        }
    }
}
