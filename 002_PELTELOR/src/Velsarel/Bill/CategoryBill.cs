using System;
using System.Data;
using Velsarel.Model;

namespace Velsarel.Bill
{
	/// <summary>
	/// Categories. A category's Parent is its parent's path ("0" at the top, then "0.1", "0.1.2");
	/// each top category names the table of its channel's infos.
	/// </summary>
	public class CategoryBill
	{
		/// <summary>The categories whose parent path is parent.</summary>
		public DataTable GetSecondCategory( string parent )
		{
			return Db.Table( "select * from Table_Category where Parent=@parent order by OrderBy, CategoryID", "parent", parent ?? "" );
		}

		public string GetCategoryName( string categoryId )
		{
			int id;
			if ( !int.TryParse( categoryId, out id ) )
				return "";
			return Convert.ToString( Db.Scalar( "select CategoryName from Table_Category where CategoryID=@id", "id", id ) ) ?? "";
		}

		/// <summary>
		/// For a category path ("1", "0.1" or "0.1.2.13") the table of its channel (kind 1: to read,
		/// kind 2: to write) or, for kind 3, the channel's name.
		/// </summary>
		public string GetTableNameByParentId( string parentId, int kind )
		{
			string[] parts = ( parentId ?? "" ).Split( '.' );
			int top;
			if ( !int.TryParse( parts.Length > 1 && parts[0] == "0" ? parts[1] : parts[0], out top ) )
				return "";
			object name = Db.Scalar( "select " + ( kind == 3 ? "CategoryName" : "TableName" ) + " from Table_Category where CategoryID=@id", "id", top );
			return name == null || name == DBNull.Value ? "" : (string)name;
		}

		public DataTable CategoryReturnTable( string where, int pageIndex, int pageSize, string order, out int recordCount )
		{
			return Db.Page( "Table_Category", where, pageIndex, pageSize, order, out recordCount );
		}

		public CategoryModel GetObjByID( int id )
		{
			CategoryModel category = new CategoryModel();
			DataTable rows = Db.Table( "select * from Table_Category where CategoryID=@id", "id", id );
			if ( rows.Rows.Count == 0 )
				return category;
			DataRow row = rows.Rows[0];
			category.CategoryID = Db.Int( row, "CategoryID" );
			category.CategoryName = Db.Text( row, "CategoryName" );
			category.Parent = Db.Text( row, "Parent" );
			category.Remark = Db.Text( row, "Remark" );
			category.OrderBy = Db.Int( row, "OrderBy" );
			category.Publish = Db.Int( row, "Publish" );
			category.EnableIf = Db.Int( row, "EnableIf" );
			category.Channel_Title = Db.Text( row, "Channel_Title" );
			category.Channel_KeyWords = Db.Text( row, "Channel_KeyWords" );
			category.Channel_Description = Db.Text( row, "Channel_Description" );
			category.List_Title = Db.Text( row, "List_Title" );
			category.List_KeyWords = Db.Text( row, "List_KeyWords" );
			category.List_Description = Db.Text( row, "List_Description" );
			category.Detail_Title = Db.Text( row, "Detail_Title" );
			category.Detail_KeyWords = Db.Text( row, "Detail_KeyWords" );
			category.Detail_Description = Db.Text( row, "Detail_Description" );
			category.SpellName = Db.Text( row, "SpellName" );
			category.SeoKey = Db.Text( row, "SeoKey" );
			category.PictureId = Db.Int( row, "PictureId" );
			return category;
		}

		static object[] Values( CategoryModel c )
		{
			return new object[] { "name", c.CategoryName, "parent", c.Parent, "remark", c.Remark, "orderby", c.OrderBy, "publish", c.Publish, "enableif", c.EnableIf,
				"ct", c.Channel_Title, "ck", c.Channel_KeyWords, "cd", c.Channel_Description, "lt", c.List_Title, "lk", c.List_KeyWords, "ld", c.List_Description,
				"dt", c.Detail_Title, "dk", c.Detail_KeyWords, "dd", c.Detail_Description, "spell", c.SpellName, "seo", c.SeoKey, "picture", c.PictureId, "id", c.CategoryID };
		}

		/// <summary>Adds category; id gets its new CategoryID. Returns 0.</summary>
		public int CategoryAdd( CategoryModel category, ref int id )
		{
			id = Convert.ToInt32( Db.Scalar( "insert into Table_Category (CategoryName, Parent, Remark, OrderBy, Publish, EnableIf, Channel_Title, Channel_KeyWords, Channel_Description, List_Title, List_KeyWords, List_Description, Detail_Title, Detail_KeyWords, Detail_Description, SpellName, SeoKey, PictureId) " +
				"values (@name, @parent, @remark, @orderby, @publish, @enableif, @ct, @ck, @cd, @lt, @lk, @ld, @dt, @dk, @dd, @spell, @seo, @picture) returning CategoryID", Values( category ) ) );
			category.CategoryID = id;
			return 0;
		}

		/// <summary>Saves category under its CategoryID. Returns 0.</summary>
		public int CategoryUpdate( CategoryModel category )
		{
			Db.Execute( "update Table_Category set CategoryName=@name, Parent=@parent, Remark=@remark, OrderBy=@orderby, Publish=@publish, EnableIf=@enableif, Channel_Title=@ct, Channel_KeyWords=@ck, Channel_Description=@cd, " +
				"List_Title=@lt, List_KeyWords=@lk, List_Description=@ld, Detail_Title=@dt, Detail_KeyWords=@dk, Detail_Description=@dd, SpellName=@spell, SeoKey=@seo, PictureId=@picture where CategoryID=@id", Values( category ) );
			return 0;
		}

		/// <summary>Deletes the category category.CategoryID.</summary>
		public int CategoryDelete( CategoryModel category )
		{
			return Db.Execute( "delete from Table_Category where CategoryID=@id", "id", category.CategoryID );
		}
	}
}
