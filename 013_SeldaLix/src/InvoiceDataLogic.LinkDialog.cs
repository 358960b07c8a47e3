using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using EvmeBex;

namespace SeldaLix
{
    /// <summary>
    /// Written for the build: the statements the VAT-invoice link dialog of 012 (AddedValuetaxKpTzdViewModel) saves a
    /// notice with, and the red-cancel of its ticked records. The dialog gathers the statements as texts and runs them in
    /// one transaction (UserDefineExecute), so each statement keeps its values beside it (DataOperationFunctions.WithValues)
    /// and runs with them as parameters. Columns are the kp_tzd / kp_tzd_glxx entities' own.
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>a new transaction id shared by one save's statements</summary>
        public Guid TransTN { get { return Guid.NewGuid(); } }

        /// <summary>the edited notice's head: its buyer and totals</summary>
        public string MainSql(string transId, EnterpriceRDXXEntity rdxx, ghs buyer, string kptzs, decimal je, decimal se, decimal jshj)
        {
            return DataOperationFunctions.WithValues("update kp_tzd set ghs_id = ?, je = ?, se = ?, jshj = ? where Kptzs_no = ?",
                buyer == null ? null : buyer.ghs_id, je, se, jshj, kptzs);
        }

        /// <summary>an edited notice line: its amounts and item text</summary>
        public string MainChildSql(string transId, kp_tzd_glxx line, string itemText)
        {
            return DataOperationFunctions.WithValues("update kp_tzd_glxx set je = ?, se = ?, jshj = ?, kp_cmsxmc = ? where uuid = ?",
                line.je, line.se, line.jshj, itemText, line.uuid);
        }

        /// <summary>a line of a sponsored (red-letter) notice: a copy of the line under the new notice, marked with the kind</summary>
        public string MainChildKHQMRSql(string transId, kp_tzd_glxx line, string kind)
        {
            return DataOperationFunctions.WithValues("insert into kp_tzd_glxx (uuid, kp_tzd_id, ghs_id, je, se, jshj, kp_cmsxmc, bz) values (?, ?, ?, ?, ?, ?, ?, ?)",
                Guid.NewGuid().ToString(), transId, line.ghs_id, line.je, line.se, line.jshj, line.kp_cmsxmc, kind);
        }

        /// <summary>the sponsored (red-letter) notice's head</summary>
        public string MainChildKPTZDJGSQSql(zzsfp invoice, string transId, EnterpriceRDXXEntity rdxx, ghs buyer, string kptzs, decimal je,
            decimal se, decimal jshj, string kpHzdNo, string kpTzdId, string invoiceKind, string remark)
        {
            return DataOperationFunctions.WithValues("insert into kp_tzd (kp_tzd_id, Kptzs_no, kp_hzd_no, ghs_id, je, se, jshj, kpzt, note) values (?, ?, ?, ?, ?, ?, ?, ?, ?)",
                transId, kptzs, kpHzdNo, buyer == null ? null : buyer.ghs_id, je, se, jshj, invoiceKind, remark);
        }

        /// <summary>the records of a table whose key column holds one of the comma-separated values</summary>
        public DataTable GetSingleRecord(string table, string keyColumn, string values)
        {
            string[] keys = (values ?? string.Empty).Split(',').Select(v => v.Trim()).ToArray();
            DataTable rows = dataOperate.SqlQuery("select * from " + table + " where " + keyColumn + " in (" + string.Join(", ", keys.Select(v => "?")) + ")", keys).Tables[0];
            rows.TableName = table;
            rows.ExtendedProperties["key"] = keyColumn;
            return rows;
        }

        /// <summary>deletes the records GetSingleRecord found (red-cancel of the ticked invoices)</summary>
        public int WipeOff(DataTable rows)
        {
            string keyColumn = Convert.ToString(rows.ExtendedProperties["key"]);
            if (rows.Rows.Count == 0 || string.IsNullOrEmpty(keyColumn))
            {
                return 0;
            }
            string[] keys = rows.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[keyColumn], CultureInfo.InvariantCulture)).ToArray();
            return dataOperate.SqlExecuteNonQuery("delete from " + rows.TableName + " where " + keyColumn + " in (" + string.Join(", ", keys.Select(v => "?")) + ")", keys);
        }
    }
}
