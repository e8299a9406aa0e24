using System;
using System.Web;

namespace Velsarel.Bill
{
	public class Globals
	{
		/// <summary>The skin the controls load from Skins/&lt;Skin&gt;/ (the site settings' SkinPath, else "default").</summary>
		public static string Skin
		{
			get
			{
				string skin = Table_SiteSettingBill.GetSiteSetting().SkinPath;
				return string.IsNullOrEmpty( skin ) ? "default" : skin;
			}
		}

		/// <summary>The site's virtual root without a trailing slash ("" at the root).</summary>
		public static string ApplicationPath
		{
			get
			{
				string path = HttpRuntime.AppDomainAppVirtualPath;
				return string.IsNullOrEmpty( path ) ? "" : path.TrimEnd( '/' );
			}
		}

		public static string GetSkinPath()
		{
			return ApplicationPath + "/Skins/" + Skin + "/";
		}

		/// <summary>The site folder uploads are saved under.</summary>
		public static string GetUploadImageNewPath()
		{
			return ApplicationPath + "/UploadFiels/";
		}

		/// <summary>Shows message in an alert, then goes to url; ends the response when end is true.</summary>
		public static void AlertMessage( string message, bool end, string url )
		{
			Alert( "alert('" + HttpUtility.JavaScriptStringEncode( message ) + "');location.href='" + HttpUtility.JavaScriptStringEncode( url ) + "';", end );
		}

		/// <summary>Shows message in an alert, then goes back a page when back is true; ends the response when end is true.</summary>
		public static void AlertMessage( string message, bool end, bool back )
		{
			Alert( "alert('" + HttpUtility.JavaScriptStringEncode( message ) + "');" + ( back ? "history.back();" : "" ), end );
		}

		static void Alert( string script, bool end )
		{
			HttpResponse response = HttpContext.Current.Response;
			response.Write( "<script type='text/javascript'>" + script + "</script>" );
			if ( end )
				response.End();
		}
	}

	/// <summary>
	/// The site's addresses: List.aspx?parentid=&lt;category path&gt;&amp;categoryid=&lt;id&gt; and
	/// Detail.aspx?parentid=&lt;category path&gt;&amp;InfoID=&lt;id&gt;, each paged with &amp;Page=N.
	/// </summary>
	public class SiteUrls
	{
		static readonly SiteUrls siteUrls = new SiteUrls();

		public static SiteUrls GetSiteUrls()
		{
			return siteUrls;
		}

		/// <summary>The list of category categoryId whose parent path is parentId ("0" for a top category).</summary>
		public string InfoList( string parentId, string categoryId )
		{
			string parent = parentId == "0" ? categoryId : parentId;
			return Globals.ApplicationPath + "/List.aspx?parentid=" + HttpUtility.UrlEncode( parent ) + "&categoryid=" + HttpUtility.UrlEncode( categoryId );
		}

		/// <summary>The page of info infoId, filed under the category path parentId.</summary>
		public string InfoDetail( string parentId, string infoId )
		{
			return Globals.ApplicationPath + "/Detail.aspx?parentid=" + HttpUtility.UrlEncode( parentId ) + "&InfoID=" + HttpUtility.UrlEncode( infoId );
		}
	}

	public class Strings
	{
		/// <summary>The first length characters of text, followed by more when text was longer.</summary>
		public static string InterceptString( string text, string more, int length )
		{
			if ( string.IsNullOrEmpty( text ) )
				return "";
			return text.Length > length ? text.Substring( 0, length ) + more : text;
		}
	}
}
