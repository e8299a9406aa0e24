using System;

namespace Velsarel.Model
{
	/// <summary>
	/// An uploaded picture; PictureType 0: picture only, 1: small picture only, 2: both.
	/// </summary>
	public class PictureModel
	{
		public enum PictureTypeList { Picture = 0, SmallPicture = 1, MiddlePicture = 2 }

		public int PictureId { get; set; }
		public string PictureName { get; set; } = "";
		public string PictureUrl { get; set; } = "";
		public string SmallPictureUrl { get; set; } = "";
		public int PictureType { get; set; }
		public int PictureWidth { get; set; }
		public int PictureHeight { get; set; }
		public int SmallPictureWidth { get; set; }
		public int SmallPictureHeight { get; set; }
		public DateTime InsertTime { get; set; } = DateTime.Now;
		public int EnableIf { get; set; }
	}

	/// <summary>
	/// A picture placed on an info (InfoType 1) or on an info's detail page (InfoType 2).
	/// </summary>
	public class InfoPictureModel
	{
		public enum InfoTypeList { InfoPicture = 1, DetailPicture = 2 }
		public enum EnableIfList { Disable = 0, Enable = 1 }

		public int Id { get; set; }
		public string InfoId { get; set; } = "0";
		public int InfoType { get; set; }
		public int PictureId { get; set; }
		public string PictureTitle { get; set; } = "";
		public DateTime InsertTime { get; set; } = DateTime.Now;
		public DateTime EditTime { get; set; } = DateTime.Now;
		public int EnableIf { get; set; }
	}
}
