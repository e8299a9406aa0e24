using System;
using System.Data;
using Npgsql;
using Velsarel.Model;

namespace Velsarel.Bill
{
	/// <summary>
	/// Uploaded pictures (Table_Picture, View_Picture).
	/// </summary>
	public class PictureBill
	{
		/// <summary>The address of the first picture placed on info infoId; "" when it has none.</summary>
		public string GetOnePictureByCateogryid( string infoId )
		{
			object url = Db.Scalar( "select info_picture(@info)", "info", Db.Number( infoId ) );
			return url == null || url == DBNull.Value ? "" : (string)url;
		}

		public DataTable PictureReturnTable( string where )
		{
			return Db.Table( "select * from Table_Picture" + Db.Where( where ) );
		}

		public DataTable GetDataTable( string view, string fields, string where )
		{
			return new DetailBill().GetDataTableByID( view, fields, where );
		}

		public DataTable ListReturnTable( string view, string where, int pageIndex, int pageSize, string order, out int recordCount )
		{
			return Db.Page( view, where, pageIndex, pageSize, order, out recordCount );
		}

		/// <summary>Adds picture; id gets its PictureId. Returns 0, or 3 when the database refuses it.</summary>
		public int Table_PictureAdd( PictureModel picture, out int id )
		{
			id = 0;
			try
			{
				id = Convert.ToInt32( Db.Scalar( "insert into Table_Picture (PictureName, PictureUrl, SmallPictureUrl, PictureType, PictureWidth, PictureHeight, SmallPictureWidth, SmallPictureHeight, InsertTime, EnableIf) " +
					"values (@name, @url, @small, @type, @width, @height, @swidth, @sheight, @inserted, @enable) returning PictureId",
					"name", picture.PictureName ?? "", "url", picture.PictureUrl ?? "", "small", picture.SmallPictureUrl ?? "", "type", picture.PictureType,
					"width", picture.PictureWidth, "height", picture.PictureHeight, "swidth", picture.SmallPictureWidth, "sheight", picture.SmallPictureHeight,
					"inserted", picture.InsertTime, "enable", picture.EnableIf ) );
			}
			catch ( NpgsqlException )
			{
				return 3;
			}
			picture.PictureId = id;
			return 0;
		}

		public int Table_PictureDelete( PictureModel picture )
		{
			return Db.Execute( "delete from Table_Picture where PictureId=@id", "id", picture.PictureId );
		}
	}
}
