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
    /// and the download record (t_fpcz_record). The statement builders give their values as parameters: their callers add
    /// the texts onto one for ExecuteSqlText (InvoiceDZDownloadViewModel.SpotInvoiceUpdate), which takes the statements back from
    /// ledgerStatements, or list them with a data-server procedure (.DownloadStatus).
    /// </summary>
    public partial class InvoiceDataLogic
    {
        private readonly JoinedStatements ledgerStatements = new JoinedStatements();

        /// <summary>the download record table, made when absent (as Invoice.sql ships it)</summary>
        public void InitDataBase()
        {
            dataOperate.ExecuteNonQuery("create table if not exists t_fpcz_record (recordid text, startdate text, enddate text, zt integer, dwlx integer, fptype integer, fpsl integer, FPCZID text, BBXZ text, ORDERID integer, INTIMESTAMP integer, DZSZ integer, JE numeric, SE numeric, HSBZ text, CZ_CPCODE text, CZ_FYLKH text, CZ_SHLKH text)");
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
            string sql = "update vatinvoice set fpzt = ?";
            var values = new List<object> { state };
            if (hasReserve && row.Table.Columns.Contains("RESERVE"))
            {
                sql += ", details = ?";
                values.Add(Convert.ToString(row["RESERVE"]));
            }
            values.Add(Convert.ToString(row["FPDM"]));
            values.Add(Convert.ToString(row["FPHM"]));
            return ledgerStatements.Add(sql + " where fp_dm = ? and fp_no = ?", values.ToArray());
        }

        /// <summary>the statement that stores a downloaded invoice</summary>
        public string GetInsertInvoiceSql(VatInvoice invoice)
        {
            return ledgerStatements.Add("insert into vatinvoice (fpcode_ID, fp_dm, fp_no, xhfsbh, xhfmc, kprq, je, se, sl, fpzt) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                invoice.fpcode_ID, invoice.fp_dm, invoice.fp_no, invoice.xhfsbh, invoice.xhfmc, invoice.kprq.ToString("yyyy-MM-dd"), invoice.je, invoice.se, invoice.sl, invoice.fpzt);
        }

        /// <summary>runs, in one transaction with their values, the statements built here whose texts the caller joined; how many
        /// ran (0 when it failed)</summary>
        public int ExecuteSqlText(string sqlText)
        {
            List<string> statements = ledgerStatements.Take(sqlText);
            return statements.Count > 0 && dataOperate.UserDefineExecute(statements) ? statements.Count : 0;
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
    }
}
