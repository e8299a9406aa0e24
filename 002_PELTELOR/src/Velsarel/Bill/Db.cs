using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Velsarel.Bill
{
	/// <summary>
	/// The site's PostgreSQL database. The connection string is the appSetting "VelsarelDb", else the
	/// environment's VELSAREL_DB, else the local database that db/start-db.sh starts.
	/// Statements are composed around the SQL fragments the controls pass; values of the Bill's own
	/// go in as parameters (name, value, name, value, ...).
	/// </summary>
	internal static class Db
	{
		public const string LocalConnectionString = "Host=127.0.0.1;Port=55432;Database=velsarel;Username=velsarel";

		public static string ConnectionString
		{
			get
			{
				string setting = ConfigurationManager.AppSettings["VelsarelDb"];
				if ( string.IsNullOrEmpty( setting ) )
					setting = Environment.GetEnvironmentVariable( "VELSAREL_DB" );
				return string.IsNullOrEmpty( setting ) ? LocalConnectionString : setting;
			}
		}

		static NpgsqlCommand Command( NpgsqlConnection connection, string sql, object[] parameters )
		{
			NpgsqlCommand command = new NpgsqlCommand( sql, connection );
			for ( int i = 0; i + 1 < parameters.Length; i += 2 )
				command.Parameters.AddWithValue( (string)parameters[i], parameters[i + 1] ?? DBNull.Value );
			return command;
		}

		public static DataTable Table( string sql, params object[] parameters )
		{
			using ( NpgsqlConnection connection = new NpgsqlConnection( ConnectionString ) )
			using ( NpgsqlCommand command = Command( connection, sql, parameters ) )
			using ( NpgsqlDataAdapter adapter = new NpgsqlDataAdapter( command ) )
			{
				DataTable table = new DataTable();
				adapter.Fill( table );
				return table;
			}
		}

		public static object Scalar( string sql, params object[] parameters )
		{
			using ( NpgsqlConnection connection = new NpgsqlConnection( ConnectionString ) )
			using ( NpgsqlCommand command = Command( connection, sql, parameters ) )
			{
				connection.Open();
				return command.ExecuteScalar();
			}
		}

		public static int Execute( string sql, params object[] parameters )
		{
			using ( NpgsqlConnection connection = new NpgsqlConnection( ConnectionString ) )
			using ( NpgsqlCommand command = Command( connection, sql, parameters ) )
			{
				connection.Open();
				return command.ExecuteNonQuery();
			}
		}

		public static string Where( string where )
		{
			return string.IsNullOrWhiteSpace( where ) ? "" : " where " + where;
		}

		public static string OrderBy( string order )
		{
			return string.IsNullOrWhiteSpace( order ) ? "" : " order by " + order;
		}

		/// <summary>select fields from table [where] [order by] limit n.</summary>
		public static DataTable Top( string table, string fields, string where, string order, int count )
		{
			return Table( "select " + fields + " from " + table + Where( where ) + OrderBy( order ) + " limit @count", "count", count );
		}

		/// <summary>Page pageIndex (from 1) of pageSize rows, with the count of all rows.</summary>
		public static DataTable Page( string table, string where, int pageIndex, int pageSize, string order, out int recordCount )
		{
			recordCount = 0;
			if ( table == "" )
				return new DataTable();   // no channel for the given parent id: no rows
			recordCount = Convert.ToInt32( Scalar( "select count(*) from " + table + Where( where ) ) );
			if ( pageIndex < 1 )
				pageIndex = 1;
			if ( pageSize < 1 )
				pageSize = 10;
			return Table( "select * from " + table + Where( where ) + OrderBy( order ) + " limit @size offset @offset",
				"size", pageSize, "offset", ( pageIndex - 1 ) * pageSize );
		}

		public static int Number( string text )
		{
			int number;
			return int.TryParse( text, out number ) ? number : 0;
		}

		public static string Text( DataRow row, string column )
		{
			return row.Table.Columns.Contains( column ) && row[column] != DBNull.Value ? Convert.ToString( row[column] ) : "";
		}

		public static int Int( DataRow row, string column )
		{
			return row.Table.Columns.Contains( column ) && row[column] != DBNull.Value ? Convert.ToInt32( row[column] ) : 0;
		}

		public static DateTime Date( DataRow row, string column )
		{
			return row.Table.Columns.Contains( column ) && row[column] != DBNull.Value ? Convert.ToDateTime( row[column] ) : DateTime.MinValue;
		}
	}
}
