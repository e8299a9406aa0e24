/*
 * Adds or edits one detail entry of the info record named by the InfoID query value, together with
 * the pictures linked to it. InitPage loads the record title and, when an ID query value is
 * present, fills the form and writes each linked picture into TxField as a "|"-separated list of
 * comma-separated fields. Save_Click reads that same list back with the PictureTitle form values,
 * writes the detail, rebuilds the picture links and redirects to the detail list. In edit mode
 * Save_Click relies on the DetailModel that InitPage loaded during InitSkin, because it takes the
 * detail key from that object.
 */
using System;
using System.Globalization;
using System.Web;
using Velsarel.Model;
using Velsarel.Bill;

using FreeTextBoxControls;


using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using Job007.Common;





namespace Velsarel.Controls.Admin
{
  
	public class Admin_InfoDetail_Edit:SkinnedJobWebControl
	{
		private string skinFileName = "manage/Admin_InfoDetail_Edit.ascx";
		protected Label InfoTitle;
		protected TextBox Title;
		protected FreeTextBox Detail;
		protected TextBox OrderBy;
		protected TextBox PostDate;
		protected Button Save0;
		protected Button Save1;
		//更换的图片
		protected TextBox PictureUrl;
		protected TextBox TxField;
		protected Image Picture ;
		protected HiddenField PictureTitles;

		/// <summary>
		/// Holds the checked InfoID query value and stays empty when the check fails.
		/// </summary>
		private string infoID="";
		private int ID = 0;
		
		private Job007.Common.WebContext webContext=new Job007.Common.WebContext();
		private DetailBill DetailBill = new DetailBill();
		private DetailModel DetailModel = new DetailModel();
		private InfoPictureBill InfoPictureBill = new InfoPictureBill();		//InfoPicture
		private InfoPictureModel InfoPictureModel = new InfoPictureModel();
		private PictureBill PictureBill = new PictureBill();
		private PictureModel PictureModel = new PictureModel();

		public Admin_InfoDetail_Edit():base()
		{
			if(SkinFileName==null) SkinFileName = skinFileName;
		}

		#region Properties
		#endregion

		#region Page function
		#endregion

		#region Event handling function
		protected override void InitSkin(Control skin)
		{
			string queryInfoId=WebContext.GetQueryString("InfoID",true);
			// Only plain digits pass: "42" is accepted, while " 42", "-1" and "4.2" are rejected.
			if(queryInfoId==null || !IsNumericId(queryInfoId))
			{
				Globals.AlertMessage("缺少资讯参数！",true,true);
			}
			else infoID=queryInfoId;
          
			InfoTitle = (Label)skin.FindControl("InfoTitle");
			Title = (TextBox)skin.FindControl("Title");
			Detail = (FreeTextBox)skin.FindControl("Detail");
			OrderBy = (TextBox)skin.FindControl("OrderBy");
			PostDate = (TextBox)skin.FindControl("PostDate");
			Save0 = (Button)skin.FindControl("Save0");
			Save1 = (Button)skin.FindControl("Save1");
			Save0.Click +=new System.EventHandler(Save_Click);	
			Save1.Click +=new System.EventHandler(Save_Click);	
			PictureUrl = (TextBox)skin.FindControl("PictureUrl");
			Picture = (Image)skin.FindControl("Picture");
			PictureTitles = (HiddenField)skin.FindControl("PictureTitles");
			TxField = (TextBox)skin.FindControl("TxField");

			InitPage();
		}

		/// <summary>
		/// NumberStyles.None allows no sign, spaces or separators, and values beyond the long range
		/// also fail.
		/// </summary>
		private static bool IsNumericId(string value)
		{
			long number;
			return value!=null && long.TryParse(value,NumberStyles.None,CultureInfo.InvariantCulture,out number);
		}

		private void InitPage()
		{
			InfoBill InfoBill=new InfoBill();

			// The table that holds the parent info record is looked up from the ParentId query
			// value, and the record is fetched by its ID.
			InfoModel InfoModel=InfoBill.GetRecord(new CategoryBill().GetTableNameByParentId(WebContext.GetQueryString("ParentId",true),1),"*","ID="+infoID);
			InfoTitle.Text=InfoModel.Title;
			// An ID query value above zero means edit mode; a missing or zero value means a new
			// entry.
			if(WebContext.GetQueryInt("ID",0)>0) // 编辑
			{
				//执行修改
				DetailModel=DetailBill.GetObjReturnDetailModel("Table_InfoDetail","*","ID="+WebContext.GetQueryInt("ID",0));

				Title.Text = DetailModel.Title;
				Detail.Text = DetailModel.Detail;
				OrderBy.Text = DetailModel.OrderBy.ToString();
				PostDate.Text = DetailModel.PostDate.ToString();

				// Links are read by the DetailId query value and InfoType 2, the same type code
				// Save_Click writes through InfoTypeList.DetailPicture.
				System.Data.DataTable InfoPictureModel=InfoPictureBill.GetDataTable("View_TableInfoPicture","*"," InfoId="+WebContext.GetQueryInt("DetailId",0)+" AND InfoType=2");
				string strTemp="";
				for(int i=0;i<InfoPictureModel.Rows.Count;i++)
				{
					// Each picture becomes ",PictureId,LinkId,url,title|", for example
					// ",5,9,/a.jpg,t|". Splitting that on ',' puts the picture id at index 1 and
					// the link id at index 2, which are the indexes Save_Click reads.
					strTemp=strTemp+","+InfoPictureModel.Rows[i]["PictureId"]+","+InfoPictureModel.Rows[i]["Id"]+",";
					System.Data.DataTable PictureTable=PictureBill.GetDataTable("View_Picture","*"," PictureId="+InfoPictureModel.Rows[i]["PictureId"]);
					if(PictureTable.Rows.Count>0)
					{
						// PictureType "0" is the case where only the large image exists (see the
						// picture dialog), so its PictureUrl is shown; any other type shows
						// SmallPictureUrl.
						strTemp=strTemp+((PictureTable.Rows[0]["PictureType"].ToString()=="0")?PictureTable.Rows[0]["PictureUrl"].ToString():PictureTable.Rows[0]["SmallPictureUrl"].ToString())+","+InfoPictureModel.Rows[i]["PictureTitle"]+"|";
					}
					else{
						// A link whose picture row is gone keeps its ids but gets an empty url and
						// title, giving ",5,9,|".
						strTemp=strTemp+",|";
					}
					PictureTable.Dispose();
				}
				if(strTemp.Length>0)
				{
					// Removing the trailing '|' makes Split('|') return exactly one entry per
					// picture.
					strTemp=strTemp.Substring(0,strTemp.Length-1);
				}
				TxField.Text=strTemp;
				InfoPictureModel.Dispose();
			}
			else
			{
				OrderBy.Text = "0";
				PostDate.Text = System.DateTime.Now.ToString();
			}

			// The startup script calls the client-side OnloadPic function once the page has
			// loaded.
			this.Page.RegisterStartupScript("","<script type='text/javascript'>OnloadPic()</script>");
		}

		private void Save_Click(object sender, System.EventArgs e)
		{
			string strID=WebContext.GetQueryString("Id",true);
			DetailModel.InfoID=infoID;
			DetailModel.Title = Title.Text.Trim();
			DetailModel.Detail = Detail.Text;
			int orderBy;
			// A sort value that does not parse is saved as 0.
			int.TryParse(OrderBy.Text.Trim(), out orderBy);
			DetailModel.OrderBy = orderBy;
			// Convert.ToDateTime uses the current culture and throws on text it cannot read.
			DetailModel.PostDate = Convert.ToDateTime(PostDate.Text.Trim());
			if(WebContext.GetQueryInt("Id",0)>0)
			{
				
				DetailBill.Table_InfoDetailUpdate(DetailModel);

				// DeatilID here is the key loaded by InitPage, not a value from the form.
				InfoPictureModel.InfoId = DetailModel.DeatilID;
				InfoPictureModel.InfoType = (int)InfoPictureModel.InfoTypeList.DetailPicture;

				if(TxField.Text!="")
				{
					string[] pictureEntries;
					string[] pictureTitles;
					pictureEntries=TxField.Text.Split('|');
					// The titles must line up one-to-one with the entries in TxField.
					pictureTitles=Page.Request.Form["PictureTitle"].Split(',');
					// On a count mismatch the detail has already been updated, but the existing
					// picture links are left untouched and no redirect happens.
					if(pictureEntries.Length!=pictureTitles.Length)
					{
						Globals.AlertMessage("图片信息有问题，图片数与标题数不符,内容保存成功，图片未保存成功,信息数："+pictureEntries.Length+"；标题数："+pictureTitles.Length+"！",true,true);
						return;
					}
					// All links of this detail are removed first and then re-added from the form,
					// so removed pictures disappear and kept ones keep their link id.
					InfoPictureBill.Table_InfoPictureDelete(InfoPictureModel);
					for(int i=0;i<pictureEntries.Length;i++)
					{
						string infoPictureIdText;
						string pictureIdText;
						infoPictureIdText =pictureEntries[i].Split(',')[2];
					
						InfoPictureModel.Id = infoPictureIdText==string.Empty?0:Convert.ToInt32(infoPictureIdText);


						InfoPictureModel.InfoId =DetailModel.DeatilID;
						InfoPictureModel.InfoType =(int)InfoPictureModel.InfoTypeList.DetailPicture;

						pictureIdText =pictureEntries[i].Split(',')[1];
						InfoPictureModel.PictureId =pictureIdText==string.Empty?0:Convert.ToInt32(pictureIdText);

						// Titles pair with entries in reverse: with 3 entries, entry 0 takes title
						// 2 and entry 2 takes title 0.
						InfoPictureModel.PictureTitle = pictureTitles[pictureTitles.Length-1-i];

						InfoPictureModel.InsertTime = System.DateTime.Now;
						InfoPictureModel.EditTime = System.DateTime.Now;
						InfoPictureModel.EnableIf = (int)InfoPictureModel.EnableIfList.Enable;

						int ID=(infoPictureIdText==string.Empty?0:Convert.ToInt32(infoPictureIdText));
						InfoPictureBill.Table_InfoPictureAdd(InfoPictureModel,ref ID);
					}
				}
				else
				{
					// An empty picture field removes every link of this detail.
					InfoPictureBill.Table_InfoPictureDelete(InfoPictureModel);
				}
			
			
			}
			else
			{
				//执行添加

				int ID=0;
				string InfoID="";
				// GetInfoID fills in the key for the new detail, and the same key is stored on
				// each new picture link below.
				new DetailBill().GetInfoID(ref InfoID);
				DetailModel.DeatilID = InfoID;
				DetailBill.Table_InfoDetailAdd(DetailModel,ref ID);


				if(TxField.Text!="")
				{
					string[] pictureEntries;
					string[] pictureTitles;
					pictureEntries=TxField.Text.Split('|');

					pictureTitles=Page.Request.Form["PictureTitle"].Split(',');
					if(pictureEntries.Length!=pictureTitles.Length)
					{
						Globals.AlertMessage("图片信息有问题，图片数与标题数不符,内容保存成功，图片未保存成功,信息数："+pictureEntries.Length+"；标题数："+pictureTitles.Length+"！",true,true);
						return;
					}
					for(int i=0;i<pictureEntries.Length;i++)
					{
						int TempID=0;
					
						InfoPictureModel.InfoId =InfoID;
						InfoPictureModel.InfoType =(int)InfoPictureModel.InfoTypeList.DetailPicture;

						string pictureIdText =pictureEntries[i].Split(',')[1];
						InfoPictureModel.PictureId =pictureIdText==string.Empty?0:Convert.ToInt32(pictureIdText);

						// Indexing by pictureEntries.Length matches indexing by
						// pictureTitles.Length, because the check above has made the two lengths
						// equal.
						InfoPictureModel.PictureTitle = pictureTitles[pictureEntries.Length-1-i];

						InfoPictureModel.InsertTime = System.DateTime.Now;
						InfoPictureModel.EditTime = System.DateTime.Now;
						InfoPictureModel.EnableIf = (int)InfoPictureModel.EnableIfList.Enable;

						InfoPictureBill.Table_InfoPictureAdd(InfoPictureModel,ref TempID);
					}
				}
			}
			// The list page gets back the original InfoID and ParentId query values.
			HttpContext.Current.Response.Redirect("Admin_InfoDetail_List.aspx?InfoID="+HttpContext.Current.Request.QueryString["InfoID"]+"&ParentId="+WebContext.GetQueryString("ParentId",true));
		}
		#endregion

		
	}
}
