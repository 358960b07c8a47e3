/*
 * Static wrappers, each forwarding one call to a WPF, Windows Forms, ADO.NET, XML, string, file or
 * business-logic member, and grouped by region: feedback records, threads and timers, business
 * data, trial calculation, data tables, enumeration, strings, files and receipt parsing. None of
 * them keeps state, and none catches exceptions, so failures from the wrapped call reach the
 * caller unchanged. A null first argument to a wrapper that calls an instance member throws
 * NullReferenceException. Order matters only where the wrapped API needs it, as with enumerators,
 * XML namespace prefixes and dialog results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using Entities.YCSBEntities;
using TalviFen;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using DalraRex.Model;
using Entities.SC.PIMVerificationEntities;

namespace DalraRex.ViewModel
{
    public partial class TradeFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        #region 反馈记录
        /// <summary>
        /// The feedback setters only assign a field on the record they are given and store nothing.
        /// To persist a status, message or file name, the caller must pass the same record to
        /// UpdateFeedbackRecord afterwards.
        /// </summary>
        internal static void SetFeedbackStatus(YZQRecordInfo info, string status)
        {
            info.fkzt = status;
        }

        internal static void SetFeedbackMessage(YZQRecordInfo info, string message)
        {
            info.fkxx = message;
        }

        /// <summary>
        /// Returns the bool reported by the logic's UpdateRecord unchanged, with no retry and no
        /// exception handling.
        /// </summary>
        internal static bool UpdateFeedbackRecord(YZQFeedbackLogic logic, YZQRecordInfo info)
        {
            return logic.UpdateRecord(info);
        }

        internal static void SetFileName(YZQRecordInfo info, string fileName)
        {
            info.filename = fileName;
        }
        #endregion

        #region 线程与定时器
        /// <summary>
        /// Application.Current is null when no WPF Application object exists in the process, so
        /// check it before taking its dispatcher.
        /// </summary>
        internal static Application GetCurrentApplication()
        {
            return Application.Current;
        }

        internal static Dispatcher GetDispatcher(DispatcherObject owner)
        {
            return owner.Dispatcher;
        }

        /// <summary>
        /// Dispatcher.Invoke runs the delegate synchronously on the dispatcher's thread and blocks
        /// the caller until it finishes. Exceptions from the delegate are rethrown to the caller.
        /// Calling it from a worker while the UI thread waits on that worker deadlocks.
        /// </summary>
        internal static object InvokeOnDispatcher(Dispatcher dispatcher, Delegate method, object[] args)
        {
            return dispatcher.Invoke(method, args);
        }

        /// <summary>
        /// Only logs; nothing is rethrown, so the caller decides whether the exception ends there.
        /// </summary>
        internal static void WriteExceptionLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static TaskFactory GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// StartNew uses TaskScheduler.Current, not always the thread pool. When it is called from
        /// inside a task on a UI-bound scheduler, the action runs there. The returned task is not
        /// awaited here, so its exceptions surface only if someone observes it.
        /// </summary>
        internal static Task StartTask(TaskFactory factory, Action action)
        {
            return factory.StartNew(action);
        }

        internal static bool IsTimerEnabled(System.Timers.Timer timer)
        {
            return timer.Enabled;
        }

        /// <summary>
        /// Stop sets Enabled to false, but an Elapsed handler already running on a pool thread can
        /// still finish after this returns. IsTimerEnabled returning false therefore does not prove
        /// that no handler is in progress.
        /// </summary>
        internal static void StopTimer(System.Timers.Timer timer)
        {
            timer.Stop();
        }

        /// <summary>
        /// Disposing a System.Timers.Timer also stops it; the instance must not be started again
        /// afterwards.
        /// </summary>
        internal static void DisposeComponent(Component component)
        {
            component.Dispose();
        }
        #endregion

        #region 业务数据
        /// <summary>
        /// The business-data wrappers pass their arguments in the same order the callee takes them.
        /// Results come back as object, so callers must cast them.
        /// </summary>
        internal static object QuerySCData(BizLogic logic, string parameter)
        {
            return logic.SelectSCData(parameter);
        }

        internal static object QueryZcData(BizLogic logic, string parameter)
        {
            return logic.SelectZcData(parameter);
        }

        internal static object QueryMaxSbNo(BizLogic logic, string first, string second, string third)
        {
            return logic.SelectMaxSb_no(first, second, third);
        }

        internal static object CalculateSbNo(BizLogic logic, string parameter)
        {
            return logic.Calculation_sbno(parameter);
        }

        internal static void LoadVerificationData(PIMVerificationViewModel viewModel)
        {
            viewModel.GetTableData();
        }

        internal static void UpdateSysinfMdtFlag(BizLogic logic, string first, string second)
        {
            logic.Upd_sysinf_mdtFlag(first, second);
        }

        internal static int CountTable(BizLogic logic, string first, string second)
        {
            return logic.Sel_TabCount(first, second);
        }

        internal static int InsertBafb(BizLogic logic, decimal amount, string first, string second)
        {
            return logic.Ins_bafb(amount, first, second);
        }

        internal static void UpdateKzlx(PlatformProcessing processing)
        {
            processing.UpdateKzlx();
        }

        internal static void SetFklxFkym(BizLogic logic, string first, string second)
        {
            logic.Set_fklx_fkym(first, second);
        }

        internal static void UpdateShxyNo(BizLogic logic, string parameter)
        {
            logic.Fk_UpdateShxy_No(parameter);
        }

        internal static bool CheckWzhqy(BizLogic logic)
        {
            return logic.wzhqy_check();
        }

        internal static object ReadSystemMessageData(BizLogic logic)
        {
            return logic.ReadSystemMessageData();
        }

        internal static object SelectMaxHzSbYm(BizLogic logic)
        {
            return logic.SelectMaxHzSb_ym();
        }

        internal static object TryCalculateJM(BizLogic logic)
        {
            return logic.TryCalculateJM();
        }

        internal static void UpdateSysInf(BizLogic logic, string first, string second, string third)
        {
            logic.Upd_sysInf(first, second, third);
        }

        /// <summary>
        /// The Declare accessors only read properties and leave the declare object unchanged.
        /// </summary>
        internal static object GetTabName(Declare declare)
        {
            return declare.TabName;
        }

        internal static int GetNum(Declare declare)
        {
            return declare.Num;
        }

        internal static object GetDs(Declare declare)
        {
            return declare.Ds;
        }
        #endregion

        #region 试算
        /// <summary>
        /// The trial-calculation amounts are held as strings on the entity, and these getters and
        /// setters pass the text through untouched. Numbers must be parsed by the caller, for
        /// instance with ToDecimalValue or ConvertToDecimal below.
        /// </summary>
        internal static string GetSjfpl(TryCalculateEntity entity)
        {
            return entity.sjfpl;
        }

        internal static void SetSjfpl(TryCalculateEntity entity, string value)
        {
            entity.sjfpl = value;
        }

        internal static string GetTzmdtse(TryCalculateEntity entity)
        {
            return entity.tzmdtse;
        }

        internal static void SetTzmdtse(TryCalculateEntity entity, string value)
        {
            entity.tzmdtse = value;
        }

        internal static string GetTzbmzdkse(TryCalculateEntity entity)
        {
            return entity.tzbmzdkse;
        }

        internal static void SetTzbmzdkse(TryCalculateEntity entity, string value)
        {
            entity.tzbmzdkse = value;
        }

        internal static string GetJsJkAmt(TryCalculateEntity entity)
        {
            return entity.js_jk_amt;
        }

        internal static void SetJsJkAmt(TryCalculateEntity entity, string value)
        {
            entity.js_jk_amt = value;
        }

        internal static string GetJsCkAmt(TryCalculateEntity entity)
        {
            return entity.js_ck_amt;
        }

        internal static void SetJsCkAmt(TryCalculateEntity entity, string value)
        {
            entity.js_ck_amt = value;
        }

        /// <summary>
        /// fm, fz and hgdjc_no come back as object, so their runtime type is whatever the entity
        /// holds.
        /// </summary>
        internal static object GetFm(TryCalculateEntity entity)
        {
            return entity.fm;
        }

        internal static object GetFz(TryCalculateEntity entity)
        {
            return entity.fz;
        }

        internal static object GetHgdjcNo(TryCalculateEntity entity)
        {
            return entity.hgdjc_no;
        }

        internal static void SetYear(TryCalculateEntity entity, string value)
        {
            entity.year = value;
        }

        /// <summary>
        /// Counts the feedback items; the jljsxx_fk getters below read decimal amounts directly
        /// from one item each.
        /// </summary>
        internal static int GetFeedbackCount(Collection<jljsxx_fk> items)
        {
            return items.Count;
        }

        internal static decimal GetMdtdje(jljsxx_fk item)
        {
            return item.mdtdje;
        }

        internal static decimal GetBmzdkdje(jljsxx_fk item)
        {
            return item.bmzdkdje;
        }

        internal static decimal GetMdtse(jljsxx_fk item)
        {
            return item.mdtse;
        }

        internal static decimal GetBmzdkse(jljsxx_fk item)
        {
            return item.bmzdkse;
        }

        /// <summary>
        /// This route parses through the shared helper, and its handling of empty or bad text is
        /// its own. ConvertToDecimal below returns 0 for null, throws FormatException for empty or
        /// non-numeric text, throws OverflowException beyond the decimal range and parses with the
        /// current culture.
        /// </summary>
        internal static decimal ToDecimalValue(string value)
        {
            return CommonFunctions.ToDecimal(value);
        }

        internal static decimal ConvertToDecimal(string value)
        {
            return Convert.ToDecimal(value);
        }

        /// <summary>
        /// Decimal division throws DivideByZeroException for a zero divisor instead of returning
        /// infinity. Divide(10m, 4m) gives 2.5m, and Divide(1m, 3m) gives
        /// 0.3333333333333333333333333333.
        /// </summary>
        internal static decimal Divide(decimal dividend, decimal divisor)
        {
            return dividend / divisor;
        }

        /// <summary>
        /// Multiply and Subtract throw OverflowException when the result leaves the decimal range
        /// of about ±7.9e28.
        /// </summary>
        internal static decimal Multiply(decimal left, decimal right)
        {
            return left * right;
        }

        internal static decimal Subtract(decimal left, decimal right)
        {
            return left - right;
        }

        /// <summary>
        /// Math.Round on decimal uses banker's rounding, sending midpoints to the even digit:
        /// 2.345m to 2 places gives 2.34, while 2.355m gives 2.36. decimals must be 0 to 28, or
        /// ArgumentOutOfRangeException is thrown.
        /// </summary>
        internal static decimal RoundDecimal(decimal value, int decimals)
        {
            return Math.Round(value, decimals);
        }

        /// <summary>
        /// Both comparisons are strict, so equal values make IsGreater and IsLess return false.
        /// </summary>
        internal static bool IsGreater(decimal left, decimal right)
        {
            return left > right;
        }

        internal static bool IsLess(decimal left, decimal right)
        {
            return left < right;
        }
        #endregion

        #region 数据表
        internal static DataTableCollection GetTables(DataSet dataSet)
        {
            return dataSet.Tables;
        }

        /// <summary>
        /// The position indexer throws IndexOutOfRangeException when out of range. The name indexer
        /// below returns null for an unknown name, so ContainsTable or a null check guards it.
        /// </summary>
        internal static DataTable GetTableAt(DataTableCollection tables, int index)
        {
            return tables[index];
        }

        internal static DataTable GetTableByName(DataTableCollection tables, string name)
        {
            return tables[name];
        }

        internal static bool ContainsTable(DataTableCollection tables, string name)
        {
            return tables.Contains(name);
        }

        internal static DataRowCollection GetRows(DataTable table)
        {
            return table.Rows;
        }

        internal static DataRow GetRowAt(DataRowCollection rows, int index)
        {
            return rows[index];
        }

        /// <summary>
        /// Serves both table and row collections, because both derive from
        /// InternalDataCollectionBase.
        /// </summary>
        internal static int GetCollectionCount(InternalDataCollectionBase collection)
        {
            return collection.Count;
        }

        internal static IEnumerator GetCollectionEnumerator(InternalDataCollectionBase collection)
        {
            return collection.GetEnumerator();
        }

        /// <summary>
        /// Throws ArgumentException for a missing column, which ContainsColumn lets the caller
        /// check first. Database nulls come back as DBNull.Value, not null.
        /// </summary>
        internal static object GetRowValue(DataRow row, string column)
        {
            return row[column];
        }

        internal static DataColumnCollection GetColumns(DataTable table)
        {
            return table.Columns;
        }

        internal static bool ContainsColumn(DataColumnCollection columns, string name)
        {
            return columns.Contains(name);
        }

        /// <summary>
        /// Clone copies the schema and constraints but no rows, so the clone starts empty and can
        /// be filled with MergeTable.
        /// </summary>
        internal static DataTable CloneTable(DataTable table)
        {
            return table.Clone();
        }

        /// <summary>
        /// filter uses DataColumn expression syntax and sort takes forms like "Name DESC". Empty
        /// strings select every row in default order. The returned array is new, but its rows are
        /// the table's own DataRow objects.
        /// </summary>
        internal static DataRow[] SelectRows(DataTable table, string filter, string sort)
        {
            return table.Select(filter, sort);
        }

        /// <summary>
        /// When the target has a primary key, Merge updates rows with matching keys; without one,
        /// source rows are appended. Columns missing from the target are added by default.
        /// </summary>
        internal static void MergeTable(DataTable target, DataTable source)
        {
            target.Merge(source);
        }
        #endregion

        #region 枚举
        /// <summary>
        /// Current is valid only after MoveNext has returned true; reading it before the first
        /// MoveNext or after MoveNext returns false is invalid.
        /// </summary>
        internal static object GetCurrent(IEnumerator enumerator)
        {
            return enumerator.Current;
        }

        internal static bool MoveNext(IEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }

        /// <summary>
        /// Loops written with these helpers instead of foreach must dispose the enumerator
        /// themselves whenever it implements IDisposable.
        /// </summary>
        internal static void DisposeObject(IDisposable disposable)
        {
            disposable.Dispose();
        }

        internal static int GetListCount(List<string> list)
        {
            return list.Count;
        }
        #endregion

        #region 字符串
        /// <summary>
        /// string.Format writes null arguments as empty text and throws FormatException when the
        /// format names a missing index, such as "{1}" in FormatOne.
        /// </summary>
        internal static string FormatOne(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static string FormatThree(string format, object first, object second, object third)
        {
            return string.Format(format, first, second, third);
        }

        /// <summary>
        /// Append changes the builder in place and returns that same builder, so calls can be
        /// chained.
        /// </summary>
        internal static StringBuilder AppendText(StringBuilder builder, string text)
        {
            return builder.Append(text);
        }

        internal static int GetBuilderLength(StringBuilder builder)
        {
            return builder.Length;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when startIndex + length exceeds Length. To drop the
        /// trailing comma from "a,b,", startIndex is Length - 1 = 3 and length is 1, which leaves
        /// "a,b".
        /// </summary>
        internal static StringBuilder RemoveFromBuilder(StringBuilder builder, int startIndex, int length)
        {
            return builder.Remove(startIndex, length);
        }

        /// <summary>
        /// Concat treats null elements as empty strings; the object overloads call ToString on each
        /// value.
        /// </summary>
        internal static string ConcatObjects(object[] values)
        {
            return string.Concat(values);
        }

        internal static string ConcatStrings(string[] values)
        {
            return string.Concat(values);
        }

        internal static string ConcatThreeObjects(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        internal static string ConcatThreeStrings(string first, string second, string third)
        {
            return string.Concat(first, second, third);
        }

        internal static Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// ToLower and StartsWith(string) are culture-sensitive, while Contains is ordinal. A null
        /// text throws NullReferenceException, and a null value for Contains or StartsWith throws
        /// ArgumentNullException.
        /// </summary>
        internal static string ToLowerText(string text)
        {
            return text.ToLower();
        }

        internal static bool ContainsText(string text, string value)
        {
            return text.Contains(value);
        }

        /// <summary>
        /// Ordinal comparison in which null and "" count as different.
        /// </summary>
        internal static bool NotEqual(string left, string right)
        {
            return left != right;
        }

        internal static string TrimText(string text)
        {
            return text.Trim();
        }

        internal static bool StartsWithText(string text, string value)
        {
            return text.StartsWith(value);
        }

        internal static int GetTextLength(string text)
        {
            return text.Length;
        }
        #endregion

        #region 文件
        /// <summary>
        /// The filter must be description|pattern pairs joined by "|", such as "XML files|*.xml|All
        /// files|*.*"; a malformed filter throws ArgumentException.
        /// </summary>
        internal static void SetDialogFilter(System.Windows.Forms.FileDialog dialog, string filter)
        {
            dialog.Filter = filter;
        }

        internal static void SetDialogTitle(System.Windows.Forms.FileDialog dialog, string title)
        {
            dialog.Title = title;
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes. GetDialogFileName is meaningful only when the
        /// result is DialogResult.OK.
        /// </summary>
        internal static System.Windows.Forms.DialogResult ShowFileDialog(System.Windows.Forms.CommonDialog dialog)
        {
            return dialog.ShowDialog();
        }

        internal static string GetDialogFileName(System.Windows.Forms.FileDialog dialog)
        {
            return dialog.FileName;
        }

        internal static AppDomain GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        internal static string GetBaseDirectory(AppDomain domain)
        {
            return domain.BaseDirectory;
        }

        internal static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// The extension includes its leading dot: "report.xml" gives ".xml", and a name without
        /// one gives an empty string.
        /// </summary>
        internal static string GetExtension(string path)
        {
            return Path.GetExtension(path);
        }

        /// <summary>
        /// With recursive set to false, a non-empty directory throws IOException, and a missing one
        /// throws DirectoryNotFoundException, which DirectoryExists lets the caller avoid.
        /// </summary>
        internal static void DeleteDirectory(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }
        #endregion

        #region 回执解析
        /// <summary>
        /// Build the namespace manager on this name table, and register each prefix with
        /// AddNamespace before SelectNode uses it in an XPath; an unregistered prefix throws
        /// XPathException.
        /// </summary>
        internal static XmlNameTable GetNameTable(XmlDocument document)
        {
            return document.NameTable;
        }

        internal static void AddNamespace(XmlNamespaceManager manager, string prefix, string uri)
        {
            manager.AddNamespace(prefix, uri);
        }

        /// <summary>
        /// Returns only the first match, or null when nothing matches.
        /// </summary>
        internal static XmlNode SelectNode(XmlNode node, string xpath, XmlNamespaceManager manager)
        {
            return node.SelectSingleNode(xpath, manager);
        }

        internal static XmlNodeList GetChildNodes(XmlNode node)
        {
            return node.ChildNodes;
        }

        internal static IEnumerator GetNodeEnumerator(XmlNodeList nodes)
        {
            return nodes.GetEnumerator();
        }

        /// <summary>
        /// Looks only at direct children and returns the first element with that local name and
        /// namespace URI, or null.
        /// </summary>
        internal static XmlElement GetChildElement(XmlNode node, string localName, string namespaceUri)
        {
            return node[localName, namespaceUri];
        }

        /// <summary>
        /// InnerText joins the text of every descendant, so a node with nested elements yields
        /// their texts run together.
        /// </summary>
        internal static string GetInnerText(XmlNode node)
        {
            return node.InnerText;
        }
        #endregion
    }
}
