// Written for the build: what TaxableServicesViewModel.RefreshAndNOSort (RefreshCollection, QueryData(sender, e, item),
// WMNOSort/SCNOSort) reads and no file declares. The row reads are extension members over the row interface,
// served from the row itself; the renumbering calls point at DataBizLogic's serial helpers (GetNextSerialNo,
// GetSqlStatementForDeclaration) under the names the piece calls. The batch goes through ExcuteSql(List<string>),
// so those statements carry their values as parameters (008 WithValues), as DataBizLogic's other batch statements do.
using System;
using System.Collections.Generic;
using System.Data;
using DetailEntities;
using ElraDor.Model;
using ElraDor.WPFControl;
using Entities;
using ETRIMP_Common;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel
    {
        /// <summary>重排序号的语句批 (WMNOSort/SCNOSort gather their statements here)</summary>
        private List<string> noSortStatements = new List<string>();

        /// <summary>异常记入日志</summary>
        private static void ManageCrashLog(Exception ex, string appName = "")
        {
            CommonFunctions.WriteExceptionLog(ex, appName);
        }
    }

    /// <summary>选项文件的读取 (CommonXML.GetXmlEntity(options).GetSerialType())</summary>
    internal static class CommonXML
    {
        /// <summary>the option reader itself: it reads its file on each value asked</summary>
        public static T GetXmlEntity<T>(T entity)
        {
            return entity;
        }
    }

    internal static class TaxableServicesExtensions
    {
        extension(Selected row)
        {
            /// <summary>申报序号 as the list tells rows apart: the row's unique key</summary>
            public string SBNO { get { return row.GetUniqueKey(); } }

            /// <summary>the saved row takes its key anew, so the list finds it under the key it now has</summary>
            public void Refresh() { row.SetKey(); }
        }

        extension(ListBoxItemClickWPF item)
        {
            /// <summary>the filter item's code: its ID</summary>
            public string ListBoxCode { get { return item.ID; } }
        }

        extension(ColumnTemp column)
        {
            /// <summary>the chosen period's value (sb_ym)</summary>
            public string ColumnValue { get { return column.ColumnDate; } }
        }

        extension(OptionXmlCommon options)
        {
            /// <summary>序号编排方式 (option SerialType)</summary>
            public string GetSerialType() { return options.GetOptionValue("SerialType"); }
        }

        extension(DataBizLogic logic)
        {
            /// <summary>the rows of the given table that the statement's where clause picks</summary>
            public DataSet Select_Record(string tableName, string statement)
            {
                return logic.Select_Record_Order(tableName, statement, string.Empty);
            }

            /// <summary>the same, in the order asked (empty: as stored)</summary>
            public DataSet Select_Record_Order(string tableName, string statement, string orderBy)
            {
                int at = (statement ?? string.Empty).IndexOf(" where ", StringComparison.OrdinalIgnoreCase);
                return logic.QueryTableDataSet(tableName, at < 0 ? string.Empty : statement.Substring(at + 7), orderBy);
            }

            /// <summary>下一个序号</summary>
            public string GetSerialno(string serialNo)
            {
                return logic.GetNextSerialNo(serialNo);
            }

            /// <summary>写序号(sb_no)的语句: the row whose keyColumn holds keyValue gets the serial</summary>
            public string Sql_Update_Record(string tableName, string serialNo, string keyColumn, string keyValue)
            {
                return logic.GetSqlStatementForDeclaration(tableName, serialNo, keyColumn, keyValue);
            }

            /// <summary>the rows numbered in their order, each by the key column named (else the first column)</summary>
            public List<string> Order_sbno_ldlpno(string tableName, string keyColumn, DataSet ds)
            {
                List<string> sqlList = new List<string>();
                if (ds == null || ds.Tables.Count == 0) return sqlList;
                DataTable table = ds.Tables[0];
                string key = table.Columns.Contains(keyColumn) ? keyColumn : table.Columns[0].ColumnName;
                string serial = "-1";
                foreach (DataRow row in table.Rows)
                {
                    serial = logic.GetNextSerialNo(serial);
                    sqlList.Add(logic.GetSqlStatementForDeclaration(tableName, serial, key, Convert.ToString(row[key])));
                }
                return sqlList;
            }
        }
    }
}
