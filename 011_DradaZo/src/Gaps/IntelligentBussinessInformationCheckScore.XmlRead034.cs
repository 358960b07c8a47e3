// Written for the build: what 034's audit-feedback XML read (AuditingFeedbackViewModel.ReceiptXmlReread/.JsonAndPriceChecks/.CommodityInfo/.DeleteAndSysInfo, .StatusUpdates/.FeedbackXmlUpdate, through its field
// LICSzjNSqt) calls and no file holds. Each works on the table the caller names (or the one its name names); values go in as
// parameters, except in Get_Delete_Sql, whose statements the caller runs as a batch of plain SQL texts (Get_Sql_Query).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>the result of the last business-information check (IntelligentBussinessInformationCheckScore_DSXXYS)</summary>
        public DataSet CheckResultDataSet;

        private static string Quote(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>the delete statement of a table before its result rows are written again: the rows of that submit time and year
        /// (only those when onlyThese is set), else all</summary>
        public string Get_Delete_Sql(string tableName, string submitTime, string createYear, bool onlyThese)
        {
            if (!onlyThese)
            {
                return "delete from " + Quote(tableName);
            }
            return "delete from " + Quote(tableName) + " where submitTime = '" + Get_Para_In_SQL(submitTime) + "' and createYear = '" + Get_Para_In_SQL(createYear) + "'";
        }

        /// <summary>the delete statement of a table before its result rows are written again: the rows of that feedback kind</summary>
        public string Get_Delete_Sql(string tableName, string bookinName)
        {
            if (string.IsNullOrEmpty(bookinName))
            {
                return "delete from " + Quote(tableName);
            }
            return "delete from " + Quote(tableName) + " where bookinname = '" + Get_Para_In_SQL(bookinName) + "'";
        }

        /// <summary>removes the stored rows of one table</summary>
        public void Delete_Ckba_Data(string tableName)
        {
            dataOperate.DoCommand("delete from " + Quote(tableName));
        }

        /// <summary>stores the reason remarks (rows of the table named by the DataTable)</summary>
        public void Save_Reason_Data(DataTable dt)
        {
            string sql = "insert into " + Quote(dt.TableName) + " (" + Get_Table_Columns(dt) + ") values (" + string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => "?")) + ")";
            foreach (DataRow dr in dt.Rows)
            {
                dataOperate.SqlExecuteNonQuery(sql, dr.ItemArray.Select(v => Convert.ToString(v)).ToArray());
            }
        }

        /// <summary>after the head table was written: the head rows read in are marked as fed back</summary>
        public void Update_Head_Data()
        {
            dataOperate.DoCommand("update T_HEAD set fkbz = '1'");
        }

        /// <summary>after the body table was written: the body rows read in are marked as fed back</summary>
        public void Update_Body_Data()
        {
            dataOperate.DoCommand("update T_BODY set fkbz = '1'");
        }

        /// <summary>the rows of a customs-code table (all when where is empty)</summary>
        public DataSet GetDataTableByCustomsCodeID(string tableName, string where)
        {
            return dataOperate.ForIdataReader("select * from " + Quote(tableName) + (string.IsNullOrEmpty(where) ? "" : " where " + where));
        }

        /// <summary>the commodity catalogue (cmcode, innercode, cmname, cmunit) the read rows are completed from</summary>
        public DataTable selectprameter()
        {
            DataSet ds = dataOperate.ForIdataReader("select cmcode, innercode, cmname, cmunit from cmparameter");
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>the stored feedback rows of a table that match the condition</summary>
        public object GetFeedbackData(string tableName, string where)
        {
            return dataOperate.ForIdataReader("select * from " + Quote(tableName) + (string.IsNullOrEmpty(where) ? "" : " where " + where));
        }

        public void InsertFeedbackValue(decimal value, string period)
        {
            dataOperate.SqlExecuteNonQuery("insert into BasFeedback (period, cmvalue) values (?, ?)", new[] { period, value.ToString() });
        }

        public void UpdateFeedbackValue(decimal value, string year)
        {
            dataOperate.SqlExecuteNonQuery("update BasFeedback set cmvalue = ? where period = ?", new[] { value.ToString(), year });
        }

        /// <summary>the business-information check of one declarer (name, phone, credit code): its result rows go to CheckResultDataSet</summary>
        public void IntelligentBussinessInformationCheckScore_DSXXYS(string name, string phone, string creditCode)
        {
            CheckResultDataSet = dataOperate.SqlQuery("select * from sysinf where sbr = ? or lxdh = ? or shxydm = ?", new[] { name ?? "", phone ?? "", creditCode ?? "" });
        }

        /// <summary>the business items whose data-quality score is shown (qc_03)</summary>
        public DataSet qc_03_get()
        {
            return dataOperate.ForIdataReader("select yw_id from qc_03");
        }

        /// <summary>the score setting (qc03) of each business item</summary>
        public DataSet Get_qc_03_data()
        {
            return dataOperate.ForIdataReader("select yw_id, qc03 from qc_03_data");
        }

        /// <summary>the coefficient of a score (the score itself when none is set)</summary>
        public string Get_ys_xs(string score)
        {
            DataSet ds = dataOperate.SqlQuery("select xs from ys_xs where ys = ?", new[] { score ?? "" });
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0].ToString() : score;
        }

        /// <summary>the score line of one business type: type and coefficient</summary>
        public string Get_type_by_times_ys_xs(string coefficient, string type)
        {
            return type + ":" + coefficient;
        }

        /// <summary>stores the score lines (type:coefficient) as the new data-quality scores</summary>
        public void Insert_new_sjqyps(IEnumerable<string> lines)
        {
            foreach (string line in lines)
            {
                string[] parts = line.Split(':');
                dataOperate.SqlExecuteNonQuery("insert into sjqyps (yw_type, xs) values (?, ?)", new[] { parts[0], parts.Length > 1 ? parts[1] : "" });
            }
        }

        /// <summary>the stored recognition record of a table (all rows when where is empty)</summary>
        public DataSet Select_fk_szxx_sXML(string tableName, string where)
        {
            return dataOperate.ForIdataReader("select * from " + Quote(tableName) + (string.IsNullOrEmpty(where) ? "" : " where " + where));
        }

        /// <summary>a setting value (column) of a settings table ("" when there is none)</summary>
        public object Get_szzd_value(string tableName, string column, string where)
        {
            DataSet ds = dataOperate.ForIdataReader("select " + Quote(column) + " from " + Quote(tableName) + (string.IsNullOrEmpty(where) ? "" : " where " + where));
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0].ToString() : "";
        }

        /// <summary>the month (yyyyMM) that lies the given number of months from the date</summary>
        public object Get_month_value(string date, int months)
        {
            return DateTime.Parse(date).AddMonths(months).ToString("yyyyMM");
        }

        /// <summary>the largest value of a column of a table ("" when the table is empty)</summary>
        public object Get_max_value(string column, string tableName, string[] keys)
        {
            object value = dataOperate.ExecReturnSingleObject("select max(" + Quote(column) + ") from " + Quote(tableName));
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>counts one more feedback of the given kind</summary>
        public void RecordCXFeedbackCXNumber(string kind)
        {
            dataOperate.SqlExecuteNonQuery("update tb_kz set flag = cast(ifnull(flag, '0') as integer) + 1 where kzlx = ?", new[] { "cxfk" + kind });
        }
    }
}

namespace DradaZo
{
    // the root of the XML read (AuditingFeedbackViewModel.ProcessAuditFeedback, .ReadProduceXml Read_SCNewXML): declarer, mail text,
    // subscription, intelligent result, case counts and the per-kind checks after a result was stored. Tables named plainly:
    // sbrxx (declarer: gddh phone, dzyx e-mail), fk_mailtxt (code, mailtxt, lx), tb_kz (kzlx/flag switches, as the class
    // uses it), fk_result (result text), sc_count (case counts), fk_eventcache (the day's cache), and the bill tables the caller names.
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>stores the declarer's fixed phone and e-mail</summary>
        public void UpdateSbrInfoByPhoneEmail(string phone, string email)
        {
            dataOperate.SqlExecuteNonQuery("update sbrxx set gddh = ?, dzyx = ?", new[] { phone ?? "", email ?? "" });
        }

        /// <summary>1 when the mail text is already stored for the code, 0 when it has to be written</summary>
        public int CheckNeedUpdataMailTxt(string mailTxt, string code)
        {
            DataSet ds = dataOperate.SqlQuery("select count(*) from fk_mailtxt where code = ? and mailtxt = ?", new[] { code ?? "", mailTxt ?? "" });
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0 ? 1 : 0;
        }

        /// <summary>writes the mail text of a code (one row per code)</summary>
        public void UpdateMailTxt(string code, string mailTxt, string kind)
        {
            dataOperate.SqlExecuteNonQuery("delete from fk_mailtxt where code = ?", new[] { code ?? "" });
            dataOperate.SqlExecuteNonQuery("insert into fk_mailtxt (code, mailtxt, lx) values (?, ?, ?)", new[] { code ?? "", mailTxt ?? "", kind ?? "" });
        }

        /// <summary>marks the subscription of a feedback kind as read at the given submit time</summary>
        public void UpdateSubByCode(string code, string submitTime)
        {
            dataOperate.SqlExecuteNonQuery("update tb_kz set flag = ? where kzlx = ?", new[] { submitTime ?? "", "sub_" + code });
        }

        /// <summary>stores the intelligent-audit result text</summary>
        public void UpdateIntelligentResult(string result)
        {
            dataOperate.SqlExecuteNonQuery("delete from fk_result", new string[0]);
            dataOperate.SqlExecuteNonQuery("insert into fk_result (result) values (?)", new[] { result ?? "" });
        }

        /// <summary>stores the information-feedback result (code and text) of the SC read</summary>
        public void SCInformationFeedbackResult(string code, string text)
        {
            dataOperate.SqlExecuteNonQuery("insert into fk_result (result, code) values (?, ?)", new[] { text ?? "", code ?? "" });
        }

        /// <summary>true when the case counts are marked to be read again (tb_kz sc_count = Y)</summary>
        public bool IsReqUpdateSCCount()
        {
            DataSet ds = dataOperate.SqlQuery("select flag from tb_kz where kzlx = ?", new[] { "sc_count" });
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0][0].ToString() == "Y";
        }

        /// <summary>the case counts</summary>
        public DataSet GetSCCountDataSet()
        {
            return dataOperate.ForIdataReader("select * from sc_count");
        }

        /// <summary>removes the day's cached events</summary>
        public void Del_OfEventCache()
        {
            dataOperate.SqlExecuteNonQuery("delete from fk_eventcache where rq = ?", new[] { DateTime.Now.ToString("yyyy-MM-dd") });
        }

        private void SetCheckFlag(string kind)
        {
            dataOperate.SqlExecuteNonQuery("update tb_kz set flag = 'Y' where kzlx = ?", new[] { kind });
        }

        /// <summary>after a tax-payment result (skPoderr) was stored: its check is marked to run</summary>
        public void Check_skPoderr_Load_Setting() { SetCheckFlag("skPoderr"); }
        /// <summary>after a supervision result (jgPoderr) was stored: its check is marked to run for the data source and tax office</summary>
        public void Check_jgPoderr_Load_Setting(string dataFrom, string taxOffice) { SetCheckFlag("jgPoderr" + (dataFrom ?? "") + (taxOffice ?? "")); }
        /// <summary>after a transport result (ysPoderr) was stored: its check is marked to run for the data source</summary>
        public void Check_ysPoderr_Load_Setting(string dataFrom) { SetCheckFlag("ysPoderr" + (dataFrom ?? "")); }
        public void Check_crkgkdPoderr_Load_Setting() { SetCheckFlag("crkgkdPoderr"); }
        public void Check_ckbgdPoderr_Load_Setting() { SetCheckFlag("ckbgdPoderr"); }
        public void Check_SPGGTZ_Load() { SetCheckFlag("SPGGTZ"); }

        /// <summary>the rows of a bill table (all when the second argument, a stored-query name, names no column filter)</summary>
        public object SelecttoDataSetparams(string tableName, string queryName)
        {
            return dataOperate.ForIdataReader("select * from [" + tableName.Replace("]", "]]") + "]");
        }

        /// <summary>the status statement of one bill row: the bill's field takes the value (run together by UpdateNsbData)</summary>
        public string Exc_Qdzt_Report_New(string tableName, string webId, string value, string field)
        {
            return "update [" + tableName.Replace("]", "]]") + "] set [" + field.Replace("]", "]]") + "] = '" + Get_Para_In_SQL(value) + "' where Webid = '" + Get_Para_In_SQL(webId) + "'";
        }

        /// <summary>the status statement of one edited bill row (webId, record id, value, field, table)</summary>
        public string Exc_Qdzt_Report_New(string webId, string recordId, string value, string field, string tableName)
        {
            return "update [" + tableName.Replace("]", "]]") + "] set [" + field.Replace("]", "]]") + "] = '" + Get_Para_In_SQL(value) + "' where Webid = '" + Get_Para_In_SQL(webId) + "' and ckba_id = '" + Get_Para_In_SQL(recordId) + "'";
        }
    }
}
