using System;
using System.Data;
using Velsarel.Model;

namespace Velsarel.Bill
{
	/// <summary>
	/// The info rows of a channel's table. An info's ID comes from DetailBill.GetInfoID; its InfoID
	/// column repeats it.
	/// </summary>
	public class InfoBill
	{
		/// <summary>The first info row of table that where finds; an empty info when none.</summary>
		public Table_InfoModel GetRecord( string table, string fields, string where )
		{
			return new DetailBill().GetObjByID( table, fields, where );
		}

		internal static Table_InfoModel ReadInfo( DataRow row )
		{
			Table_InfoModel info = new Table_InfoModel();
			info.ID = Db.Text( row, "ID" );
			info.Title = Db.Text( row, "Title" );
			info.InfoCategoryID = Db.Int( row, "CategoryID" );
			info.TopInfoCategoryID = Db.Text( row, "TopCategoryID" );
			info.DetailPicShowMode = Db.Int( row, "DetailPicShowMode" );
			info.Origin = Db.Text( row, "Origin" );
			info.OriginURL = Db.Text( row, "OriginURL" );
			info.Label = Db.Text( row, "Label" );
			info.UserID = Db.Int( row, "UserID" );
			info.UserName = Db.Text( row, "UserName" );
			info.ClickAmount = Db.Int( row, "ClickAmount" );
			info.CommentAmount = Db.Int( row, "CommentAmount" );
			info.Length = Db.Int( row, "Length" );
			info.PicInfo = Db.Int( row, "PicInfo" );
			info.Auditing = Db.Int( row, "Auditing" );
			info.Recommend = Db.Int( row, "Recommend" );
			info.Publish = Db.Int( row, "Publish" );
			info.Ip = Db.Text( row, "Ip" );
			info.PostDate = Db.Date( row, "PostDate" );
			info.Description = Db.Text( row, "Description" );
			return info;
		}

		const string Columns = "CategoryID, TopCategoryID, Title, DetailPicShowMode, Origin, OriginURL, Label, UserID, UserName, ClickAmount, CommentAmount, Length, PicInfo, Auditing, Recommend, Publish, Ip, PostDate, Description";

		static object[] Values( Table_InfoModel i, int id )
		{
			return new object[] { "category", i.InfoCategoryID, "top", i.TopInfoCategoryID, "title", i.Title, "mode", i.DetailPicShowMode, "origin", i.Origin, "originurl", i.OriginURL,
				"label", i.Label, "userid", i.UserID, "username", i.UserName, "clicks", i.ClickAmount, "comments", i.CommentAmount, "length", i.Length, "picinfo", i.PicInfo,
				"auditing", i.Auditing, "recommend", i.Recommend, "publish", i.Publish, "ip", i.Ip, "postdate", i.PostDate, "description", i.Description, "id", id };
		}

		/// <summary>Adds info to table under the id infoId. Returns 0.</summary>
		public int Table_InfoAdd( Table_InfoModel info, string table, string infoId )
		{
			Db.Execute( "insert into " + table + " (ID, " + Columns + ") values (@id, @category, @top, @title, @mode, @origin, @originurl, @label, @userid, @username, @clicks, @comments, @length, @picinfo, @auditing, @recommend, @publish, @ip, @postdate, @description)",
				Values( info, Db.Number( infoId ) ) );
			return 0;
		}

		/// <summary>Saves info over the row id of table.</summary>
		public int Table_InfoUpdate( Table_InfoModel info, string table, string id )
		{
			return Db.Execute( "update " + table + " set CategoryID=@category, TopCategoryID=@top, Title=@title, DetailPicShowMode=@mode, Origin=@origin, OriginURL=@originurl, Label=@label, UserID=@userid, UserName=@username, " +
				"ClickAmount=@clicks, CommentAmount=@comments, Length=@length, PicInfo=@picinfo, Auditing=@auditing, Recommend=@recommend, Publish=@publish, Ip=@ip, PostDate=@postdate, Description=@description where ID=@id",
				Values( info, Db.Number( id ) ) );
		}

		/// <summary>Deletes the row info.ID of table.</summary>
		public int Table_InfoDelete( Table_InfoModel info, string table, string id )
		{
			return Db.Execute( "delete from " + table + " where ID=@id", "id", Db.Number( info.ID ) );
		}
	}

	/// <summary>
	/// The pictures placed on infos (InfoType 1) and on detail pages (InfoType 2).
	/// </summary>
	public class InfoPictureBill
	{
		public DataTable GetDataTable( string view, string fields, string where )
		{
			return new DetailBill().GetDataTableByID( view, fields, where );
		}

		static object[] Values( InfoPictureModel p )
		{
			return new object[] { "info", Db.Number( p.InfoId ), "type", p.InfoType, "picture", p.PictureId, "title", p.PictureTitle ?? "",
				"inserted", p.InsertTime, "edited", p.EditTime, "enable", p.EnableIf, "id", p.Id };
		}

		/// <summary>Places a picture; id gets the new row's Id. Returns 0.</summary>
		public int Table_InfoPictureAdd( InfoPictureModel picture, ref int id )
		{
			id = Convert.ToInt32( Db.Scalar( "insert into Table_InfoPicture (InfoId, InfoType, PictureId, PictureTitle, InsertTime, EditTime, EnableIf) values (@info, @type, @picture, @title, @inserted, @edited, @enable) returning Id",
				Values( picture ) ) );
			picture.Id = id;
			return 0;
		}

		public int Table_InfoPictureUpdate( InfoPictureModel picture )
		{
			return Db.Execute( "update Table_InfoPicture set InfoId=@info, InfoType=@type, PictureId=@picture, PictureTitle=@title, EditTime=@edited, EnableIf=@enable where Id=@id", Values( picture ) );
		}

		/// <summary>Removes the pictures of type picture.InfoType placed on picture.InfoId.</summary>
		public int Table_InfoPictureDelete( InfoPictureModel picture )
		{
			return Db.Execute( "delete from Table_InfoPicture where InfoId=@info and InfoType=@type", "info", Db.Number( picture.InfoId ), "type", picture.InfoType );
		}
	}
}
