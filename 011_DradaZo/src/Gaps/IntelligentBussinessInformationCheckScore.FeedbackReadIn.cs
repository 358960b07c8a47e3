// Members of the check-score logic that 014's feedback read-in (WinYZQFKViewModel pieces) calls and that stand
// nowhere, written from their call sites.
using System;
using System.Data;
using System.Linq;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>runs a query and returns its rows (WinYZQFKViewModel.FoldersAndControls Get_Control_ds)</summary>
        public DataSet Get_Sql_Query(string strsql)
        {
            return dataOperate.ForIdataReader(strsql);
        }

        /// <summary>the rows of a table that meet a condition the caller formats (WinYZQFKViewModel.ScoresAndXml Upd_BafbFk: TB_SCORE)</summary>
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

        /// <summary>the column list of an insert of the table's rows (WinYZQFKViewModel.UpdateAndConfirm Update)</summary>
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

        // the import of a business-document XML (WinYZQFKViewModel.XmlFeedbackUpdate Upd_fk_rdxx_xml)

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

        // the period feedback (WinYZQFKViewModel.CollectionPeriodFeedback)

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

        /// <summary>the rows of a table of the inspection feedback (WinYZQFKViewModel.WMFeedbackProcessing), all when the condition is empty</summary>
        public DataSet GetData(string table, string where)
        {
            return dataOperate.Query("select * from " + table + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where));
        }

        // the reply's write-back (WinYZQFKViewModel.SCXmlAndDecrypt Read_XML_SC, CheckSysInfo): the registered system row (Sysinf), the
        // SC waybill records and the warehouse object data (dataBeans); tables chosen plainly where nothing names them

        /// <summary>the warehouse object data the write-back changed (the rows of the feedback list, SaddFKList)</summary>
        public DataSet dataBeans { get; private set; }

        /// <summary>registers the reply's waybill type and number on the system row</summary>
        public void SC_Create(string ydlx, string ydh)
        {
            dataOperate.SqlExecuteNonQuery("update Sysinf set YDLX = ?, YDH = ?", new[] { ydlx ?? string.Empty, ydh ?? string.Empty });
        }

        /// <summary>the number of packing-ratio rows meeting the condition</summary>
        public int Query_PackingRatio(string table, string where)
        {
            return Sel_Count(table, where);
        }

        public void Create_SC_PackingRatio(string js, string cdh, string flag)
        {
            dataOperate.SqlExecuteNonQuery("insert into SC_PackingRatio (JS, CDH, flag) values (?, ?, ?)", new[] { js ?? string.Empty, cdh ?? string.Empty, flag ?? string.Empty });
        }

        /// <summary>keeps the waybill of a reply without goods (SC_EmptyYunDan: kind, YDH), once</summary>
        public void AddOrUpdateEmptyYunDan(string kind, string ydh)
        {
            if (string.IsNullOrEmpty(ydh))
                return;
            dataOperate.SqlExecuteNonQuery("delete from SC_EmptyYunDan where kind = ? and YDH = ?", new[] { kind ?? string.Empty, ydh });
            dataOperate.SqlExecuteNonQuery("insert into SC_EmptyYunDan (kind, YDH) values (?, ?)", new[] { kind ?? string.Empty, ydh });
        }

        /// <summary>stores where the reply's original files are (CDRexxTB: path, time), replacing the stored one</summary>
        public void AddOrUpdateCDRexxTB(string path)
        {
            dataOperate.ExecuteSql("delete from CDRexxTB");
            dataOperate.SqlExecuteNonQuery("insert into CDRexxTB (path, addtime) values (?, ?)", new[] { path ?? string.Empty, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        /// <summary>海关许可证状态的回写: the licence status the feedback reports for the licence number</summary>
        public void UpdateLicenceStatus(string licenceNo, string licenceStatus)
        {
            dataOperate.SqlExecuteNonQuery("update Sysinf set LicenceStatus = ? where LicenceNo = ?", new[] { licenceStatus ?? string.Empty, licenceNo ?? string.Empty });
        }

        /// <summary>reads the feedback list (fkxq) into dataBeans; true when it holds rows</summary>
        public bool SaddFKList()
        {
            dataBeans = dataOperate.Query("select * from fkxq");
            return dataBeans != null && dataBeans.Tables.Count > 0 && dataBeans.Tables[0].Rows.Count > 0;
        }

        /// <summary>the device number, card and version of the declaration machine become the registered ones</summary>
        public void UpdateSysinf(string deviceId, string card, string version)
        {
            dataOperate.SqlExecuteNonQuery("update Sysinf set DeviceId = ?, CardNo = ?, Ver = ?", new[] { deviceId ?? string.Empty, card ?? string.Empty, version ?? string.Empty });
        }

        private readonly ZdsjMap zdsjMap = new ZdsjMap();

        /// <summary>the sheet -> local table map of the read-in (WinYZQFKViewModel.WMAndNewXmlRead: tx_zdsj_map.tx_name_zs(sheet))</summary>
        public ZdsjMap tx_zdsj_map
        {
            get { return zdsjMap; }
        }

        /// <summary>
        /// the reference rows the read-in offers to add to the local tables (WinYZQFKViewModel.WMAndNewXmlRead reads it after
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
