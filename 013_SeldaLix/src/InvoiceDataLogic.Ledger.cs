using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Entities.InvoiceEntities;

namespace SeldaLix
{
    /// <summary>
    /// Written for the build: the reads and writes the ledger (e-invoice) download of 012 (InvoiceDZDownloadViewModel)
    /// calls and that stand nowhere. The plainest forms their names and callers imply, over the VAT invoice list
    /// (vatinvoice), the invoices kept aside (vatinvoice_backups), the invoice batches (fppc_info: FPPCBM, FPPCMC)
    /// and the download record (t_fpcz_record). The SQL-text builders return statements with the values quoted in: their
    /// callers add the texts onto one (InvoiceDZDownloadViewModel.3) or send them with a data-server procedure (.4).
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>the download record table, made when absent</summary>
        public void InitDataBase()
        {
            dataOperate.ExecuteNonQuery("create table if not exists t_fpcz_record (recordid text, startdate text, enddate text, zt integer, dwlx integer, fptype integer, fpsl integer)");
        }

        /// <summary>the platform password saved for the signed-in user (the card password cache)</summary>
        public string GetLoginPwd()
        {
            return SDGetInvoiceCacheMapKeyValue(GetCacheKey());
        }

        /// <summary>the last download record</summary>
        public t_fpcz_record GetFpczRecordModelWhereDate()
        {
            return LoadAppSwitchInfo();
        }

        public bool InsertFpczRecord(t_fpcz_record record)
        {
            return t_fpcz_record_insert(record);
        }

        public bool UpdateFpczRecord(t_fpcz_record record)
        {
            return t_fpcz_record_update(record);
        }

        /// <summary>a record of one invoice's download request (its code+number as the record id)</summary>
        public bool t_fpcz_record_Add(t_fpcz_record record)
        {
            return t_fpcz_record_insert(record);
        }

        /// <summary>the invoice batches (FPPCBM, FPPCMC), with the caller's condition if any</summary>
        public DataSet GetLocalPch(string condition)
        {
            return dataOperate.GetDataSet("select * from fppc_info" + (string.IsNullOrWhiteSpace(condition) ? "" : " where " + condition));
        }

        /// <summary>the invoice code/number pairs already stored (FPDM, FPHM)</summary>
        public DataSet GetLocalFpbyFpncode()
        {
            return getMachineInvoice();
        }

        /// <summary>the statement that sets a stored invoice's state (from a downloaded row FPDM/FPHM)</summary>
        public string GetUpdateInvoiceSql(DataRow row, string actionType, string state, bool hasReserve)
        {
            var sb = new StringBuilder("update vatinvoice set fpzt = " + Quote(state));
            if (hasReserve && row.Table.Columns.Contains("RESERVE"))
            {
                sb.Append(", details = " + Quote(Convert.ToString(row["RESERVE"])));
            }
            sb.Append(" where fp_dm = " + Quote(Convert.ToString(row["FPDM"])) + " and fp_no = " + Quote(Convert.ToString(row["FPHM"])) + ";");
            return sb.ToString();
        }

        /// <summary>the statement that stores a downloaded invoice</summary>
        public string GetInsertInvoiceSql(VatInvoice invoice)
        {
            return "insert into vatinvoice (fpcode_ID, fp_dm, fp_no, xhfsbh, xhfmc, kprq, je, se, sl, fpzt) values ("
                + string.Join(", ", new[] { Quote(invoice.fpcode_ID), Quote(invoice.fp_dm), Quote(invoice.fp_no), Quote(invoice.xhfsbh), Quote(invoice.xhfmc),
                    Quote(invoice.kprq.ToString("yyyy-MM-dd")), invoice.je.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    invoice.se.ToString(System.Globalization.CultureInfo.InvariantCulture), invoice.sl.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    invoice.fpzt.ToString() }) + ");";
        }

        /// <summary>runs the ';'-separated statements in one transaction; how many ran (0 when it failed)</summary>
        public int ExecuteSqlText(string sqlText)
        {
            string[] statements = (sqlText ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Where(s => s.Trim().Length > 0).ToArray();
            if (statements.Length == 0)
            {
                return 0;
            }
            return dataOperate.ExecuteSqlTran(statements) ? statements.Length : 0;
        }

        /// <summary>the special-invoice numbers (zyfp_no) of the stored invoices in a quoted code+number list</summary>
        public DataTable GetZyfpData(string quotedCodeNumbers)
        {
            return FirstTable(QueryInList("select zyfp_no from vatinvoice where (fp_dm || fp_no) in ({0})", quotedCodeNumbers));
        }

        /// <summary>the same from the invoices kept aside</summary>
        public DataTable GetFpcodeData(string quotedCodeNumbers)
        {
            return FirstTable(QueryInList("select zyfp_no from vatinvoice_backups where (fp_dm || fp_no) in ({0})", quotedCodeNumbers));
        }

        public DataTable GetDataTableBySql(string sql)
        {
            return (DataTable)QueryDataTable(sql);
        }

        /// <summary>the stored invoices of a quoted code+number list ({0})</summary>
        public string GetFpcodeSql()
        {
            return "select * from vatinvoice where (fp_dm || fp_no) in ({0})";
        }

        /// <summary>the stored row of an invoice as JSON ("" when it is not stored)</summary>
        public string QuerysuceseReportView(VatInvoice invoice)
        {
            DataTable t = FirstTable(dataOperate.SqlQuery("select * from vatinvoice where fp_dm = ? and fp_no = ?", new[] { invoice.fp_dm ?? string.Empty, invoice.fp_no ?? string.Empty }));
            return t == null || t.Rows.Count == 0 ? string.Empty : Newtonsoft.Json.JsonConvert.SerializeObject(t);
        }

        private static string Quote(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }
    }
}
