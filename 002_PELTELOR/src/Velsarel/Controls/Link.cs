/*
 * Loads the Link.ascx skin unless the base already has a skin file name, and binds nothing because
 * InitSkin is empty.
 */
using System.Web.UI;
using System.Data.SqlClient;
using Velsarel.Bill;
using Job007.Common;
using Model = Velsarel.Model;
using Bill = Velsarel.Bill;

namespace Velsarel.Controls
{
	/// <summary>
	/// Link 的摘要说明。
	/// </summary>
	public class Link : SkinnedJobWebControl
	{
		private string skinFileName = "Link.ascx";

		public Link()
		{
			if ( SkinFileName == null )
				SkinFileName = skinFileName;
		}
		protected override void InitSkin( Control skin )
		{

		}
	}
}
