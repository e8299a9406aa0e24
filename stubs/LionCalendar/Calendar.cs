// Stand-in for the third-party web control Lion.Data.Library.Calendar (a date box), which no
// package registry serves: a text box that posts back a date, with the DateTime the callers use.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Lion.Data.Library
{
	public class Calendar : WebControl, IPostBackDataHandler
	{
		public DateTime DateTime { get; set; } = DateTime.Today;

		public Calendar() : base( HtmlTextWriterTag.Input )
		{
		}

		protected override void AddAttributesToRender( HtmlTextWriter writer )
		{
			writer.AddAttribute( HtmlTextWriterAttribute.Type, "text" );
			writer.AddAttribute( HtmlTextWriterAttribute.Name, UniqueID );
			writer.AddAttribute( HtmlTextWriterAttribute.Value, DateTime.ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture ) );
			base.AddAttributesToRender( writer );
		}

		public bool LoadPostData( string postDataKey, NameValueCollection postCollection )
		{
			DateTime posted;
			if ( DateTime.TryParse( postCollection[postDataKey], CultureInfo.InvariantCulture, DateTimeStyles.None, out posted ) )
				DateTime = posted;
			return false;
		}

		public void RaisePostDataChangedEvent()
		{
		}
	}
}
