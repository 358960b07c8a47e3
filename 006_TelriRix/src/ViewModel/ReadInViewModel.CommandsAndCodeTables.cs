/*
 * Supplies the view model's commands, lets the user pick one or more .xls files, loads three code
 * tables through declarationQuery, and defines static key and projection helpers for LINQ grouping
 * and join queries. The helpers find duplicate rows by OrderNo, alone or with a padded
 * SuperviseType, and count records per OrderNo and OriginalCUSTOMSID. They also build a chain of
 * three left outer joins keyed on Uncode values left-padded to three characters. Each join level
 * wraps the previous result, so later selectors reach the first row of the original pair through
 * nested getters.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Win32;
using MiroMex;
using System.Windows;
using System.Windows.Input;
using DataRowNamespace;

namespace TelriRix.ViewModel {
    public partial class ReadInViewModel : ObservableObject
    {
        #region 命令集合
        /// <summary>
        /// Each read of this property builds a fresh RelayCommand, so a binding that reads it again
        /// gets a new instance; the other command properties below do the same.
        /// </summary>
        public RelayCommand OpenFileCommand => new RelayCommand(ValidateSelectedTag);

        /// <summary>
        /// 数据导入命令
        /// </summary>
        public RelayCommand DataImportCommand => new RelayCommand(UpdateProgressState);

        public RelayCommand DetailMouseClickCommands => new RelayCommand(OpenFlyImportError);

        public RelayCommand BackDetailsMouseClickCommand => new RelayCommand(CloseFlyImportError);

        public ICommand ResultCommandClose
        {
            get
            {
                // closeWindowAction is set to AcceptDialog only when it is null, so an action
                // assigned earlier is kept, while the RelayCommand wrapper is still created anew
                // on every get.
                if (closeWindowAction == null)
                {
                    closeWindowAction = AcceptDialog;
                }
                return new RelayCommand<Window>(closeWindowAction);
            }
        }

        /// <summary>
        /// 退出命令
        /// </summary>
        public RelayCommand<Window> CancelCommand => new RelayCommand<Window>(CancelDialog);
        #endregion

        /// <summary>
        /// 打开导入EXCEL选择框
        /// </summary>
        private void SelectImportFiles()
        {
            ErrowText = "";
            // Only .xls files are listed, and several may be chosen at once.
            OpenFileDialog importDia = new OpenFileDialog();
            importDia.Filter = "Excel文件|*.xls";
            importDia.Multiselect = true;
            // The path fields are cleared before the dialog opens, so a cancelled or closed dialog
            // leaves no earlier selection behind.
            FilePath = "";
            FilePaths = null;
            bool? DialogResult = importDia.ShowDialog();

            if (DialogResult == true)
            {
                // FilePath holds the first chosen file and FilePaths all of them; fileAccepted
                // marks that a selection succeeded.
                FilePath = importDia.FileNames[0];
                FilePaths = importDia.FileNames;
                fileAccepted = true;
                return;
            }

            if (string.IsNullOrEmpty(FilePath)) {
                return;
            }
            ErrowText = "未选择Excel文件!";
            ImportErrowVisibility = Visibility.Visible;
        }

        #region 校验数据
        /// <summary>
        /// codesLoaded is set only after all three tables load without throwing, so an exception
        /// from any load leaves the flag unchanged.
        /// </summary>
        private void LoadCodeTables()
        {
            cmcode = declarationQuery.GetTableStructure("cmcode", "", "");
            tdcode = declarationQuery.ExecuteSelectSql("TD_CUSTOMSCODE").Tables[0];
            bicode = declarationQuery.GetTableStructure("bicode", "", "");
            codesLoaded = true;
        }
        #endregion

        /// <summary>
        /// Reads the OrderNo entry of a record dictionary; a missing key throws
        /// KeyNotFoundException. GetEntryCode does the same.
        /// </summary>
        private static object GetEntryValue(KeyValuePair<string, Dictionary<string, object>> e) {
            return e.Value["OrderNo"];
        }

        private static string GetGroupKeyText(IGrouping<object, KeyValuePair<string, Dictionary<string, object>>> e) {
            return e.Key.ToString();
        }

        private static object GetEntryCode(KeyValuePair<string, Dictionary<string, object>> e) {
            return e.Value["OrderNo"];
        }

        private static string GetGroupKeyName(IGrouping<object, KeyValuePair<string, Dictionary<string, object>>> e) {
            return e.Key.ToString();
        }

        /// <summary>
        /// Keys a row by OrderNo and SuperviseType padded to two characters, e.g. "5" becomes "05",
        /// so "5" and "05" land in one group; longer values are not shortened.
        /// </summary>
        private static RowKey<string, string> CreateCodeDescriptionPair(object e) {
            return new RowKey<string, string>(((DataRow)e)["OrderNo"].ToString(), ((DataRow)e)["SuperviseType"].ToString().PadLeft(2, '0'));
        }

        /// <summary>
        /// True for a group holding more than one row, meaning its key is duplicated.
        /// </summary>
        private static bool HasMultipleRows(IGrouping<RowKey<string, string>, DataRow> e) {
            return e.Count() > 1;
        }

        private static CodeKey<string> CreateSingleKey(object e) {
            return new CodeKey<string>(((DataRow)e)["OrderNo"].ToString());
        }

        private static bool HasMultipleRowsByKey(IGrouping<CodeKey<string>, DataRow> e) {
            return e.Count() > 1;
        }

        /// <summary>
        /// Keys record dictionaries by OrderNo plus OriginalCUSTOMSID; CreateGroupSummary turns
        /// each group into those two parts and its size, e.g. three records sharing both values
        /// give a count of 3.
        /// </summary>
        private static BgdKey<string, string> CreateDictKeyPair(Dictionary<string, object> e) {
            return new BgdKey<string, string>(e["OrderNo"].ToString(), e["OriginalCUSTOMSID"].ToString());
        }

        private static BgdRecord<string, string, int> CreateGroupSummary(IGrouping<BgdKey<string, string>, Dictionary<string, object>> e) {
            return new BgdRecord<string, string, int>(e.Key.GetOrderNo(), e.Key.GetOriginalCustomsId(), e.Count());
        }

        /// <summary>
        /// Both arguments are cast to DataRow, so any other object throws InvalidCastException.
        /// </summary>
        private static RowPair<DataRow, DataRow> CreateRowPair(object e, object o) {
            return new RowPair<DataRow, DataRow>((DataRow)e, (DataRow)o);
        }

        /// <summary>
        /// Field&lt;string&gt; returns null when the column holds DBNull.
        /// </summary>
        private static string GetPairFirstField(RowPair<DataRow, DataRow> e) {
            return e.GetFirst().Field<string>("APPRALORSPECIALSEALID");
        }

        /// <summary>
        /// Pads Uncode to three characters, e.g. "7" becomes "007", so codes of different lengths
        /// can match across join sides.
        /// </summary>
        private static string GetPaddedRowCode(object e) {
            return ((DataRow)e).Field<string>("Uncode").PadLeft(3, '0');
        }

        private static RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>> CreateJoinResult(RowPair<DataRow, DataRow> e, IEnumerable<DataRow> o) {
            return new RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>(e, o);
        }

        /// <summary>
        /// DefaultIfEmpty makes this a left outer join, so an unmatched pair still yields one
        /// element, a null row.
        /// </summary>
        private static IEnumerable<DataRow> GetJoinDefaultRows(RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>> e) {
            return e.GetRows().DefaultIfEmpty();
        }

        /// <summary>
        /// The inner row may be null from the step above, and casting null to DataRow keeps it
        /// null.
        /// </summary>
        private static GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow> CreateJoinedRow(RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>> e, object o) {
            return new GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>(e, (DataRow)o);
        }

        /// <summary>
        /// Reaches back through the wrappers to the first row of the original pair to read
        /// USERORDERNUMBER.
        /// </summary>
        private static string GetJoinedField(GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow> e) {
            return e.GetJoin().GetPair().GetFirst().Field<string>("USERORDERNUMBER");
        }

        private static string GetPaddedJoinCode(object e) {
            return ((DataRow)e).Field<string>("Uncode").PadLeft(3, '0');
        }

        /// <summary>
        /// Second join level, which wraps the first level's result together with its matching rows.
        /// </summary>
        private static GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>> CreateJoinEnumerable(GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow> e, IEnumerable<DataRow> o) {
            return new GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>(e, o);
        }

        /// <summary>
        /// Left outer behaviour again: an entry with no match yields one null row.
        /// </summary>
        private static IEnumerable<DataRow> GetJoinDefaultRowsFromPair(GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>> e) {
            return e.GetRows().DefaultIfEmpty();
        }

        private static JoinedRow<GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>, DataRow> CreateNestedJoinedRow(GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>> e, object o) {
            return new JoinedRow<GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>, DataRow>(e, (DataRow)o);
        }

        /// <summary>
        /// Walks back through four wrappers to the same first row to read USERORDERNUMBER once
        /// more.
        /// </summary>
        private static string GetNestedJoinedField(JoinedRow<GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>, DataRow> e) {
            return e.GetRowSet().GetRow().GetJoin().GetPair().GetFirst().Field<string>("USERORDERNUMBER");
        }

        private static string GetPaddedNestedCode(object e) {
            return ((DataRow)e).Field<string>("Uncode").PadLeft(3, '0');
        }

        /// <summary>
        /// Third join level, which wraps the second level's joined row together with its matches.
        /// </summary>
        private static JoinedRowGroup<JoinedRow<GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>> CreateNestedJoin(JoinedRow<GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>, DataRow> e, IEnumerable<DataRow> o) {
            return new JoinedRowGroup<JoinedRow<GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>(e, o);
        }

        /// <summary>
        /// Unmatched entries at the third level also yield a single null row, keeping every outer
        /// entry in the result.
        /// </summary>
        private static IEnumerable<DataRow> GetNestedJoinDefaultRows(JoinedRowGroup<JoinedRow<GroupedRowSet<GroupedRow<RowGroupJoin<RowPair<DataRow, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>>, DataRow>, IEnumerable<DataRow>> e) {
            return e.GetRows().DefaultIfEmpty();
        }
    }
}
