/*
 * Renders the Joinus.ascx skin as it is; InitSkin finds no controls and binds no data.
 */
using Velsarel.Bill;
using Velsarel.Model;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Velsarel.Controls
{
  public class Join_us : SkinnedJobWebControl
  {
    private string skinFileName = "Joinus.ascx"; //使用的模板文件
    public Join_us()
    {
      
      if(SkinFileName == null) SkinFileName =skinFileName;
    }
    protected override void InitSkin(Control skin)
    {
    }
    
  }
}
