using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Entities;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ICSharpCode.SharpZipLib.Zip;
using static ETRIMP_Common.CommonEnum;

namespace DradaZo
{
    /// <summary>
    /// The feedback-file reader IntelligentBussinessInformationCheckScore (.AuditingFeedbackFile/.CheckSysInfo) and ExportBrokerCertification call.
    /// Written from its callers: a feedback file (an .xml, or a .zip of them) is unpacked into a temporary folder
    /// (CheckFile), read into a data set whose "SysInfo" table describes the sender (CheckFkXmlData), each other
    /// table becomes one Declare of the feedback (CreatObjXmlData_ZS / MakeZsFkData), its rows go into the local
    /// table of the same name (ImpFkDataMZ, only the columns that table has) and the receipt lists what came in per
    /// table (FK_InMain_ZS). The local "SysInfo" table is the stored side CheckSysInfo compares with.
    /// </summary>
    public class FeedbackReadIn
    {
        private const string SysInfoTable = "SysInfo";
        private readonly DataOperate dataOperate = new DataOperate();
        /// <summary>tables imported by the last ImpFkDataMZ: table name and rows written</summary>
        private readonly List<KeyValuePair<string, int>> imported = new List<KeyValuePair<string, int>>();
        private feedback lastFeedback;

        /// <summary>the stored system information after ReadIn</summary>
        public DataSet ReadInDataSet { get; private set; }

        /// <summary>the stored system information the feedback is checked against (local SysInfo table)</summary>
        public DataSet GetZScfbHashRule()
        {
            return dataOperate.QueryDataSet("select * from " + SysInfoTable);
        }

        /// <summary>reads the stored system information again (after an import)</summary>
        public object ReadMZFKData()
        {
            return GetZScfbHashRule();
        }

        /// <summary>reloads the stored system information (called when the sender's information changed)</summary>
        public void ReadIn(string sysId, string sysFlag, string sysRemoteId)
        {
            ReadInDataSet = GetZScfbHashRule();
        }

        /// <summary>unpacks the feedback file into tempPath (a .zip is extracted, anything else copied); the .xml files found</summary>
        public List<string> CheckFile(string tempPath, string filePath)
        {
            Directory.CreateDirectory(tempPath);
            if (string.Equals(Path.GetExtension(filePath), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                new FastZip().ExtractZip(filePath, tempPath, null);
            }
            else
            {
                File.Copy(filePath, Path.Combine(tempPath, Path.GetFileName(filePath)), true);
            }
            return Directory.GetFiles(tempPath, "*.xml", SearchOption.AllDirectories).OrderBy(f => f).ToList();
        }

        /// <summary>
        /// obj: [0] error type, [1] feedback, [2] data set, [3] file list. Reads the first file: [2] gets its tables,
        /// [3] the parsed document; [0] tells whether it held any table.
        /// </summary>
        public object[] CheckFkXmlData(object[] obj)
        {
            List<string> files = obj[3] as List<string>;
            if (files == null || files.Count == 0)
            {
                obj[0] = FeedBackErrorMsgType.WFKXX;
                return obj;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(files[0]);
                DataSet ds = new DataSet();
                ds.ReadXml(new XmlNodeReader(doc));
                feedback fk = obj[1] as feedback ?? new feedback();
                fk.fk_path = files[0];
                fk.errflag = true;
                obj[1] = fk;
                obj[2] = ds;
                obj[3] = doc;
                obj[0] = ds.Tables.Count == 0 ? FeedBackErrorMsgType.MYFKXX : FeedBackErrorMsgType.ERROR_NONE;
            }
            catch (XmlException)
            {
                obj[0] = FeedBackErrorMsgType.ERROR_XML_DATA;
            }
            return obj;
        }

        /// <summary>
        /// The feedback's tables as declarations (keyed by table name). Result: [0] feedback, [1] notes, [2] declarations,
        /// [3] error type, [4] the data set, [5] feedback (the CJ callers read it there). errflag: some table came.
        /// </summary>
        public object[] CreatObjXmlData_ZS(feedback fk, XmlDocument doc)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(new XmlNodeReader(doc));
            Dictionary<string, Declare> declarations = new Dictionary<string, Declare>();
            foreach (DataTable table in ds.Tables)
            {
                if (string.Equals(table.TableName, SysInfoTable, StringComparison.OrdinalIgnoreCase)) continue;
                DataSet one = new DataSet();
                one.Tables.Add(table.Copy());
                declarations[table.TableName] = new Declare(table.TableName, table.TableName, table.TableName, one, DeclareType.DataSet) { Num = table.Rows.Count };
            }
            fk.errflag = declarations.Count > 0;
            return new object[] { fk, new StringBuilder(), declarations, fk.errflag ? FeedBackErrorMsgType.ERROR_NONE : FeedBackErrorMsgType.MYFKXX, ds, fk };
        }

        /// <summary>shows what the feedback holds: table names and row count</summary>
        public void ViewMsg_ZS(feedback fk, Dictionary<string, Declare> declarations)
        {
            fk.TabMeanText = string.Join(",", declarations.Keys);
            fk.CountText = declarations.Values.Sum(d => d.Num).ToString();
        }

        /// <summary>
        /// Checks the declarations against the local tables: each must name a local table, else the feedback fails
        /// (FKSJWXTC). Slots as the caller hands them: six (CJ: declarations [2], feedback [5]) or four
        /// (declarations [0], notes [1], feedback [2], error [3]).
        /// </summary>
        public object[] MakeZsFkData(feedback fk, DataSet stored, object[] slots)
        {
            bool cj = slots.Length >= 6;
            Dictionary<string, Declare> declarations = (Dictionary<string, Declare>)slots[cj ? 2 : 0];
            StringBuilder notes = slots[1] as StringBuilder ?? new StringBuilder();
            FeedBackErrorMsgType error = FeedBackErrorMsgType.ERROR_NONE;
            foreach (Declare declare in declarations.Values)
            {
                if (LocalColumns(declare.TabName) == null)
                {
                    notes.Append(declare.TabName).Append(';');
                    error = FeedBackErrorMsgType.FKSJWXTC;
                }
            }
            fk.errflag = error == FeedBackErrorMsgType.ERROR_NONE;
            slots[1] = notes;
            slots[3] = error;
            slots[cj ? 5 : 2] = fk;
            if (cj) slots[0] = fk;
            return slots;
        }

        /// <summary>writes every feedback table except SysInfo into the local table of that name (its own columns only)</summary>
        public bool ImpFkDataMZ(feedback fk, DataSet stored, DataSet data)
        {
            imported.Clear();
            lastFeedback = fk;
            if (data == null) return false;
            foreach (DataTable table in data.Tables)
            {
                if (string.Equals(table.TableName, SysInfoTable, StringComparison.OrdinalIgnoreCase)) continue;
                DataColumnCollection local = LocalColumns(table.TableName);
                if (local == null) return false;
                int count = 0;
                foreach (DataRow row in table.Rows)
                {
                    Dictionary<string, object> values = new Dictionary<string, object>();
                    foreach (DataColumn column in table.Columns)
                    {
                        if (local.Contains(column.ColumnName)) values[column.ColumnName] = row[column] == DBNull.Value ? null : row[column].ToString();
                    }
                    count += dataOperate.Insert(table.TableName, values);
                }
                imported.Add(new KeyValuePair<string, int>(table.TableName, count));
            }
            fk._isSuccess = true;
            return true;
        }

        /// <summary>receipt of the last import: [0] error type, [1] the feedback with one record per table (or the error text)</summary>
        public object[] FK_InMain_ZS(feedback fk)
        {
            if (imported.Count == 0)
            {
                return new object[] { FeedBackErrorMsgType.WFKXX, GetErrorMessage_ZS(FeedBackErrorMsgType.WFKXX) };
            }
            List<feedback> records = imported.Select(t => new feedback { TabMeanText = t.Key, CountText = t.Value.ToString(), fklx = fk.fklx, fk_path = fk.fk_path, _isSuccess = true }).ToList();
            return new object[] { FeedBackErrorMsgType.ERROR_NONE, new Dictionary<feedback, List<feedback>> { { fk, records } } };
        }

        /// <summary>receipt of the last import (the CJ path hands no feedback: the one of the import)</summary>
        public object[] FK_InMain_ZS_New(feedback fk)
        {
            return FK_InMain_ZS(fk ?? lastFeedback ?? new feedback());
        }

        public string GetErrorMessage_ZS(FeedBackErrorMsgType c)
        {
            switch (c)
            {
                case FeedBackErrorMsgType.ERROR_NONE: return string.Empty;
                case FeedBackErrorMsgType.MYFKXX: return "没有反馈信息";
                case FeedBackErrorMsgType.CKTSEMPTY: return "出口退税单号为空";
                case FeedBackErrorMsgType.FKSJWXTC: return "该反馈数据无匹配填报数据";
                case FeedBackErrorMsgType.FKLXBZQ: return "反馈类型不匹配";
                case FeedBackErrorMsgType.WFKXX: return "无反馈信息";
                default: return "反馈数据错误";
            }
        }

        /// <summary>
        /// 归类处理: rows with a commodity code but no name (or unit) take them from the commodity code table
        /// (007 CustomerDeclarationQuery.Get_Cmcode_Data), the entry valid at the row's date (decl_date/ie_date/ex_date)
        /// or month (sb_ym/ie_ym) first, else the code's first entry. Another key column than cmcode fills
        /// VFP_CertificateCnName. The same job as CmInfo_Cl of 006 ExportAgentProveDownloadVM (and its copies in 014/016/034).
        /// </summary>
        public void CmInfo_Cl(DataTable dt, string cmName = "cmcode")
        {
            string expression = string.Empty;
            if (cmName == "cmcode")
            {
                if (dt.Columns.Contains("cmname") && dt.Columns.Contains("cmunit"))
                    expression = "ISNULL(cmcode,'') <> '' AND ISNULL(cmname,'') = '' AND ISNULL(cmunit,'') = ''";
                else if (dt.Columns.Contains("cmname"))
                    expression = "ISNULL(cmcode,'') <> '' AND ISNULL(cmname,'') = ''";
            }
            else if (dt.Columns.Contains("VFP_CertificateCnName"))
            {
                expression = "ISNULL(" + cmName + ",'') <> '' AND ISNULL(VFP_CertificateCnName,'') = ''";
            }
            else
            {
                return;
            }
            if (expression.Length == 0 || !dt.Columns.Contains(cmName)) return;

            DataTable codes = new MiroMex.CustomerDeclarationQuery().Get_Cmcode_Data().Tables[0];
            string dateColumn = new[] { "decl_date", "ie_date", "ex_date" }.FirstOrDefault(dt.Columns.Contains);
            string ymColumn = new[] { "sb_ym", "ie_ym" }.FirstOrDefault(dt.Columns.Contains);
            foreach (DataRow row in dt.Select(expression))
            {
                string code = row[cmName].ToString().Trim();
                List<DataRow> entries = codes.AsEnumerable().Where(c => c["cmcode"].ToString().Trim() == code).ToList();
                if (entries.Count == 0) continue;
                DateTime? at = RowDate(row, dateColumn, ymColumn);
                DataRow entry = at == null ? entries[0]
                    : entries.FirstOrDefault(c => at >= Convert.ToDateTime(c["start_date"]) && at <= Convert.ToDateTime(c["end_date"])) ?? entries[0];
                if (cmName == "cmcode")
                {
                    row["cmname"] = entry["cmname"];
                    if (dt.Columns.Contains("cmunit")) row["cmunit"] = entry["cmunit"];
                }
                else
                {
                    row["VFP_CertificateCnName"] = entry["cmname"];
                }
            }
        }

        /// <summary>the row's date: its date column, else the first day of its month column (month clamped to 1..12)</summary>
        private static DateTime? RowDate(DataRow row, string dateColumn, string ymColumn)
        {
            if (dateColumn != null && row[dateColumn] != DBNull.Value && DateTime.TryParse(row[dateColumn].ToString(), out DateTime date)) return date;
            if (ymColumn == null) return null;
            string ym = row[ymColumn].ToString().Trim();
            if (ym.Length < 6 || !int.TryParse(ym.Substring(0, 4), out int year) || !int.TryParse(ym.Substring(4, 2), out int month)) return null;
            return new DateTime(year, Math.Min(Math.Max(month, 1), 12), 1);
        }

        /// <summary>the stored value of one column of yd_rdxx (as 037 BizLogic.GetRdxxValue reads it; value stays as handed when there is none)</summary>
        public void GetRdxxValue(string column, ref string value)
        {
            DataSet ds = dataOperate.QueryDataSet("select * from yd_rdxx");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Columns.Contains(column))
            {
                value = ds.Tables[0].Rows[0][column].ToString();
            }
        }

        /// <summary>the columns of a local table, null when there is no such table</summary>
        private DataColumnCollection LocalColumns(string table)
        {
            try
            {
                DataSet ds = dataOperate.QueryDataSet("select * from " + table + " where 1 = 0");
                return ds != null && ds.Tables.Count > 0 ? ds.Tables[0].Columns : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
