namespace Velsarel.Model
{
	/// <summary>
	/// The site's settings (one row of Table_SiteSetting).
	/// </summary>
	public class Table_SiteSettingModel
	{
		public string SkinPath { get; set; } = "default";
		public int ListRecordAmount { get; set; }
		public bool IsUploadAddWatermark { get; set; }
		public string WatermarkPath { get; set; } = "";
		public int ImageFileMaxSize { get; set; }
		public string Index_Title { get; set; } = "";
		public string Index_Keywords { get; set; } = "";
		public string Index_Description { get; set; } = "";
		public string SkinImageHost { get; set; } = "";
		public string UploadImageHost { get; set; } = "";
	}
}
