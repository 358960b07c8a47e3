// Members of the check-score logic that 014's feedback read-in (WinYZQFKViewModel pieces) calls and that stand
// nowhere, written from their call sites.
using System;
using System.Data;
using System.Linq;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>runs a query and returns its rows (WinYZQFKViewModel.9 Get_Control_ds)</summary>
        public DataSet Get_Sql_Query(string strsql)
        {
            return dataOperate.ForIdataReader(strsql);
        }

        /// <summary>the rows of a table that meet a condition the caller formats (WinYZQFKViewModel.7 Upd_BafbFk: TB_SCORE)</summary>
        public DataSet GetDataByWhere(string table, string where)
        {
            return dataOperate.Query("select * from " + table + " where " + where);
        }

        /// <summary>a new score of an enterprise type (TB_SCORE: Ent_name, Score)</summary>
        public void InsertScore(decimal score, string entName)
        {
            dataOperate.SqlExecuteNonQuery("insert into TB_SCORE (Ent_name, Score) values (?, ?)", new[] { entName ?? string.Empty, score.ToString(System.Globalization.CultureInfo.InvariantCulture) });
        }

        /// <summary>the changed score of an enterprise type</summary>
        public void UpdateScore(decimal score, string entName)
        {
            dataOperate.SqlExecuteNonQuery("update TB_SCORE set Score = ? where Ent_name = ?", new[] { score.ToString(System.Globalization.CultureInfo.InvariantCulture), entName ?? string.Empty });
        }

        /// <summary>the column list of an insert of the table's rows (WinYZQFKViewModel.19 Update)</summary>
        public string GetInsertColumns(DataTable dt)
        {
            return string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        /// <summary>the quoted values of a row, in column order, for that insert</summary>
        public string GetInsertValues(DataRow dr)
        {
            return string.Join(",", dr.Table.Columns.Cast<DataColumn>().Select(c => dr[c] == DBNull.Value ? "NULL" : "'" + ToDBString(dr[c].ToString()) + "'"));
        }

        /// <summary>text put inside single quotes of a statement</summary>
        public string ToDBString(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>a yes/no value as stored: "1" or "0"</summary>
        public string ToDBBool(string value)
        {
            bool b;
            return (value == "1" || (bool.TryParse(value, out b) && b)) ? "1" : "0";
        }

        // the import of a business-document XML (WinYZQFKViewModel.18 Upd_fk_rdxx_xml)

        /// <summary>the stored record of a table (all its rows, or those meeting the condition)</summary>
        public DataSet GetMEM_XML(string table, string where)
        {
            return dataOperate.Query("select * from " + table + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where));
        }

        /// <summary>the last number stored in a column of a table ("" when none)</summary>
        public string GetPtrOdsNumber(string table, string column, string where)
        {
            DataSet ds = dataOperate.Query("select max(" + column + ") from " + table + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where));
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0].ToString().Trim() : string.Empty;
        }

        /// <summary>a six-character serial made from a time text (its last six characters); step: the read passes -1 and it is not used</summary>
        public string GetSerialNumber(string timeText, int step)
        {
            timeText = timeText ?? string.Empty;
            return timeText.Length >= 6 ? timeText.Substring(timeText.Length - 6) : timeText.PadLeft(6, '0');
        }

        /// <summary>the first value of a field in a table under the given conditions (empty ones are skipped), "" when none</summary>
        public string GetFieldValue(string field, string table, string[] conditions)
        {
            string where = string.Join(" and ", (conditions ?? new string[0]).Where(c => !string.IsNullOrWhiteSpace(c)));
            DataSet ds = dataOperate.Query("select " + field + " from " + table + (where.Length == 0 ? string.Empty : " where " + where));
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0].ToString() : string.Empty;
        }

        /// <summary>the work status message of a finished step, written to the log</summary>
        public void HandleWorkflowToolbarMessage(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        // the period feedback (WinYZQFKViewModel.16)

        /// <summary>the number of rows of a table (under the condition, when one is given)</summary>
        public int Sel_Count(string table, string where)
        {
            DataSet ds = dataOperate.Query("select count(*) from " + table + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where));
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? Convert.ToInt32(ds.Tables[0].Rows[0][0]) : 0;
        }

        /// <summary>the system notices (mdt_sysinf_yd) of the period sent, matched on the given column</summary>
        public DataSet GetStaticData_SendPromptInformation(string sbym, string column)
        {
            return dataOperate.SqlQuery("select * from mdt_sysinf_yd where " + column + " = ?", new[] { sbym ?? string.Empty });
        }

        /// <summary>the rows of a table of the inspection feedback (WinYZQFKViewModel.15), all when the condition is empty</summary>
        public DataSet GetData(string table, string where)
        {
            return dataOperate.Query("select * from " + table + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where));
        }

        private readonly ZdsjMap zdsjMap = new ZdsjMap();

        /// <summary>the sheet -> local table map of the read-in (WinYZQFKViewModel.6: tx_zdsj_map.tx_name_zs(sheet))</summary>
        public ZdsjMap tx_zdsj_map
        {
            get { return zdsjMap; }
        }

        /// <summary>
        /// the reference rows the read-in offers to add to the local tables (WinYZQFKViewModel.6 reads it after
        /// Get_Sql_Query(tableNames) and hands its first table to InsertQueryData once the user agrees)
        /// </summary>
        public DataSet DS { get; set; }

        /// <summary>the local table a read sheet's rows belong to</summary>
        public sealed class ZdsjMap
        {
            /// <summary>the table of the sheet: the read's sheets (Declare.Sheetname) are named by their tables</summary>
            public string tx_name_zs(string sheetName)
            {
                return (sheetName ?? string.Empty).Trim();
            }
        }
    }
}
