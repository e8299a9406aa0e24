/*
 * A registration skin host whose constructor defaults the skin to Login/reg.ascx when none is set,
 * and whose InitSkin leaves the loaded skin untouched.
 */
using Velsarel.Dbclass;
using Velsarel.Dbclass.Da;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Velsarel.Controls.Login
{
    public class Reg : SkinnedJobWebControl
    {
        private string skinFileName = "Login/reg.ascx";

        public Reg()
        {
            if (SkinFileName == null) SkinFileName = skinFileName;
        }

        protected override void InitSkin(Control skin)
        {
           
        }
    }
}
