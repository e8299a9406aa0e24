using System;
using System.Collections.Generic;
using System.Data;
using RennoFen.GMTool.GmClientCommon;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// Table helpers and the common code tables.
    /// </summary>
    public class DataUtil
    {
        private static DataUtil instance;

        public static DataUtil Instance
        {
            get
            {
                if (instance == null)
                    instance = new DataUtil();
                return instance;
            }
        }

        private Dictionary<string, DataTable> commonDatas;

        /// <summary>
        /// Common code tables (Code, Name) by group name, read from the server once.
        /// </summary>
        public Dictionary<string, DataTable> CommonDatas
        {
            get
            {
                if (commonDatas == null)
                    commonDatas = GameData.Instance.GetCommonCodes();
                return commonDatas;
            }
        }

        public void addColumn(DataTable dt, string name, Type type)
        {
            if (!dt.Columns.Contains(name))
                dt.Columns.Add(name, type);
        }

        public void addColumn(DataTable dt, string name, Type type, string expression)
        {
            if (!dt.Columns.Contains(name))
                dt.Columns.Add(name, type, expression);
        }

        /// <summary>
        /// Relates a table to one of the main data set (parentColumn's), adding the table to that
        /// set. A relation of the same name is replaced, and its old child table leaves the set.
        /// </summary>
        public void AddDSMainRelation(string name, DataTable child, DataColumn parentColumn, DataColumn childColumn)
        {
            DataSet ds = parentColumn.Table.DataSet;
            if (ds.Relations.Contains(name))
            {
                DataTable old = ds.Relations[name].ChildTable;
                ds.Relations.Remove(name);
                if (old != child && old.ParentRelations.Count == 0 && old.ChildRelations.Count == 0)
                    ds.Tables.Remove(old);
            }
            if (child.DataSet == null)
                ds.Tables.Add(child);
            ds.Relations.Add(new DataRelation(name, parentColumn, childColumn, false));
        }
    }

    /// <summary>
    /// Game data shared by the forms.
    /// </summary>
    public class CommonData
    {
        private static CommonData instance;

        public static CommonData Instance
        {
            get
            {
                if (instance == null)
                    instance = new CommonData();
                return instance;
            }
        }

        private DataTable dtDefaultItemInfo;

        /// <summary>
        /// Default item info (itemno, namestring), a table of the main data set.
        /// </summary>
        public DataTable DtDefaultItemInfo
        {
            get
            {
                if (dtDefaultItemInfo == null)
                    dtDefaultItemInfo = GameData.Instance.GetDefaultItemInfo();
                return dtDefaultItemInfo;
            }
        }
    }
}
