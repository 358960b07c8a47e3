/*
 * Most of these static helpers take loosely typed object arguments, cast them to a concrete type
 * and forward to one member. They cover string work, file and directory checks, DataSet
 * navigation, XML loading and querying, enumerator stepping, and calls into the business-logic and
 * Declare classes. No state is shared, so the caller supplies the order: load an XmlDocument and
 * add prefixes to a manager built from its NameTable before SelectSingleNode, and get true from
 * MoveNext before reading GetCurrent. A wrong runtime type throws InvalidCastException, and a null
 * target throws NullReferenceException.
 */
using FeedBackClassLibrary = TalviFen.BizLogic;
using IntelligentBussinessInformationCheckScore = TalviFen.BizLogic;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// string.Contains(string) is ordinal and case-sensitive, so "ABC" does not contain "b"; a
        /// null o throws ArgumentNullException.
        /// </summary>
        internal static bool StringContains(object e, object o)
        {
            return ((string)e).Contains((string)o);
        }
        /// <summary>
        /// Uses the string operator, so two separate instances with the same characters compare
        /// equal and count as not different.
        /// </summary>
        internal static bool StringNotEquals(object e, object o)
        {
            return (string)e != (string)o;
        }
        internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }
        /// <summary>
        /// Expects an AppDomain, normally the object returned by GetCurrentDomain, and yields its
        /// base directory as object.
        /// </summary>
        internal static object GetBaseDirectory(object e)
        {
            return ((AppDomain)e).BaseDirectory;
        }
        /// <summary>
        /// Directory.Exists returns false instead of throwing for a null, empty or inaccessible
        /// path.
        /// </summary>
        internal static bool DirectoryExists(object e)
        {
            return Directory.Exists((string)e);
        }
        internal static int GetStringListCount(object e)
        {
            return ((List<string>)e).Count;
        }
        /// <summary>
        /// The result keeps the leading dot, so "a.xml" gives ".xml"; a name without an extension
        /// gives an empty string.
        /// </summary>
        internal static object GetExtension(object e)
        {
            return Path.GetExtension((string)e);
        }
        /// <summary>
        /// When o is true the contents are removed recursively; when false, a non-empty directory
        /// throws IOException.
        /// </summary>
        internal static void DeleteDirectory(object e, bool o)
        {
            Directory.Delete((string)e, o);
        }
        internal static object GetTables(object e)
        {
            return ((DataSet)e).Tables;
        }
        /// <summary>
        /// Positional lookup; an index outside 0..Count-1 throws rather than returning null.
        /// </summary>
        internal static object GetTableAt(object e, int o)
        {
            return ((DataTableCollection)e)[o];
        }
        internal static object GetRows(object e)
        {
            return ((DataTable)e).Rows;
        }
        internal static object GetRowAt(object e, int o)
        {
            return ((DataRowCollection)e)[o];
        }
        internal static object GetRowValue(object e, object o)
        {
            // A missing column name throws ArgumentException, and a database null comes back as
            // DBNull.Value, not null.
            return ((DataRow)e)[(string)o];
        }
        internal static void UpdateSysInfMdtFlag(object e, object o, object t)
        {
            ((IntelligentBussinessInformationCheckScore)e).Upd_sysinf_mdtFlag((string)o, (string)t);
        }
        internal static object TrimString(object e)
        {
            return ((string)e).Trim();
        }
        internal static object ConcatObjects(object e)
        {
            // The object[] overload treats null elements as empty, so { "a", null, 3 } yields
            // "a3".
            return string.Concat((object[])e);
        }
        internal static int SelectTabCount(object e, object o, object t)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Sel_TabCount((string)o, (string)t);
        }
        internal static int InsertBafbWithType(object e, decimal o, object t, object u)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Ins_bafb(o, (string)t, (string)u);
        }
        internal static void UpdateKzlx(object e)
        {
            ((PlatformProcessing)e).UpdateKzlx();
        }
        internal static void SetFklxFkym(object e, object o, object t)
        {
            ((IntelligentBussinessInformationCheckScore)e).Set_fklx_fkym((string)o, (string)t);
        }
        internal static void FkUpdateShxyNo(object e, object o)
        {
            ((IntelligentBussinessInformationCheckScore)e).Fk_UpdateShxy_No((string)o);
        }
        internal static object GetTableByName(object e, object o)
        {
            // Unlike the positional indexer, lookup by name returns null when no table matches.
            return ((DataTableCollection)e)[(string)o];
        }
        internal static object GetColumns(object e)
        {
            return ((DataTable)e).Columns;
        }
        internal static bool ColumnsContain(object e, object o)
        {
            // Lets callers check a column before GetColumnByName or RemoveColumn, which misbehave
            // on a missing name.
            return ((DataColumnCollection)e).Contains((string)o);
        }
        internal static void UpdateCbJc(object e, object o, object t)
        {
            ((IntelligentBussinessInformationCheckScore)e).UpdCbJc((string)o, (string)t);
        }
        internal static bool CheckWzhqy(object e)
        {
            return ((IntelligentBussinessInformationCheckScore)e).wzhqy_check();
        }
        internal static object ReadSystemMessageData(object e)
        {
            return ((IntelligentBussinessInformationCheckScore)e).ReadSystemMessageData();
        }
        internal static bool SaveYcsbFkValue(object e, bool o, object t)
        {
            return ((OptionXMLManager)e).SaveYcsbFKValue(o, (string)t);
        }
        /// <summary>
        /// DataTableCollection, DataColumnCollection and DataRowCollection all derive from
        /// InternalDataCollectionBase, so this one count helper serves each of them.
        /// </summary>
        internal static int GetCollectionCount(object e)
        {
            return ((InternalDataCollectionBase)e).Count;
        }
        internal static bool TablesContain(object e, object o)
        {
            return ((DataTableCollection)e).Contains((string)o);
        }
        internal static object ConcatStrings(object e)
        {
            // The runtime array must be string[]; an object[] throws InvalidCastException even
            // when it holds only strings.
            return string.Concat((string[])e);
        }
        internal static int GetStringLength(object e)
        {
            // Counts UTF-16 code units, not visible characters.
            return ((string)e).Length;
        }
        internal static void UpdateSysInf(object e, object o, object t, object u)
        {
            ((IntelligentBussinessInformationCheckScore)e).Upd_sysInf((string)o, (string)t, (string)u);
        }
        internal static object GetNameTable(object e)
        {
            // The manager passed to SelectSingleNode should be built from this NameTable so that
            // its names match the document's.
            return ((XmlDocument)e).NameTable;
        }
        internal static void AddNamespace(object e, object o, object t)
        {
            ((XmlNamespaceManager)e).AddNamespace((string)o, (string)t);
        }
        internal static object SelectSingleNode(object e, object o, object t)
        {
            // Returns null when nothing matches; an XPath prefix not registered in the manager
            // throws.
            return ((XmlNode)e).SelectSingleNode((string)o, (XmlNamespaceManager)t);
        }
        internal static object GetTabName(object e)
        {
            return ((Declare)e).TabName;
        }
        internal static int GetNum(object e)
        {
            return ((Declare)e).Num;
        }
        internal static object GetDeclareDataSet(object e)
        {
            return ((Declare)e).Ds;
        }
        internal static object CloneTable(object e)
        {
            // Copies columns and constraints but no rows, giving an empty table with the same
            // schema that MergeTable can fill.
            return ((DataTable)e).Clone();
        }
        internal static object SelectRowsSorted(object e, object o, object t)
        {
            // o is a filter expression and t a sort order such as "ColA DESC"; the result is a
            // DataRow array, not a new table.
            return ((DataTable)e).Select((string)o, (string)t);
        }
        internal static void MergeTable(object e, object o)
        {
            ((DataTable)e).Merge((DataTable)o);
        }
        internal static void DisposeObject(object e)
        {
            ((IDisposable)e).Dispose();
        }
        internal static object ConcatThree(object e, object o, object t)
        {
            // Null arguments count as empty strings, so ("a", null, "c") gives "ac".
            return string.Concat((string)e, (string)o, (string)t);
        }
        internal static object GetChildNodes(object e)
        {
            return ((XmlNode)e).ChildNodes;
        }
        internal static object GetNodeEnumerator(object e)
        {
            return ((XmlNodeList)e).GetEnumerator();
        }
        internal static object GetCurrent(object e)
        {
            // Valid only after MoveNext has returned true; reading it before that or after the end
            // throws.
            return ((IEnumerator)e).Current;
        }
        internal static object GetChildElement(object e, object o, object t)
        {
            // Returns the first child element with this local name and namespace URI, or null when
            // none exists.
            return ((XmlNode)e)[(string)o, (string)t];
        }
        internal static object GetInnerText(object e)
        {
            // Concatenates the text of every descendant node, not just the node's own text.
            return ((XmlNode)e).InnerText;
        }
        internal static bool FileExists(object e)
        {
            // File.Exists returns false for null, invalid or inaccessible paths instead of
            // throwing.
            return File.Exists((string)e);
        }
        internal static void LoadXmlFile(object e, object o)
        {
            ((XmlDocument)e).Load((string)o);
        }
        internal static void LoadXmlString(object e, object o)
        {
            ((XmlDocument)e).LoadXml((string)o);
        }
        internal static void ClearDataSet(object e)
        {
            ((DataSet)e).Clear();
        }
        internal static void DisposeComponent(object e)
        {
            ((MarshalByValueComponent)e).Dispose();
        }
        internal static bool MoveNext(object e)
        {
            // Returns false once past the last item; the same enumerator cannot be restarted
            // through these helpers.
            return ((IEnumerator)e).MoveNext();
        }
        internal static void UpdateFlagFk(object e)
        {
            ((FeedBackClassLibrary)e).Upd_flag_fk();
        }
        internal static void ProcessFplCfg(object e)
        {
            ((FeedBackClassLibrary)e).fpl_cfg_cl();
        }
        internal static void ProcessJlfk(object e, object o, object t)
        {
            ((FeedBackClassLibrary)e).jlfk_cl((string)o, (string)t);
        }
        internal static void ProcessJlhx(object e, object o)
        {
            ((FeedBackClassLibrary)e).jlhx_cl((string)o);
        }
        internal static void UpdateXxcxXxFlag(object e)
        {
            ((FeedBackClassLibrary)e).Upd_xxcx_xx_flag();
        }
        internal static void UpdateWuxxErrFlag(object e)
        {
            ((FeedBackClassLibrary)e).Upd_wuxx_err_flag();
        }
        internal static object SelectDataSet(object e, object o, object t)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Sel_DataSet((string)o, (string)t);
        }
        internal static object GetCollectionEnumerator(object e)
        {
            // Walks rows, columns or tables depending on which DataSet collection is passed.
            return ((InternalDataCollectionBase)e).GetEnumerator();
        }
        internal static object UpdateLj(object e, object o, object t, object u, object v)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Upd_lj((string)o, (string)t, (string)u, (string)v);
        }
        internal static object StringListToArray(object e)
        {
            // Copies the current items, so later changes to the list do not reach the returned
            // array.
            return ((List<string>)e).ToArray();
        }
        internal static bool ExecuteNonQueryData(object e, object o)
        {
            // Needs a runtime string[], as produced by StringListToArray.
            return ((FeedBackClassLibrary)e).ExecuteNonQueryData((string[])o);
        }
        internal static object UpdateLjTshzFbfk(object e, object o, object t, object u, object v, object w)
        {
            return ((FeedBackClassLibrary)e).Upd_lj_tshz_fbfk((string)o, (string)t, (string)u, (string)v, (string)w);
        }
        internal static void RdbgFkUpdInfo(object e)
        {
            ((FeedBackClassLibrary)e).RdbgFkUpdInfo();
        }
        internal static object DeleteSqlTab(object e, object o)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Del_sql_tab((string)o);
        }
        internal static void UpdateUsdHlData(object e, object o)
        {
            ((FeedBackClassLibrary)e).UpdateUsd_hlData((string)o);
        }
        internal static object GetTabMean(object e)
        {
            return ((Declare)e).TabMean;
        }
        internal static object PadRight(object e, int o, char t)
        {
            // Pads on the right up to total length o, so ("ab", 5, '0') gives "ab000"; when o is
            // not more than the length the string is unchanged.
            return ((string)e).PadRight(o, t);
        }
        internal static object AppendString(object e, object o)
        {
            // Returns the same builder, so further appends can be chained on the result.
            return ((StringBuilder)e).Append((string)o);
        }
        internal static object SelectShycBgd(object e)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Sel_shyc_bgd();
        }
        internal static void InsertShycBgd(object e, object o)
        {
            ((IntelligentBussinessInformationCheckScore)e).Ins_shyc_bgd((DataTable)o);
        }
        internal static void WmUpdateXxcxXxFlag(object e)
        {
            ((FeedBackClassLibrary)e).WM_Upd_xxcx_xx_flag();
        }
        internal static void WmUpdateWuxxErrFlag(object e)
        {
            ((FeedBackClassLibrary)e).WM_Upd_wuxx_err_flag();
        }
        internal static void SetNum(object e, int o)
        {
            ((Declare)e).Num = o;
        }
        internal static object GetDistSbym(object e)
        {
            return ((FeedBackClassLibrary)e).Get_distSbym();
        }
        internal static object SelectMsckFkYmNo(object e)
        {
            return ((FeedBackClassLibrary)e).Sel_msck_fk_ymno();
        }
        internal static object CalculateSbNo(object e, object o)
        {
            return ((FeedBackClassLibrary)e).Calculation_sbno((string)o);
        }
        internal static object UpdateMsckFkNo(object e, object o, object t)
        {
            return ((FeedBackClassLibrary)e).Upd_msck_fk_no((string)o, (string)t);
        }
        internal static void CollectGarbage()
        {
            // Forces an immediate, blocking collection of all generations.
            GC.Collect();
        }
        internal static object ReadToEnd(object e)
        {
            // Reads from the current position to the end without closing the reader.
            return ((TextReader)e).ReadToEnd();
        }
        internal static object ReplaceString(object e, object o, object t)
        {
            // Replaces every occurrence ordinally; a null t deletes o, and an empty o throws
            // ArgumentException.
            return ((string)e).Replace((string)o, (string)t);
        }
        internal static object SplitString(object e, object o)
        {
            // Splits on any listed character, and adjacent separators give empty entries, so
            // "a,,b" becomes "a", "", "b".
            return ((string)e).Split((char[])o);
        }
        internal static int IndexOfString(object e, object o)
        {
            // The string overload compares culture-sensitively and returns -1 when o is absent; an
            // empty o returns 0.
            return ((string)e).IndexOf((string)o);
        }
        internal static object SubstringFrom(object e, int o)
        {
            // An index equal to the length gives ""; a larger or negative one, such as -1 passed
            // from a failed IndexOfString, throws ArgumentOutOfRangeException.
            return ((string)e).Substring(o);
        }
        internal static object SelectRows(object e, object o)
        {
            // Filter-only overload of Select, with no sort expression.
            return ((DataTable)e).Select((string)o);
        }
        internal static decimal ToDecimal(object e)
        {
            return CommonFunctions.ToDecimal((string)e);
        }
        internal static bool DecimalNotEquals(decimal e, decimal o)
        {
            // Decimal equality ignores scale, so 1.0m and 1.00m count as equal and this returns
            // false.
            return e != o;
        }
        internal static int UpdateBafbFpl(object e, decimal o, object t)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Upd_bafb_fpl(o, (string)t);
        }
        internal static int InsertBafb(object e, decimal o, object t)
        {
            return ((IntelligentBussinessInformationCheckScore)e).Ins_bafb(o, (string)t);
        }
        internal static void EndRowEdit(object e)
        {
            ((DataRow)e).EndEdit();
        }
        internal static object FormatString(object e, object o)
        {
            // Only {0} is filled, from o; a format with {1} or higher throws FormatException.
            return string.Format((string)e, o);
        }
        internal static int GetBuilderLength(object e)
        {
            return ((StringBuilder)e).Length;
        }
        internal static object RemoveFromBuilder(object e, int o, int t)
        {
            // Used to trim a tail: for "a,b," of length 4, Remove(3, 1) leaves "a,b".
            return ((StringBuilder)e).Remove(o, t);
        }
        internal static object GetColumnByName(object e, object o)
        {
            // Returns null when no column has this name.
            return ((DataColumnCollection)e)[(string)o];
        }
        internal static void SetColumnName(object e, object o)
        {
            ((DataColumn)e).ColumnName = (string)o;
        }
        internal static void RemoveColumn(object e, object o)
        {
            ((DataColumnCollection)e).Remove((string)o);
        }
        internal static object AddColumn(object e, object o, Type t)
        {
            // Returns the newly created column; a duplicate name throws DuplicateNameException.
            return ((DataColumnCollection)e).Add((string)o, t);
        }
        internal static void SetRowValue(object e, object o, object t)
        {
            ((DataRow)e)[(string)o] = t;
        }
        internal static object GetRowValueAt(object e, int o)
        {
            // Reads by column position, the counterpart of the name-based GetRowValue.
            return ((DataRow)e)[o];
        }
        internal static object AddLink(object e, object o)
        {
            return ((IntelligentBussinessInformationCheckScore)e).AddLink((DataTable)o);
        }
        internal static object AddValueLink(object e, object o)
        {
            return ((IntelligentBussinessInformationCheckScore)e).AddValueLink((DataRow)o);
        }
        internal static object GetColumnAt(object e, int o)
        {
            // Positional column lookup; an index outside 0..Count-1 throws.
            return ((DataColumnCollection)e)[o];
        }
    }
}
