/*
 * Picture picker dialog that lets an admin search stored pictures by name and insert date, delete
 * one, or upload a main and/or small image and register it as a new picture. InitSkin finds the
 * skin controls, wires the query, save and row-command handlers, sets the date range from 30 days
 * back to tomorrow, and binds the list. Save_Click runs the two upload helpers and stores the
 * resulting paths in a PictureModel. On a successful add, it emits a startup script that calls the
 * page's Select function with the new id and a path.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Job007.Common;
using Lion.Data.Library;
using Bill = Velsarel.Bill;
using Model = Velsarel.Model;
using Velsarel.Bill;
using WebControls;

namespace Velsarel.Controls.Dialogs
{
	public class SelectPicture : SkinnedJobWebControl
	{
		private string skinFileName = "Dialogs/SelectPicture.ascx";
		protected System.Web.UI.WebControls.TextBox Title;
		protected System.Web.UI.WebControls.Button btnQuery;
		protected Lion.Data.Library.Calendar InsertTime;
		protected Lion.Data.Library.Calendar EndTime;

		protected HtmlInputFile PictureUrl;
		protected System.Web.UI.WebControls.TextBox txtPictureUrl;

		protected System.Web.UI.HtmlControls.HtmlInputFile SmallPictureUrl;
		protected System.Web.UI.WebControls.TextBox txtSmallPictureUrl;

		WebContext webContext = new WebContext();

		protected MessageBox UpLoadErrorMessage;
		protected System.Web.UI.WebControls.TextBox PictureName;
		protected System.Web.UI.WebControls.Button Save1;
		//水印控件
		RadioButtonList MarkPosition;
		CheckBox ChBxMarkIf;

		Bill.PictureBill PictureBill = new Bill.PictureBill();

		/// <summary>
		/// Both upload helpers pass this to UpLoadFile.IsMakeSmallImage. It stays false unless it
		/// is set before a save.
		/// </summary>
		public bool IsMakeSmallImage {
            get { return IsMakeSmallImage_; }
            set { IsMakeSmallImage_ = value; }
        }
		// 是否产生缩略图
        bool IsMakeSmallImage_ = false;

		protected System.Web.UI.WebControls.Repeater DataList1;
		protected Pager Page1;

		public SelectPicture()
		{
			if ( skinFileName != "" )
				this.SkinFileName = skinFileName;
		}
		protected override void InitSkin( Control skin )
		{
			this.Title = ( System.Web.UI.WebControls.TextBox ) skin.FindControl( "Title" );
			this.btnQuery = ( System.Web.UI.WebControls.Button ) skin.FindControl( "btnQuery" );
			this.btnQuery.Click += new System.EventHandler( this.btnQuery_Click );

			this.InsertTime = ( Lion.Data.Library.Calendar ) skin.FindControl( "InsertTime" );
			this.EndTime = ( Lion.Data.Library.Calendar ) skin.FindControl( "EndTime" );
			this.PictureUrl = ( HtmlInputFile ) skin.FindControl( "PictureUrl" );
			this.SmallPictureUrl = ( HtmlInputFile ) skin.FindControl( "SmallPictureUrl" );


			this.txtPictureUrl = ( System.Web.UI.WebControls.TextBox ) skin.FindControl( "txtPictureUrl" );

			this.txtSmallPictureUrl = ( System.Web.UI.WebControls.TextBox ) skin.FindControl( "txtSmallPictureUrl" );

			this.UpLoadErrorMessage = ( WebControls.MessageBox ) skin.FindControl( "UpLoadErrorMessage" );

			this.PictureName = ( System.Web.UI.WebControls.TextBox ) skin.FindControl( "PictureName" );

			this.Save1 = ( System.Web.UI.WebControls.Button ) skin.FindControl( "Save1" );
			this.Save1.Click += new System.EventHandler( this.Save_Click );


			ChBxMarkIf = (System.Web.UI.WebControls.CheckBox)skin.FindControl("ChBxMarkIf");
			MarkPosition = (System.Web.UI.WebControls.RadioButtonList)skin.FindControl("MarkPosition");

			this.DataList1 = ( System.Web.UI.WebControls.Repeater ) skin.FindControl( "DataList1" );
			this.DataList1.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler( this.DataList1_ItemCommand );

			this.Page1 = ( Pager ) skin.FindControl( "Page1" );

			// These defaults are assigned every time InitSkin runs, before DataBinder reads them.
			this.InsertTime.DateTime = System.DateTime.Now.AddDays(-30);
			this.EndTime.DateTime = System.DateTime.Now.AddDays( 1 );

            DataBinder();
		}

		/// <summary>
		/// 查询发布相关事件
		/// </summary>
		private void btnQuery_Click( object sender, System.EventArgs e )
		{
			DataBinder();
		}

		/// <summary>
		/// 数据绑定
		/// </summary>
		private void DataBinder()
		{
			// Builds the filter from whichever inputs are set and joins them with AND. The name
			// a'b plus both dates gives PictureName LIKE '%a''b%' AND InsertTime>='start' AND
			// InsertTime<='end'.
			string strWhere = "";

			if ( this.Title.Text.Trim() != string.Empty ) {
				if ( strWhere.Trim() != string.Empty )
					strWhere += " AND ";
				// Single quotes are doubled so the typed name stays inside the SQL string literal.
				strWhere += string.Format( "PictureName LIKE '%{0}%'", Title.Text.Trim().Replace( "'", "''" ) );
			}

			if ( InsertTime.DateTime.ToString() != string.Empty ) {
				if ( strWhere.Trim() != string.Empty )
					strWhere += " AND ";
				strWhere += string.Format( "InsertTime>='{0}'", InsertTime.DateTime.ToString() );
			}

			if ( EndTime.DateTime.ToString() != string.Empty ) {
				if ( strWhere.Trim() != string.Empty )
					strWhere += " AND ";
				strWhere += string.Format( "InsertTime<='{0}'", EndTime.DateTime.ToString() );
			}
			// Shows two pictures per page, highest PictureId first. The page number comes from the
			// Page query value, default 1.
			int pageSize = 2;
			int RecordCount = 0;
			DataList1.DataSource = this.PictureBill.ListReturnTable( "View_Picture", strWhere, WebContext.GetQueryInt( "Page", 1 ), pageSize, "PictureId desc", out RecordCount );
			DataList1.DataBind();

			if ( RecordCount > 0 ) {
				this.Page1.Visible = true;
				this.Page1.RecordCount = RecordCount;
				this.Page1.PageSize = pageSize;
			} else
				this.Page1.Visible = false;
		}

		/// <summary>
		/// DataList项目集命令事件。
		/// </summary>
		private void DataList1_ItemCommand( object sender, System.Web.UI.WebControls.RepeaterCommandEventArgs e )
		{
			System.Web.UI.WebControls.Literal PictureId = ( System.Web.UI.WebControls.Literal ) e.Item.FindControl( "PictureId" );
			Model.PictureModel Picture;

			switch ( e.CommandName ) {
				case "Delete":
					Picture = new Model.PictureModel();
					// Convert.ToInt32 throws FormatException if the literal's text is not an
					// integer.
					Picture.PictureId = Convert.ToInt32( PictureId.Text );
					PictureBill.Table_PictureDelete( Picture );
					// Rebinds so the deleted picture disappears in the same response.
					DataBinder();
					break;
			}
		}
		/// <summary>
		/// 保存
		/// </summary>
		private void Save_Click( object sender, System.EventArgs e )
		{
			string StrPic = "";
			string strMess = "";
			// An upload helper is called only when a file was actually posted. Otherwise its path
			// stays empty and no message is raised.
			if ( this.PictureUrl.PostedFile.ContentLength > 0 )  //基本图片
				StrPic = UpLoad_Click( out strMess );   //基本图片
			if ( strMess != "" ) {
				Globals.AlertMessage( strMess, true, true );
			}

			string StrSmallPic = "";
			string strSamllMess = "";
			if ( this.SmallPictureUrl.PostedFile.ContentLength > 0 )
				StrSmallPic = SmallUpLoad_Click( out strSamllMess );
			if ( strSamllMess != "" ) {
				Globals.AlertMessage( strSamllMess, true, true );
			}

			int PictureId = 0;

			// Warns when neither upload produced a path.
			if ( (StrPic == "") && (StrSmallPic == "") ) {
				Globals.AlertMessage( "请至少上传一张图片!", true, true );
			}

			Model.PictureModel PictureModel = new Model.PictureModel();
			PictureModel.PictureUrl = StrPic;
			PictureModel.SmallPictureUrl = StrSmallPic;
			PictureModel.PictureName = this.PictureName.Text.Trim();
			// PictureType records which files exist: 2 for both, 1 for only the small image, 0 for
			// only the main image. With neither file, it keeps the model's default.
			if ( PictureModel.PictureUrl != "" && PictureModel.SmallPictureUrl != "" ) {
				PictureModel.PictureType = 2;
			} else if ( PictureModel.PictureUrl == "" && PictureModel.SmallPictureUrl != "" ) {
				PictureModel.PictureType = 1;
			} else if ( PictureModel.PictureUrl != "" && PictureModel.SmallPictureUrl == "" ) {
				PictureModel.PictureType = 0;
			}
			// These fixed sizes are stored whatever the real dimensions of the uploaded files.
			PictureModel.PictureWidth = 110;
			PictureModel.PictureHeight = 110;
			PictureModel.SmallPictureWidth = 80;
			PictureModel.SmallPictureHeight = 80;

			// Round-tripping the time through ToString drops fractions of a second from the stored
			// value.
			PictureModel.InsertTime = Convert.ToDateTime( System.DateTime.Now.ToString() );

			PictureModel.EnableIf = 1;
			int ifAdd = 0;
			// Table_PictureAdd returns a status and puts the new id into PictureId. A status of 0
			// leads to the Select script, while 1 and 3 lead to alerts.
			ifAdd = PictureBill.Table_PictureAdd( PictureModel, out PictureId );
			if ( ifAdd == 0 ) {
				// The script argument is "id,path". Type 0 passes the main image path, and types 1
				// and 2 pass the small one, so id 57 with both files gives 57 and the small path.
				Page.RegisterStartupScript( "", "<script type='text/javascript'>Select('" + PictureId + "," + (PictureModel.PictureType==0 ? PictureModel.PictureUrl : PictureModel.SmallPictureUrl) + "');</script>" );
			} else if ( ifAdd == 1 ) {

				Globals.AlertMessage( "操作失败，已经存在相同的名称拼写！", true, true );
			} else if ( ifAdd == 3 ) {
				Globals.AlertMessage( "操作失败，数据库出现错误，请重新提交试试！", true, true );
			}
		}

		private string UpLoad_Click( out string msg )
		{
            // Files go under a per-day folder such as /UploadFiels/PictureUrlImages/Y/M/D. Month
            // and day are not zero-padded, so month 3 gives /3.
            string StrFilePath = "/UploadFiels/";
            StrFilePath += "PictureUrlImages/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString();

			Model.Table_SiteSettingModel Table_SiteSettingModel = Bill.Table_SiteSettingBill.GetSiteSetting();
			Job007.Common.UpLoadFile uf = new Job007.Common.UpLoadFile();
			uf.Upfile = PictureUrl;
            uf.IsMakeSmallImage = IsMakeSmallImage_;
			//判断是否添加水印
            if ((Table_SiteSettingModel.IsUploadAddWatermark) && (Table_SiteSettingModel.WatermarkPath.Trim() != string.Empty) && ChBxMarkIf.Checked == true)
            {
                uf.UpImage_IsDraw = 2;
                uf.UpImage_DrawPicPath = Table_SiteSettingModel.WatermarkPath.Trim();
                uf.UpImage_DrawXYType = Convert.ToInt32(MarkPosition.SelectedValue);

            }
			// The size limit comes from the site settings record, which is fetched on each call.
			uf.MaxFileSize = Table_SiteSettingModel.ImageFileMaxSize;

			uf.FilePath = StrFilePath;
			uf.UpType = "2";
			uf.SaveFile();
			// On failure the method returns an empty path and msg carries the helper's error text.
			// On success msg is empty and the returned path joins the folder and the saved file
			// name.
			if ( !uf.SucceedUpLoad ) {
				msg = uf.ErrorMessage;
				return "";
			} else {
				string FileName = StrFilePath + "/" + uf.MaxFileName;
				msg = "";
				return FileName;
			}
		}

		private string SmallUpLoad_Click( out string msg )
		{

			// Uses the same per-day folder layout as UpLoad_Click, under SmallPictureUrlImages.
			string StrFilePath = "/UploadFiels/";
			StrFilePath += "SmallPictureUrlImages/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString();

			Model.Table_SiteSettingModel Table_SiteSettingModel = Bill.Table_SiteSettingBill.GetSiteSetting();
			Job007.Common.UpLoadFile uf = new Job007.Common.UpLoadFile();
			uf.Upfile = SmallPictureUrl;
            uf.IsMakeSmallImage = IsMakeSmallImage_;

			//判断是否添加水印
			if ( ( Table_SiteSettingModel.IsUploadAddWatermark ) && ( Table_SiteSettingModel.WatermarkPath.Trim() != string.Empty )) {
				uf.UpImage_IsDraw = 0;
			}

			uf.MaxFileSize = Table_SiteSettingModel.ImageFileMaxSize;

			uf.FilePath = StrFilePath;
			// Restricts small images to gif, jpg and jpeg extensions; the main upload sets no such
			// list.
			uf.Extension = "gif|jpg|jpeg";
			uf.UpType = "2";
			uf.SaveFile();
			if ( !uf.SucceedUpLoad ) {
				msg = uf.ErrorMessage;
				return "";
			} else {
				string FileName = StrFilePath + "/" + uf.MaxFileName;
				msg = "";
				return FileName;
			}
		}
	}
}
