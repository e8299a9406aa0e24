using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TongZhuang.Bill
{
	/// <summary>
	/// Page links for a list: "第 2/5 页" and links to the same page with ?Page=N.
	/// PageIndex starts from the query's Page (1 when absent).
	/// </summary>
	public class Pager : WebControl
	{
		int pageIndex = 0;
		public int PageIndex
		{
			get
			{
				if ( pageIndex < 1 )
					pageIndex = WebContexts.Current.Page;
				return pageIndex;
			}
			set { pageIndex = Math.Max( 1, value ); }
		}

		public int PageSize { get; set; } = 10;
		public int RecordCount { get; set; }

		public int PageCount
		{
			get { return PageSize < 1 ? 1 : Math.Max( 1, ( RecordCount + PageSize - 1 ) / PageSize ); }
		}

		public Pager() : base( HtmlTextWriterTag.Div )
		{
		}

		protected override void RenderContents( HtmlTextWriter writer )
		{
			writer.Write( "共 " + RecordCount + " 条 第 " + PageIndex + "/" + PageCount + " 页 " );
			if ( PageIndex > 1 )
				WriteLink( writer, 1, "首页" );
			if ( PageIndex > 1 )
				WriteLink( writer, PageIndex - 1, "上一页" );
			for ( int i = Math.Max( 1, PageIndex - 4 ); i <= Math.Min( PageCount, PageIndex + 4 ); i++ )
			{
				if ( i == PageIndex )
					writer.Write( " <b>" + i + "</b> " );
				else
					WriteLink( writer, i, i.ToString() );
			}
			if ( PageIndex < PageCount )
				WriteLink( writer, PageIndex + 1, "下一页" );
			if ( PageIndex < PageCount )
				WriteLink( writer, PageCount, "尾页" );
		}

		void WriteLink( HtmlTextWriter writer, int page, string text )
		{
			writer.Write( " <a href=\"" + HttpUtility.HtmlAttributeEncode( PageUrl( page ) ) + "\">" + text + "</a> " );
		}

		/// <summary>The current address with its Page set to page.</summary>
		public string PageUrl( int page )
		{
			HttpRequest request = HttpContext.Current.Request;
			NameValueCollection query = HttpUtility.ParseQueryString( request.Url.Query );
			query["Page"] = page.ToString();
			return request.Path + "?" + query.ToString();
		}
	}
}
