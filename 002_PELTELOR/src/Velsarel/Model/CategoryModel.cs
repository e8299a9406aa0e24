namespace Velsarel.Model
{
	/// <summary>
	/// A category; Parent is the path of its parent ("0", "0.1", "0.1.2").
	/// </summary>
	public class CategoryModel
	{
		public int CategoryID { get; set; }
		public string CategoryName { get; set; } = "";
		public string Parent { get; set; } = "0";
		public string Remark { get; set; } = "";
		public int OrderBy { get; set; }
		public int Publish { get; set; }
		public int EnableIf { get; set; }
		public string Channel_Title { get; set; } = "";
		public string Channel_KeyWords { get; set; } = "";
		public string Channel_Description { get; set; } = "";
		public string List_Title { get; set; } = "";
		public string List_KeyWords { get; set; } = "";
		public string List_Description { get; set; } = "";
		public string Detail_Title { get; set; } = "";
		public string Detail_KeyWords { get; set; } = "";
		public string Detail_Description { get; set; } = "";
		public string SpellName { get; set; } = "";
		public string SeoKey { get; set; } = "";
		public int PictureId { get; set; }
	}
}
