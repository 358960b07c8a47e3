using System.Data;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// The names 014's feedback read-in (WinYZQFKViewModel pieces) gives the members of a Declare: the same
    /// data under the names that version uses (Workds/DataSet/DataTable = Ds, Sheetname/DataTableName/TableName
    /// = TabName, DisplayName = TabMean, Line_Count/Count = Num), plus the 4-argument form of the constructor.
    /// </summary>
    public partial class Declare
    {
        /// <summary>a header table: one data set, no key list</summary>
        public Declare(string dbfName, string tabName, string tabMean, DataSet ds)
            : this(dbfName, tabName, tabMean, ds, DeclareType.Main)
        {
        }

        public DataSet Workds { get { return ds; } set { ds = value; } }
        public DataSet DataSet { get { return ds; } }
        public object DataTable { get { return ds; } }
        public string Sheetname { get { return tabName; } }
        public string DataTableName { get { return tabName; } }
        public string TableName { get { return tabName; } }
        public string DisplayName { get { return tabMean; } }
        public int Line_Count { get { return num; } set { num = value; } }
        public int Count { get { return num; } }
        /// <summary>the key columns the rows are matched on</summary>
        public string[] Conditions { get { return frmNames; } }

        /// <summary>the scores read for a filing sheet (Upd_BafbFk reads its first table: REPORT_NAME, Ent_TypeId, Score)</summary>
        public DataSet TE_RESULTS { get { return ds; } }
        /// <summary>the enterprise and its registration type the sheet was read for (the read's log line)</summary>
        public string EntName { get; set; } = string.Empty;
        public string EntTypeName { get; set; } = string.Empty;

        /// <summary>the rows of the table that carry a check error (a non-empty 错误信息; 0 when the table has no such column)</summary>
        public int GetErrorCount()
        {
            if (ds == null || ds.Tables.Count == 0 || !ds.Tables[0].Columns.Contains("错误信息"))
                return 0;
            int n = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
                if (dr.RowState != DataRowState.Deleted && dr["错误信息"].ToString().Trim().Length > 0)
                    n++;
            return n;
        }

        public string SelectCKBACol() { return tabMean; }
        public string GetTableName() { return tabName; }
        public string GetSqlName() { return dbfName; }
        public DataSet GetSouceData() { return ds; }
    }
}
