/*
 * Wraps single framework or helper calls behind methods that take and return plain object values.
 * Each wrapper casts its arguments to the concrete type (DataTable, FileDialog, string,
 * BackgroundWorker, CustomerDeclarationQuery and others) and forwards one call, so passing the
 * wrong type throws InvalidCastException at the cast. Nested filter classes carry an exclusion
 * list whose method serves as a name predicate. CacheCleaner shares an ImportBatch and a list of
 * table names between its two methods, which drop batch entries whose names end with a looked-up
 * string followed by a caller-given suffix.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using MiroMex;
using Microsoft.Win32;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace TelriRix.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        internal static void LogException(object exception, object message)
        {
            // A null message passes the string cast unchanged; only the exception argument must
            // really be an Exception.
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }

        internal static object SelectRows(object table, object filter, object sort)
        {
            // The result is a DataRow array boxed as object, so callers cast it back before
            // indexing.
            return ((DataTable)table).Select((string)filter, (string)sort);
        }

        /// <summary>
        /// The filter uses "description|pattern" pairs; a malformed string makes the setter throw
        /// ArgumentException.
        /// </summary>
        internal static void SetFileFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        /// <summary>
        /// Casts to OpenFileDialog rather than FileDialog, so a SaveFileDialog passed here fails
        /// the cast.
        /// </summary>
        internal static void SetMultiselect(object dialog, bool multiselect)
        {
            ((OpenFileDialog)dialog).Multiselect = multiselect;
        }

        internal static object GetFileNames(object dialog)
        {
            return ((FileDialog)dialog).FileNames;
        }

        /// <summary>
        /// Treats whitespace-only text as blank: "  " gives true here but false from IsEmpty.
        /// </summary>
        internal static bool IsBlank(object text)
        {
            return String.IsNullOrWhiteSpace((string)text);
        }

        internal static int GetFilterIndex(object dialog)
        {
            // FilterIndex is one-based, so the first filter pair reports 1.
            return ((FileDialog)dialog).FilterIndex;
        }

        internal static object ReadCaPassword(object download)
        {
            return ((CustomsDeclarationDownload)download).GetCaPassword();
        }

        internal static bool IsEmpty(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        internal static object ReadFileText(object path)
        {
            return File.ReadAllText((string)path);
        }

        internal static object DecryptData(object data, object key)
        {
            return CommonFunctions.DataDecrypt((string)data, (string)key);
        }

        internal static bool ContainsText(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string and throws FormatException for text such as
        /// "abc".
        /// </summary>
        internal static int ParseInt(object text)
        {
            return Convert.ToInt32((string)text);
        }

        internal static int GetLength(object text)
        {
            return ((string)text).Length;
        }

        internal static object TakeSubstring(object text, int startIndex, int length)
        {
            // Throws ArgumentOutOfRangeException when startIndex plus length runs past the end,
            // e.g. "ABC" with start 2 and length 2.
            return ((string)text).Substring(startIndex, length);
        }

        internal static int ToInteger(object text)
        {
            return CommonFunctions.ToInt((string)text);
        }

        internal static object ConcatStrings(object values)
        {
            // Null array elements are concatenated as empty strings.
            return string.Concat((string[])values);
        }

        internal static XmlReadMode ReadXmlFromReader(object dataSet, object reader)
        {
            // The returned XmlReadMode tells how the schema was obtained (read, inferred or
            // ignored).
            return ((DataSet)dataSet).ReadXml((TextReader)reader);
        }

        internal static object ResolveXml(object xml)
        {
            return CommonFunctions.SolveXml((string)xml);
        }

        internal static object GetAsciiEncoding()
        {
            // ASCII turns every non-ASCII character into '?' when encoding.
            return Encoding.ASCII;
        }

        internal static object EncodeToBytes(object encoding, object text)
        {
            return ((Encoding)encoding).GetBytes((string)text);
        }

        internal static XmlReadMode ReadXmlFromStream(object dataSet, object stream)
        {
            return ((DataSet)dataSet).ReadXml((Stream)stream);
        }

        internal static object JoinStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static bool IsNotEqual(object first, object second)
        {
            // Uses ordinal string equality; two nulls compare equal, so this returns false for
            // them.
            return (string)first != (string)second;
        }

        internal static object GetBgdInfo(object query, object number)
        {
            return ((CustomerDeclarationQuery)query).Get_bgdInfo((string)number);
        }

        internal static int GetCount(object collection)
        {
            // Works for any DataRowCollection, DataTableCollection or DataColumnCollection, all of
            // which derive from this base.
            return ((InternalDataCollectionBase)collection).Count;
        }

        internal static object GetRows(object table)
        {
            return ((DataTable)table).Rows;
        }

        internal static object GetItemEnumerator(object collection)
        {
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }

        internal static object GetCurrent(object enumerator)
        {
            // Current is only valid after MoveNext has returned true on the enumerator.
            return ((IEnumerator)enumerator).Current;
        }

        internal static object PadLeftChars(object text, int totalWidth, char paddingChar)
        {
            // "7" padded to width 3 with '0' gives "007"; text already at least that long comes
            // back unchanged.
            return ((string)text).PadLeft(totalWidth, paddingChar);
        }

        internal static object ConcatObjects(object values)
        {
            return string.Concat((object[])values);
        }

        internal static int DeleteRecord(object query, object number)
        {
            return ((CustomerDeclarationQuery)query).Del_ckbgd((string)number);
        }

        internal static object GetTableData(object query, object number)
        {
            return ((CustomerDeclarationQuery)query).GetTableDtData((string)number);
        }

        internal static object GetTableByName(object tables, object name)
        {
            // The name indexer returns null when no table has that name, so callers must check
            // before use.
            return ((DataTableCollection)tables)[(string)name];
        }

        internal static object GetColumns(object table)
        {
            return ((DataTable)table).Columns;
        }

        internal static bool HasColumn(object columns, object name)
        {
            // Pairs with AddColumn: adding a name that already exists throws
            // DuplicateNameException.
            return ((DataColumnCollection)columns).Contains((string)name);
        }

        internal static Type ResolveType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        internal static object AddColumn(object columns, object name, Type type)
        {
            return ((DataColumnCollection)columns).Add((string)name, type);
        }

        internal static object GetColumnByName(object columns, object name)
        {
            return ((DataColumnCollection)columns)[(string)name];
        }

        /// <summary>
        /// The default is filled into rows created after it is set, not into existing rows.
        /// </summary>
        internal static void SetDefaultValue(object column, object value)
        {
            ((DataColumn)column).DefaultValue = value;
        }

        internal static Guid CreateGuid()
        {
            return Guid.NewGuid();
        }

        internal static object ToUpperCase(object text)
        {
            // Upper-cases with the current culture's rules.
            return ((string)text).ToUpper();
        }

        internal static bool IsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static decimal ParseDecimal(object text)
        {
            return CommonFunctions.ToDecimal((string)text);
        }

        internal static decimal DivideDecimal(decimal dividend, decimal divisor)
        {
            // A zero divisor throws DivideByZeroException instead of returning a value.
            return dividend / divisor;
        }

        internal static void Pause(int milliseconds)
        {
            // Blocks the calling thread for the whole interval; called on the UI thread it freezes
            // the window.
            Thread.Sleep(milliseconds);
        }

        internal static object SelectFromTableName2(object query, object first, object second, object third)
        {
            return ((CustomerDeclarationQuery)query).SelectFromTableName((string)first, (string)second, (string)third);
        }

        internal static object LoadTableInfo(object query, object name)
        {
            return ((CustomerDeclarationQuery)query).GetTableInfo((string)name);
        }

        internal static bool IsWorkerBusy(object worker)
        {
            // IsBusy is true from RunWorkerAsync until the worker's completion event has been
            // raised.
            return ((BackgroundWorker)worker).IsBusy;
        }

        /// <summary>
        /// Only sets CancellationPending for the work code to poll; throws
        /// InvalidOperationException when WorkerSupportsCancellation is false.
        /// </summary>
        internal static void CancelWorker(object worker)
        {
            ((BackgroundWorker)worker).CancelAsync();
        }

        /// <summary>
        /// Used as a Where predicate; ExcludedNames must be assigned first, or Contains throws
        /// NullReferenceException.
        /// </summary>
        private sealed class ExcludedNameFilter
        {
            public List<string> ExcludedNames;

            public bool IsNotExcluded(string name)
            {
                return !ExcludedNames.Contains(name);
            }
        }

        private sealed class ExcludedNameFilter2
        {
            public List<string> ExcludedNames;

            public bool IsNotExcluded(string name)
            {
                return !ExcludedNames.Contains(name);
            }
        }

        private sealed class BgdColumnFilter
        {
            public List<string> ExcludedNames;

            public bool IsNotExcluded(string name)
            {
                return !ExcludedNames.Contains(name);
            }
        }

        private sealed class ImportBatch
        {
            /// <summary>
            /// Maps a table name to a per-table dictionary; CacheCleaner removes whole entries from
            /// it by key.
            /// </summary>
            public Dictionary<string, Dictionary<string, object>> Tables;
        }

        private sealed partial class CacheCleaner
        {
            public ImportBatch Cache;
            /// <summary>
            /// Candidate names are taken from this list, not from the dictionary keys, so the order
            /// here decides which match survives.
            /// </summary>
            public List<string> TableNames;

            /// <summary>
            /// Keeps only the last matching table and removes the rest. Example: with TableNames
            /// A_x, B_x, C_x all matching, A_x and B_x are removed and C_x stays; zero or one match
            /// removes nothing.
            /// </summary>
            public void RemoveTablesWithSuffix(string suffix)
            {
                SuffixFilter filter = new SuffixFilter();
                filter.Owner = this;
                filter.Cache = Cache;
                filter.Suffix = suffix;
                // The query is lazy, so each Count() call runs the suffix test over TableNames
                // again.
                IEnumerable<string> matches = TableNames.Where(filter.MatchesSuffix);
                int index = 0;
                if (matches.Count() <= 1)
                {
                    return;
                }
                foreach (string name in matches)
                {
                    index++;
                    // Stops before removing the final match so that exactly one entry is left.
                    if (index == matches.Count())
                    {
                        break;
                    }
                    // Dictionary.Remove returns false for a name the batch does not hold, without
                    // throwing.
                    Cache.Tables.Remove(name);
                }
            }

            /// <summary>
            /// Unlike RemoveTablesWithSuffix, this drops every matching entry and keeps none.
            /// </summary>
            public void RemoveFilteredTables(string suffix)
            {
                StringHelpers helper = new StringHelpers();
                helper.Owner = this;
                helper.Cache = Cache;
                helper.Suffix = suffix;
                // The tail is built from entry 1048 and the suffix, the same way as in
                // SuffixFilter.
                IEnumerable<string> matches = TableNames.Where(helper.MatchesTail);
                if (!matches.Any())
                {
                    return;
                }
                foreach (string name in matches)
                {
                    Cache.Tables.Remove(name);
                }
            }

            private sealed class SuffixFilter
            {
                public object Owner;
                public object Cache;
                public object Suffix;

                public bool MatchesSuffix(string name)
                {
                    // The name must end with the decrypted text directly followed by the suffix;
                    // EndsWith here is case-sensitive and culture-aware, and a null name throws.
                    return name.EndsWith(string.Concat(Resources2.CryptoHelper.DecryptPayloadText(1048), (string)Suffix));
                }
            }

            private sealed partial class StringHelpers
            {
                public object Owner;
                public object Cache;
                public object Suffix;

                public bool MatchesTail(string name)
                {
                    return EndsWithString(name, ConcatStrings(LookupString(1048), Suffix));
                }
            }
        }
    }
}
