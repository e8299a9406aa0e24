using System;
using System.Web;

namespace Job007.Common
{
	/// <summary>
	/// Reads the current request: query string, form, client address and host.
	/// </summary>
	public class WebContext
	{
		static HttpRequest Request
		{
			get { return HttpContext.Current == null ? null : HttpContext.Current.Request; }
		}

		/// <summary>The query value of key, "" when absent.</summary>
		public static string GetQueryString( string key )
		{
			return GetQueryString( key, false );
		}

		/// <summary>The query value of key, "" when absent; trimmed when trim is true.</summary>
		public static string GetQueryString( string key, bool trim )
		{
			string value = Request == null ? null : Request.QueryString[key];
			if ( value == null )
				return "";
			return trim ? value.Trim() : value;
		}

		/// <summary>The query value of key as a number, defaultValue when absent or not a number.</summary>
		public static int GetQueryInt( string key, int defaultValue )
		{
			int value;
			return int.TryParse( GetQueryString( key, true ), out value ) ? value : defaultValue;
		}

		/// <summary>The posted form value of key, "" when absent; trimmed when trim is true.</summary>
		public static string GetFormString( string key, bool trim )
		{
			string value = Request == null ? null : Request.Form[key];
			if ( value == null )
				return "";
			return trim ? value.Trim() : value;
		}

		/// <summary>The client's address.</summary>
		public static string GetIP()
		{
			if ( Request == null )
				return "";
			string ip = Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
			if ( string.IsNullOrEmpty( ip ) )
				ip = Request.UserHostAddress;
			return ip ?? "";
		}

		/// <summary>The host the request came to, with the port when it is not 80 ("127.0.0.1:8017").</summary>
		public static string GetCurrentFullHost()
		{
			if ( Request == null )
				return "";
			Uri url = Request.Url;
			return url.IsDefaultPort ? url.Host : url.Host + ":" + url.Port;
		}
	}

	public class Utils
	{
		/// <summary>How often part occurs in text.</summary>
		public static int StringCount( string text, string part )
		{
			if ( string.IsNullOrEmpty( text ) || string.IsNullOrEmpty( part ) )
				return 0;
			int count = 0;
			for ( int i = text.IndexOf( part ); i > -1; i = text.IndexOf( part, i + part.Length ) )
				count++;
			return count;
		}
	}
}
