/*
 * Gives the view model one static forwarding method per framework or application call it makes,
 * each taking loosely typed object arguments, casting them to the concrete type and making exactly
 * one call, with no state of its own. The calls fall into a few groups: WPF dispatcher access,
 * System.Data table, view, row and column work, report item and progress step properties, query
 * methods of IntelligentReportDataCheckLogic, print entity fields and dialog printing, task
 * start-up, and file system and string helpers. Every cast is unchecked, so an argument of the
 * wrong runtime type fails with InvalidCastException inside the proxy rather than at the caller.
 * NoInlining keeps each proxy as its own call frame.
 */
namespace RDHmbVH6IIATiMqtSS
{
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using Microsoft.Reporting.WinForms;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using DradaZo;
    using ETRIMP_IntegrationPlatWPF.Model;
    using ETRIMP_ControlLibrary;
    using ETRIMP_IntegrationPlatWPF.ViewModel;
    using System.IO;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using static Entities.PlatFormEntities.SystemInfoEntities;
    using System.Threading;
    using System.Threading.Tasks;

    internal partial class IntelligentReportDeclareViewModel : ObservableObject
    {
        /// <summary>
        /// Calls Equals on the first argument, so a null first argument throws
        /// NullReferenceException; a null second argument just yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object b, object c) { return ((string)b).Equals((string)c); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CurrentApplication() { return System.Windows.Application.Current; }
        /// <summary>
        /// Only a DispatcherObject, such as Application.Current, carries a Dispatcher; pass the
        /// result of CurrentApplication here to reach the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatcherOf(object b) { return ((System.Windows.Threading.DispatcherObject)b).Dispatcher; }
        /// <summary>
        /// Runs the delegate synchronously on the dispatcher thread at the given priority and
        /// blocks the caller until it returns; the delegate's own return value is passed back as
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatcherInvokeWithPriority(object b, System.Windows.Threading.DispatcherPriority c, object d) { return ((System.Windows.Threading.Dispatcher)b).Invoke(c, (System.Delegate)d); }
        /// <summary>
        /// Empties the report item collection before it is refilled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearReportItems(object b) { ((System.Collections.ObjectModel.Collection<vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7>)b).Clear(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDefaultView(object b) { return ((System.Data.DataTable)b).DefaultView; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetViewSort(object b, object c) { ((System.Data.DataView)b).Sort = (string)c; }
        /// <summary>
        /// With SetViewSort first, ToTable copies the rows into a new DataTable in the view's
        /// order. For example, a sort of "Num ASC" over rows numbered 3, 1, 2 gives a new table
        /// with rows 1, 2, 3, while the source table keeps its order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ViewToTable(object b) { return ((System.Data.DataView)b).ToTable(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRows(object b) { return ((System.Data.DataTable)b).Rows; }
        /// <summary>
        /// The cast is to InternalDataCollectionBase, so this works for row, table and column
        /// collections alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCollectionEnumerator(object b) { return ((System.Data.InternalDataCollectionBase)b).GetEnumerator(); }
        /// <summary>
        /// Valid only after EnumeratorMoveNext has returned true; before the first MoveNext or
        /// after it returns false there is no current element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorCurrent(object b) { return ((System.Collections.IEnumerator)b).Current; }
        /// <summary>
        /// Reads a cell by column ordinal; an ordinal outside the table's columns throws. A
        /// database null comes back as DBNull.Value, not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowItemAt(object b, int c) { return ((System.Data.DataRow)b)[c]; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReportItemTitle(object b, object c) { ((vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7)b).Title = (string)c; }
        /// <summary>
        /// The argument is cast to string first, so a cell holding DBNull or a number must be
        /// converted before it reaches this proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ToInt(object b) { return CommonFunctions.ToInt((string)b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReportItemNum(object b, int c) { ((vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7)b).Num = c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReportItemTabName(object b, object c) { ((vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7)b).TabName = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReportItemTabName(object b) { return ((vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7)b).TabName; }
        /// <summary>
        /// Unlike StringEquals, this uses the string inequality operator, so null on either side is
        /// allowed: two nulls compare equal and give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringNotEquals(object b, object c) { return (string)b != (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetReportItemNum(object b) { return ((vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7)b).Num; }
        /// <summary>
        /// Takes a WPF Visibility value, so preview state is Visible, Hidden or Collapsed rather
        /// than a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetReportItemIsPreview(object b, System.Windows.Visibility c) { ((vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7)b).IsPreview = c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QueryTable(object b, object c, object d) { return ((IntelligentReportDataCheckLogic)b).QueryTable((string)c, (string)d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTables(object b) { return ((System.Data.DataSet)b).Tables; }
        /// <summary>
        /// Index must lie in 0 to Count minus 1 of the table collection; GetCollectionCount gives
        /// that count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableAt(object b, int c) { return ((System.Data.DataTableCollection)b)[c]; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object b) { ((System.IDisposable)b).Dispose(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCollectionCount(object b) { return ((System.Data.InternalDataCollectionBase)b).Count; }
        /// <summary>
        /// Advances the enumerator from GetCollectionEnumerator; returns false once past the last
        /// element, after which Current must not be read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool EnumeratorMoveNext(object b) { return ((System.Collections.IEnumerator)b).MoveNext(); }
        /// <summary>
        /// Empties the progress step collection, which the SetStep proxies below fill item by item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearProgressSteps(object b) { ((System.Collections.ObjectModel.Collection<sGPVyyUI3dT6VMJObh.fv0Kreu1Fo18n1Tud8>)b).Clear(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStepCurrentPos(object b, bool c) { ((sGPVyyUI3dT6VMJObh.fv0Kreu1Fo18n1Tud8)b).CurrentPos = c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStepImagePath(object b, object c) { ((sGPVyyUI3dT6VMJObh.fv0Kreu1Fo18n1Tud8)b).ImagePath = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStepTime(object b, object c) { ((sGPVyyUI3dT6VMJObh.fv0Kreu1Fo18n1Tud8)b).Time = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStepTitle(object b, object c) { ((sGPVyyUI3dT6VMJObh.fv0Kreu1Fo18n1Tud8)b).Title = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportPath(object b) { return ((CommonXmlManager)b).GetExportPath(); }
        /// <summary>
        /// Local time, not UTC, so any name or time text built from it follows the machine's clock
        /// and time zone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow() { return DateTime.Now; }
        /// <summary>
        /// Path.Combine ignores the first part when the second is rooted; a folder "out" and
        /// "a.xls" give "out\a.xls" on Windows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePath(object b, object c) { return System.IO.Path.Combine((string)b, (string)c); }
        /// <summary>
        /// String concatenation treats a null operand as empty, so a null part never throws here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTwo(object b, object c) { return (string)b + (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsSelnoLixAI() { return GlobalSystemParam.IsSelnoLixAI; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCrypt_wzhqy(object b) { return ((IntelligentReportDataCheckLogic)b).GetCrypt_wzhqy(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowAt(object b, int c) { return ((System.Data.DataRowCollection)b)[c]; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowItem(object b, object c) { return ((System.Data.DataRow)b)[(string)c]; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object b, object c) { return ((string)b).Contains((string)c); }
        /// <summary>
        /// Unlike DispatcherInvokeWithPriority, passes the object array as the delegate's
        /// arguments, at normal priority, and still blocks until the delegate finishes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeWithArgs(object b, object c, object d) { return ((System.Windows.Threading.Dispatcher)b).Invoke((System.Delegate)c, (object[])d); }
        /// <summary>
        /// A null argument throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int TextLength(object b) { return ((string)b).Length; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHubProgressBarTag(object b, double value) { ((IntegrationPlatViewModel)b).ProgressBarTag = value; }
        /// <summary>
        /// Returns the shared default TaskFactory, the first argument expected by both StartNew
        /// proxies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTaskFactory() { return System.Threading.Tasks.Task.Factory; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Threading.CancellationToken GetToken(object b) { return ((System.Threading.CancellationTokenSource)b).Token; }
        /// <summary>
        /// The token is checked before the action starts: if it is already cancelled, the task ends
        /// Canceled without running. Once running, the action stops only if it observes the token
        /// itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartNewWithToken(object b, object c, System.Threading.CancellationToken d) { return ((System.Threading.Tasks.TaskFactory)b).StartNew((System.Action)c, d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogException(object b, object c) { CommonFunctions.WriteExceptionLog((System.Exception)b, (string)c); }
        /// <summary>
        /// Pairs with the casts above: a safe test before TextLength or StringEquals, which throw
        /// on null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmpty(object b) { return string.IsNullOrEmpty((string)b); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSBSJ(object b, object c) { return ((IntelligentReportDataCheckLogic)b).GetSBSJ((string)c); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLslSBSJ(object b) { return ((IntelligentReportDataCheckLogic)b).GetLslSBSJ(); }
        /// <summary>
        /// Fills placeholders {0} and {1}; a format of "{0}_{1}" with "a" and "b" gives "a_b". A
        /// format naming {2} throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatTwo(object b, object c, object d) { return string.Format((string)b, c, d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTableCountWhere(object b, object c, object d) { return ((IntelligentReportDataCheckLogic)b).GetTableCountWhere((string)c, (string)d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object b, object c, object d) { return (string)b + (string)c + (string)d; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrintTableReportName(object b) { return ((PrintCollectionEntity)b).PrintTableReportName; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrintTableDsData(object b) { return ((PrintCollectionEntity)b).PrintTableDsData; }
        /// <summary>
        /// Copies the parameter list into a new array, so later changes to the list do not affect
        /// the array handed on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReportParametersToArray(object b) { return ((System.Collections.Generic.List<ReportParameter>)b).ToArray(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentSBVersionType(object b) { return ((PrintCollectionEntity)b).CurrentSBVersionType; }
        /// <summary>
        /// Forwards the report name, the data table, the third value as an untyped object, a string
        /// and a stream to the print dialog in that order; the dialog's own code decides how they
        /// are used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PrintReportInDialog(object b, object c, object d, object e, object o, object s) { ((Frm_PrintDialog)b).PrintReport((string)c, (System.Data.DataTable)d, e, (string)o, (Stream)s); }
        /// <summary>
        /// Control.Show displays the form without blocking, so code after it runs while the form is
        /// still open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowControl(object b) { ((System.Windows.Forms.Control)b).Show(); }
        /// <summary>
        /// Like StartNewWithToken but with no token, so the task cannot be cancelled before it
        /// starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartNew(object b, object c) { return ((System.Threading.Tasks.TaskFactory)b).StartNew((System.Action)c); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetReportItemCount(object b) { return ((System.Collections.ObjectModel.Collection<vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7>)b).Count; }
        /// <summary>
        /// Clears the list of print entities in place before new entities are added to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearPrintCollection(object b) { ((System.Collections.Generic.List<PrintCollectionEntity>)b).Clear(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QuerySysInfo(object b) { return ((IntelligentReportDataCheckLogic)b).QuerySysInfo(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPrintTableName(object b, object c) { ((PrintCollectionEntity)b).PrintTableName = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPrintTableDsData(object b, object c) { ((PrintCollectionEntity)b).PrintTableDsData = (System.Data.DataSet)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPrintTableReportName(object b, object c) { ((PrintCollectionEntity)b).PrintTableReportName = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCurrentSBVersionType(object b, object c) { ((PrintCollectionEntity)b).CurrentSBVersionType = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QueryTableWM(object b, object c, object d, object e) { return ((IntelligentReportDataCheckLogic)b).QueryTableWM((string)c, (string)d, (string)e); }
        /// <summary>
        /// The filter uses DataView expression syntax, for example "Num &gt; 2"; it combines with
        /// the sort and the row state filter when the view is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetViewRowFilter(object b, object c) { ((System.Data.DataView)b).RowFilter = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetViewRowStateFilter(object b, DataViewRowState c) { ((System.Data.DataView)b).RowStateFilter = c; }
        /// <summary>
        /// A table already owned by another DataSet is rejected, and a name already present in the
        /// collection throws, so add a fresh table or a CopyTable result with a distinct name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTable(object b, object c) { ((System.Data.DataTableCollection)b).Add((System.Data.DataTable)c); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTableName(object b, object c) { ((System.Data.DataTable)b).TableName = (string)c; }
        /// <summary>
        /// Replaces every occurrence, not just the first; an empty search string throws
        /// ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StringReplace(object b, object c, object d) { return ((string)b).Replace((string)c, (string)d); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Get_qszdlb_mb(object b) { return ((SpecialCodeTable)b).Get_qszdlb_mb(); }
        /// <summary>
        /// string.Concat over objects calls ToString on each and treats null as empty, so
        /// non-string cells can be joined without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object b, object c) { return string.Concat(b, c); }
        /// <summary>
        /// Returns the rows that match the filter expression as an array; no match gives an empty
        /// array, not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SelectRows(object b, object c) { return ((System.Data.DataTable)b).Select((string)c); }
        /// <summary>
        /// Sets a cell by column name; a name not in the table throws ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRowItem(object b, object c, object d) { ((System.Data.DataRow)b)[(string)c] = d; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Get_gjyslb_mb(object b) { return ((SpecialCodeTable)b).Get_gjyslb_mb(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumns(object b) { return ((System.Data.DataTable)b).Columns; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddColumn(object b, object c) { ((System.Data.DataColumnCollection)b).Add((System.Data.DataColumn)c); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Get_kyqshjlb_mb(object b) { return ((SpecialCodeTable)b).Get_kyqshjlb_mb(); }
        /// <summary>
        /// Turns a type token into a Type, which supplies the column type for AddExpressionColumn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle b) { return System.Type.GetTypeFromHandle(b); }
        /// <summary>
        /// Adds a computed column whose value comes from the expression over each row; values
        /// cannot be written directly, and an expression that names an unknown column throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AddExpressionColumn(object b, object c, System.Type d, object e) { return ((System.Data.DataColumnCollection)b).Add((string)c, d, (string)e); }
        /// <summary>
        /// Takes length characters from start; "abcdef" with 2 and 3 gives "cde". A range past the
        /// end throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Substring(object b, int c, int d) { return ((string)b).Substring(c, d); }
        /// <summary>
        /// Joins the array elements with no separator; null elements count as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatArray(object b) { return string.Concat((string[])b); }
        /// <summary>
        /// Rows are matched on the primary key and updated; with no primary key every incoming row
        /// is appended, so merging the same table twice doubles its rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MergeTable(object b, object c) { ((System.Data.DataTable)b).Merge((System.Data.DataTable)c); }
        /// <summary>
        /// Removes every table from the collection so that tables can be added afresh.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearTables(object b) { ((System.Data.DataTableCollection)b).Clear(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDS(object b, object c) { return ((PageQuery)b).GetDS((string)c); }
        /// <summary>
        /// The bool chooses whether pending changes in the target are kept, and MissingSchemaAction
        /// decides how columns the target lacks are treated, for example added with Add or skipped
        /// with Ignore.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MergeTableWithSchemaAction(object b, object c, bool d, MissingSchemaAction e) { ((System.Data.DataTable)b).Merge((System.Data.DataTable)c, d, e); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Gethwck_qqsq_rep2(object b, object c, object d) { return ((IntelligentReportDataCheckLogic)b).Gethwck_qqsq_rep2((string)c, (string)d); }
        /// <summary>
        /// Copies schema and data into a table that belongs to no DataSet, which is why the copy
        /// can then go through AddTable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CopyTable(object b) { return ((System.Data.DataTable)b).Copy(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNodeValue(object b, object c) { return ((ElraDor.Model.OptionXmlCommon)b).GetNodeValue((string)c); }
        /// <summary>
        /// Accepts "True" or "False" in any case, with surrounding spaces; null gives false, and
        /// any other text throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ToBoolean(object b) { return Convert.ToBoolean((string)b); }
        /// <summary>
        /// Returns the name given by SetTableName, by which the table can be found again in its
        /// collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableName(object b) { return ((System.Data.DataTable)b).TableName; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Check_tab_sbno(object b, object c, object d, object e) { return ((IntelligentReportDataCheckLogic)b).Check_tab_sbno((string)c, (string)d, (string)e); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain() { return System.AppDomain.CurrentDomain; }
        /// <summary>
        /// The folder the application was started from, a stable root for CombinePathThree
        /// independent of the working directory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object b) { return ((System.AppDomain)b).BaseDirectory; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCpcode(object b) { return ((SystemInfoEntity)b).Cpcode; }
        /// <summary>
        /// Like FormatTwo with a third placeholder {2}.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatThree(object b, object c, object d, object e) { return string.Format((string)b, c, d, e); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePathThree(object b, object c, object d) { return System.IO.Path.Combine((string)b, (string)c, (string)d); }
        /// <summary>
        /// Blocks the calling thread for the given milliseconds, so on the UI thread the window
        /// stops responding for that time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ThreadSleep(int b) { Thread.Sleep(b); }
        /// <summary>
        /// Returns false for a missing path and for null or invalid input, without throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object b) { return System.IO.Directory.Exists((string)b); }
        /// <summary>
        /// With false the folder must be empty or IOException is thrown; with true its contents are
        /// deleted too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteDirectory(object b, bool c) { System.IO.Directory.Delete((string)b, c); }
        /// <summary>
        /// Sets the export view model's Sbym text; the same pattern as SetExportSbpc below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExportSbym(object b, object c) { ((MoreDataExportViewModel)b).Sbym = (string)c; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExportSbpc(object b, object c) { ((MoreDataExportViewModel)b).Sbpc = (string)c; }
    }
}
