using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// 反馈读入 (ReadInFeedBackViewModel): the feedback tables' reads and writes, written from the view model's calls.
    /// The tables and columns are those the calls name; their plainest form is shipped in ReadInFeedBack.sql.
    /// </summary>
    public partial class CertificationCollectingQuery
    {
        /// <summary>
        /// 反馈表: the read-in's tables created where missing, from ReadInFeedBack.sql beside the program (the local SQLite
        /// database; a statement the database refuses is logged and the rest still run).
        /// </summary>
        public void CreateFeedbackTables()
        {
            string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReadInFeedBack.sql");
            if (!System.IO.File.Exists(file))
                return;
            string script = string.Join("\n", System.IO.File.ReadAllLines(file).Where(l => !l.TrimStart().StartsWith("--")));
            foreach (string statement in script.Split(';').Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                try
                {
                    dataOperate.ExecuteSql(statement);
                }
                catch (Exception ex)
                {
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "CreateFeedbackTables");
                }
            }
        }

        private static string Quote(string table)
        {
            return "[" + table + "]";
        }

        private static string Where(string condition)
        {
            return string.IsNullOrWhiteSpace(condition) ? string.Empty : " where " + condition;
        }

        private DataSet SelectAll(string table, string condition)
        {
            return dataOperate.QueryData("select * from " + Quote(table) + Where(condition));
        }

        /// <summary>本地申报信息 (SBXX, the record the read-in fills)</summary>
        public DataSet GetDataSetLocal()
        {
            return SelectAll("SBXX", "");
        }

        /// <summary>反馈文件所在的路径 (SBXX.FK_PATH): kept for the next read-in</summary>
        public bool Upd_fk_path(string path)
        {
            var data = new Dictionary<string, object> { { "FK_PATH", path } };
            if (dataOperate.GetDataAmount("SBXX") == 0)
                return dataOperate.Insert("SBXX", data) > 0;
            return dataOperate.Update("SBXX", data) > 0;
        }

        /// <summary>
        /// 反馈汇总的数据集 by its code (the view model pairs code "BLJSD-YSD" with table "BLJSD_YSD"): the table's rows
        /// under the condition, so the Declare carries the table's columns.
        /// </summary>
        public DataSet Sel_DataSet(string code, string condition)
        {
            string table = code.Replace('-', '_');
            DataSet ds = SelectAll(table, condition);
            if (ds.Tables.Count > 0)
                ds.Tables[0].TableName = table;
            return ds;
        }

        /// <summary>文本值 (quotes doubled) for the statements the view model writes as text</summary>
        public string Get_Sql_Wenzi(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>布尔值 as the database keeps it (1 / 0)</summary>
        public string Get_Sql_Bool(string value)
        {
            bool b;
            return (bool.TryParse(value, out b) && b) || value == "1" ? "1" : "0";
        }

        /// <summary>the columns an insert writes (auto-increment columns are the database's)</summary>
        public string Get_Sql_Column_Wenzi(DataTable dt)
        {
            return string.Join(",", dt.Columns.Cast<DataColumn>().Where(c => !c.AutoIncrement).Select(c => c.ColumnName));
        }

        /// <summary>the values of an insert, in the order of Get_Sql_Column_Wenzi</summary>
        public string Get_Sql_Value2(DataRow dr)
        {
            var values = new List<string>();
            foreach (DataColumn c in dr.Table.Columns)
            {
                if (c.AutoIncrement)
                    continue;
                object v = dr[c];
                if (v == null || v == DBNull.Value)
                    values.Add("null");
                else if (v is DateTime)
                    values.Add("'" + ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss") + "'");
                else if (v is bool)
                    values.Add((bool)v ? "1" : "0");
                else if (v is decimal || v is double || v is float || v is int || v is long || v is short || v is byte)
                    values.Add(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                else
                    values.Add("'" + Get_Sql_Wenzi(v.ToString()) + "'");
            }
            return string.Join(",", values);
        }

        /// <summary>
        /// the value of an expression. The read-in asks for "now()", the current time of the database: the local SQLite
        /// database names it datetime('now','localtime').
        /// </summary>
        public object GetScalar(string expression)
        {
            string expr = string.Equals(expression, "now()", StringComparison.OrdinalIgnoreCase) ? "datetime('now','localtime')" : expression;
            DataSet ds = dataOperate.QueryData("select " + expr);
            return ds.Tables[0].Rows[0][0];
        }

        /// <summary>控件字典 (ASSETDICTIONARYENTRY): the SQL the view model builds</summary>
        public DataSet Query_Control_ds(string sql)
        {
            return dataOperate.QueryData(sql);
        }

        /// <summary>表的记录 (SBXX and others)</summary>
        public DataSet GetSubInstance(string table, string condition)
        {
            return SelectAll(table, condition);
        }

        /// <summary>执行SQL</summary>
        public bool ExeSql(string sql)
        {
            return dataOperate.ExecuteSql(sql) >= 0;
        }

        /// <summary>
        /// 字段值: the column of the table's first record, else the first of the other columns named that holds a value
        /// </summary>
        public string GetFieldValue(string column, string table, string[] otherColumns)
        {
            DataSet ds = SelectAll(table, "");
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return string.Empty;
            DataRow row = ds.Tables[0].Rows[0];
            foreach (string c in new[] { column }.Concat(otherColumns ?? new string[0]))
                if (row.Table.Columns.Contains(c) && row[c].ToString().Trim() != string.Empty)
                    return row[c].ToString().Trim();
            return string.Empty;
        }

        /// <summary>读入批次 kept in SBXX: the column's latest value by the key column (LSHBH / PKEY)</summary>
        public string GetGUID(string keyColumn, string column, string condition)
        {
            DataSet ds = SelectAll("SBXX", condition);
            if (ds.Tables.Count == 0 || !ds.Tables[0].Columns.Contains(column))
                return string.Empty;
            DataTable t = ds.Tables[0];
            IEnumerable<DataRow> rows = t.Columns.Contains(keyColumn)
                ? t.Rows.Cast<DataRow>().OrderByDescending(r => r[keyColumn].ToString())
                : t.Rows.Cast<DataRow>();
            return rows.Select(r => r[column].ToString().Trim()).FirstOrDefault(v => v != string.Empty) ?? string.Empty;
        }

        /// <summary>批次 of a day (yyyyMMdd), six places (yyMMdd); a positive offset moves the day</summary>
        public string GetBatch(string date, int offset)
        {
            DateTime day = DateTime.ParseExact(date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            if (offset > 0)
                day = day.AddDays(offset);
            return day.ToString("yyMMdd");
        }

        /// <summary>
        /// 待查询的受理通知 (FLFS): the region code and serial of a feedback whose read-in info differs from its header are
        /// kept until a feedback answers them (DelQueryFlfs); IsBackNum tells whether any are still open.
        /// </summary>
        public int QueryFlfs(string xzqhdm, string jhlsh)
        {
            DelQueryFlfs(xzqhdm, jhlsh);
            return dataOperate.Insert("FLFS", new Dictionary<string, object> { { "XZQHDM", xzqhdm }, { "JHLSH", jhlsh } });
        }

        public int DelQueryFlfs(string xzqhdm, string jhlsh)
        {
            return dataOperate.Delete("FLFS", Tuple.Create("XZQHDM", QueryCondition.等于, (object)xzqhdm), Tuple.Create("JHLSH", QueryCondition.等于, (object)jhlsh));
        }

        public bool IsBackNum()
        {
            return dataOperate.GetDataAmount("FLFS") > 0;
        }

        /// <summary>表中满足条件的记录数 (the caller writes the condition)</summary>
        public int YingJiGuanLiPingTaiExist(string table, string condition)
        {
            DataSet ds = dataOperate.QueryData("select count(*) from " + Quote(table) + Where(condition));
            return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>返还汇总的流水号和份数 into the table named</summary>
        public int InsWZXEL_XML(decimal ffxh, string jhlsh, string table)
        {
            return dataOperate.Insert(table, new Dictionary<string, object> { { "JHLSH", jhlsh }, { "FFXH", ffxh } });
        }

        /// <summary>读入记录 (USXZCH_U_SB_010701): one record per feedback type and tax period, the latest read-in time</summary>
        public int MergeAllUSXZCH_U_SB_010701(string fkType, string period)
        {
            dataOperate.Delete("USXZCH_U_SB_010701", Tuple.Create("FK_TYPE", QueryCondition.等于, (object)fkType), Tuple.Create("SSQ", QueryCondition.等于, (object)period));
            return dataOperate.Insert("USXZCH_U_SB_010701", new Dictionary<string, object> { { "FK_TYPE", fkType }, { "SSQ", period }, { "DRSJ", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } });
        }

        /// <summary>主管税务机关 of the read-in records that carry none (the columns default to '')</summary>
        public int ShenTongYouhui(string taxOrgCode)
        {
            return dataOperate.Update("XZTFHHZRYJETXX", new Dictionary<string, object> { { "SWJG_DM", taxOrgCode } }, Tuple.Create("SWJG_DM", QueryCondition.等于, (object)string.Empty));
        }

        /// <summary>下载类型 of the read-in records that carry none (the columns default to '')</summary>
        public int UpdateXZTFHHZRYJETXX_XZLX(string fkType)
        {
            return dataOperate.Update("XZTFHHZRYJETXX", new Dictionary<string, object> { { "XZLX", fkType } }, Tuple.Create("XZLX", QueryCondition.等于, (object)string.Empty));
        }

        /// <summary>申报汇总文件处理结果 (SBHZWJCL)</summary>
        public DataSet QuerySbhzwjcl()
        {
            return SelectAll("SBHZWJCL", "");
        }

        /// <summary>回执文件 of a declaration: the statement recording it in TAB_URLS (run with the others in one list by
        /// Get_Sql_Query, its values beside it: DataOperationFunctions.WithValues)</summary>
        public string Get_Rec_Url_FileName(string declareNo)
        {
            return DataOperationFunctions.WithValues("insert into TAB_URLS (DECLARE_NO, FILE_NAME) values (?, ?)", declareNo ?? string.Empty, declareNo + ".xml");
        }

        /// <summary>回执文件 (TAB_URLS)</summary>
        public DataSet Get_Tab_Urls()
        {
            return dataOperate.QueryData("select rowid as ROW_ID, DECLARE_NO, FILE_NAME from TAB_URLS order by DECLARE_NO, rowid");
        }

        /// <summary>回执文件 recorded more than once: all but the first of each declaration removed</summary>
        public int DeleteRedundance(DataTable urls)
        {
            int deleted = 0;
            foreach (var group in urls.Rows.Cast<DataRow>().GroupBy(r => r["DECLARE_NO"].ToString() + "\u0001" + r["FILE_NAME"].ToString()))
                foreach (DataRow r in group.Skip(1))
                    deleted += dataOperate.Delete("TAB_URLS", Tuple.Create("rowid", QueryCondition.等于, r["ROW_ID"]));
            return deleted;
        }

        /// <summary>从业人员库 (PEOPLE_NC)</summary>
        public DataSet Get_people_NC_List(string condition)
        {
            return SelectAll("PEOPLE_NC", condition);
        }

        /// <summary>检验机构 (DM_JGDZ_SAMPLING)</summary>
        public DataSet Get_Dm_jgdz_sampling(string condition)
        {
            return SelectAll("DM_JGDZ_SAMPLING", condition);
        }

        /// <summary>参考信息 (CK_AZYZ_WFCW)</summary>
        public DataSet Get_Ck_azyz_wfcw(string condition)
        {
            return SelectAll("CK_AZYZ_WFCW", condition);
        }
    }
}
