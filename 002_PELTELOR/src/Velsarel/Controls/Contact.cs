/*
 * Binds the Contact.ascx skin unless SkinFileName was already set, and InitSkin is empty, so
 * everything on the page comes from the skin itself with no control lookups or data binding.
 */
using System.Web;
using Velsarel.Model;
using Velsarel.Bill;


using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using Job007.Common;


namespace Velsarel.Controls
{
	public class Contact:SkinnedJobWebControl
	{
		private string skinFileName = "Contact.ascx";
		public Contact():base()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
		}

		#region Properties
		#endregion

		#region Page function
		#endregion

		#region Event handling function
		protected override void InitSkin(Control skin)
		{
          
		}
	
		#endregion
	}
}
