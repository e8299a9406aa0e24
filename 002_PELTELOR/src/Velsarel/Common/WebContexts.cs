using System.Text.RegularExpressions;

namespace TongZhuang.Bill
{
	/// <summary>
	/// The current request's Id (negative when absent), Parent (a category path, "0" when absent)
	/// and Page (1 when absent).
	/// </summary>
	public class WebContexts
	{
		/// <summary>Reads the current request; it keeps nothing, so a new one serves.</summary>
		public static WebContexts Current
		{
			get { return new WebContexts(); }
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
