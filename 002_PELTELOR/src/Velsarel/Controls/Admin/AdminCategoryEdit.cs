/*
 * An admin form for creating or editing one category record. InitSkin locates the skin's input
 * controls, attaches both save buttons to Save_Click and calls InitPage to fill the form. When
 * webContext.Id is positive, InitPage loads that category and its picture. Otherwise it sets the
 * defaults for a new record. Save_Click copies every input back into the shared CategoryModel
 * field, calls CategoryUpdate or CategoryAdd depending on the same Id test, and then redirects to
 * AdminCategoryList.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Velsarel.Bill;
using Velsarel.Model;
using TongZhuang.Bill;

namespace Velsarel.Controls.Admin
{
	public class AdminCategoryEdit : SkinnedJobWebControl
	{

		/// <summary>
		/// These fields are assigned by FindControl in InitSkin, so each name must match a control
		/// ID in the skin file or the cast leaves it null.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox PictureUrl;
		/// <summary>
		/// Despite its name, this field carries a picture ID: InitPage writes PictureId into it,
		/// and Save_Click parses it back into CategoryModel.PictureId.
		/// </summary>
		protected System.Web.UI.WebControls.HiddenField PictureUrlValue;
		protected System.Web.UI.WebControls.HiddenField PictureIdValue;
		protected System.Web.UI.WebControls.TextBox CategoryName;
		protected System.Web.UI.WebControls.TextBox Remark;
		protected System.Web.UI.WebControls.TextBox OrderBy;
		protected System.Web.UI.WebControls.CheckBox Publish;
		protected System.Web.UI.WebControls.CheckBox EnableIf;
		protected System.Web.UI.WebControls.TextBox Channel_Title;
		protected System.Web.UI.WebControls.TextBox Channel_KeyWords;
		protected System.Web.UI.WebControls.TextBox Channel_Description;
		protected System.Web.UI.WebControls.TextBox List_Title;
		protected System.Web.UI.WebControls.TextBox List_KeyWords;
		protected System.Web.UI.WebControls.TextBox List_Description;
		protected System.Web.UI.WebControls.TextBox Detail_Title;
		protected System.Web.UI.WebControls.TextBox Detail_KeyWords;
		protected System.Web.UI.WebControls.TextBox Detail_Description;
		protected System.Web.UI.WebControls.TextBox SpellName;
		protected System.Web.UI.WebControls.TextBox SeoKey;
		protected System.Web.UI.WebControls.Button Save0;
		protected System.Web.UI.WebControls.Button Save1;
		protected System.Web.UI.WebControls.Image Picture;
		/// <summary>
		/// Holds the parent category for a new record. InitSkin resets it to "0", and Save_Click
		/// copies it into Parent only when adding.
		/// </summary>
		protected System.Web.UI.WebControls.HiddenField CategoryValue;

		/// <summary>
		/// webContext.Id selects the mode: a positive value edits that category, and any other
		/// value creates a new one.
		/// </summary>
		private WebContexts webContext = WebContexts.Current;
		private string skinFileName = "manage/AdminCategoryEdit.ascx";	
		private CategoryBill CategoryBill = new CategoryBill();
		/// <summary>
		/// When editing, InitPage replaces this with the loaded record, so Save_Click updates that
		/// object and keeps properties the form never touches, such as Parent.
		/// </summary>
		private CategoryModel CategoryModel = new CategoryModel();
		private PictureBill PictureBill = new PictureBill();
		private PictureModel PictureModel = new PictureModel();

		public AdminCategoryEdit()
		{
			// The skin path is relative to the skin directory; LoadSkin prefixes it with
			// Globals.GetSkinPath().
			if( SkinFileName == null )
			{
				SkinFileName = skinFileName;
			}
		}

		//初始化对象
		protected override void InitSkin( Control skin )
		{
			// With no CookieUserId in session, Globals.AlertMessage is called with a login prompt
			// and Login.aspx.
			if (HttpContext.Current.Session["CookieUserId"] == null) 
			{
				Globals.AlertMessage("请先登陆!",true,"Login.aspx");
			}
			PictureUrl = (TextBox)skin.FindControl("PictureUrl");
			PictureUrlValue = (HiddenField)skin.FindControl("PictureUrlValue");
			PictureIdValue =(HiddenField)skin.FindControl("PictureIdValue");
			CategoryName = (TextBox)skin.FindControl("CategoryName");
			Remark = (TextBox)skin.FindControl("Remark");
			OrderBy = (TextBox)skin.FindControl("OrderBy");
			Publish = (CheckBox)skin.FindControl("Publish");
			EnableIf = (CheckBox)skin.FindControl("EnableIf");
			Channel_Title = (TextBox)skin.FindControl("Channel_Title");
			Channel_KeyWords = (TextBox)skin.FindControl("Channel_KeyWords");
			Channel_Description = (TextBox)skin.FindControl("Channel_Description");
			List_Title = (TextBox)skin.FindControl("List_Title");
			List_KeyWords = (TextBox)skin.FindControl("List_KeyWords");
			List_Description = (TextBox)skin.FindControl("List_Description");
			Detail_Title = (TextBox)skin.FindControl("Detail_Title");
			Detail_KeyWords = (TextBox)skin.FindControl("Detail_KeyWords");
			Detail_Description = (TextBox)skin.FindControl("Detail_Description");
			SpellName = (TextBox)skin.FindControl("SpellName");
			SeoKey = (TextBox)skin.FindControl("SeoKey");
			CategoryValue = (HiddenField)skin.FindControl("CategoryValue");
			Save0 = (Button)skin.FindControl("Save0");
			Save1 = (Button)skin.FindControl("Save1");
			// Save0 and Save1 share one handler, so either button submits the same form.
			Save0.Click +=new EventHandler(this.Save_Click);
			Save1.Click +=new EventHandler(this.Save_Click);
			Picture = (Image)skin.FindControl("Picture");
			// "0" stands for a top-level parent in Save_Click.
			CategoryValue.Value = "0";
			// InitPage must run after every FindControl above, because it writes into those
			// controls.
			InitPage();
		}
		private void InitPage()
		{
			if(webContext.Id>0)
			{
				CategoryModel = CategoryBill.GetObjByID(webContext.Id);
				CategoryName.Text = CategoryModel.CategoryName;
				Remark.Text = CategoryModel.Remark;
				OrderBy.Text = CategoryModel.OrderBy.ToString();
				// The model stores these flags as 1 or 0, and only 1 maps to checked.
				Publish.Checked = CategoryModel.Publish==1?true:false;
				EnableIf.Checked = CategoryModel.EnableIf==1?true:false;
				Channel_Title.Text = CategoryModel.Channel_Title;
				Channel_KeyWords.Text = CategoryModel.Channel_KeyWords;
				Channel_Description.Text = CategoryModel.Channel_Description;
				List_Title.Text = CategoryModel.List_Title;
				List_KeyWords.Text = CategoryModel.List_KeyWords;
				List_Description.Text = CategoryModel.List_Description;
				Detail_Title.Text = CategoryModel.Detail_Title;
				Detail_KeyWords.Text = CategoryModel.Detail_KeyWords;
				Detail_Description.Text = CategoryModel.Detail_Description;
				SpellName.Text = CategoryModel.SpellName;
				SeoKey.Text = CategoryModel.SeoKey;

				// The filter is built by appending the integer PictureId, e.g. PictureId 12 gives
				// " PictureId=12".
				DataTable dt = PictureBill.PictureReturnTable(" PictureId="+CategoryModel.PictureId);
				if(dt.Rows.Count > 0)
				{
					Picture.ImageUrl = dt.Rows[0]["PictureUrl"].ToString();
					// Only the first matching row is used; with no rows, the image and hidden
					// value stay unset.
					PictureUrlValue.Value = dt.Rows[0]["PictureId"].ToString();
				}
				dt.Dispose();
			}
			else
			{
				// Defaults for a new category are published, enabled and sort order 0.
				Publish.Checked = true;
				EnableIf.Checked = true;
				OrderBy.Text = "0";				
			}
		}

		private void Save_Click(object sender, EventArgs e)
		{

			// id is passed by ref into CategoryAdd.
			int id = webContext.Id;
			//新增对象,根据增加类型确定父编号
			if(webContext.Id < 0)
			{
				if (CategoryValue.Value == "0")
				{
					CategoryModel.Parent = "0";
				}
				else
				{
					CategoryModel.Parent = CategoryValue.Value;
				}
			}
			CategoryModel.CategoryName = CategoryName.Text.Trim();
			CategoryModel.Remark = Remark.Text.Trim();
			int orderBy;
			// A non-numeric sort order such as "abc" fails TryParse and is saved as 0.
			int.TryParse(OrderBy.Text.Trim(), out orderBy);
			CategoryModel.OrderBy = orderBy;
			CategoryModel.Publish = Publish.Checked?1:0;
			CategoryModel.EnableIf = Convert.ToInt16(EnableIf.Checked?1:0);
			CategoryModel.Channel_Title = Channel_Title.Text.Trim();
			CategoryModel.Channel_KeyWords = Channel_KeyWords.Text.Trim();
			CategoryModel.Channel_Description = Channel_Description.Text.Trim();
			CategoryModel.List_Title = List_Title.Text.Trim();
			CategoryModel.List_KeyWords = List_KeyWords.Text.Trim();
			CategoryModel.List_Description = List_Description.Text.Trim();
			CategoryModel.Detail_Title = Detail_Title.Text.Trim();
			CategoryModel.Detail_KeyWords = Detail_KeyWords.Text.Trim();
			CategoryModel.Detail_Description = Detail_Description.Text.Trim();
			CategoryModel.SpellName = SpellName.Text;
			CategoryModel.SeoKey = SeoKey.Text;
			// An empty hidden value means no picture (0); a non-numeric value makes
			// Convert.ToInt32 throw FormatException.
			CategoryModel.PictureId = PictureUrlValue.Value == string.Empty ? 0 :Convert.ToInt32(PictureUrlValue.Value);
			
			int rtn = 0;
			// An Id of 0 or below falls to CategoryAdd, which mirrors the test in InitPage.
			if(webContext.Id>0)
			{
				rtn = CategoryBill.CategoryUpdate(CategoryModel);
			}
			else
			{
				rtn = CategoryBill.CategoryAdd(CategoryModel,ref id);
			}
			// The redirect follows either branch, returning the admin to the category list.
			HttpContext.Current.Response.Redirect("AdminCategoryList.aspx");
		}
	}
}
