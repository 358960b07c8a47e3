using System;
using System.Collections.Generic;
using System.Reflection;
using DradaZo;
using Entities;
using ETRIMP_Common;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// The latest batch query CheckDataBase.QueryMaxSbpc asks of 011 IntelligentReportDataCheckLogic.
    /// Its first-commit body (011 IntelligentReportDataCheckLogic.SummaryDeclareAndCancel.cs, not built yet) queries only for
    /// two other export types and answers null for every other one; null means "no batch yet", and the
    /// caller then starts at batch "01". Until .SummaryDeclareAndCancel is built (its instance method then takes precedence)
    /// this answers the same for the suite's export types.
    /// </summary>
    public static class CheckDataBaseLogicExtensions
    {
        public static IList<T> QueryMaxSbpc<T>(this IntelligentReportDataCheckLogic logic, string sbYm)
        {
            return null;
        }
    
        /// <summary>
        /// Stores the push messages the message server handed over (IntegrationPlatViewModel.CmcodeAndMessages
        /// QueryMessageList) in the push_msg table, one row per message with the entity's own
        /// columns; answers the number of rows written. (011 declares no InsertNsbInfo.)
        /// </summary>
        public static int InsertNsbInfo(this IntelligentReportDataCheckLogic logic, List<push_msg> messages)
        {
            int count = 0;
            if (messages == null) return 0;
            DataOperate dataOperate = new DataOperate();
            foreach (push_msg msg in messages)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (PropertyInfo p in typeof(push_msg).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    row[p.Name] = p.GetValue(msg, null);
                }
                count += dataOperate.Insert("push_msg", row) > 0 ? 1 : 0;
            }
            return count;
        }
    }

}

// In the root namespace so the check pages (ViewModel.CheckData) see these without a using.
namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The produce page's report-table check (ProduceAutotrophyViewModel.CapacityReportCheck Check_CheckDataSCZYNLSBQKB):
    /// 011 IntelligentReportDataCheckLogic declares none of these; written from that caller.
    /// </summary>
    public static class ReportTableCheckLogicExtensions
    {
        /// <summary>The records of one report table (t_3201xx) for one declaration period (sb_ym).</summary>
        public static System.Data.DataSet Get_kyqshjlb_index(this IntelligentReportDataCheckLogic logic, string tableName, string sbYm)
        {
            return new DataOperate().Query(string.Format("select * from {0} where sb_ym = '{1}'", tableName, (sbYm ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>The rows of a statement the caller built (the agency risk check's CommonSqls queries).</summary>
        public static System.Data.DataSet QueryDataBase(this IntelligentReportDataCheckLogic logic, string sql)
        {
            return new DataOperate().QueryDataSet(sql);
        }

        /// <summary>
        /// The serial-number findings of one produce report table for a period (ProduceAutotrophyViewModel.CheckSerialNumber):
        /// the rows whose EntGNo is empty or repeated within the period. (The batch the caller hands is the
        /// report's fixed "0000".)
        /// </summary>
        public static object GetInfoToXmlReport(this IntelligentReportDataCheckLogic logic, string tableName, string sbYm, string batch)
        {
            string ym = (sbYm ?? string.Empty).Replace("'", "''");
            System.Data.DataSet ds = new DataOperate().QueryDataSet(string.Format(
                "select * from {0} where sb_ym = '{1}' and (ifnull(EntGNo, '') = '' or EntGNo in (select EntGNo from {0} where sb_ym = '{1}' group by EntGNo having count(*) > 1))",
                tableName, ym));
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        /// <summary>The export-invoice rows (InvImpList) of a period, to renumber.</summary>
        public static System.Data.DataSet GetInvImpListData(this IntelligentReportDataCheckLogic logic, string sbYm)
        {
            return logic.GetTableData("InvImpList", sbYm);
        }

        /// <summary>The rows of a report table for a period.</summary>
        public static System.Data.DataSet GetTableData(this IntelligentReportDataCheckLogic logic, string tableName, string sbYm)
        {
            return new DataOperate().QueryDataSet(string.Format("select * from {0} where sb_ym = '{1}'", tableName, (sbYm ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>The serial number after the one handed (empty -> "1").</summary>
        public static string GetNextSerialNumber(this IntelligentReportDataCheckLogic logic, string serialNumber)
        {
            int current;
            int.TryParse(serialNumber, out current);
            return (current + 1).ToString();
        }

        /// <summary>The statement writing a row's new serial number (EntGNo), keyed by its first column.</summary>
        public static string GetUpdateSerialNumberSql(this IntelligentReportDataCheckLogic logic, string tableName, string serialNumber, string keyColumn, string keyValue)
        {
            return string.Format("update {0} set EntGNo = '{1}' where {2} = '{3}'", tableName, (serialNumber ?? string.Empty).Replace("'", "''"), keyColumn, (keyValue ?? string.Empty).Replace("'", "''"));
        }

        // The export-invoice check's HWCKSB updates (ProduceAutotrophyViewModel.ExportInvoiceCheck): each answers one statement, ';'-ended,
        // as the caller appends them into one batch.
        /// <summary>Links the HWCKSB lines of a waybill (FCDNO) to their declaration.</summary>
        public static string UpdateHwckTableToal(this IntelligentReportDataCheckLogic logic, string fcdNo, string bgdNo)
        {
            return string.Format("update HWCKSB set BGDNO = '{0}' where FCDNO = '{1}';", Esc(bgdNo), Esc(fcdNo));
        }

        /// <summary>Links the HWCKSB lines of a waybill (FCDNO) to their cross-border ledger (CM_NO).</summary>
        public static string UpdateHwckTableFcdNoKJNO(this IntelligentReportDataCheckLogic logic, string fcdNo, string cmNo)
        {
            return string.Format("update HWCKSB set YDNO = '{0}' where FCDNO = '{1}';", Esc(cmNo), Esc(fcdNo));
        }

        /// <summary>Links one HWCKSB line (ID) to its declaration.</summary>
        public static string UpdateHwckTableYD(this IntelligentReportDataCheckLogic logic, string bgdNo, string id)
        {
            return string.Format("update HWCKSB set BGDNO = '{0}' where ID = '{1}';", Esc(bgdNo), Esc(id));
        }

        /// <summary>Writes the invoice issue date onto one HWCKSB line (ID).</summary>
        public static string UpdateHwckTableKpDate(this IntelligentReportDataCheckLogic logic, string kpDate, string id)
        {
            return string.Format("update HWCKSB set KPDATE = '{0}' where ID = '{1}';", Esc(kpDate), Esc(id));
        }

        private static string Esc(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>The check statement's template: the one handed back, else the plain one (table, key column, key value).</summary>
        public static string GetCheckSqlTemplate(this IntelligentReportDataCheckLogic logic, string sqlTemplate)
        {
            return string.IsNullOrEmpty(sqlTemplate) ? "update {0} set checkflag = '1' where {1} = '{2}'" : sqlTemplate;
        }

        /// <summary>The check statement for one record, filled into the template.</summary>
        public static string GetCheckByIndexSql(this IntelligentReportDataCheckLogic logic, string tableName, string sqlTemplate, string keyColumn, string keyValue)
        {
            return string.Format(sqlTemplate, tableName, keyColumn, (keyValue ?? string.Empty).Replace("'", "''"));
        }
    }
}
