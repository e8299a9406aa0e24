using System.Text.RegularExpressions;
using System.Web;

namespace TongZhuang.Bill
{
	/// <summary>
	/// The current request's Id (negative when absent), Parent (a category path, "0" when absent)
	/// and Page (1 when absent).
	/// </summary>
	public class WebContexts
	{
		public static WebContexts Current
		{
			get
			{
				HttpContext context = HttpContext.Current;
				if ( context == null )
					return new WebContexts();
				WebContexts current = context.Items["WebContexts"] as WebContexts;
				if ( current == null )
					context.Items["WebContexts"] = current = new WebContexts();
				return current;
			}
		}

		public int Id
		{
			get { return Job007.Common.WebContext.GetQueryInt( "Id", -1 ); }
		}

		public string Parent
		{
			get
			{
				string parent = Job007.Common.WebContext.GetQueryString( "Parent", true );
				return Regex.IsMatch( parent, @"^\d+(\.\d+)*$" ) ? parent : "0";
			}
		}

		public int Page
		{
			get
			{
				int page = Job007.Common.WebContext.GetQueryInt( "Page", 1 );
				return page < 1 ? 1 : page;
			}
		}
	}
}
