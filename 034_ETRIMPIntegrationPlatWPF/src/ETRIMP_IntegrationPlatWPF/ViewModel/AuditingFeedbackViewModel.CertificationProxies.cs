/*
 * Static internal helpers for the audit-feedback view model, each forwarding one call to the XML
 * DOM, ADO.NET tables and views, strings, decimal math, the environment, or a business-logic
 * object, and returning the result unchanged. The helpers keep no state of their own; the instance
 * fields above them hold the worker, the check-logic object and the document tables. A few need a
 * set order of calls. An enumerator from GetNodeEnumerator or GetCollectionEnumerator must be
 * advanced with MoveNext before GetCurrent is read. A namespace manager built over GetNameTable's
 * result needs AddNamespace before prefixed XPath is passed to SelectSingleNode.
 */
using ElraDor.Model;
using DradaZo;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ETRIMP_Common;
using System.Text;
using System.Windows;
using System.IO;
using DetailEntities.SC;
using System.Xml;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 查验体系审核反馈ViewModel
    /// </summary>
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Background worker form for this view model; it is only declared here and is not assigned
        /// in these helpers.
        /// </summary>
        private BackgroundWorkerForm _bgWork;
        /// <summary>
        /// Created with the view model, so each instance has its own check-logic object from the
        /// start.
        /// </summary>
        private IntelligentReportDataCheckLogic _djck = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// Holds a number string for the view model; it is null until something assigns it.
        /// </summary>
        private string _Tgd_no;
        /// <summary>
        /// Counter that starts at zero for each view-model instance.
        /// </summary>
        private int numDjck = 0;
        /// <summary>
        /// 报关单表
        /// </summary>
        public DataTable m_pBgdHeadValTable;
        /// <summary>
        /// 报关单表体
        /// </summary>
        public DataTable m_pBgdBodyValTable;
        /// <summary>
        /// 运输单表
        /// </summary>
        public DataTable m_pYsdValTable;
        /// <summary>
        /// 发票单表
        /// </summary>
        public DataTable m_pFpdValTable;
        /// <summary>
        /// 装箱单表
        /// </summary>
        public DataTable m_pZxdValTable;
        /// <summary>
        /// 核注清单
        /// </summary>
        public DataTable m_pHhdValTable;
        /// <summary>
        /// 检测信息表
        /// </summary>
        public DataTable m_pJcxxValTable;
        /// <summary>
        /// 查验表
        /// </summary>
        public DataTable m_pCyData;

        /// <summary>
        /// Uses C# string ==, which compares by value and ordinal: two nulls are equal, null
        /// against any string is unequal, and "a" against "A" is unequal.
        /// </summary>
        internal static bool StringEquals(string left, string right)
        {
            return left == right;
        }

        /// <summary>
        /// Hands the value straight to the certification feedback view model; any exception it
        /// raises reaches the caller.
        /// </summary>
        internal static void ProcessCertificationFeedback(CertificationFeedbackViewModel viewModel, string value)
        {
            viewModel.fkxxSCWmDzYzq_cl(value);
        }

        internal static void WriteExceptionLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        /// <summary>
        /// A namespace manager built over this name table can resolve prefixes in XPath against the
        /// same document.
        /// </summary>
        internal static XmlNameTable GetNameTable(XmlDocument doc)
        {
            return doc.NameTable;
        }

        internal static void AddNamespace(XmlNamespaceManager manager, string prefix, string uri)
        {
            manager.AddNamespace(prefix, uri);
        }

        /// <summary>
        /// Returns the first node that matches, or null when nothing matches; prefixes in the XPath
        /// must already be registered in the manager.
        /// </summary>
        internal static XmlNode SelectSingleNode(XmlNode node, string xpath, XmlNamespaceManager manager)
        {
            return node.SelectSingleNode(xpath, manager);
        }

        internal static object GetTabName(ETRIMP_BusinessLogic.Declare declare)
        {
            return declare.TabName;
        }

        /// <summary>
        /// Throws NullReferenceException when value is null.
        /// </summary>
        internal static int GetStringLength(string value)
        {
            return value.Length;
        }

        internal static int GetDeclareNum(ETRIMP_BusinessLogic.Declare declare)
        {
            return declare.Num;
        }

        internal static object GetDeclareDs(ETRIMP_BusinessLogic.Declare declare)
        {
            return declare.Ds;
        }

        /// <summary>
        /// Works for row, column and table collections alike, since they all derive from
        /// InternalDataCollectionBase.
        /// </summary>
        internal static int GetCount(InternalDataCollectionBase collection)
        {
            return collection.Count;
        }

        /// <summary>
        /// Clone copies the schema (columns, constraints) but no rows, giving an empty table that
        /// can take rows of the same shape.
        /// </summary>
        internal static DataTable CloneTable(DataTable table)
        {
            return table.Clone();
        }

        /// <summary>
        /// The filter uses DataColumn expression syntax and the sort names columns with ASC or
        /// DESC, e.g. "Amount &gt; 0" with "Amount DESC"; an empty filter returns all rows.
        /// </summary>
        internal static DataRow[] SelectRows(DataTable table, string filter, string sort)
        {
            return table.Select(filter, sort);
        }

        /// <summary>
        /// Rows from the other table are added, and where a primary key is defined rows with
        /// matching keys are updated in place instead of duplicated.
        /// </summary>
        internal static void MergeTable(DataTable table, DataTable other)
        {
            table.Merge(other);
        }

        internal static void DisposeObject(IDisposable disposable)
        {
            disposable.Dispose();
        }

        /// <summary>
        /// Null elements in the array count as empty strings, so {"A", null, "B"} gives "AB".
        /// </summary>
        internal static string ConcatStrings(string[] values)
        {
            return string.Concat(values);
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
        /// Only valid after MoveNext has returned true; reading before that or after the end throws
        /// InvalidOperationException.
        /// </summary>
        internal static object GetCurrent(IEnumerator enumerator)
        {
            return enumerator.Current;
        }

        /// <summary>
        /// Matches on local name and namespace URI and returns the first such child element, or
        /// null if there is none.
        /// </summary>
        internal static XmlElement GetChildElement(XmlNode node, string localName, string namespaceUri)
        {
            return node[localName, namespaceUri];
        }

        internal static string GetInnerText(XmlNode node)
        {
            return node.InnerText;
        }

        /// <summary>
        /// Clearing XmlResolver first means the load does not fetch external DTDs or entities named
        /// in the file.
        /// </summary>
        internal static void LoadXmlFile(XmlDocument doc, string path)
        {
            doc.XmlResolver = null;
            doc.Load(path);
        }

        /// <summary>
        /// Same as LoadXmlFile but parses an XML string; the resolver is cleared before parsing for
        /// the same reason.
        /// </summary>
        internal static void LoadXmlText(XmlDocument doc, string xml)
        {
            doc.XmlResolver = null;
            doc.LoadXml(xml);
        }

        /// <summary>
        /// Removes every row from every table but keeps the tables, columns and relations.
        /// </summary>
        internal static void ClearDataSet(DataSet ds)
        {
            ds.Clear();
        }

        /// <summary>
        /// DataTable, DataSet and DataView all derive from MarshalByValueComponent, so any of them
        /// can be passed here.
        /// </summary>
        internal static void DisposeComponent(System.ComponentModel.MarshalByValueComponent component)
        {
            component.Dispose();
        }

        internal static bool MoveNext(IEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }

        internal static string ConcatTwo(string first, string second)
        {
            return string.Concat(first, second);
        }

        /// <summary>
        /// This helper and the score helpers after it forward to the check-score object and return
        /// what it returns; any exception or database failure comes back to the caller unchanged.
        /// </summary>
        internal static void UpdateFeedbackFlag(IntelligentBussinessInformationCheckScore score)
        {
            score.Upd_flag_fk();
        }

        internal static void ProcessFplConfig(IntelligentBussinessInformationCheckScore score)
        {
            score.fpl_cfg_cl();
        }

        internal static void ProcessJlfk(IntelligentBussinessInformationCheckScore score, string first, string second)
        {
            score.jlfk_cl(first, second);
        }

        internal static void ProcessJlhx(IntelligentBussinessInformationCheckScore score, string value)
        {
            score.jlhx_cl(value);
        }

        internal static void UpdateXxcxFlag(IntelligentBussinessInformationCheckScore score)
        {
            score.Upd_xxcx_xx_flag();
        }

        internal static void UpdateWuxxErrFlag(IntelligentBussinessInformationCheckScore score)
        {
            score.Upd_wuxx_err_flag();
        }

        internal static object SelectDataSet(IntelligentBussinessInformationCheckScore score, string first, string second)
        {
            return score.Sel_DataSet(first, second);
        }

        internal static IEnumerator GetCollectionEnumerator(InternalDataCollectionBase collection)
        {
            return collection.GetEnumerator();
        }

        internal static object UpdateLj(IntelligentBussinessInformationCheckScore score, string first, string second, string third, string fourth)
        {
            return score.Upd_lj(first, second, third, fourth);
        }

        internal static string[] ToStringArray(List<string> list)
        {
            return list.ToArray();
        }

        /// <summary>
        /// Passes the whole batch of SQL statements in one call; the bool result comes back
        /// unchanged from the score object.
        /// </summary>
        internal static bool ExecuteNonQueryData(IntelligentBussinessInformationCheckScore score, string[] sqls)
        {
            return score.ExecuteNonQueryData(sqls);
        }

        internal static object UpdateLjTshzFbfk(IntelligentBussinessInformationCheckScore score, string first, string second, string third, string fourth, string fifth)
        {
            return score.Upd_lj_tshz_fbfk(first, second, third, fourth, fifth);
        }

        internal static void UpdateRdbgFeedbackInfo(IntelligentBussinessInformationCheckScore score)
        {
            score.RdbgFkUpdInfo();
        }

        internal static object UpdateSqlTabWm(IntelligentBussinessInformationCheckScore score, string first, string second, string third, bool flag)
        {
            return score.Update_sql_tab_wm(first, second, third, flag);
        }

        internal static object DeleteSqlTab(IntelligentBussinessInformationCheckScore score, string first, string second)
        {
            return score.Del_sql_tab(first, second);
        }

        internal static void UpdateUsdHlData(IntelligentBussinessInformationCheckScore score, string value)
        {
            score.UpdateUsd_hlData(value);
        }

        internal static object GetTabMean(ETRIMP_BusinessLogic.Declare declare)
        {
            return declare.TabMean;
        }

        /// <summary>
        /// Pads only when the string is shorter: "AB" with width 5 and '0' gives "AB000", while
        /// "ABCDEF" stays as it is.
        /// </summary>
        internal static string PadRight(string value, int totalWidth, char paddingChar)
        {
            return value.PadRight(totalWidth, paddingChar);
        }

        internal static object SelectShycBgd(IntelligentBussinessInformationCheckScore score)
        {
            return score.Sel_shyc_bgd();
        }

        /// <summary>
        /// Each argument is turned into a string with ToString and null counts as empty, so ("A",
        /// 12, null) gives "A12".
        /// </summary>
        internal static string ConcatThree(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        internal static void InsertShycBgd(IntelligentBussinessInformationCheckScore score, DataTable table)
        {
            score.Ins_shyc_bgd(table);
        }

        internal static void WmUpdateXxcxFlag(IntelligentBussinessInformationCheckScore score)
        {
            score.WM_Upd_xxcx_xx_flag();
        }

        internal static void WmUpdateWuxxErrFlag(IntelligentBussinessInformationCheckScore score)
        {
            score.WM_Upd_wuxx_err_flag();
        }

        internal static void SetDeclareNum(ETRIMP_BusinessLogic.Declare declare, int num)
        {
            declare.Num = num;
        }

        internal static object GetDistinctSbym(IntelligentBussinessInformationCheckScore score)
        {
            return score.Get_distSbym();
        }

        internal static object SelectMsckFeedbackYmno(IntelligentBussinessInformationCheckScore score)
        {
            return score.Sel_msck_fk_ymno();
        }

        internal static object CalculateSbno(IntelligentBussinessInformationCheckScore score, string value)
        {
            return score.Calculation_sbno(value);
        }

        internal static object UpdateMsckFeedbackNo(IntelligentBussinessInformationCheckScore score, string first, string second)
        {
            return score.Upd_msck_fk_no(first, second);
        }

        internal static object GetYsTabCount(IntelligentReportDataCheckLogic logic)
        {
            return logic.Get_ysTab_Count();
        }

        internal static int ToInt(string value)
        {
            return CommonFunctions.ToInt(value);
        }

        internal static void UpdateSbXxbqFlagYd(IntelligentReportDataCheckLogic logic, string first, string second)
        {
            logic.Upd_sb_xxbqflag_yd(first, second);
        }

        internal static object GetBgdNo(hwcksb_info info)
        {
            return info.bgd_no;
        }

        /// <summary>
        /// The format must use {0} for the argument, e.g. "No:{0}" with 7 gives "No:7"; a higher
        /// index throws FormatException.
        /// </summary>
        internal static string FormatString(string format, object arg)
        {
            return string.Format(format, arg);
        }

        internal static int GetBuilderLength(StringBuilder builder)
        {
            return builder.Length;
        }

        /// <summary>
        /// Changes the builder in place and returns that same builder: on "ab,cd," (length 6),
        /// Remove(5, 1) leaves "ab,cd".
        /// </summary>
        internal static StringBuilder RemoveFromBuilder(StringBuilder builder, int startIndex, int length)
        {
            return builder.Remove(startIndex, length);
        }

        internal static void CollectGarbage()
        {
            // Forces a full blocking collection of every generation.
            GC.Collect();
        }

        /// <summary>
        /// Reads from the reader's current position to the end; if the reader is already at the end
        /// it returns an empty string.
        /// </summary>
        internal static string ReadToEnd(TextReader reader)
        {
            return reader.ReadToEnd();
        }

        internal static string ReplaceString(string value, string oldValue, string newValue)
        {
            return value.Replace(oldValue, newValue);
        }

        /// <summary>
        /// Consecutive separators give empty entries: "a,,b" split on ',' gives "a", "", "b".
        /// </summary>
        internal static string[] SplitString(string value, char[] separators)
        {
            return value.Split(separators);
        }

        /// <summary>
        /// Returns -1 when search is not found and 0 when search is empty; this overload compares
        /// using the current culture.
        /// </summary>
        internal static int IndexOfString(string value, string search)
        {
            return value.IndexOf(search);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when startIndex plus length runs past the end, so a
        /// -1 from IndexOfString must be checked first.
        /// </summary>
        internal static string SubstringOf(string value, int startIndex, int length)
        {
            return value.Substring(startIndex, length);
        }

        internal static string SubstringFrom(string value, int startIndex)
        {
            return value.Substring(startIndex);
        }

        internal static object GetControlTableDs(IntelligentBussinessInformationCheckScore score, string value)
        {
            return score.Get_ControlTable_ds(value);
        }

        /// <summary>
        /// The default view is shared by the table, so a sort set on it through SetViewSort applies
        /// to every user of that view.
        /// </summary>
        internal static DataView GetDefaultView(DataTable table)
        {
            return table.DefaultView;
        }

        internal static void SetViewSort(DataView view, string sort)
        {
            view.Sort = sort;
        }

        /// <summary>
        /// Builds a new table holding the view's rows in the view's sort order, e.g. after sorting
        /// on "bgd_no ASC".
        /// </summary>
        internal static DataTable ViewToTable(DataView view)
        {
            return view.ToTable();
        }

        /// <summary>
        /// Removes all rows but keeps the columns, so the table can be filled again with the same
        /// schema.
        /// </summary>
        internal static void ClearTable(DataTable table)
        {
            table.Clear();
        }

        internal static string GetColumnName(DataColumn column)
        {
            return column.ColumnName;
        }

        internal static string GetTableName(DataTable table)
        {
            return table.TableName;
        }

        /// <summary>
        /// Throws ArgumentException if the column does not exist, and fails if the value cannot be
        /// converted to the column's type.
        /// </summary>
        internal static void SetRowValue(DataRow row, string columnName, object value)
        {
            row[columnName] = value;
        }

        internal static DataRow[] SelectRows(DataTable table, string filter)
        {
            return table.Select(filter);
        }

        /// <summary>
        /// Throws DivideByZeroException when divisor is 0; e.g. 10 / 4 gives 2.5.
        /// </summary>
        internal static decimal Divide(decimal dividend, decimal divisor)
        {
            return dividend / divisor;
        }

        internal static decimal Multiply(decimal first, decimal second)
        {
            return first * second;
        }

        /// <summary>
        /// The mode decides midpoints: 2.345 to 2 places gives 2.35 with AwayFromZero and 2.34 with
        /// ToEven.
        /// </summary>
        internal static decimal RoundDecimal(decimal value, int decimals, MidpointRounding mode)
        {
            return Math.Round(value, decimals, mode);
        }

        internal static object GetCmcodeInfo()
        {
            return GlobalSystemParam.DTCmcodeInfo;
        }

        internal static decimal ToDecimal(string value)
        {
            return CommonFunctions.ToDecimal(value);
        }

        internal static bool NotEqual(decimal first, decimal second)
        {
            return first != second;
        }

        internal static int UpdateBafbFpl(IntelligentBussinessInformationCheckScore score, decimal value, string key)
        {
            return score.Upd_bafb_fpl(value, key);
        }

        internal static int InsertBafb(IntelligentBussinessInformationCheckScore score, decimal value, string key)
        {
            return score.Ins_bafb(value, key);
        }

        /// <summary>
        /// Commits any values proposed since BeginEdit; with no edit in progress nothing changes.
        /// </summary>
        internal static void EndRowEdit(DataRow row)
        {
            row.EndEdit();
        }

        /// <summary>
        /// Returns null rather than throwing when no column has that name.
        /// </summary>
        internal static DataColumn GetColumn(DataColumnCollection columns, string name)
        {
            return columns[name];
        }

        internal static void SetColumnName(DataColumn column, string name)
        {
            column.ColumnName = name;
        }

        /// <summary>
        /// Throws ArgumentException when no column with that name exists.
        /// </summary>
        internal static void RemoveColumn(DataColumnCollection columns, string name)
        {
            columns.Remove(name);
        }

        /// <summary>
        /// Turns a type handle into the Type object that AddColumn needs for the column's data
        /// type.
        /// </summary>
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Throws DuplicateNameException if the table already has a column with that name.
        /// </summary>
        internal static DataColumn AddColumn(DataColumnCollection columns, string name, Type type)
        {
            return columns.Add(name, type);
        }

        internal static object GetRowValue(DataRow row, int index)
        {
            return row[index];
        }

        internal static object AddLink(IntelligentBussinessInformationCheckScore score, DataTable table)
        {
            return score.AddLink(table);
        }

        internal static object AddValueLink(IntelligentBussinessInformationCheckScore score, DataRow row)
        {
            return score.AddValueLink(row);
        }

        /// <summary>
        /// Throws IndexOutOfRangeException when index is outside 0 to Count - 1.
        /// </summary>
        internal static DataColumn GetColumnAt(DataColumnCollection columns, int index)
        {
            return columns[index];
        }

        internal static string ConcatFour(string first, string second, string third, string fourth)
        {
            return string.Concat(first, second, third, fourth);
        }

        /// <summary>
        /// Marks every row Unchanged and drops rows marked Deleted, so after this GetChanges finds
        /// nothing for the table.
        /// </summary>
        internal static void AcceptTableChanges(DataTable table)
        {
            table.AcceptChanges();
        }

        internal static bool ContainsTable(DataTableCollection tables, string name)
        {
            return tables.Contains(name);
        }

        internal static void UpdateSysInf(IntelligentBussinessInformationCheckScore score, string first, string second, string third)
        {
            score.Upd_sysInf(first, second, third);
        }

        /// <summary>
        /// Returns an empty string when the special folder does not exist on the machine.
        /// </summary>
        internal static string GetFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        internal static object ReturnField(DeclarationDataLogic logic, string value, bool flag)
        {
            return logic.ReturnField(value, flag);
        }

        internal static object ReturnFieldWM(DeclarationDataLogic logic, string value, bool flag, string extra)
        {
            return logic.ReturnFieldWM(value, flag, extra);
        }

        /// <summary>
        /// Throws IndexOutOfRangeException when index is not less than the string's length.
        /// </summary>
        internal static char GetCharAt(string value, int index)
        {
            return value[index];
        }

        internal static Type GetColumnDataType(DataColumn column)
        {
            return column.DataType;
        }
    }
}
