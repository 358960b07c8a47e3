using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Entities.InvoiceEntities;

namespace SeldaLix
{
    /// <summary>
    /// Written for the build: the reads and writes the invoice download of 012 (InvoiceDownloadViewModel) calls and
    /// that stand nowhere. The plainest forms their names and callers imply, over the VAT invoice list table
    /// (vatinvoice: fp_dm, fp_no) and the download record table t_fpcz_record; values go in as parameters (a quoted
    /// list a caller hands is taken apart into its values).
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>all rows of the company table (with the caller's condition, if any)</summary>
        public DataSet GetCompanyData(string tableName, string condition)
        {
            return dataOperate.GetDataSet("select * from " + tableName + (string.IsNullOrWhiteSpace(condition) ? "" : " where " + condition));
        }

        /// <summary>the invoice code/number pairs already stored (columns FPDM, FPHM)</summary>
        public DataSet getMachineInvoice()
        {
            return dataOperate.GetDataSet("select fp_dm as FPDM, fp_no as FPHM from vatinvoice");
        }

        /// <summary>the stored invoices whose code+number is in the caller's quoted list</summary>
        public object getReadInInvoice(string quotedCodeNumbers)
        {
            return FirstTable(QueryInList("select *, fp_dm as fpdm, fp_no as fphm from vatinvoice where (fp_dm || fp_no) in ({0})", quotedCodeNumbers));
        }

        /// <summary>the same from the invoices kept aside (vatinvoice_backups); the caller's list may end with a comma</summary>
        public object getReadInInvoiceBackups(string quotedCodeNumbers)
        {
            return FirstTable(QueryInList("select *, fp_dm as fpdm, fp_no as fphm from vatinvoice_backups where (fp_dm || fp_no) in ({0})", quotedCodeNumbers));
        }

        /// <summary>runs a query whose {0} is an "in" list: the quoted list's values go in as its parameters</summary>
        internal DataSet QueryInList(string sqlFormat, string quotedList)
        {
            string[] values = EvmeBex.DataOperationFunctions.QuotedListValues(quotedList);
            return dataOperate.SqlQuery(string.Format(sqlFormat, string.Join(", ", values.Select(v => "?"))), values);
        }

        /// <summary>the first table a query gives</summary>
        public object QueryDataTable(string sql)
        {
            return FirstTable(dataOperate.GetDataSet(sql));
        }

        /// <summary>the voucher numbers (pzh, flgl_code) of the invoices in a quoted code+number list ({0})</summary>
        public string GetZypzhSql()
        {
            return "select zyfp_no as pzh, flgl_code from vatinvoice where (fp_dm || fp_no) in ({0})";
        }

        /// <summary>one log line for an invoice already stored</summary>
        public string GetRepeatInvoiceLog(DataRow row, string dateColumn, string status, bool withPageInfo)
        {
            var sb = new StringBuilder();
            sb.Append("发票代码:").Append(row["fpdm"]).Append(" 发票号码:").Append(row["fphm"]);
            if (!string.IsNullOrEmpty(dateColumn) && row.Table.Columns.Contains(dateColumn))
            {
                sb.Append(" 日期:").Append(row[dateColumn]);
            }
            if (withPageInfo && row.Table.Columns.Contains("fjxx"))
            {
                sb.Append(" 附加信息:").Append(row["fjxx"]);
            }
            sb.Append(" 已存在, 认证:").Append(status).Append("\r\n");
            return sb.ToString();
        }

        /// <summary>appends the text to the day's download log (Log\InvoiceDownload_yyyyMMdd.log) and returns it</summary>
        public string RecordLogByString(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return string.Empty;
            }
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "InvoiceDownload_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), content, Encoding.UTF8);
            return content;
        }

        private string _processInstance;

        /// <summary>a new instance id for this download run</summary>
        public void InitProcessInstance()
        {
            _processInstance = Guid.NewGuid().ToString("N");
        }

        public string GetProcessInstance()
        {
            return _processInstance;
        }

        /// <summary>the last download record (the one still running, if any)</summary>
        public t_fpcz_record LoadAppSwitchInfo()
        {
            DataSet ds = dataOperate.GetDataSet("select * from t_fpcz_record order by recordid desc limit 1");
            DataTable t = FirstTable(ds);
            if (t == null || t.Rows.Count == 0)
            {
                return null;
            }
            DataRow r = t.Rows[0];
            var record = new t_fpcz_record();
            record.RECORDID = Column(r, "recordid");
            record.startDate = Column(r, "startdate");
            record.endDate = Column(r, "enddate");
            record.Flag = ToInt(Column(r, "zt"));
            record.process_id = ToInt(Column(r, "zt"));
            record.fp_sl = ToInt(Column(r, "fpsl"));
            return record;
        }

        /// <summary>a new download record</summary>
        public bool t_fpcz_record_insert(t_fpcz_record record)
        {
            return dataOperate.SqlExecuteNonQuery("insert into t_fpcz_record (recordid, startdate, enddate, zt, dwlx, fptype, fpsl) values (?, ?, ?, ?, ?, ?, ?)",
                new[] { record.RECORDID, record.startDate, record.endDate, record.Flag.ToString(), record.SourceFlag.ToString(), record.fp_type.ToString(), record.fp_sl.ToString() }) > 0;
        }

        /// <summary>a download record's state and invoice count</summary>
        public bool t_fpcz_record_update(t_fpcz_record record)
        {
            return dataOperate.SqlExecuteNonQuery("update t_fpcz_record set zt = ?, fpsl = ? where recordid = ?",
                new[] { record.Flag.ToString(), record.fp_sl.ToString(), record.RECORDID }) > 0;
        }

        /// <summary>books a download: the record the query command stored (its RECORDID) takes the booked state, unless none is given</summary>
        public bool YKRLBook(t_fpcz_record record)
        {
            if (record == null)
            {
                return false;
            }
            return dataOperate.SqlExecuteNonQuery("update t_fpcz_record set zt = ? where recordid = ?", new[] { record.Flag.ToString(), record.RECORDID }) > 0;
        }

        private static DataTable FirstTable(DataSet ds)
        {
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        private static string Column(DataRow r, string name)
        {
            return r.Table.Columns.Contains(name) ? Convert.ToString(r[name]) : string.Empty;
        }

        private static int ToInt(string s)
        {
            int n;
            return int.TryParse(s, out n) ? n : 0;
        }
    }
}
