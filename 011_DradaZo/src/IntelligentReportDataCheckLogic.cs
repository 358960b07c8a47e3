/*
 * Passes SQL to the shared static dataOperate object and returns its row counts, success flags,
 * DataSets or typed lists. The query methods first build the statement from a format string
 * returned by CryptoHelpers.DecryptString and fill in the table name and, where asked, a column
 * list. They then append the caller's where text and, in one overload, sort text, each joined by
 * further decrypted fragments. The where and sort text is concatenated exactly as given. Helper
 * logic objects are held per instance, one of them created lazily.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using DradaZo;
using ETRIMP_BusinessLogic;
using EvmeBex;
using DetailEntities.WM;
using CryptoUtilities;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic 
    {

        public int ExecuteSql(string sql)
        {
            // Calling ToString on a string returns the same text, so a null sql throws here rather
            // than reaching dataOperate.
            return IntelligentReportDataCheckLogic.dataOperate.ExecuteSql(sql.ToString());
        }

        public int ExcuteSql(List<string> sql)
        {
            return IntelligentReportDataCheckLogic.dataOperate.ExcuteSql(sql);
        }

        public bool ExecuteNonQuery(string[] sqlStr)
        {
            return IntelligentReportDataCheckLogic.dataOperate.ExecuteNonQuery(sqlStr);
        }

        public DataSet QueryTableDataSet(string tabName, string where)
        {
            string SQL = string.Format(CryptoHelpers.DecryptString(351800), tabName);
            // Null or empty where appends nothing, so the statement reads from the whole table.
            if (!string.IsNullOrEmpty(where))
            {
                // where sits between two decrypted fragments; QueryTable and QueryFieldTable use
                // the same pair, so all three build identical text for the same input.
                SQL = SQL + CryptoHelpers.DecryptString(97958) + where + CryptoHelpers.DecryptString(157674);
            }
            return IntelligentReportDataCheckLogic.dataOperate.Query(SQL);
        }
        public DataSet QueryTableDs(string sql)
        {
            return IntelligentReportDataCheckLogic.dataOperate.Query(sql);
        }

        /// <summary>
        /// 查询表集中指定字段
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="where">条件</param>
        /// <param name="cols">如果为空，使用默认列</param>
        /// <param name="sort">如果为空，默认无</param>
        public DataSet QueryTableDataSet(string tabName, string where, string cols, string sort)
        {
            // Null or empty cols falls back to a decrypted default column list, and tabName fills
            // the second placeholder.
            string SQL = string.Format(CryptoHelpers.DecryptString(351840), string.IsNullOrEmpty(cols) ? CryptoHelpers.DecryptString(123694) : cols, tabName);
            if (!string.IsNullOrEmpty(where))
            {
                // Unlike the two-argument overload, no closing fragment follows where here.
                SQL = SQL + CryptoHelpers.DecryptString(97958) + where;
            }
            if (!string.IsNullOrEmpty(sort))
            {
                // sort is added after any where text, so it always ends the statement.
                SQL = SQL + CryptoHelpers.DecryptString(351884) + sort;
            }
            return IntelligentReportDataCheckLogic.dataOperate.Query(SQL);
        }
        public IList<T> QueryTable<T>(string tabName, string where = "")
        {
            string SQL = string.Format(CryptoHelpers.DecryptString(351800), tabName);
            if (!string.IsNullOrEmpty(where))
            {
                SQL = SQL + CryptoHelpers.DecryptString(97958) + where + CryptoHelpers.DecryptString(157674);
            }
            return IntelligentReportDataCheckLogic.dataOperate.QueryData<T>(SQL);
        }
        public IList<T> QueryFieldTable<T>(string tabName, string Field = " * ", string where = "")
        {
            // Field defaults to " * " and is used as given; an explicitly empty Field is not
            // replaced the way an empty cols is above.
            string SQL = string.Format(CryptoHelpers.DecryptString(351840), Field, tabName);
            if (!string.IsNullOrEmpty(where))
            {
                SQL = SQL + CryptoHelpers.DecryptString(97958) + where + CryptoHelpers.DecryptString(157674);
            }
            return IntelligentReportDataCheckLogic.dataOperate.QueryData<T>(SQL);
        }

        public IList<T> QueryFieldTableSql<T>(string sql)
        {
            return IntelligentReportDataCheckLogic.dataOperate.QueryData<T>(sql);
        }
        private DeclarationDataLogic _declarationDataLogic;
        /// <summary>
        /// The DeclarationDataLogic is created on first access and then reused from
        /// _declarationDataLogic.
        /// </summary>
        private DeclarationDataLogic declarationDataLogic { get { return _declarationDataLogic ?? (_declarationDataLogic = new DeclarationDataLogic()); } }
        private readonly Query query = new Query();
        private readonly ZeroTaxRateDataCheck zeroTaxRateDataCheck = new ZeroTaxRateDataCheck();
    }
}
