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
