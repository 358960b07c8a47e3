/*
 * Static one-line helpers for the auditing feedback view model. Each method makes exactly one
 * member call, property read, assignment or arithmetic step. The targets are ADO.NET rows, columns
 * and data sets, WPF dispatchers, windows and selectors, check-score logic objects, and the
 * shyd_fk feedback and declaration entities. The helpers keep no state of their own; only
 * GetScydclData and GetWmydclData read shared fields on GlobalSystemParam. No helper checks its
 * arguments, so any exception from the wrapped member reaches the caller unchanged. Some helpers
 * must be used as a sequence, such as CreateNewRow, then SetRowValue, then AddRow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DetailEntities.SC;
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 申报审核数据反馈
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// Compares Type objects by identity, so a derived type and its base return false; two
        /// nulls return true.
        /// </summary>
        internal static bool IsSameType(Type first, Type second)
        {
            return first == second;
        }

        /// <summary>
        /// Returns DBNull.Value, not null, for an empty cell. The column must belong to the row's
        /// table.
        /// </summary>
        internal static object GetRowValue(DataRow row, DataColumn column)
        {
            return row[column];
        }

        /// <summary>
        /// Parses with the current culture and throws FormatException on unparsable text. Null text
        /// yields DateTime.MinValue.
        /// </summary>
        internal static DateTime ToDateTime(string text)
        {
            return Convert.ToDateTime(text);
        }


        /// <summary>
        /// The assigned value is converted to the column's DataType, and a value that can't be
        /// converted throws.
        /// </summary>
        internal static void SetRowValue(DataRow row, DataColumn column, object value)
        {
            row[column] = value;
        }

        internal static object GetFirstColumn(IntelligentReportDataCheckLogic logic, string sql)
        {
            return logic.Get_First_Column(sql);
        }

        /// <summary>
        /// Returns the XmlReadMode actually used. When the stream carries no schema,
        /// DataSet.ReadXml infers tables and columns from the data.
        /// </summary>
        internal static XmlReadMode ReadXmlFromStream(DataSet dataSet, Stream stream)
        {
            return dataSet.ReadXml(stream);
        }

        /// <summary>
        /// Rows are matched by the table's primary key, so a row with an existing key updates that
        /// row. A table without a key just has its rows appended.
        /// </summary>
        internal static void MergeTable(DataSet dataSet, DataTable table)
        {
            dataSet.Merge(table);
        }

        /// <summary>
        /// A row made by CreateNewRow already reports its table here, even while it is still
        /// detached.
        /// </summary>
        internal static DataTable GetRowTable(DataRow row)
        {
            return row.Table;
        }

        /// <summary>
        /// Adding a second column with an existing name throws DuplicateNameException.
        /// </summary>
        internal static void AddColumn(DataColumnCollection columns, DataColumn column)
        {
            columns.Add(column);
        }

        /// <summary>
        /// The new row is Detached and filled with column defaults. It joins the table only after
        /// AddRow, so values set earlier are checked against constraints at that point.
        /// </summary>
        internal static DataRow CreateNewRow(DataTable table)
        {
            return table.NewRow();
        }

        internal static Guid CreateGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// Throws if the row belongs to another table, was already added, or breaks a unique or key
        /// constraint.
        /// </summary>
        internal static void AddRow(DataRowCollection rows, DataRow row)
        {
            rows.Add(row);
        }

        internal static object SelectColumnMin(IntelligentBussinessInformationCheckScore checkScore, string first, string second, string third)
        {
            return checkScore.Sel_col_min(first, second, third);
        }

        internal static object AddMonthsToSbYm(IntelligentBussinessInformationCheckScore checkScore, string sbYm, int months)
        {
            return checkScore.Sb_ymAddMonth(sbYm, months);
        }

        internal static object CheckSbMaxColumn(IntelligentBussinessInformationCheckScore checkScore, string first, string second, string[] columns)
        {
            return checkScore.Check_sb_Max_Col(first, second, columns);
        }

        internal static int GetDifferentRowCount(IntelligentBussinessInformationCheckScore checkScore, string sql)
        {
            return checkScore.GetDifferentRows(sql);
        }

        /// <summary>
        /// Used to tell Added, Modified, Deleted, Unchanged and Detached rows apart before choosing
        /// which version to read.
        /// </summary>
        internal static DataRowState GetRowState(DataRow row)
        {
            return row.RowState;
        }

        /// <summary>
        /// Asking for the Original version of an Added row throws VersionNotFoundException. A
        /// Deleted row can only be read through its Original version.
        /// </summary>
        internal static object GetRowVersionValue(DataRow row, string columnName, DataRowVersion version)
        {
            return row[columnName, version];
        }

        internal static bool IsColumnUnique(DataColumn column)
        {
            return column.Unique;
        }

        internal static bool IsColumnReadOnly(DataColumn column)
        {
            return column.ReadOnly;
        }

        /// <summary>
        /// Caption falls back to ColumnName when no caption has been set.
        /// </summary>
        internal static string GetColumnCaption(DataColumn column)
        {
            return column.Caption;
        }

        internal static object ReplaceText(IntelligentBussinessInformationCheckScore checkScore, string text)
        {
            return checkScore.Replace(text);
        }

        internal static object BoolToText(IntelligentBussinessInformationCheckScore checkScore, string text)
        {
            return checkScore.BoolToStr(text);
        }

        /// <summary>
        /// Null operands become empty text; for example 12 and "A" give "12A", and null and "A"
        /// give "A".
        /// </summary>
        internal static string ConcatValues(object first, object second)
        {
            return string.Concat(first, second);
        }

        /// <summary>
        /// Queues the delegate at normal priority and returns at once. The returned operation can
        /// be passed to WaitOperation to block until it finishes.
        /// </summary>
        internal static DispatcherOperation BeginInvokeOnDispatcher(Dispatcher dispatcher, Delegate method, object[] args)
        {
            return dispatcher.BeginInvoke(method, args);
        }

        /// <summary>
        /// Blocks until the operation completes or is aborted, then reports which of the two
        /// happened.
        /// </summary>
        internal static DispatcherOperationStatus WaitOperation(DispatcherOperation operation)
        {
            return operation.Wait();
        }

        /// <summary>
        /// Blocks the calling thread. On the UI thread, input and rendering stop for the whole
        /// interval.
        /// </summary>
        internal static void SleepThread(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Null until the application has created its first window.
        /// </summary>
        internal static Window GetMainWindow(Application application)
        {
            return application.MainWindow;
        }

        /// <summary>
        /// An owned window stays above its owner and is minimized and closed together with it. The
        /// owner must already have been shown.
        /// </summary>
        internal static void SetWindowOwner(Window window, Window owner)
        {
            window.Owner = owner;
        }

        /// <summary>
        /// Returns the locally set value or the one inherited from the nearest parent element.
        /// </summary>
        internal static object GetDataContext(FrameworkElement element)
        {
            return element.DataContext;
        }

        internal static void InsertSubmitData(WinSubmitViewModel submitViewModel)
        {
            submitViewModel.InsertData();
        }

        internal static object GetLdlpNo(shyd_fk feedback)
        {
            return feedback.ldlp_no;
        }

        internal static object GetSbNo(shyd_fk feedback)
        {
            return feedback.sb_no;
        }

        internal static object SelectSbPcData(IntelligentBussinessInformationCheckScore checkScore, string sql, string salFlag)
        {
            return checkScore.SelectHwcksbSb_pcData(sql, salFlag);
        }

        internal static object GetSbPc(shyd_fk feedback)
        {
            return feedback.sb_pc;
        }

        internal static void SetSbPc(shyd_fk feedback, string sbPc)
        {
            feedback.sb_pc = sbPc;
        }

        internal static object SelectTssbKeys(IntelligentBussinessInformationCheckScore checkScore, string sql, string keys)
        {
            return checkScore.SelectTssb_Keys(sql, keys);
        }

        internal static object GetSbYm(shyd_fk feedback)
        {
            return feedback.sb_ym;
        }

        /// <summary>
        /// Empties the shared map in place, so every holder of this dictionary sees it empty.
        /// </summary>
        internal static void ClearFeedbackMap(Dictionary<string, shyd_fk> feedbackMap)
        {
            feedbackMap.Clear();
        }

        internal static object GetShydId(shyd_fk feedback)
        {
            return feedback.shyd_ID;
        }

        internal static void WriteToConsole(object value)
        {
            Console.WriteLine(value);
        }

        internal static int GetFeedbackCount(Collection<shyd_fk> feedbacks)
        {
            return feedbacks.Count;
        }

        internal static bool IsFeedbackSelected(shyd_fk feedback)
        {
            return feedback.Selected;
        }

        internal static void SetFeedbackIndex(shyd_fk feedback, int index)
        {
            feedback.anum = index;
        }

        internal static void SetNumDoubtfulPoint(IntegrationPlatViewModel viewModel, int value)
        {
            viewModel.NumDoubtfulPoint = value;
        }

        internal static void ClearDeclarations(Collection<ExportDetailDeclarationEntity> declarations)
        {
            declarations.Clear();
        }

        /// <summary>
        /// Parses with the current culture and allows thousands separators; for example "1,234.5"
        /// gives 1234.5 under an English culture. Null throws ArgumentNullException, and bad text
        /// throws FormatException.
        /// </summary>
        internal static decimal ParseDecimal(string text)
        {
            return decimal.Parse(text);
        }

        internal static int GetDeclarationCount(Collection<ExportDetailDeclarationEntity> declarations)
        {
            return declarations.Count;
        }

        internal static object GetDeclarationCmcode(ExportDetailDeclarationEntity declaration)
        {
            return declaration.cmcode;
        }

        internal static int GetDeclarationListCount(List<ExportDetailDeclarationEntity> declarations)
        {
            return declarations.Count;
        }

        internal static decimal GetDeclarationAmount(ExportDetailDeclarationEntity declaration)
        {
            return declaration.amt;
        }

        internal static decimal GetDeclarationQuantity(ExportDetailDeclarationEntity declaration)
        {
            return declaration.sl;
        }

        /// <summary>
        /// The increment applies to the local copy only. For example, 4.5 returns 5.5 and the
        /// caller's variable is unchanged; decimal.MaxValue throws OverflowException.
        /// </summary>
        internal static decimal IncrementDecimal(decimal value)
        {
            return ++value;
        }

        /// <summary>
        /// Strict comparison: equal values return false.
        /// </summary>
        internal static bool IsGreater(decimal first, decimal second)
        {
            return first > second;
        }

        internal static object GetDeclarationSbNo(ExportDetailDeclarationEntity declaration)
        {
            return declaration.sb_no;
        }

        /// <summary>
        /// Uses banker's rounding, so 2.345 to two places gives 2.34 and 2.355 gives 2.36. Decimals
        /// outside 0 to 28 throw ArgumentOutOfRangeException.
        /// </summary>
        internal static decimal RoundDecimal(decimal value, int decimals)
        {
            return Math.Round(value, decimals);
        }

        /// <summary>
        /// Placeholders {0} to {2} take the three arguments, and null arguments print as empty. A
        /// placeholder index above 2 throws FormatException.
        /// </summary>
        internal static string FormatThree(string format, object first, object second, object third)
        {
            return string.Format(format, first, second, third);
        }

        internal static void SetQksmText(shyd_fk feedback, string text)
        {
            feedback.qksmText = text;
        }

        internal static decimal GetDeclarationUsdAmount(ExportDetailDeclarationEntity declaration)
        {
            return declaration.usd_amt;
        }

        internal static void SetWzskfDataVisibility(CertificationFeedbackViewModel viewModel, Visibility value)
        {
            viewModel.WzskfDataVisibility = value;
        }

        internal static object GetCommandEventArgs(ExCommandParameter parameter)
        {
            return parameter.EventArgs;
        }

        /// <summary>
        /// The innermost element that raised the event, which can be a part inside a control
        /// template rather than the control that handled it.
        /// </summary>
        internal static object GetOriginalSource(RoutedEventArgs args)
        {
            return args.OriginalSource;
        }

        internal static object GetCommandSender(ExCommandParameter parameter)
        {
            return parameter.Sender;
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        internal static object GetSelectedItem(Selector selector)
        {
            return selector.SelectedItem;
        }

        /// <summary>
        /// Raises Closing first, and a handler can cancel the close there.
        /// </summary>
        internal static void CloseWindow(Window window)
        {
            window.Close();
        }

        internal static void SetAuditFeedBackVisibility(AuditFeedBackViewModel viewModel, Visibility value)
        {
            viewModel.BJVisibily = value;
        }

        internal static void SetDataContext(FrameworkElement element, object dataContext)
        {
            element.DataContext = dataContext;
        }

        internal static object PrintIntegration(IntegrationPlatViewModel viewModel)
        {
            return viewModel.Print();
        }

        internal static void ReadAuditDataList(IntegrationPlatViewModel viewModel, string text)
        {
            viewModel.ReadAuditDataList(text);
        }

        internal static void LoadDataColumns(IntegrationPlatViewModel viewModel)
        {
            viewModel.LoadDataColumns();
        }

        internal static void SetColumnCaption(DataColumn column, string caption)
        {
            column.Caption = caption;
        }

        internal static object GetYdCode(shyd_fk feedback)
        {
            return feedback.ydcode;
        }

        internal static object GetErrLevel(shyd_fk feedback)
        {
            return feedback.err_lev;
        }

        /// <summary>
        /// Uppercases with the current culture's casing rules; null text throws
        /// NullReferenceException.
        /// </summary>
        internal static string ToUpperText(string text)
        {
            return text.ToUpper();
        }

        internal static int GetFeedbackMapCount(Dictionary<string, shyd_fk> feedbackMap)
        {
            return feedbackMap.Count;
        }

        /// <summary>
        /// Same as FormatThree but with only {0} and {1} available.
        /// </summary>
        internal static string FormatTwo(string format, object first, object second)
        {
            return string.Format(format, first, second);
        }

        /// <summary>
        /// Reads a process-wide static field, so every caller sees the same object.
        /// </summary>
        internal static object GetScydclData()
        {
            return GlobalSystemParam.SCYDCL_Data;
        }

        internal static object GetWmydclData()
        {
            return GlobalSystemParam.WMYDCL_Data;
        }

        internal static object GetPrimaryKeyValue(shyd_fk feedback)
        {
            return feedback.GetPrimaryKeyValue();
        }
    }
}
