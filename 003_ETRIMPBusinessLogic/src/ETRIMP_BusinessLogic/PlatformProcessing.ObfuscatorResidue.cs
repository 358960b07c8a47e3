/*
 * Provides static helpers for PlatformProcessing: a static constructor that sets up shared
 * data-access and declaration objects, selectors and per-group summaries for LINQ grouping over
 * import details, join and filter helpers for DataRow pairs, and a long run of thin wrappers that
 * forward to string, path, file, registry, process and DataSet calls. The summaries create their
 * Func delegates once, keep them in static fields, and then sum two per-item values over each
 * group. The join helpers pair two rows, or a row with a CommodityCode, keep the pairs whose
 * fields match, and project the values they need. Every wrapper takes and returns object and casts
 * inside, so an argument of the wrong type fails with InvalidCastException at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ETRIMP_Common;
using System.Web.Script.Serialization;
using System.IO;
using Entities;
using DetailEntities;
using System.Diagnostics;
using HtmlAgilityPack;
using System.Data.SqlClient;
using Microsoft.Win32;
namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// Runs once, before any static member is first used; the parameterless call comes first,
        /// then the shared DataOperate, DataOperationFunctions and DeclarationDataBusinessLogic
        /// instances are created, and VHHGdLoogk is set to null last.
        /// </summary>
        static PlatformProcessing()
        {
            cxuwWbmif1HXQcwAvPF();
            commonDataOperate = new EvmeBex.DataOperate();
            dataFunctions = new EvmeBex.DataOperationFunctions();
            xtaiDeclarationLogic = new DeclarationDataBusinessLogic();
            VHHGdLoogk = null;
        }

        #region 合并转换
        private static decimal SelectFirstValue0(object c) { return iMJLgAmvdH27wqiuQpa(c); }

        private static string SelectGroupKey1(object c) { return (string)POEfG1m4LawcHaC7ZS6(c); }

        /// <summary>
        /// Returns the group with two totals, the sums of SelectFirstValue1 and SelectSecondValue1
        /// over its items; for example, two items with first values 3 and 4 and second values 1.5
        /// and 2 give 7 and 3.5. Each delegate is built on the first call and reused from its
        /// static field for every later group.
        /// </summary>
        private static bs<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal> SummarizeGroup1(System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails> c)
        {
            if (IElRgQEfKP == null)
            {
                IElRgQEfKP = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectFirstValue1);
            }
            decimal firstSum = c.Sum(IElRgQEfKP);
            if (DbRRpWlwOO == null)
            {
                DbRRpWlwOO = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectSecondValue1);
            }
            return new bs<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal>(c, firstSum, c.Sum(DbRRpWlwOO));
        }

        private static string SelectGroupKey2(object c) { return (string)POEfG1m4LawcHaC7ZS6(c); }

        /// <summary>
        /// Same totals as SummarizeGroup1, but the delegates are cached in a separate pair of
        /// static fields.
        /// </summary>
        private static bs<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal> SummarizeGroup2(System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails> c)
        {
            if (eDNRINqCGa == null)
            {
                eDNRINqCGa = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectFirstValue2);
            }
            decimal firstSum = c.Sum(eDNRINqCGa);
            if (so3RyoBQVB == null)
            {
                so3RyoBQVB = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectSecondValue2);
            }
            return new bs<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal>(c, firstSum, c.Sum(so3RyoBQVB));
        }

        /// <summary>
        /// The key joins two per-item strings with string.Concat, which treats null as empty, so
        /// parts "A" and null give the key "A".
        /// </summary>
        private static string SelectCombinedKey1(object c) { return (string)ConcatStrings(sNJIWmmFERUM8kvQ6Kf(c), EstBLemVmftxxhCx36M(c)); }

        /// <summary>
        /// Besides the two sums, takes zyfp_no and cmname from the group's first item only, so
        /// other items with different values in those fields are not reflected in the result.
        /// </summary>
        private static bp<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal, string, string> SummarizeGroupWithInfo1(System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails> c)
        {
            if (RnWRcJL7J6 == null)
            {
                RnWRcJL7J6 = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectFirstValue3);
            }
            decimal firstSum = c.Sum(RnWRcJL7J6);
            if (sSfRJhmCwa == null)
            {
                sSfRJhmCwa = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectSecondValue3);
            }
            return new bp<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal, string, string>(c, firstSum, c.Sum(sSfRJhmCwa), c.FirstOrDefault().zyfp_no, c.FirstOrDefault().cmname);
        }

        private static string SelectCombinedKey2(object c) { return (string)ConcatStrings(sNJIWmmFERUM8kvQ6Kf(c), EstBLemVmftxxhCx36M(c)); }

        private static bp<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal, string, string> SummarizeGroupWithInfo2(System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails> c)
        {
            if (GWqReaoqfx == null)
            {
                GWqReaoqfx = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectFirstValue4);
            }
            decimal firstSum = c.Sum(GWqReaoqfx);
            if (JWtRAr5Epa == null)
            {
                JWtRAr5Epa = new Func<Entities.MatchingDocuments.ImportDetails, decimal>(SelectSecondValue4);
            }
            return new bp<System.Linq.IGrouping<string, Entities.MatchingDocuments.ImportDetails>, decimal, decimal, string, string>(c, firstSum, c.Sum(JWtRAr5Epa), c.FirstOrDefault().zyfp_no, c.FirstOrDefault().cmname);
        }

        /// <summary>
        /// All four numbered pairs forward to the same two helpers, so every summary above produces
        /// the same kind of totals; they differ only in which cached fields hold their delegates.
        /// </summary>
        private static decimal SelectFirstValue1(object c) { return iMJLgAmvdH27wqiuQpa(c); }
        private static decimal SelectSecondValue1(object c) { return S48y9cmPCPcou20qZnd(c); }
        private static decimal SelectFirstValue2(object c) { return iMJLgAmvdH27wqiuQpa(c); }
        private static decimal SelectSecondValue2(object c) { return S48y9cmPCPcou20qZnd(c); }
        private static decimal SelectFirstValue3(object c) { return iMJLgAmvdH27wqiuQpa(c); }
        private static decimal SelectSecondValue3(object c) { return S48y9cmPCPcou20qZnd(c); }
        private static decimal SelectFirstValue4(object c) { return iMJLgAmvdH27wqiuQpa(c); }
        private static decimal SelectSecondValue4(object c) { return S48y9cmPCPcou20qZnd(c); }
        #endregion

        #region 转换
        /// <summary>
        /// Reads one string column, whose name comes from the resource lookup, and passes the value
        /// through OPpY6RQmDOPrusE5enm; Field&lt;string&gt; gives null for DBNull and throws if the
        /// column is absent.
        /// </summary>
        private static string SelectRowField1(object c) { return (string)OPpY6RQmDOPrusE5enm(((DataRow)c).Field<string>((string)DecryptString(26830))); }
        private static string SelectRowField2(object c) { return (string)OPpY6RQmDOPrusE5enm(((DataRow)c).Field<string>((string)DecryptString(26830))); }

        /// <summary>
        /// Builds the candidate pair for a join; arguments that are not DataRow fail at the cast.
        /// </summary>
        private static bi<System.Data.DataRow, System.Data.DataRow> PairRows(object c, object d) { return new bi<System.Data.DataRow, System.Data.DataRow>((System.Data.DataRow)c, (System.Data.DataRow)d); }

        /// <summary>
        /// Compares a column of the first row with a different column of the second using string
        /// ==, which is ordinal, so two rows whose values are both null also count as a match.
        /// </summary>
        private static bool RowsMatch(bi<System.Data.DataRow, System.Data.DataRow> c)
        {
            return c.dt1.Field<string>(StringResources.HiddenStrings.Get(2296806)) == c.dt2.Field<string>(StringResources.HiddenStrings.Get(35750));
        }

        /// <summary>
        /// Keeps the first row whole and takes two string columns from the second; the first of
        /// these column names is the same one that SelectRowField3 reads.
        /// </summary>
        private static bj<System.Data.DataRow, string, string> ProjectRowPair(bi<System.Data.DataRow, System.Data.DataRow> c)
        {
            return new bj<System.Data.DataRow, string, string>(c.dt1, c.dt2.Field<string>(StringResources.HiddenStrings.Get(34724)), c.dt2.Field<string>(StringResources.HiddenStrings.Get(36162)));
        }

        private static string SelectRowField3(object c) { return (string)OPpY6RQmDOPrusE5enm(((DataRow)c).Field<string>((string)DecryptString(34724))); }

        private static string SelectText(object c) { return (string)R1APX4mj4w5wfUXIBxX(c); }

        private static bi<System.Data.DataRow, Entities.CommodityCode> PairRowWithCommodity(object c, object d) { return new bi<System.Data.DataRow, Entities.CommodityCode>((System.Data.DataRow)c, (Entities.CommodityCode)d); }

        /// <summary>
        /// A pair applies only when the commodity flag equals the looked-up value and the row's
        /// date lies between st_date and end_date, both bounds inclusive, so a row dated exactly on
        /// end_date still matches. A DBNull date makes Field&lt;DateTime&gt; throw instead of
        /// rejecting the pair.
        /// </summary>
        private static bool CommodityCodeApplies(bi<System.Data.DataRow, Entities.CommodityCode> c)
        {
            c.dt1.Field<DateTime>(StringResources.HiddenStrings.Get(35732));
            return c.dt2.flag == StringResources.HiddenStrings.Get(2289644)
                && c.dt1.Field<DateTime>(StringResources.HiddenStrings.Get(35732)) >= c.dt2.st_date
                && c.dt1.Field<DateTime>(StringResources.HiddenStrings.Get(35732)) <= c.dt2.end_date;
        }

        /// <summary>
        /// Cuts zssl_set to its first two characters: "13%" becomes "13", while "9" is kept as is;
        /// a null zssl_set throws when Length is read.
        /// </summary>
        private static bt<System.Data.DataRow, string, string, string, decimal> ProjectCommodity(bi<System.Data.DataRow, Entities.CommodityCode> c) { return new bt<System.Data.DataRow, string, string, string, decimal>(c.dt1, c.dt2.cmname, c.dt2.cmunit, c.dt2.zssl_set.Length > 2 ? c.dt2.zssl_set.Substring(0, 2) : c.dt2.zssl_set, c.dt2.cmtsl); }
        #endregion

        #region 通用调用
        /// <summary>
        /// Returns the text stored under the integer id in StringResources.HiddenStrings; the row
        /// helpers above take their column names from the same table.
        /// </summary>
        internal static object DecryptString(int c) { return StringResources.HiddenStrings.Get(c); }

        internal static object GetMinimumVersion() { return ETRIMP_Common.GlobalSystemParam.MinimumVersion; }

        internal static bool StringContains(object c, object d) { return ((string)c).Contains((string)d); }

        /// <summary>
        /// IndexOf(string) compares using the current culture and returns -1 when d is absent,
        /// whereas StringContains is ordinal.
        /// </summary>
        internal static int StringIndexOf(object c, object d) { return ((string)c).IndexOf((string)d); }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when d is negative or d + g runs past the end of the
        /// string.
        /// </summary>
        internal static object StringSubstring(object c, int d, int g) { return ((string)c).Substring(d, g); }

        /// <summary>
        /// Version compares each component as a number, so 1.2 &lt; 1.10 is true even though the
        /// text "1.2" sorts after "1.10".
        /// </summary>
        internal static bool VersionLessThan(object c, object d) { return (Version)c < (Version)d; }

        internal static object StringSplit(object c, object d) { return ((string)c).Split((char[])d); }

        internal static object GetCopyTssbVersion() { return ETRIMP_Common.GlobalSystemParam.CopyTssbVersiion; }

        internal static bool VersionGreaterThan(object c, object d) { return (Version)c > (Version)d; }

        internal static int StringLength(object c) { return ((string)c).Length; }

        internal static object GetCurrentDomain() { return AppDomain.CurrentDomain; }

        internal static object GetBaseDirectory(object c) { return ((AppDomain)c).BaseDirectory; }

        internal static object ConcatStrings(object c, object d) { return string.Concat((string)c, (string)d); }

        internal static object CombinePath4(object c, object d, object g, object i) { return Path.Combine((string)c, (string)d, (string)g, (string)i); }

        internal static object CombinePath2(object c, object d) { return Path.Combine((string)c, (string)d); }

        /// <summary>
        /// g is the overwrite flag; with false, an existing destination file makes File.Copy throw
        /// IOException.
        /// </summary>
        internal static void CopyFile(object c, object d, bool g) { File.Copy((string)c, (string)d, g); }

        internal static bool FileExists(object c) { return File.Exists((string)c); }

        internal static void WriteExceptionLog(object c, object d) { ETRIMP_Common.CommonFunctions.WriteExceptionLog((Exception)c, (string)d); }

        internal static object CombinePath3(object c, object d, object g) { return Path.Combine((string)c, (string)d, (string)g); }

        internal static bool DirectoryExists(object c) { return Directory.Exists((string)c); }

        /// <summary>
        /// Returns the DirectoryInfo, and does not fail when the directory already exists.
        /// </summary>
        internal static object CreateDirectory(object c) { return Directory.CreateDirectory((string)c); }

        /// <summary>
        /// OpenSubKey returns null when the subkey does not exist, and g asks for write access;
        /// CloseRegistryKey releases the key it returns.
        /// </summary>
        internal static object OpenRegistrySubKey(object c, object d, bool g) { return ((RegistryKey)c).OpenSubKey((string)d, g); }

        internal static void SetRegistryValue(object c, object d, object g) { ((RegistryKey)c).SetValue((string)d, g); }

        internal static void CloseRegistryKey(object c) { ((RegistryKey)c).Close(); }

        internal static void DeleteFile(object c) { File.Delete((string)c); }

        internal static bool IsNullOrEmpty(object c) { return string.IsNullOrEmpty((string)c); }

        internal static object GetDataScalar(object c, object d) { return ((EvmeBex.DataOperate)c).GetDataScalar((string)d); }

        internal static object GetDataScalarL(object c, object d, object g, object i) { return ((EvmeBex.DataOperate)c).DataScalar_L((string)d, (string)g, (string)i); }

        /// <summary>
        /// Calls Equals on c, so a null c throws; StringsEqual further down uses == and accepts
        /// null on either side.
        /// </summary>
        internal static bool StringEquals(object c, object d) { return ((string)c).Equals((string)d); }

        /// <summary>
        /// Returns every process on the local machine; GetProcessName and KillProcess then take
        /// single elements of that array.
        /// </summary>
        internal static object GetProcesses() { return Process.GetProcesses(); }

        internal static object GetProcessName(object c) { return ((Process)c).ProcessName; }

        internal static void KillProcess(object c) { ((Process)c).Kill(); }

        /// <summary>
        /// d is a file path, and the return value reports which XmlReadMode was used to load it.
        /// </summary>
        internal static XmlReadMode ReadXml(object c, object d) { return ((DataSet)c).ReadXml((string)d); }

        internal static object GetTables(object c) { return ((DataSet)c).Tables; }

        /// <summary>
        /// Serves both table and row collections, because both derive from
        /// InternalDataCollectionBase.
        /// </summary>
        internal static int GetCount(object c) { return ((InternalDataCollectionBase)c).Count; }

        /// <summary>
        /// Indexes tables by position and throws when d is outside the range 0 to Count - 1.
        /// </summary>
        internal static object GetTable(object c, int d) { return ((DataTableCollection)c)[d]; }

        internal static object GetRows(object c) { return ((DataTable)c).Rows; }

        /// <summary>
        /// GetEnumerator, MoveNext and GetCurrent let a caller loop over rows or tables one step at
        /// a time; Current is valid only after MoveNext has returned true.
        /// </summary>
        internal static object GetEnumerator(object c) { return ((InternalDataCollectionBase)c).GetEnumerator(); }

        internal static object GetCurrent(object c) { return ((System.Collections.IEnumerator)c).Current; }

        internal static object GetRowValue(object c, object d) { return ((DataRow)c)[(string)d]; }

        internal static bool StringsEqual(object c, object d) { return (string)c == (string)d; }

        internal static bool MoveNext(object c) { return ((System.Collections.IEnumerator)c).MoveNext(); }

        internal static void Dispose(object c) { ((IDisposable)c).Dispose(); }

        internal static object GetColumns(object c) { return ((DataTable)c).Columns; }

        /// <summary>
        /// DataColumnCollection.Add throws DuplicateNameException for a name already present, so a
        /// caller checks with this before calling AddColumn.
        /// </summary>
        internal static bool ColumnsContain(object c, object d) { return ((DataColumnCollection)c).Contains((string)d); }

        internal static void AddColumn(object c, object d) { ((DataColumnCollection)c).Add((DataColumn)d); }

        /// <summary>
        /// The new row follows the table's schema but is not in Rows until it is added.
        /// </summary>
        internal static object NewRow(object c) { return ((DataTable)c).NewRow(); }

        /// <summary>
        /// Throws ArgumentException when the row's table has no column named d.
        /// </summary>
        internal static void SetRowValue(object c, object d, object g) { ((DataRow)c)[(string)d] = g; }
        #endregion
    }
}
