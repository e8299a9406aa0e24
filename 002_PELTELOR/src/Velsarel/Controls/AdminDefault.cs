/*
 * Admin start page control that loads the manage/AdminDefault.ascx skin. When the session holds no
 * CookieUserId, it raises an alert that points to Login.aspx.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Velsarel.Bill;
using Job007.Common;

namespace Velsarel.Controls
{
	public class AdminDefault : SkinnedJobWebControl 
	{
		
		private string skinFileName = "manage/AdminDefault.ascx";

		public AdminDefault()
		{
			if(SkinFileName == null)
				SkinFileName = skinFileName;
		}
		protected override void InitSkin(Control skin)
		{
            if (System.Web.HttpContext.Current.Session["CookieUserId"] == null)
            {
                Globals.AlertMessage("请先登陆!", true, "Login.aspx");
            }
		}
	}
}
