using System.Data;
using Velsarel.Model;

namespace Velsarel.Bill
{
	/// <summary>
	/// The site's settings: the one row of Table_SiteSetting.
	/// </summary>
	public class Table_SiteSettingBill
	{
		public static Table_SiteSettingModel GetSiteSetting()
		{
			Table_SiteSettingModel setting = new Table_SiteSettingModel();
			DataTable rows = Db.Table( "select * from Table_SiteSetting order by ID limit 1" );
			if ( rows.Rows.Count == 0 )
				return setting;
			DataRow row = rows.Rows[0];
			setting.SkinPath = Db.Text( row, "SkinPath" );
			setting.ListRecordAmount = Db.Int( row, "ListRecordAmount" );
			setting.IsUploadAddWatermark = (bool)row["IsUploadAddWatermark"];
			setting.WatermarkPath = Db.Text( row, "WatermarkPath" );
			setting.ImageFileMaxSize = Db.Int( row, "ImageFileMaxSize" );
			setting.Index_Title = Db.Text( row, "Index_Title" );
			setting.Index_Keywords = Db.Text( row, "Index_Keywords" );
			setting.Index_Description = Db.Text( row, "Index_Description" );
			setting.SkinImageHost = Db.Text( row, "SkinImageHost" );
			setting.UploadImageHost = Db.Text( row, "UploadImageHost" );
			return setting;
		}

		public void SaveSiteSetting( Table_SiteSettingModel s )
		{
			Db.Execute( "update Table_SiteSetting set SkinPath=@skin, ListRecordAmount=@amount, IsUploadAddWatermark=@mark, WatermarkPath=@markpath, ImageFileMaxSize=@maxsize, " +
				"Index_Title=@title, Index_Keywords=@keywords, Index_Description=@description, SkinImageHost=@skinhost, UploadImageHost=@uploadhost",
				"skin", s.SkinPath ?? "", "amount", s.ListRecordAmount, "mark", s.IsUploadAddWatermark, "markpath", s.WatermarkPath ?? "", "maxsize", s.ImageFileMaxSize,
				"title", s.Index_Title ?? "", "keywords", s.Index_Keywords ?? "", "description", s.Index_Description ?? "", "skinhost", s.SkinImageHost ?? "", "uploadhost", s.UploadImageHost ?? "" );
		}
	}
}
