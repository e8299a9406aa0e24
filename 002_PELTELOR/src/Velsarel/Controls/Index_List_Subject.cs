/*
 * Lists subjects for the category set through SubjectInfoCategroyId, defaulting to "0". InitSkin
 * binds the repeater to SubjectBill.GetSubjectForIndex. For each data row, the ItemDataBound
 * handler replaces the Link literal with a block holding a detail link built from ParentID and
 * SubjectID, plus the title and post date.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Velsarel.Bill;

namespace Velsarel.Controls
{
	public class Index_List_Subject : SkinnedJobWebControl
	{
		private Repeater RpIndexListNews;
		private SubjectBill SubjectBill = new SubjectBill();
		private string skinFileName = "Index-List-Subject.ascx";		//default html file
		private string html = "";
		/// <summary>
		/// This must be set before child controls are created, because InitSkin reads it once when
		/// binding.
		/// </summary>
		private string _subjectinfocategoryid = "0";
		public Index_List_Subject()
		{
			if( SkinFileName == null )
				SkinFileName = skinFileName;
		}
		
		protected override void InitSkin( Control skin )
		{

			RpIndexListNews = (Repeater)skin.FindControl("RpIndexListNews");
			RpIndexListNews.ItemDataBound += new RepeaterItemEventHandler(RpIndexListNews_ItemDataBound);
			RpIndexListNews.DataSource = SubjectBill.GetSubjectForIndex(_subjectinfocategoryid);
			RpIndexListNews.DataBind();
		}

		#region 方法

		/// <summary>
		/// 对象内容绑定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RpIndexListNews_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			// Header, footer and separator rows are skipped.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Literal SubjectID = (Literal)e.Item.FindControl("SubjectID");
				Literal Title = (Literal)e.Item.FindControl("Title");
				Literal Postdate = (Literal)e.Item.FindControl("Postdate");
				Literal ParentID = (Literal)e.Item.FindControl("ParentID");
				Literal Link = (Literal)e.Item.FindControl("Link");

				// Rows whose template lacks a Link literal are left unchanged.
				if (Link != null)
				{
					// The URL is concatenated first, and string.Format then fills {0} with the
					// title and {1} with the post date.
					html = "<div class=tit><dl><dt><a href='" + SiteUrls.GetSiteUrls().InfoDetail(ParentID.Text, SubjectID.Text) + "' target='_blank'>·{0}</a></dt><dd>{1}</dd></dl></div>";
					Link.Text = string.Format(html, Title.Text, Postdate.Text);
				}
			}
		}

		#endregion

		/// <summary>
		/// The property is write-only, so markup or page code can set the category but not read it
		/// back.
		/// </summary>
		public string SubjectInfoCategroyId
		{
			set
			{
				_subjectinfocategoryid = value;
			}
		}
	}
}
