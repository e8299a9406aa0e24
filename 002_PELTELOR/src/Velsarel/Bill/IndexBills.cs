using System.Data;

namespace Velsarel.Bill
{
	/// <summary>
	/// The newest published infos of a channel's table for the home page blocks, in one category
	/// (anywhere on the info's category path) or, for "0", in all.
	/// </summary>
	internal static class IndexList
	{
		public const int Count = 8;

		public static DataTable Newest( string table, string columns, string categoryId, string extraWhere, string order, params object[] extra )
		{
			object[] parameters = new object[extra.Length + 4];
			parameters[0] = "category";
			parameters[1] = categoryId ?? "0";
			parameters[2] = "count";
			parameters[3] = Count;
			extra.CopyTo( parameters, 4 );
			return Db.Table( "select " + columns + " from " + table + " where Publish=1 and (@category='0' or '.'||TopCategoryID||'.' like '%.'||@category||'.%')" + extraWhere +
				" order by " + order + " limit @count", parameters );
		}
	}

	public class TechnologyBill
	{
		public DataTable GetTechnologyForIndex( string categoryId )
		{
			return IndexList.Newest( "Table_TechnologyInfo", "ID as TechnologyID, Title, PostDate, TopCategoryID as ParentID", categoryId, "", "PostDate desc" );
		}
	}

	public class BusinessBill
	{
		public DataTable GetBusinessForIndex( string categoryId )
		{
			return IndexList.Newest( "Table_BusinessInfo", "ID as Businessid, Title, PostDate, TopCategoryID as ParentID", categoryId, "", "PostDate desc" );
		}
	}

	public class NewsInfoBill
	{
		/// <summary>The news of a category: type 0 the newest, type 1 the most read; kind, when set, only infos labelled so.</summary>
		public DataTable GetNewsInfoForIndex( string categoryId, int type, string kind )
		{
			return IndexList.Newest( "Table_NewsInfo", "ID, ID as NewsID, Title, PostDate, TopCategoryID as ParentID", categoryId,
				string.IsNullOrEmpty( kind ) ? "" : " and Label=@kind", type == 1 ? "ClickAmount desc, PostDate desc" : "PostDate desc", "kind", kind ?? "" );
		}

		/// <summary>The newest news of a category that has a picture.</summary>
		public DataTable GetFirstHavePicinfoByCategroyId( string categoryId )
		{
			return IndexList.Newest( "Table_NewsInfo", "ID, InfoID, TopCategoryID", categoryId, " and PicInfo=1", "PostDate desc" );
		}
	}

	public class FortuneyBill
	{
		public DataTable GetFortuneyDaForIndex( string categoryId )
		{
			return IndexList.Newest( "Table_FortuneyInfo", "ID as FortuneyID, Title, Description, TopCategoryID as ParentID", categoryId, "", "PostDate desc" );
		}
	}

	public class GqInfoBill
	{
		public DataTable GetGqInfoForIndex( string categoryId )
		{
			return IndexList.Newest( "Table_GqInfo", "ID as GqID, Title, PostDate, TopCategoryID as ParentID", categoryId, "", "PostDate desc" );
		}
	}

	public class SubjectBill
	{
		public DataTable GetSubjectForIndex( string categoryId )
		{
			return IndexList.Newest( "Table_SubjectInfo", "ID as SubjectID, Title, PostDate, TopCategoryID as ParentID", categoryId, "", "PostDate desc" );
		}
	}

	/// <summary>The case channel; its home page block reads through NewsInfoBill.</summary>
	public class ExampleBill
	{
	}
}

namespace Velsarel.Dbclass.Da
{
	public class CompanyDa
	{
		public System.Data.DataTable GetCompanyForIndex( string categoryId )
		{
			return Velsarel.Bill.IndexList.Newest( "Table_CompanyInfo", "ID as CompanyID, Title, Description, TopCategoryID as ParentID", categoryId, "", "PostDate desc" );
		}
	}
}
