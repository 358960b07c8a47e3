/*
 * Thin static accessors and conversions that take untyped object arguments, cast each to its
 * concrete type (Declare, DataColumn, Dictionary, List, string) and return one property or library
 * result. NoInlining keeps every helper as a separate call. A wrong runtime type makes the cast
 * throw InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace TalviFen
{
    public partial class BizLogic
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeclareTabName(object declare)
        {
            // A null argument casts to null, so reading the property then throws
            // NullReferenceException. The same holds for the other casting helpers here.
            return ((Declare)declare).TabName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeclareDbfName(object declare)
        {
            return ((Declare)declare).DbfName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeclareTabMean(object declare)
        {
            return ((Declare)declare).TabMean;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeclareDs(object declare)
        {
            return ((Declare)declare).Ds;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnDataType(object column, Type dataType)
        {
            ((DataColumn)column).DataType = dataType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDictionaryCount(object dictionary)
        {
            return ((Dictionary<string, string>)dictionary).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DecimalEquals(decimal left, decimal right)
        {
            // Decimal equality ignores trailing zeros, so 1.0m and 1.00m compare equal.
            return left == right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Concat3(object first, object second, object third)
        {
            // string.Concat treats a null argument as an empty string, so Concat3(null, "a", 1)
            // yields "a1".
            return string.Concat(first, second, third);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ListToArray(object list)
        {
            // ToArray copies, so later changes to the list do not reach the returned array.
            return ((List<string>)list).ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPragmaCacheSize()
        {
            return CommonFunctions.Pragma_Cache_Size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal StringToDecimal(object value)
        {
            // Parsing uses the current culture; a null string gives 0 and malformed text throws
            // FormatException.
            return Convert.ToDecimal((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToSqlTime(object value)
        {
            return CommonFunctions.ToSqlTime(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StringToLower(object value)
        {
            // ToLower uses the current culture's casing rules.
            return ((string)value).ToLower();
        }
    }
}
