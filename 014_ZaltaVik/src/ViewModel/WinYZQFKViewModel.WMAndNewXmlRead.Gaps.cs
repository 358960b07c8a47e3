// Members of WinYZQFKViewModel.WMAndNewXmlRead (Read_NewXML, the read of the client's filled-in files that .FeedbackRead FK_NewRead calls)
// that are used there and declared nowhere, written from their uses. Built together with .6.
// DecryptString goes through the hidden-string provider (StringResources, returns string.Empty): nothing decoded.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Linq;
using System.Xml;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using EvmeBex;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        /// <summary>the feedback kind of the file read last (set by Read_NewXML from the sheet code)</summary>
        private string feedbackKind;

        private static string DecryptString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>gives a sheet's (cleared) data set the one table its rows are read into</summary>
        private static void InitDataSet(DataSet ds)
        {
            if (ds != null && ds.Tables.Count == 0)
            {
                ds.Tables.Add(new DataTable());
            }
        }

        /// <summary>
        /// reads every record element named <paramref name="node"/> of the file into a new row of the sheet's table;
        /// fields maps an element's tag (description_tag) to its column (controlname); a missing column is added.
        /// </summary>
        private static void ReadXmlToDataSet(XmlDocument doc, string ns, Dictionary<string, string> fields, DataSet ds, string node, string ckbaCol, string sheetName)
        {
            if (doc == null || doc.DocumentElement == null || ds == null || fields == null)
            {
                return;
            }
            InitDataSet(ds);
            DataTable dt = ds.Tables[0];
            if (string.IsNullOrEmpty(dt.TableName) && !string.IsNullOrEmpty(sheetName))
            {
                dt.TableName = sheetName;
            }
            XmlNodeList records = doc.GetElementsByTagName(node, ns);
            if (records.Count == 0)
            {
                records = doc.DocumentElement.ChildNodes;
            }
            foreach (XmlNode record in records)
            {
                DataRow dr = null;
                foreach (XmlNode field in record.ChildNodes)
                {
                    string column;
                    if (field.NodeType != XmlNodeType.Element || !fields.TryGetValue(field.LocalName, out column) || column.Length == 0)
                    {
                        continue;
                    }
                    if (!dt.Columns.Contains(column))
                    {
                        dt.Columns.Add(column, typeof(string));
                    }
                    if (dr == null)
                    {
                        dr = dt.NewRow();
                    }
                    dr[column] = field.InnerText;
                }
                if (dr != null)
                {
                    dt.Rows.Add(dr);
                }
            }
        }

        private static void ShowXmlVersionError()
        {
            MessageBox.Show("文件格式不正确，请确认反馈文件的版本！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private static void LogXmlError(Exception e, string message)
        {
            LogService.WriteException(e, message);
        }

        // Read_WMNewXML (.WMAndNewXmlRead): this program's own Update_vfp and the five helpers it calls. WinYZQFKViewModel.VfpUpdate's
        // Update_vfp is another program's code (loViewModel/AJ31, AE03/AF02) and stays out.

        /// <summary>the local database the read rows are written to</summary>
        private static readonly DataOperate readInData = new DataOperate();

        /// <summary>the sheets of this read that carry feedback (AddFeedBackSheet), handed on by SubmitFeedBack</summary>
        private readonly List<string> feedbackSheets = new List<string>();

        /// <summary>
        /// saves the imported rows of one read sheet to its local table: one insert per row, values as parameters,
        /// only the columns the table has. bTran becomes true when rows were written (the caller never resets it).
        /// NeedUpd and sb_ym: the read-in passes false and "" and this program's read needs neither.
        /// </summary>
        public void Update_vfp(DataTable dt, string TabName, ref bool bTran, bool NeedUpd = false, string sb_ym = "")
        {
            if (InsertReadRows(dt, TabName) > 0)
            {
                bTran = true;
                dt.AcceptChanges();
            }
        }

        /// <summary>inserts the rows of dt into the local table; returns the number of rows written</summary>
        private static int InsertReadRows(DataTable dt, string table)
        {
            if (dt == null || dt.Rows.Count == 0 || string.IsNullOrWhiteSpace(table))
            {
                return 0;
            }
            DataSet info = readInData.QueryData("PRAGMA table_info(" + table + ")");
            if (info == null || info.Tables.Count == 0)
            {
                return 0;
            }
            HashSet<string> tableColumns = new HashSet<string>(info.Tables[0].Rows.Cast<DataRow>().Select(r => r["name"].ToString()), StringComparer.OrdinalIgnoreCase);
            List<DataColumn> columns = dt.Columns.Cast<DataColumn>().Where(c => tableColumns.Contains(c.ColumnName)).ToList();
            if (columns.Count == 0)
            {
                return 0;
            }
            string sql = string.Format("insert into {0} ({1}) values ({2})", table,
                string.Join(",", columns.Select(c => c.ColumnName)), string.Join(",", columns.Select(c => "?")));
            int written = 0;
            foreach (DataRow dr in dt.Rows)
            {
                string[] values = columns.Select(c => dr[c] == DBNull.Value ? null : dr[c].ToString()).ToArray();
                if (readInData.SqlExecuteNonQuery(sql, values) > 0)
                {
                    written++;
                }
            }
            return written;
        }

        /// <summary>notes a read sheet that carries feedback, for SubmitFeedBack</summary>
        private void AddFeedBackSheet(TalviFen.BizLogic logic, string sheetName)
        {
            if (!feedbackSheets.Contains(sheetName))
            {
                feedbackSheets.Add(sheetName);
            }
        }

        /// <summary>asks whether the reference rows the read found are to be added (runs on the UI thread)</summary>
        private static bool? ShowQueryDataDialog(DataSet ds)
        {
            string text = string.Format("反馈文件中有{0}条参考数据，是否写入？", ds.Tables[0].Rows.Count);
            return ETRIMP_MessageBoxWPF.Show(null, text, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.YesNo);
        }

        /// <summary>adds the agreed reference rows to their local table (the table the rows are named by)</summary>
        private static void InsertQueryData(DradaZo.IntelligentBussinessInformationCheckScore logic, DataTable dt)
        {
            InsertReadRows(dt, dt.TableName);
        }

        /// <summary>hands the read feedback on: the feedback details (fkxq) are flagged as new (Upd_flag_fk)</summary>
        private void SubmitFeedBack(TalviFen.BizLogic logic)
        {
            if (feedbackSheets.Count == 0)
            {
                return;
            }
            logic.Upd_flag_fk();
            feedbackSheets.Clear();
        }

        /// <summary>refreshes the window's feedback summary counts for the company and month shown</summary>
        private void SubmitFeedBackSummary(TalviFen.BizLogic logic)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ShowFeedBackSummary(QyhgCodeText, SbymText)));
        }
    }

    /// <summary>the read's pop-up message (Pop_box.pop(text, title))</summary>
    internal static class Pop_box
    {
        public static void pop(string text, string title)
        {
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.None);
        }
    }
}
