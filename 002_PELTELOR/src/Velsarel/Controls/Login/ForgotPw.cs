/*
 * Binds the Login/ForgotPw.ascx skin unless SkinFileName was already set; InitSkin is empty, so no
 * controls are wired up.
 */
using System.Web;
using System.Web.UI;


namespace Velsarel.Controls.Login
{
	public class ForgotPw:SkinnedJobWebControl
	{
		private string skinFileName = "Login/ForgotPw.ascx";
		public ForgotPw():base()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
		}

		protected override void InitSkin(Control skin)
		{
		}
	}
}
