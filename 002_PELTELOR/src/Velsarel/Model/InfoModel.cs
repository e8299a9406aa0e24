using System;

namespace Velsarel.Model
{
	/// <summary>
	/// An info row of a channel table (its key and title).
	/// </summary>
	public class InfoModel
	{
		public string ID { get; set; } = "0";
		public string Title { get; set; } = "";
	}

	/// <summary>
	/// An info row of a channel table with all its columns.
	/// </summary>
	public class Table_InfoModel : InfoModel
	{
		public int InfoCategoryID { get; set; }
		public string TopInfoCategoryID { get; set; } = "";
		public int DetailPicShowMode { get; set; }
		public string Origin { get; set; } = "";
		public string OriginURL { get; set; } = "";
		public string Label { get; set; } = "";
		public int UserID { get; set; }
		public string UserName { get; set; } = "";
		public int ClickAmount { get; set; }
		public int CommentAmount { get; set; }
		public int Length { get; set; }
		public int PicInfo { get; set; }
		public int Auditing { get; set; }
		public int Recommend { get; set; }
		public int Publish { get; set; }
		public string Ip { get; set; } = "";
		public DateTime PostDate { get; set; } = DateTime.Now;
		public string Description { get; set; } = "";
	}

	/// <summary>
	/// A page of an info's body (Table_InfoDetail).
	/// </summary>
	public class DetailModel
	{
		public string ID { get; set; } = "0";
		public string InfoID { get; set; } = "0";
		/// <summary>The DetailId column: the key the detail's pictures are filed under.</summary>
		public string DeatilID { get; set; } = "0";
		public string Title { get; set; } = "";
		public string Detail { get; set; } = "";
		public int OrderBy { get; set; }
		public DateTime PostDate { get; set; } = DateTime.Now;
	}
}
