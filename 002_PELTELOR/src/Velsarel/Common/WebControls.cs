using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebControls
{
	/// <summary>The list repeater of the admin pages and dialogs.</summary>
	public class CustomRepeater : Repeater
	{
	}

	/// <summary>A button that asks the user to confirm before it posts back.</summary>
	public class ConfirmButton : Button
	{
		public string ConfirmText { get; set; } = "确定要删除选中的记录吗?";

		protected override void OnPreRender( System.EventArgs e )
		{
			base.OnPreRender( e );
			OnClientClick = "return confirm('" + HttpUtility.JavaScriptStringEncode( ConfirmText ) + "');";
		}
	}

	/// <summary>The page links of the admin lists and dialogs.</summary>
	public class Pager : TongZhuang.Bill.Pager
	{
	}

	/// <summary>A place for a message on the page.</summary>
	public class MessageBox : Label
	{
	}
}
