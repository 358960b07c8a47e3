/*
 * Static helpers that each take object arguments, cast them to concrete types and forward to one
 * call, so every wrong argument type fails with InvalidCastException. The row-walk helpers belong
 * together: GetRows, then GetRowEnumerator, then MoveNextItem before each GetCurrentItem, then
 * GetRowField. The delete path turns a condition list into an array with ToTupleArray before
 * InvokeDelete. Parsed values end up in the Set helpers on a CustomsDeclarationForExport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using EvmeBex;
using Entities.CustomsDeclaration;
using ETRIMP_Common;


namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// Reads the exemption mode's name (GetExemptionModeName of .ImportFieldAccessors, left out, read the same member).
        /// </summary>
        private static string ReadAsString(object value)
        {
            return (string)((Entities.ExemptionMode)value).name;
        }

        internal static object GetDeclarationNumber(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).bgd_no;
        }

        /// <summary>
        /// string.Concat treats null parts as empty, so "A", null, "B" gives "AB"; a non-string
        /// argument throws at the cast.
        /// </summary>
        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// Must return true before GetCurrentItem reads Current; after it returns false the walk is
        /// over.
        /// </summary>
        internal static bool MoveNextItem(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        internal static void DisposeItem(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static int InvokeGetDataAmount(object dataOperate, object tableName, object condition)
        {
            return ((DataOperate)dataOperate).GetDataAmount((string)tableName, (string)condition);
        }

        internal static int InvokeUserDefinedExecute(object dataOperate, object sql)
        {
            return ((DataOperate)dataOperate).UserDefinedExecute((string)sql);
        }

        internal static object ConcatStringArray(object values)
        {
            return string.Concat((string[])values);
        }

        /// <summary>
        /// Builds a new array from the list, so later changes to the list do not reach the array
        /// passed to InvokeDelete.
        /// </summary>
        internal static object ToTupleArray(object conditions)
        {
            return ((List<Tuple<string, QueryCondition, object>>)conditions).ToArray();
        }

        internal static int InvokeDelete(object dataOperate, object tableName, object conditions)
        {
            return ((DataOperate)dataOperate).Delete((string)tableName, (Tuple<string, QueryCondition, object>[])conditions);
        }

        internal static object GetRows(object table)
        {
            return ((DataTable)table).Rows;
        }

        /// <summary>
        /// DataRowCollection derives from InternalDataCollectionBase, so the Rows object from
        /// GetRows casts cleanly here.
        /// </summary>
        internal static object GetRowEnumerator(object collection)
        {
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }

        internal static object GetCurrentItem(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        /// <summary>
        /// A database null comes back as DBNull.Value, not null, so passing it to TrimString or
        /// GetLength throws InvalidCastException at the string cast.
        /// </summary>
        internal static object GetRowField(object row, object columnName)
        {
            return ((DataRow)row)[(string)columnName];
        }

        /// <summary>
        /// A null value passes the cast but Trim then throws NullReferenceException.
        /// </summary>
        internal static object TrimString(object value)
        {
            return ((string)value).Trim();
        }

        /// <summary>
        /// Meant as the provider for ParseDateExact, so the date text is read by the current
        /// thread's culture.
        /// </summary>
        internal static object GetCurrentCulture()
        {
            return CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// The text must match the format exactly or ParseExact throws FormatException.
        /// </summary>
        internal static DateTime ParseDateExact(object value, object format, object provider)
        {
            return DateTime.ParseExact((string)value, (string)format, (IFormatProvider)provider);
        }

        internal static object SplitWords(object value, object separator)
        {
            return CommonFunctions.ConvertSplitWord((string)value, (string)separator);
        }

        internal static int GetLength(object value)
        {
            return ((string)value).Length;
        }

        /// <summary>
        /// startIndex plus length must not pass the end: "ABCDE" with 1 and 3 gives "BCD", while 3
        /// and 3 throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetSubstring(object value, int startIndex, int length)
        {
            return ((string)value).Substring(startIndex, length);
        }

        internal static decimal ParseDecimal(object value)
        {
            return CommonFunctions.ToDecimal((string)value);
        }

        /// <summary>
        /// Ordinal comparison; two nulls are equal, and a null never equals an empty string.
        /// </summary>
        internal static bool AreStringsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static void SetYfType(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).yf_type = (string)value;
        }

        internal static void SetYfValue(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).yf = value;
        }

        internal static void SetBfType(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).bf_type = (string)value;
        }

        internal static void SetBfValue(object declaration, decimal value)
        {
            ((CustomsDeclarationForExport)declaration).bf = value;
        }

        internal static void SetZfType2(object declaration, object value)
        {
            ((CustomsDeclarationForExport)declaration).zf_type = (string)value;
        }
    }
}
