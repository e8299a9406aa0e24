/*
 * Runs a picture picker dialog: it lists rows of View_Picture filtered by name and insert-time
 * range, two to a page, lets a row be deleted, and uploads new pictures. Save_Click uploads a
 * large and/or a small image into daily folders, then inserts a picture row whose PictureType
 * records which of the two exist. On success it emits a client call to Select with a comma string
 * laid out like the picture entries that Admin_InfoDetail_Edit parses. Every page of results is
 * bound through DataBinder, which InitSkin, the query button and the delete command all call.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Job007.Common;
using Velsarel.Model;
using Velsarel.Bill;
using Velsarel.Controls;
using WebControls;

namespace Velsarel.Controls.Dialogs
{
	public class SelectInfoDetailPicture : SkinnedJobWebControl	
	{
		private string skinFileName = "Dialogs/SelectInfoDetailPicture.ascx";
		protected TextBox Title;
		protected Button btnQuery;
		protected Lion.Data.Library.Calendar InsertTime;
		protected Lion.Data.Library.Calendar EndTime;
		protected HtmlInputFile PictureUrl;
		protected TextBox txtPictureUrl;
		protected HtmlInputFile SmallPictureUrl;
		protected TextBox txtSmallPictureUrl;
		protected MessageBox UpLoadErrorMessage;
		private RadioButtonList MarkPosition;
		private CheckBox ChBxMarkIf;
		protected TextBox PictureName;
		protected Button Save1;
		protected Repeater DataList1;
		protected WebControls.Pager Page1;
			
		Job007.Common.WebContext webContext=new Job007.Common.WebContext();
		PictureBill PictureBill = new PictureBill();
		PictureModel PictureModel = new PictureModel();

		//define member variables
		private bool IsMakeSmallImage_=false;
		/// <summary>
		/// The value is passed on to both upload helpers and defaults to false.
		/// </summary>
		public bool IsMakeSmallImage
		{
			get{ return IsMakeSmallImage_;}
			set{IsMakeSmallImage_=value;}
		}
		public SelectInfoDetailPicture():base()
		{
			// This check passes on every construction because skinFileName is a non-empty literal,
			// so the skin name is assigned even when the base constructor has already set one.
			if(skinFileName!="") SkinFileName = skinFileName;
		}
		#region Properties
		#endregion

		#region Page function
		#endregion

		#region Event handling function

		protected override void InitSkin(Control skin)
		{
			Title = (TextBox)skin.FindControl("Title");
			btnQuery = (Button)skin.FindControl("btnQuery");
			btnQuery.Click +=new System.EventHandler(btnQuery_Click);	
			InsertTime = (Lion.Data.Library.Calendar)skin.FindControl("InsertTime");
			EndTime = (Lion.Data.Library.Calendar)skin.FindControl("EndTime");
			PictureUrl = (HtmlInputFile)skin.FindControl("PictureUrl");
			SmallPictureUrl = (HtmlInputFile)skin.FindControl("SmallPictureUrl");
			txtPictureUrl=(TextBox)skin.FindControl("txtPictureUrl");
			txtSmallPictureUrl=(TextBox)skin.FindControl("txtSmallPictureUrl");
			UpLoadErrorMessage = (MessageBox)skin.FindControl("UpLoadErrorMessage");
			ChBxMarkIf = (CheckBox)skin.FindControl("ChBxMarkIf");
			MarkPosition = (RadioButtonList)skin.FindControl("MarkPosition");
			PictureName = (TextBox)skin.FindControl("PictureName");
			Save1 = (Button)skin.FindControl("Save1");
			Save1.Click +=new System.EventHandler(Save_Click);	
			DataList1 = (Repeater)skin.FindControl("DataList1");
			DataList1.ItemCommand +=new RepeaterCommandEventHandler(DataList1_ItemCommand);
			Page1 = (WebControls.Pager)skin.FindControl("Page1");
			// The default window runs from thirty days back to one day ahead.
			InsertTime.DateTime = System.DateTime.Now.AddDays(-30);
			EndTime.DateTime = System.DateTime.Now.AddDays(1);
			DataBinder();

		}
		private void btnQuery_Click(object sender, System.EventArgs e)
		{
			DataBinder();
		}
		private void DataBinder()
		{
			string sqlWhere = "";
			if(Title.Text.Trim() != string.Empty)
			{
				if(sqlWhere.Trim() != string.Empty) sqlWhere += " AND ";
				// Doubling single quotes keeps a name such as O'Brien inside the SQL literal, and
				// the surrounding % signs match the text anywhere in PictureName.
				sqlWhere += string.Format("PictureName LIKE '%{0}%'",Title.Text.Trim().Replace("'","''"));
			}

			// DateTime.ToString() always returns some text, so both date bounds are added every
			// time, formatted in the current culture.
			if(InsertTime.DateTime.ToString()!=string.Empty )
			{
				if(sqlWhere.Trim() != string.Empty) sqlWhere += " AND ";
				sqlWhere += string.Format("InsertTime>='{0}'",InsertTime.DateTime.ToString());
			}
			if(EndTime.DateTime.ToString()!=string.Empty )
			{
				if(sqlWhere.Trim() != string.Empty) sqlWhere += " AND ";
				sqlWhere += string.Format("InsertTime<='{0}'",EndTime.DateTime.ToString());
			}
			// Shows two pictures per page, the newest PictureId first, and takes the page number
			// from the Page query value, defaulting to 1.
			int PageSize = 2 ;
			int RecordCount = 0 ;
			DataList1.DataSource =PictureBill.ListReturnTable("View_Picture",sqlWhere,WebContext.GetQueryInt("Page",1),PageSize,"PictureId desc",out RecordCount);
			DataList1.DataBind();
			if(RecordCount>0)
			{
				Page1.Visible = true;
				Page1.RecordCount = RecordCount;
				Page1.PageSize = PageSize;
			}
			else
			{
				Page1.Visible = false;
			}
		}
		private void DataList1_ItemCommand(object sender, RepeaterCommandEventArgs e)
		{
			Literal PictureId= (Literal)e.Item.FindControl("PictureId");
			
			switch (e.CommandName)
			{
				case "Delete":		//删除
					PictureModel.PictureId = System.Convert.ToInt32(PictureId.Text);
					PictureBill.Table_PictureDelete(PictureModel);
					DataBinder();
					break;
			}
		}
		private void Save_Click(object sender, System.EventArgs e)
		{
			


			string PictureUrl_Field="";
			string strmessag="";
			// An upload is tried only when a file with content was posted; a failed upload returns
			// an empty path and sets the message.
			if (PictureUrl.PostedFile.ContentLength>0)
				PictureUrl_Field=UpLoad_Click(out strmessag);
			if(strmessag!="")
			{
				Globals.AlertMessage(strmessag,true,true);
			}

			string SmallPictureUrl_Field="";
			string strmessag2="";
			if (SmallPictureUrl.PostedFile.ContentLength>0)
				SmallPictureUrl_Field=SmallUpLoad_Click(out strmessag2);
			if(strmessag2!="")
			{
				Globals.AlertMessage(strmessag2,true,true);
			}

			
			
			int infopictureID = 0;

			
			

			if(PictureUrl_Field=="" && SmallPictureUrl_Field=="")
			{
				Globals.AlertMessage("请至少上传一张图片!",true,true);
			}
			PictureModel.PictureUrl = PictureUrl_Field;
			PictureModel.SmallPictureUrl = SmallPictureUrl_Field;
			PictureModel.PictureName = PictureName.Text.Trim();
			// PictureType 2 means both images exist, 1 means only the small one and 0 means only
			// the large one.
			if(PictureModel.PictureUrl != "" && PictureModel.SmallPictureUrl != "")
			{
				PictureModel.PictureType = 2 ;
			}
			else if(PictureModel.PictureUrl == "" && PictureModel.SmallPictureUrl != "")
			{
				PictureModel.PictureType = 1 ;
			}
			else if(PictureModel.PictureUrl != "" && PictureModel.SmallPictureUrl == "")
			{
				PictureModel.PictureType = 0 ;
			}

			// These sizes are fixed values stored with the row, not measured from the uploaded
			// files.
			PictureModel.PictureWidth = 110;
			PictureModel.PictureHeight = 110;
			PictureModel.SmallPictureWidth = 80;
			PictureModel.SmallPictureHeight = 80;

			PictureModel.InsertTime = System.DateTime.Now;
			PictureModel.EnableIf = 1;

			int ifAdd=0;
			// Going by the messages, 0 means the row was added and infopictureID holds its id, 1
			// means the name already exists, and 3 means a database error; any other code shows
			// nothing.
			ifAdd=PictureBill.Table_PictureAdd(PictureModel,out infopictureID);
			if(ifAdd==0)//资料添加成功，返回资料ID
			{
				// Passes ",<id>,,<url>,", for example ",17,,/u/x.jpg,", to Select: the picture id
				// sits at index 1, the link id at index 2 is empty because the link is new, and
				// the url follows the same type-0 rule as the editor.
				Page.RegisterStartupScript("","<script type='text/javascript'>Select(',"+infopictureID+",,"+((PictureModel.PictureType==0)?PictureModel.PictureUrl:PictureModel.SmallPictureUrl)+",');</script>");
			}
			else if(ifAdd==1)
			{
				Globals.AlertMessage("操作失败，已经存在相同的名称拼写！",true,true);
			}
			else if(ifAdd==3)
			{
				Globals.AlertMessage("操作失败，数据库出现错误，请重新提交试试！",true,true);
			}
		}

		private string UpLoad_Click(out string msg)
		{
			string Url_Path = "/UploadFiels/";

			// Month and day are not zero-padded, so month 5 and day 3 give a folder ending in
			// /5/3.
			Url_Path = Url_Path+"PictureUrlImages/"+DateTime.Now.Year.ToString()+"/"+DateTime.Now.Month.ToString()+"/"+DateTime.Now.Day.ToString();

			Table_SiteSettingModel SiteSettingModel=Table_SiteSettingBill.GetSiteSetting();
			UpLoadFile up=new UpLoadFile();
			up.Upfile=PictureUrl;
			up.IsMakeSmallImage = IsMakeSmallImage_;
			// A watermark is drawn only when the site settings enable it, a watermark path is set
			// and the checkbox is ticked; the MarkPosition value chooses where it goes.
			if (SiteSettingModel.IsUploadAddWatermark && SiteSettingModel.WatermarkPath.Trim()!=String.Empty && ChBxMarkIf.Checked)
			{
				up.UpImage_IsDraw=2;
				up.UpImage_DrawPicPath=SiteSettingModel.WatermarkPath.Trim();
				up.UpImage_DrawXYType=Convert.ToInt32(MarkPosition.SelectedValue);
			}
			
			up.MaxFileSize=SiteSettingModel.ImageFileMaxSize;
			up.FilePath=Url_Path;
			up.UpType="2";
			up.SaveFile();

			if(up.SucceedUpLoad==false)
			{
				msg=up.ErrorMessage;
				return "";
			}
			else
			{
				// The stored path is the dated folder plus the file name the uploader reports
				// after saving.
				string ReturnUrl = Url_Path+"/"+up.MaxFileName;
				msg="";
				return ReturnUrl;
			}
            
		}


		private string SmallUpLoad_Click(out string msg)
		{
			string Url_Path = "/UploadFiels/";
			Url_Path = Url_Path+"SmallPictureUrlImages/"+DateTime.Now.Year.ToString()+"/"+DateTime.Now.Month.ToString()+"/"+DateTime.Now.Day.ToString();

			Table_SiteSettingModel SiteSettingModel=Table_SiteSettingBill.GetSiteSetting();

			UpLoadFile up=new UpLoadFile();
			up.Upfile=SmallPictureUrl;
			up.IsMakeSmallImage = IsMakeSmallImage_;
			// The small image is never watermarked, and it is saved under SmallPictureUrlImages
			// instead of PictureUrlImages.
			up.UpImage_IsDraw=0;
			
			up.MaxFileSize=SiteSettingModel.ImageFileMaxSize;
			up.FilePath=Url_Path;
			up.UpType="2";
			up.SaveFile();

			if(up.SucceedUpLoad==false)
			{
				msg=up.ErrorMessage;
				return "";
			}
			else
			{
				msg="";
				string ReturnSmallUrl = Url_Path+"/"+up.MaxFileName;
				return ReturnSmallUrl;
			}
		}

		#endregion
	}
}
