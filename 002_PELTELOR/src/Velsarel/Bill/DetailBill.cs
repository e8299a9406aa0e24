using System;
using System.Data;
using Velsarel.Model;

namespace Velsarel.Bill
{
	/// <summary>
	/// Reads info rows and views, and keeps the pages of an info's body (Table_InfoDetail).
	/// </summary>
	public class DetailBill
	{
		/// <summary>The first count rows (count as text) of view, in order.</summary>
		public DataTable GetDataTableByIDHaveNumber( string view, string fields, string where, string order, string count )
		{
			return Db.Top( view, fields, where, order, Db.Number( count ) );
		}

		public DataTable GetDataTableByID( string view, string fields, string where )
		{
			return Db.Table( "select " + fields + " from " + view + Db.Where( where ) );
		}

		/// <summary>The first info row of table that where finds; an empty info when none, or when no table is named.</summary>
		public Table_InfoModel GetObjByID( string table, string fields, string where )
		{
			if ( table == "" )
				return new Table_InfoModel();
			DataTable rows = GetDataTableByID( table, fields, where );
			return rows.Rows.Count > 0 ? InfoBill.ReadInfo( rows.Rows[0] ) : new Table_InfoModel();
		}

		/// <summary>The first detail row of table that where finds; an empty detail when none.</summary>
		public DetailModel GetObjReturnDetailModel( string table, string fields, string where )
		{
			DataTable rows = GetDataTableByID( table, fields, where );
			DetailModel detail = new DetailModel();
			if ( rows.Rows.Count > 0 )
			{
				DataRow row = rows.Rows[0];
				detail.ID = Db.Text( row, "ID" );
				detail.InfoID = Db.Text( row, "InfoID" );
				detail.DeatilID = Db.Text( row, "DetailId" );
				detail.Title = Db.Text( row, "Title" );
				detail.Detail = Db.Text( row, "Detail" );
				detail.OrderBy = Db.Int( row, "OrderBy" );
				detail.PostDate = Db.Date( row, "PostDate" );
			}
			return detail;
		}

		/// <summary>A new id for an info or a detail page.</summary>
		public void GetInfoID( ref string infoId )
		{
			infoId = Convert.ToString( Db.Scalar( "select nextval('info_id_seq')" ) );
		}

		public DataTable ListReturnTable( string table, string where, int pageIndex, int pageSize, string order, out int recordCount )
		{
			return Db.Page( table, where, pageIndex, pageSize, order, out recordCount );
		}

		public int Table_InfoDetailAdd( DetailModel detail, ref int id )
		{
			id = Convert.ToInt32( Db.Scalar( "insert into Table_InfoDetail (InfoID, DetailId, Title, Detail, OrderBy, PostDate) values (@info, @detailid, @title, @detail, @order, @date) returning ID",
				"info", Db.Number( detail.InfoID ), "detailid", Db.Number( detail.DeatilID ), "title", detail.Title, "detail", detail.Detail, "order", detail.OrderBy, "date", detail.PostDate ) );
			detail.ID = id.ToString();
			return 0;
		}

		public int Table_InfoDetailUpdate( DetailModel detail )
		{
			return Db.Execute( "update Table_InfoDetail set InfoID=@info, Title=@title, Detail=@detail, OrderBy=@order, PostDate=@date where ID=@id",
				"info", Db.Number( detail.InfoID ), "title", detail.Title, "detail", detail.Detail, "order", detail.OrderBy, "date", detail.PostDate, "id", Db.Number( detail.ID ) );
		}

		public int Table_InfoDetailDelete( DetailModel detail )
		{
			return Db.Execute( "delete from Table_InfoDetail where ID=@id", "id", Db.Number( detail.ID ) );
		}
	}

	public class ListBill
	{
		public DataTable ListReturnTable( string table, string where, int pageIndex, int pageSize, string order, ref int recordCount )
		{
			return Db.Page( table, where, pageIndex, pageSize, order, out recordCount );
		}
	}
}
