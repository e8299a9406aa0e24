/*
 * A skinned control whose constructor falls back to About.ascx when no skin file name is set, and
 * whose InitSkin does nothing, so the skin's markup renders unchanged.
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
    public class About : SkinnedJobWebControl
    {
        private string skinFileName = "About.ascx";
        
        public About()
        {
            if (SkinFileName == null)
            {
                SkinFileName = skinFileName;
            }
        }
        protected override void InitSkin(Control skin)
        {
           
        }
    }
}
