// Stand-in for the third-party rich text editor FreeTextBoxControls.FreeTextBox, which no package
// registry serves: a plain text area (its text is HTML) that posts back, with the Text the callers use.
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	public class FreeTextBox : WebControl, IPostBackDataHandler
	{
		public string Text { get; set; } = "";

		public FreeTextBox() : base( HtmlTextWriterTag.Textarea )
		{
		}

		protected override void AddAttributesToRender( HtmlTextWriter writer )
		{
			writer.AddAttribute( HtmlTextWriterAttribute.Name, UniqueID );
			writer.AddAttribute( HtmlTextWriterAttribute.Rows, "12" );
			writer.AddAttribute( HtmlTextWriterAttribute.Cols, "80" );
			base.AddAttributesToRender( writer );
		}

		protected override void RenderContents( HtmlTextWriter writer )
		{
			writer.WriteEncodedText( Text );
		}

		public bool LoadPostData( string postDataKey, NameValueCollection postCollection )
		{
			string posted = postCollection[postDataKey];
			if ( posted != null )
				Text = posted;
			return false;
		}

		public void RaisePostDataChangedEvent()
		{
		}
	}
}
