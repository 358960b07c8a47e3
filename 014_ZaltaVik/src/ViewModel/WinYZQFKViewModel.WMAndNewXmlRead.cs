/*
 * Loads filled-in declaration data into per-sheet Declare objects and then pushes those rows
 * onward. Read_NewXML reads an index XML document and follows each listed entry to a separate file
 * in the given directory. It maps the entry's node name to a declaration code and fills that
 * declaration's working DataSet, recording its row count in Line_Count. Read_WMNewXML filters
 * those declarations on Line_Count and other rules, builds a query over their table names and
 * sends every non-empty table through Update_vfp. It then writes summary lines to a StringBuilder
 * and may confirm imported query data or submit feedback. Both methods take their arguments packed
 * in an object array and run any UI work synchronously on the application dispatcher.
 */
using ElraDor;
using ElraDor.Helper;
using EvmeBex;
using ZaltaVik.ViewModel;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using ETRIMP_Common;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_BusinessLogic;
using System.IO;
using Entities;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using DetailEntities;
using MahApps.Metro.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.CompilerServices;
using static ETRIMP_Common.CommonFunctions;
namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// 读取文件数据至整票对象
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_WMNewXML(object[] obj)
        {
            // The packed arguments are the declarations keyed by name in obj[0] and the
            // StringBuilder that collects summary lines in obj[1]; a different layout fails at
            // these casts.
            Dictionary<string, Declare> declares = (Dictionary<string, Declare>)obj[0];
            StringBuilder sb = (StringBuilder)obj[1];
            // Counts filtered sheets that hold at least one row; if it stays zero the method
            // returns after the query setup and updates nothing.
            int dataSheetCount = 0;
            List<string> sheetNames = new List<string>();
            List<string> tableNames = new List<string>();
            bool isUpdated = false;
            // Collects names of sheets that had rows, so feedback submission at the end runs only
            // for the two sheets it checks.
            List<string> checkedSheets = new List<string>();
            foreach (Declare d in declares.Values)
            {
                // The filter skips empty names, frmds, frmhsjgd and cust_aae04, plus frmjbz and
                // frmgtfctz when their Line_Count is zero; thanks to short-circuiting,
                // declares["frmjbz"] and declares["frmgtfctz"] are looked up only when the current
                // sheet has that name.
                if (d.Sheetname.ToLower().Length > 0 && !d.Sheetname.Equals("frmds") && !d.Sheetname.Equals("frmhsjgd"))
                {
                    if (!d.Sheetname.Equals("frmjbz") || declares["frmjbz"].Line_Count != 0)
                    {
                        if (!d.Sheetname.Equals("frmgtfctz") || declares["frmgtfctz"].Line_Count != 0)
                        {
                            if (!d.Sheetname.Equals("cust_aae04"))
                            {
                                // A frmjbz sheet with rows is handled apart: it adds no table name
                                // and does not count toward dataSheetCount, and its rows go to
                                // Delete_Ckba_Data instead.
                                if (d.Sheetname.Equals("frmjbz") && declares["frmjbz"].Line_Count > 0)
                                {
                                    if (d.Workds != null && d.Workds.Tables.Count > 0 && d.Workds.Tables[0].Rows.Count > 0)
                                    {
                                        // Clone copies only the schema. When zk_aae88 exists,
                                        // Select with an empty filter returns every row sorted by
                                        // that column, so the merged copy is in that order;
                                        // CopyToDataTable is safe here because the outer check
                                        // guarantees rows.
                                        DataTable dt = d.Workds.Tables[0].Clone();
                                        try
                                        {
                                            if (dt.Columns.Contains("zk_aae88"))
                                            {
                                                dt.Merge(d.Workds.Tables[0].Select("", "zk_aae88").CopyToDataTable());
                                            }
                                            else
                                            {
                                                dt.Merge(d.Workds.Tables[0]);
                                            }
                                            DataTimeColumn_null(dt);
                                            Delete_Ckba_Data(dt, d.Sheetname);
                                        }
                                        finally
                                        {
                                            if (dt != null)
                                            {
                                                ((IDisposable)dt).Dispose();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    sheetNames.Add(d.Sheetname);
                                    // Each kept sheet name is turned into a table name through
                                    // tx_name_zs, and the whole list is handed to Get_Sql_Query.
                                    tableNames.Add(Fwgz7ue05.tx_zdsj_map.tx_name_zs(d.Sheetname));
                                    if (d.Workds.Tables[0].Rows.Count != 0)
                                    {
                                        dataSheetCount++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (tableNames != null && tableNames.Count != 0)
            {
                // Runs before the dataSheetCount check, so the query is prepared even when every
                // kept sheet is empty; Fwgz7ue05.DS is read only after the update loop.
                Fwgz7ue05.Get_Sql_Query(tableNames);
            }
            if (dataSheetCount == 0)
            {
                return;
            }
            // This pass has no name filter: every declaration with rows is updated, including
            // those the first loop skipped.
            foreach (Declare d in declares.Values)
            {
                if (d.Workds != null && d.Workds.Tables.Count > 0 && d.Workds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = d.Workds.Tables[0].Clone();
                    try
                    {
                        if (dt.Columns.Contains("zk_aae88"))
                        {
                            dt.Merge(d.Workds.Tables[0].Select("", "zk_aae88").CopyToDataTable());
                        }
                        else
                        {
                            dt.Merge(d.Workds.Tables[0]);
                        }
                        DataTimeColumn_null(dt);
                        // isUpdated is declared once before the loop and passed by ref, so
                        // whatever Update_vfp leaves in it decides this sheet's summary line and
                        // is also the starting value for the next sheet.
                        Update_vfp(dt, d.Sheetname, ref isUpdated, false, "");
                        if (dt.Columns.Contains(DecryptString(13514)))
                        {
                            AddFeedBackSheet(bizLogic, d.Sheetname);
                        }
                        if (!checkedSheets.Contains(d.Sheetname))
                        {
                            checkedSheets.Add(d.Sheetname);
                        }
                    }
                    finally
                    {
                        if (dt != null)
                        {
                            ((IDisposable)dt).Dispose();
                        }
                    }
                    if (isUpdated)
                    {
                        // The row count comes from the sheet's own table, because the sorted copy
                        // has already been disposed.
                        int rowCount = d.Workds.Tables[0].Rows.Count;
                        // The summary line pads the SelectCKBACol text to 13 characters with
                        // full-width ideographic spaces so CJK labels line up, and pads the count
                        // to 6 characters with spaces; a count of 42 becomes "42" followed by four
                        // spaces.
                        sb.Append(string.Concat(new string[]
                        {
                            DecryptString(11356),
                            d.SelectCKBACol().PadRight(13, '\u3000'),
                            DecryptString(11368),
                            rowCount.ToString().PadRight(6, ' '),
                            DecryptString(11374)
                        }));
                    }
                }
            }
            DataSet ds = Fwgz7ue05.DS;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // isConfirmed is captured by the delegate, and Dispatcher.Invoke waits for the
                // dialog, so the value is final when tested; a false or null result skips the
                // insert.
                bool? isConfirmed = false;
                Action action = delegate
                {
                    isConfirmed = ShowQueryDataDialog(ds);
                };
                System.Windows.Application.Current.Dispatcher.Invoke(action, new object[0]);
                if (isConfirmed == true)
                {
                    InsertQueryData(Fwgz7ue05, ds.Tables[0]);
                }
            }
            // Feedback is submitted once, after all sheets are processed, and only when the
            // corresponding sheet had rows.
            if (checkedSheets.Contains(DecryptString(2022)))
            {
                SubmitFeedBack(bizLogic);
            }
            if (checkedSheets.Contains(DecryptString(2044)))
            {
                SubmitFeedBackSummary(bizLogic);
            }
        }
        //读取客户端填报数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_NewXML(object[] obj)
        {
            try
            {
                // Codes already read in this call: a declaration's DataSet is cleared and
                // initialised only for the first file mapped to its code, and later files for the
                // same code add to it.
                List<string> readCodes = new List<string>();
                // The packed arguments are the directory path, the index XmlDocument and the
                // declarations keyed by code.
                string dirPath = obj[0].ToString();
                XmlDocument xmlDoc = (XmlDocument)obj[1];
                Dictionary<string, Declare> dit = (Dictionary<string, Declare>)obj[2];
                string defaultns = DecryptString(12470);
                // The prefix bound here lets the XPath query match elements in the default
                // namespace; the per-entry child lookups pass the namespace URI directly.
                XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
                ns.AddNamespace(DecryptString(12546), defaultns);
                XmlNode gllrlb = xmlDoc.SelectSingleNode(DecryptString(12554), ns);
                // Without the root list, nothing is read and no message is shown.
                if (gllrlb == null)
                {
                    return;
                }
                Dictionary<string, string> dic = uhuddlyWoD.Get_NewbzdsDm_List(DecryptString(12784), DecryptString(12802));
                foreach (XmlNode zbb in gllrlb.ChildNodes)
                {
                    Action action=null; 
                    // If either child element is missing, the indexer yields null and the
                    // NullReferenceException ends the whole read through the general handler.
                    string node = zbb[DecryptString(12814), defaultns].InnerText;
                    string dec_file = zbb[DecryptString(12830), defaultns].InnerText;
                    // A missing data file is only reported to the user and the loop goes on with
                    // the next entry; the return inside the delegate leaves just the delegate.
                    if (!File.Exists(string.Concat(dirPath, DecryptString(1002), dec_file)))
                    {
                        if (action == null)
                        {
                            action = delegate {
                                Pop_box.pop(" 文件出现错误! 文件" + dec_file + "未找到!", "提示");
                                return;
                            };
                        }
                        Action _action = action;
                        System.Windows.Application.Current.Dispatcher.Invoke(_action, new object[0]);
                    }
                    else
                    {
                        XmlDocument node1 = new XmlDocument();
                        // With no resolver, external resources such as DTDs referenced by the file
                        // are not fetched.
                        node1.XmlResolver = null;
                        try
                        {
                            node1.Load(string.Concat(dirPath, DecryptString(1002), dec_file));
                        }
                        catch (XmlException)
                        {
                            // On a parse failure the text is reworked by SolveXml and loaded
                            // again; a second XmlException reaches the outer handler and stops the
                            // remaining entries.
                            string aaa = SolveXml(string.Concat(dirPath, DecryptString(1002), dec_file));
                            node1.LoadXml(aaa);
                        }
                        // The file is parsed before the mapping checks, so an unmapped entry is
                        // still loaded and can still abort the read if malformed.
                        if (!System.Linq.Enumerable.Contains(dic.Keys, node))
                        {
                            continue;
                        }
                        string code = dic[node];
                        if (!System.Linq.Enumerable.Contains(dit.Keys, code))
                        {
                            continue;
                        }
                        // The declaration is taken under the original code. The remapping below
                        // changes only the code used for field lookup, the tracking list and the
                        // feedbackKind settings.
                        Declare d = dit[code];
                        if (code == DecryptString(9586))
                        {
                            code = DecryptString(13530);
                        }
                        else if (code == DecryptString(9608))
                        {
                            code = DecryptString(13556);
                        }
                        // feedbackKind is a shared field set only outside IsTS mode; when several
                        // matching files appear, the last one wins, and the fourth mapping applies
                        // only with IsHaveJyhxFunction.
                        if (!IsTS)
                        {
                            if (code == DecryptString(9824))
                            {
                                feedbackKind = DecryptString(12986);
                            }
                            if (code == DecryptString(3032))
                            {
                                feedbackKind = DecryptString(13018);
                            }
                            if (code == DecryptString(9896))
                            {
                                feedbackKind = DecryptString(13050);
                            }
                            if (GlobalSystemParam.IsHaveJyhxFunction)
                            {
                                if (code == DecryptString(3076))
                                {
                                    feedbackKind = DecryptString(13082);
                                }
                            }
                        }
                        if (!readCodes.Contains(code))
                        {
                            ClearDataSet(d.Workds);
                            InitDataSet(d.Workds);
                        }
                        readCodes.Add(code);
                        // The field map uses the remapped code, while ReadXmlToDataSet still
                        // receives the original node name.
                        Dictionary<string, string> feilds = Get_Control_By_Name_Read(code);
                        ReadXmlToDataSet(node1, defaultns, feilds, d.Workds, node, d.SelectCKBACol(), d.Sheetname);
                        if (d.Workds != null && d.Workds.Tables.Count > 0)
                        {
                            // Updated after each file, so it reflects all rows gathered so far
                            // when several files feed one declaration.
                            d.Line_Count = d.Workds.Tables[0].Rows.Count;
                        }
                    }
                }//end foreach
                // The optional extra file is read after the loop into a fixed declaration; unlike
                // the loop it has no SolveXml fallback and leaves Line_Count unchanged. A missing
                // dictionary key ends the read through the general handler.
                if (File.Exists(string.Concat(dirPath, DecryptString(12850))))
                {
                    Declare d = dit[DecryptString(1500)];
                    ClearDataSet(d.Workds);
                    string code = DecryptString(13582);
                    Dictionary<string, string> feilds = Get_Control_By_Name_Read(code);
                    XmlDocument node1 = new XmlDocument();
                    node1.XmlResolver = null;
                    node1.Load(string.Concat(dirPath, DecryptString(12850)));
                    ClearDataSet(d.Workds);
                    InitDataSet(d.Workds);
                    ReadXmlToDataSet(node1, defaultns, feilds, d.Workds, code, d.SelectCKBACol(), d.Sheetname);
                }
            }
            catch (XmlException e)
            {
                // Any XML parse error ends the read: the version-error dialog is shown
                // synchronously, errflag is cleared and the exception is logged.
                Action action = ShowXmlVersionError;
                Application.Current.Dispatcher.Invoke(action, new object[0]);
                errflag = false;
                LogXmlError(e, DecryptString(13604));
            }
            catch (Exception e)
            {
                // Other errors show their message and clear errflag but are not logged.
                Action action = delegate {
                    MessageBox.Show("文件出现错误!" + e.Message, "提示", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK);
                    return;
                };
                Application.Current.Dispatcher.Invoke(action, new object[0]);
                errflag = false;
            }
        }
    }
}
