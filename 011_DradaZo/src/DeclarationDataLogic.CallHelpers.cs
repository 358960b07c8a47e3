/*
 * A partial class made of small static helpers. Most helpers take loosely typed object arguments,
 * cast them to a concrete type such as DataRow, DataTable, StringBuilder, Declare or
 * WebCommQueryEntity, and forward to one framework or application call. The first group is
 * different: it holds predicates and builders over commodity data that read row columns by names
 * fetched through GetString, plus a trace-key builder built from the other helpers. Each method is
 * marked NoInlining, so the JIT keeps it as a separate call frame. A wrong argument type fails
 * with InvalidCastException at the cast, not at the call site.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Entities.MatchingDocuments;
using System.Text.RegularExpressions;
using Entities;
using Entities.YCSBEntities;
using System.Threading;
using System.Collections;
using System.Runtime.CompilerServices;
using CaldaNia;
using CryptoUtilities;
using ListItemModels;
using PairTypes;

namespace DradaZo
{
    /// <summary>
    /// 电子报关单 数据业务逻辑层
    /// </summary>
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// Reads the same row column twice and builds a DateTime from its trimmed text: the first
        /// four characters, a fetched string, the next two characters, then another fetched string.
        /// It returns true only when the commodity's st_date is on or before that value and its
        /// end_date is on or after it, so both bounds are inclusive. For example, a value starting
        /// "202403" yields the pieces "2024" and "03". Text shorter than six characters makes
        /// Substring throw, and a null cell makes ToString throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsWithinEffectivePeriod(CommodityRowPair<CommodityCode, DataRow> pair)
        {
            return pair.GetFirst().st_date <= Convert.ToDateTime(pair.GetSecond()[CryptoHelpers.DecryptString(290)].ToString().Trim().Substring(0, 4) + CryptoHelpers.DecryptString(45732) + pair.GetSecond()[CryptoHelpers.DecryptString(290)].ToString().Trim().Substring(4, 2) + CryptoHelpers.DecryptString(45738)) && pair.GetFirst().end_date >= Convert.ToDateTime(pair.GetSecond()[CryptoHelpers.DecryptString(290)].ToString().Trim().Substring(0, 4) + CryptoHelpers.DecryptString(45732) + pair.GetSecond()[CryptoHelpers.DecryptString(290)].ToString().Trim().Substring(4, 2) + CryptoHelpers.DecryptString(45738));
        }
        /// <summary>
        /// Pairs a string column from the row with the commodity's cmname; Field&lt;string&gt;
        /// gives null for a DBNull cell, so the pair's first part can be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CodeNamePair<string, string> BuildCodeName(CommodityRowPair<CommodityCode, DataRow> pair)
        {
            return new CodeNamePair<string, string>(pair.GetSecond().Field<string>(CryptoHelpers.DecryptString(30348)), pair.GetFirst().cmname);
        }
        /// <summary>
        /// Returns true only when GetStringLength of the named column's value is strictly greater
        /// than 20, so a value measuring exactly 20 gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsNameTooLong(object row)
        {
            return GetStringLength(((DataRow)row).Field<string>((string)GetString(47582))) > 20;
        }
        /// <summary>
        /// The null test comes first so the two casts and getters never run on a null item; both
        /// the reference text and the name text must be non-empty for true, and whitespace-only
        /// text counts as non-empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasNonEmptyValues(object item)
        {
            return item != null && !IsNullOrEmptyText(GetCmnameReference((DzGhsCmname)item)) && !IsNullOrEmptyText(GetCmname((DzGhsCmname)item));
        }
        /// <summary>
        /// Fills a fetched format string with four arguments in order: a fresh Guid, then the
        /// reference, name and unit texts, each with every occurrence of one fetched string
        /// replaced by another. The Guid makes each key differ even for identical items. A null
        /// text among the three makes ReplaceText throw, because it calls Replace on the text
        /// itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BuildTraceKey(object item)
        {
            object format = GetString(85158);
            object[] args = new object[]
            {
                (object)NewGuid(),
                ReplaceText(GetCmnameReference((DzGhsCmname)item), GetString(1654), GetString(85352)),
                ReplaceText(GetCmname((DzGhsCmname)item), GetString(1654), GetString(85352)),
                ReplaceText(GetCmnameUnit((DzGhsCmname)item), GetString(1654), GetString(85352))
            };
            return (string)FormatString2(format, args);
        }
        /// <summary>
        /// Returns the fetched string typed as object, so callers cast it to string before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetString(int index)
        {
            return CryptoHelpers.DecryptString(index);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBagType(object declare, BagType bagType)
        {
            ((Declare)declare).BagType = bagType;
        }
        /// <summary>
        /// ToArray copies the list into a new array, so later adds or removes on the list do not
        /// change the returned array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToDeclareArray(object declares)
        {
            return ((List<Declare>)declares).ToArray();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DeclareType GetDeclareType(object declare)
        {
            return ((Declare)declare).Type;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteErrorLog(object exception, object message)
        {
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RunQuery(object dao, object sql)
        {
            return ((DataOperate)dao).Query((string)sql);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTables(object dataSet)
        {
            return ((DataSet)dataSet).Tables;
        }
        /// <summary>
        /// InternalDataCollectionBase is the common base of DataTableCollection, DataRowCollection
        /// and DataColumnCollection, so this one count helper serves tables, rows and columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCollectionCount(object collection)
        {
            return ((InternalDataCollectionBase)collection).Count;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableAt(object tables, int index)
        {
            return ((DataTableCollection)tables)[index];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRows(object table)
        {
            return ((DataTable)table).Rows;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowAt(object rows, int index)
        {
            return ((DataRowCollection)rows)[index];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItemAt(object row, int index)
        {
            return ((DataRow)row)[index];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }
        /// <summary>
        /// Uses the string == operator: ordinal, null-safe, and true when both sides are null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDbfName(object declare)
        {
            return ((Declare)declare).DbfName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTabMean(object declare)
        {
            return ((Declare)declare).TabMean;
        }
        /// <summary>
        /// string.Concat treats a null argument as an empty string, so this never throws on null
        /// strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetNum(object declare)
        {
            return ((Declare)declare).Num;
        }
        /// <summary>
        /// DataRowCollection.Add(object[]) creates a row, fills it from the array by column
        /// position and appends it. The array must not have more values than the table has columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AddRow(object rows, object values)
        {
            return ((DataRowCollection)rows).Add((object[])values);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBuilderLength(object builder)
        {
            return ((StringBuilder)builder).Length;
        }
        /// <summary>
        /// Returns the same builder so calls can be chained; the text is followed by
        /// Environment.NewLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendLine4(object builder, object text)
        {
            return ((StringBuilder)builder).AppendLine((string)text);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTabName(object declare)
        {
            return ((Declare)declare).TabName;
        }
        /// <summary>
        /// preserveChanges decides whether the target's current values survive when the source has
        /// rows with matching primary keys. missingSchemaAction decides what happens to source
        /// columns the target lacks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MergeTablesWithSchema(object target, object source, bool preserveChanges, MissingSchemaAction missingSchemaAction)
        {
            ((DataTable)target).Merge((DataTable)source, preserveChanges, missingSchemaAction);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendText(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ExecuteSql3(object dao, object sql)
        {
            return ((DataOperate)dao).ExecuteSql((string)sql);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumns(object table)
        {
            return ((DataTable)table).Columns;
        }
        /// <summary>
        /// Turns a ldtoken-style RuntimeTypeHandle into a Type, which AddColumn then takes as the
        /// column's data type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }
        /// <summary>
        /// Returns the new DataColumn; adding a name that already exists in the collection throws
        /// DuplicateNameException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AddColumn(object columns, object columnName, Type columnType)
        {
            return ((DataColumnCollection)columns).Add((string)columnName, columnType);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTable(object tables, object table)
        {
            ((DataTableCollection)tables).Add((DataTable)table);
        }
        /// <summary>
        /// Concatenates the whole string array in order; null elements add nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStringArray(object values)
        {
            return string.Concat((string[])values);
        }
        /// <summary>
        /// The placeholders {0}, {1} and so on index into the args array by position; a placeholder
        /// beyond the array's length throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString2(object format, object args)
        {
            return string.Format((string)format, (object[])args);
        }
        /// <summary>
        /// Fills the array in place from the static data bound to the field handle; the array's
        /// element type and length must match that data block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeArray(object array, RuntimeFieldHandle fieldHandle)
        {
            RuntimeHelpers.InitializeArray((Array)array, fieldHandle);
        }
        /// <summary>
        /// Random.Next(maxValue) returns a value from 0 up to maxValue - 1. For example, 10 gives 0
        /// through 9, 0 gives 0, and a negative value throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int NextRandom(object random, int maxValue)
        {
            return ((Random)random).Next(maxValue);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendChar(object builder, char value)
        {
            return ((StringBuilder)builder).Append(value);
        }
        /// <summary>
        /// Local time, not UTC, so the value follows the machine's time zone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }
        /// <summary>
        /// This overload takes objects, calls ToString on each non-null one and treats null as
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThreeObjects(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }
        /// <summary>
        /// Forwards the text and the length argument to CommonFunctions.StringToMD5Hash unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ComputeMd5Hash(object text, int length)
        {
            return CommonFunctions.StringToMD5Hash((string)text, length);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataScalar2(object dao, object sql)
        {
            return ((DataOperate)dao).GetDataScalar((string)sql);
        }
        /// <summary>
        /// Only null or "" count as empty; a non-string object fails the cast rather than returning
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyText(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }
        /// <summary>
        /// A missing column name throws ArgumentException; an empty cell comes back as
        /// DBNull.Value, not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowField(object row, object columnName)
        {
            return ((DataRow)row)[(string)columnName];
        }
        /// <summary>
        /// The pattern is read as a regular expression, so characters such as '.' or '(' keep their
        /// regex meaning; every match is replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RegexReplace(object input, object pattern, object replacement)
        {
            return Regex.Replace((string)input, (string)pattern, (string)replacement);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTextLength(object text)
        {
            return ((string)text).Length;
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when startIndex + length passes the end of the text,
        /// e.g. length 6 on "2024".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubstring(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }
        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string, while ParseInt below throws on null; both
        /// throw FormatException on non-numeric text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ToInt(object text)
        {
            return Convert.ToInt32((string)text);
        }
        /// <summary>
        /// Returns a new string with value placed before the character at startIndex; startIndex
        /// may equal the text length, which appends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InsertText(object text, int startIndex, object value)
        {
            return ((string)text).Insert(startIndex, (string)value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object domain)
        {
            return ((AppDomain)domain).BaseDirectory;
        }
        /// <summary>
        /// If the second part is a rooted path, Path.Combine drops the first part and returns the
        /// second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePath(object first, object second)
        {
            return Path.Combine((string)first, (string)second);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path)
        {
            return Directory.Exists((string)path);
        }
        /// <summary>
        /// With recursive false, a directory that still holds files or subdirectories makes Delete
        /// throw IOException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteDirectory(object path, bool recursive)
        {
            Directory.Delete((string)path, recursive);
        }
        /// <summary>
        /// Blocks the calling thread for the full interval.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubstringFrom(object text, int startIndex)
        {
            return ((string)text).Substring(startIndex);
        }
        /// <summary>
        /// Returns the start index of the last match, or -1 if there is none. For example, "a.b.c"
        /// searched for "." gives 3. The string overload compares using the current culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int LastIndexOfText(object text, object value)
        {
            return ((string)text).LastIndexOf((string)value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid NewGuid()
        {
            return Guid.NewGuid();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object first, object second)
        {
            return string.Concat(first, second);
        }
        /// <summary>
        /// Unlike AreStringsEqual, this calls Equals on text itself, so a null text throws
        /// NullReferenceException; the comparison is ordinal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool EqualsText(object text, object value)
        {
            return ((string)text).Equals((string)value);
        }
        /// <summary>
        /// DataTableCollection.Remove(string) throws ArgumentException when no table has that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveTable(object tables, object tableName)
        {
            ((DataTableCollection)tables).Remove((string)tableName);
        }
        /// <summary>
        /// The name indexer returns null when the collection has no table of that name, so callers
        /// must check before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableByName(object tables, object tableName)
        {
            return ((DataTableCollection)tables)[(string)tableName];
        }
        /// <summary>
        /// Copy duplicates both the table's structure and its rows, so changes to the copy leave
        /// the original untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CopyTable(object table)
        {
            return ((DataTable)table).Copy();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ContainsColumn(object columns, object columnName)
        {
            return ((DataColumnCollection)columns).Contains((string)columnName);
        }
        /// <summary>
        /// Throws ArgumentException if the column is absent, so ContainsColumn is the way to test
        /// first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveColumn(object columns, object columnName)
        {
            ((DataColumnCollection)columns).Remove((string)columnName);
        }
        /// <summary>
        /// Returns null, not an exception, when the column name is unknown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnByName(object columns, object columnName)
        {
            return ((DataColumnCollection)columns)[(string)columnName];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnName(object column, object columnName)
        {
            ((DataColumn)column).ColumnName = (string)columnName;
        }
        /// <summary>
        /// The cast requires exactly Dictionary&lt;string, string&gt;; other dictionary types fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDictionaryCount(object dictionary)
        {
            return ((Dictionary<string, string>)dictionary).Count;
        }
        /// <summary>
        /// Returns a non-generic enumerator; callers advance it with MoveNext7 and read it with
        /// GetCurrent, casting each element themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnumerator4(object collection)
        {
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }
        /// <summary>
        /// Returns the DataColumn array of the key; it is empty when the table has no primary key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryKey(object table)
        {
            return ((DataTable)table).PrimaryKey;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnName(object column)
        {
            return ((DataColumn)column).ColumnName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveNext7(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSet(object declare)
        {
            return ((Declare)declare).Ds;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MergeTable(object target, object source)
        {
            ((DataTable)target).Merge((DataTable)source);
        }
        /// <summary>
        /// Succeeds without change when the directory already exists and creates any missing parent
        /// directories.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path)
        {
            return Directory.CreateDirectory((string)path);
        }
        /// <summary>
        /// Merges the table's rows into the data set; a table with a matching name is merged into,
        /// otherwise a new one is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MergeTableIntoDataSet(object dataSet, object table)
        {
            ((DataSet)dataSet).Merge((DataTable)table);
        }
        /// <summary>
        /// The cast requires the key collection of a Dictionary&lt;string, DataSet&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKeyCount(object keys)
        {
            return ((Dictionary<string, DataSet>.KeyCollection)keys).Count;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ContainsTable(object tables, object tableName)
        {
            return ((DataTableCollection)tables).Contains((string)tableName);
        }
        /// <summary>
        /// Ordinal and null-safe, the exact inverse of AreStringsEqual.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsDifferent(object left, object right)
        {
            return (string)left != (string)right;
        }
        /// <summary>
        /// With overwrite false, an existing destination file makes File.Copy throw IOException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyFile(object sourceFileName, object destFileName, bool overwrite)
        {
            File.Copy((string)sourceFileName, (string)destFileName, overwrite);
        }
        /// <summary>
        /// Reads a process-wide flag from GlobalSystemParam, so every caller sees the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSystemFlagSet()
        {
            return GlobalSystemParam.IsSelnoLixAI;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQyId(object configuration)
        {
            return ((AIjinglingConfigurationEntity)configuration).qyId;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetQyId(object query, object value)
        {
            ((WebCommQueryEntity)query).qyId = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetYhId(object configuration)
        {
            return ((AIjinglingConfigurationEntity)configuration).yhId;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetYhId(object query, object value)
        {
            ((WebCommQueryEntity)query).yhId = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMsgId(object query, object value)
        {
            ((WebCommQueryEntity)query).msgId = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSbYm(object query, object value)
        {
            ((WebCommQueryEntity)query).sbYm = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSbPc(object query, object value)
        {
            ((WebCommQueryEntity)query).sbPc = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFlag(object query, object value)
        {
            ((WebCommQueryEntity)query).flag = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object text)
        {
            return int.Parse((string)text);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }
        /// <summary>
        /// Returns the integer result of RiskControlBizLogic.UpLoadFileToCloud unchanged, together
        /// with the access settings, local file path and object name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int UploadFileToCloud(object riskControl, object accessDto, object localFile, object objectName)
        {
            return ((RiskControlBizLogic)riskControl).UpLoadFileToCloud((OSSAccessDto)accessDto, (string)localFile, (string)objectName);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetXxly(object query, object value)
        {
            ((WebCommQueryEntity)query).xxly = (string)value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetYwId(object query, object value)
        {
            ((WebCommQueryEntity)query).ywId = (string)value;
        }
        /// <summary>
        /// Unlike the other setters, this stores the value without a string cast, so md5Sign
        /// accepts any object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMd5Sign(object sign, object value)
        {
            ((WebCommSignEntity)sign).md5Sign = value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetYwType(object query, object value)
        {
            ((WebCommQueryEntity)query).ywType = (string)value;
        }
    }
}
