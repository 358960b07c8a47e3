/*
 * Exposes the view model's commands as properties and loads three customs code tables into fields.
 * It also holds small static helpers shaped for LINQ: key selectors that read Document, ListNO or
 * InOutGoodsNO, result selectors that pair an item dictionary with DataRows in Tuples, and
 * predicates over DataState, ListDataSource, TrackingState and CommodityRecord. The numbered
 * families 1 to 4 match item dictionaries to rows on trimmed ListNO, and families 3 and 4 add a
 * second match on InOutGoodsNO. Most predicates also require DeclareTime to fall between a row's
 * ChangesTime and InputTime.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 导入进境备案ViewModel
    /// </summary>
    public partial class ReadInViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 打开文件获取命令
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand around the same action
                // method, so no command state carries over between reads.
                return new RelayCommand(OpenFileCommandAction);
            }
        }

        /// <summary>
        /// 导入新增进境备案命令
        /// </summary>
        public RelayCommand DataImportCommand
        {
            get { return new RelayCommand(DataImportCommandAction); }
        }

        /// <summary>
        /// 导入详情按钮命令
        /// </summary>
        public RelayCommand DetailMouseClickCommands
        {
            get { return new RelayCommand(DetailMouseClickCommandsAction); }
        }

        /// <summary>
        /// 详情返回按钮命令
        /// </summary>
        public RelayCommand BackDetailsMouseClickCommand
        {
            get { return new RelayCommand(BackDetailsMouseClickCommandAction); }
        }

        /// <summary>
        /// 导入结果窗口关闭按钮命令
        /// </summary>
        public ICommand ResultCommandClose
        {
            get
            {
                // The command parameter must be the Window to close; a null parameter makes the
                // lambda throw when it calls Close.
                return new RelayCommand<Window>((win) => win.Close());
            }
        }

        /// <summary>
        /// 导入取消命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                // The lambda passes the bound Window on to CancelCommandAction unchanged.
                return new RelayCommand<Window>((win) => CancelCommandAction(win));
            }
        }

        /// <summary>
        /// Keeps only the first DataTable of each lookup result.
        /// </summary>
        private void contfree()
        {
            //获取海关代码表(国别地区代码-WCO国家代码表)
            cmcode = KQY69q5BP9B.GetCodeTBYTableName("TG_Country_1").Tables[0];
            //获取海关代码表(商品编码)
            tdcode = KQY69q5BP9B.GetCodeTBYTableName("TG_HSCode_1").Tables[0];
            //获取海关代码表(关区代码)
            bicode = KQY69q5BP9B.GetCodeTBYTableName("TG_OfficeOfCustoms_1").Tables[0];
            // This is set only after all three lookups have returned, so an exception from any of
            // them leaves it unchanged.
            zhf696biQeM = true;
        }

        /// <summary>
        /// Reads the Document entry of the inner dictionary and throws KeyNotFoundException if that
        /// key is absent.
        /// </summary>
        private static string GetDocumentOfEntry(KeyValuePair<string, Dictionary<string, string>> b) { return b.Value["Document"]; }

        /// <summary>
        /// The group key is already a string, so ToString returns the same text.
        /// </summary>
        private static string GetKeyOfDocumentGroup(IGrouping<string, KeyValuePair<string, Dictionary<string, string>>> b) { return b.Key.ToString(); }

        /// <summary>
        /// Pads ProcessStatus to two digits so that "5" and "05" give the same key, while "12" or
        /// "123" stay unchanged.
        /// </summary>
        private static KeyValuePair<string, string> GetDocumentStatusKey(object b) { return new KeyValuePair<string, string>(((DataRow)b)["Document"].ToString(), ((DataRow)b)["ProcessStatus"].ToString().PadLeft(2, '0')); }

        /// <summary>
        /// A group with more than one row means the same Document and padded status pair occurs
        /// repeatedly.
        /// </summary>
        private static bool HasRepeatedRows(IGrouping<KeyValuePair<string, string>, DataRow> b) { return b.Count() > 1; }

        /// <summary>
        /// Both sides of the ListNO match are trimmed, so values with surrounding spaces still pair
        /// up.
        /// </summary>
        private static string GetItemListNo1(Dictionary<string, string> b) { return b["ListNO"].ToString().Trim(); }

        /// <summary>
        /// A DBNull ListNO becomes an empty string rather than null.
        /// </summary>
        private static string GetRowListNo1(object b) { return ((DataRow)b)["ListNO"].ToString().Trim(); }

        /// <summary>
        /// The object argument is cast to DataRow, and any other type throws InvalidCastException.
        /// </summary>
        private static Tuple<Dictionary<string, string>, DataRow> JoinItemRow1(Dictionary<string, string> b, object c) { return new Tuple<Dictionary<string, string>, DataRow>(b, (DataRow)c); }

        /// <summary>
        /// A row counts only when DataState is "1", TrackingState is not blank, and DeclareTime
        /// lies in the inclusive range from ChangesTime to InputTime, so a DeclareTime equal to
        /// either bound still passes.
        /// </summary>
        private static bool IsStoredRow1(Tuple<Dictionary<string, string>, DataRow> b) { return b.Item2["DataState"].Equals("1") && !string.IsNullOrWhiteSpace(b.Item2["TrackingState"].ToString().Trim()) && CommonFunctions.ToDateTime(b.Item1["DeclareTime"].ToString()) <= CommonFunctions.ToDateTime(b.Item2["InputTime"].ToString()) && CommonFunctions.ToDateTime(b.Item1["DeclareTime"].ToString()) >= CommonFunctions.ToDateTime(b.Item2["ChangesTime"].ToString()); }

        private static Dictionary<string, string> SelectItem1(Tuple<Dictionary<string, string>, DataRow> b) { return b.Item1; }

        /// <summary>
        /// This is the opposite test to HasInOutGoodsNo2: it is true only for items whose
        /// InOutGoodsNO is null or empty.
        /// </summary>
        private static bool HasNoInOutGoodsNo1(Dictionary<string, string> b) { return string.IsNullOrEmpty(b["InOutGoodsNO"].ToString()); }

        private static string GetItemListNo2(Dictionary<string, string> b) { return b["ListNO"].ToString().Trim(); }

        private static string GetRowListNo2(object b) { return ((DataRow)b)["ListNO"].ToString().Trim(); }

        private static Tuple<Dictionary<string, string>, DataRow> JoinItemRow2(Dictionary<string, string> b, object c) { return new Tuple<Dictionary<string, string>, DataRow>(b, (DataRow)c); }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the state test reads (ListDataSource is 0 and
        /// DataState is not "1") or DataState is "3". For example, ListDataSource 1 with DataState
        /// "3" passes, while ListDataSource 1 with DataState "2" fails. A DBNull ListDataSource
        /// makes Convert.ToInt16 throw.
        /// </summary>
        private static bool IsReturnedRow2(Tuple<Dictionary<string, string>, DataRow> b) { if (Convert.ToInt16(b.Item2["ListDataSource"]) == 0 && b.Item2["DataState"].ToString() != "1" || b.Item2["DataState"].ToString() == "3") { if (!string.IsNullOrEmpty(b.Item2["TrackingState"].ToString()) && CommonFunctions.ToDateTime(b.Item1["DeclareTime"].ToString()) <= CommonFunctions.ToDateTime(b.Item2["InputTime"].ToString()) && CommonFunctions.ToDateTime(b.Item1["DeclareTime"].ToString()) >= CommonFunctions.ToDateTime(b.Item2["ChangesTime"].ToString())) { return true; } } return false; }

        private static Dictionary<string, string> SelectItem2(Tuple<Dictionary<string, string>, DataRow> b) { return b.Item1; }

        /// <summary>
        /// Only items that carry an InOutGoodsNO continue to the later matches.
        /// </summary>
        private static bool HasInOutGoodsNo2(Dictionary<string, string> b) { return !string.IsNullOrEmpty(b["InOutGoodsNO"].ToString()); }

        private static string GetItemListNo3(Dictionary<string, string> b) { return b["ListNO"].ToString().Trim(); }

        private static string GetRowListNo3(object b) { return ((DataRow)b)["ListNO"].ToString().Trim(); }

        private static Tuple<Dictionary<string, string>, DataRow> JoinItemRow3(Dictionary<string, string> b, object c) { return new Tuple<Dictionary<string, string>, DataRow>(b, (DataRow)c); }

        /// <summary>
        /// This is the second join key, taken from the item dictionary inside the first pair.
        /// </summary>
        private static string GetItemInOutGoodsNo3(Tuple<Dictionary<string, string>, DataRow> b) { return b.Item1["InOutGoodsNO"].ToString().Trim(); }

        private static string GetRowInOutGoodsNo3(object b) { return ((DataRow)b)["InOutGoodsNO"].ToString().Trim(); }

        /// <summary>
        /// Nests the first pair with the matched record row, so Item1.Item1 is the item,
        /// Item1.Item2 the ListNO row, and Item2 the record row.
        /// </summary>
        private static Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow> JoinRecordRow3(Tuple<Dictionary<string, string>, DataRow> b, object c) { return new Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow>(b, (DataRow)c); }

        /// <summary>
        /// The final "|| CommodityRecord == 0" sits at top level, so a record row with
        /// CommodityRecord 0 passes even when the state, tracking and date tests all fail.
        /// </summary>
        private static bool IsReturnedOrUnrecorded3(Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow> b) { return (Convert.ToInt16(b.Item1.Item2["ListDataSource"]) == 0 && b.Item1.Item2["DataState"].ToString() != "1" || b.Item1.Item2["DataState"].ToString() == "3") && !string.IsNullOrEmpty(b.Item1.Item2["TrackingState"].ToString()) && CommonFunctions.ToDateTime(b.Item1.Item1["DeclareTime"].ToString()) <= CommonFunctions.ToDateTime(b.Item1.Item2["InputTime"].ToString()) && CommonFunctions.ToDateTime(b.Item1.Item1["DeclareTime"].ToString()) >= CommonFunctions.ToDateTime(b.Item1.Item2["ChangesTime"].ToString()) || CommonFunctions.ToInt(b.Item2["CommodityRecord"].ToString()) == 0; }

        /// <summary>
        /// Drops both rows and returns only the original item dictionary.
        /// </summary>
        private static Dictionary<string, string> SelectItem3(Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow> b) { return b.Item1.Item1; }

        private static bool HasInOutGoodsNo3(Dictionary<string, string> b) { return !string.IsNullOrEmpty(b["InOutGoodsNO"].ToString()); }

        private static string GetItemListNo4(Dictionary<string, string> b) { return b["ListNO"].ToString().Trim(); }

        private static string GetRowListNo4(object b) { return ((DataRow)b)["ListNO"].ToString().Trim(); }

        private static Tuple<Dictionary<string, string>, DataRow> JoinItemRow4(Dictionary<string, string> b, object c) { return new Tuple<Dictionary<string, string>, DataRow>(b, (DataRow)c); }

        private static string GetItemInOutGoodsNo4(Tuple<Dictionary<string, string>, DataRow> b) { return b.Item1["InOutGoodsNO"].ToString().Trim(); }

        private static string GetRowInOutGoodsNo4(object b) { return ((DataRow)b)["InOutGoodsNO"].ToString().Trim(); }

        private static Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow> JoinRecordRow4(Tuple<Dictionary<string, string>, DataRow> b, object c) { return new Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow>(b, (DataRow)c); }

        /// <summary>
        /// Requires the opposite state from IsReturnedOrUnrecorded3: ListDataSource is not 0 and
        /// DataState is neither "1" nor "3". The tracking and date tests must also hold, and
        /// CommodityRecord must be exactly 2. For example, ListDataSource 1, DataState "2" and
        /// CommodityRecord 2 pass, while the same row with CommodityRecord 0 fails.
        /// </summary>
        private static bool IsClassifiedRow4(Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow> b) { return !string.IsNullOrEmpty(b.Item1.Item2["TrackingState"].ToString()) && CommonFunctions.ToDateTime(b.Item1.Item1["DeclareTime"].ToString()) <= CommonFunctions.ToDateTime(b.Item1.Item2["InputTime"].ToString()) && CommonFunctions.ToDateTime(b.Item1.Item1["DeclareTime"].ToString()) >= CommonFunctions.ToDateTime(b.Item1.Item2["ChangesTime"].ToString()) && Convert.ToInt16(b.Item1.Item2["ListDataSource"]) != 0 && b.Item1.Item2["DataState"].ToString() != "1" && b.Item1.Item2["DataState"].ToString() != "3" && CommonFunctions.ToInt(b.Item2["CommodityRecord"].ToString()) == 2; }

        private static Dictionary<string, string> SelectItem4(Tuple<Tuple<Dictionary<string, string>, DataRow>, DataRow> b) { return b.Item1.Item1; }

        /// <summary>
        /// Both arguments are cast to DataRow and paired in order.
        /// </summary>
        private static Tuple<DataRow, DataRow> JoinRows5(object b, object c) { return new Tuple<DataRow, DataRow>((DataRow)b, (DataRow)c); }

        /// <summary>
        /// Field&lt;string&gt; returns null when DocList is DBNull, instead of throwing.
        /// </summary>
        private static string GetDocListOfJoin5(Tuple<DataRow, DataRow> b) { return DataRowExtensions.Field<string>(b.Item1, "DocList"); }
    }
}
