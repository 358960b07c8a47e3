/*
 * Static one-line helpers for DataCheckVM. Each takes untyped object arguments, casts them to a
 * concrete type (customs declaration, exchange rate, commodity code, query or ADO.NET data), and
 * forwards to one member, method or operator. The type check therefore happens only at run time.
 * An argument of the wrong type throws InvalidCastException, and a null receiver passes the cast
 * but fails on member access with NullReferenceException. The helpers keep no state of their own;
 * the only shared values they read are two GlobalSystemParam flags, and they need no call order
 * among themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Text;

using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using MiroMex;

using Entities;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;

using TelriRix.Model;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Casts to OptionXmlCommon and returns whatever GetFocusDay yields, boxed as object.
        /// </summary>
        internal static object ReadFocusDay(object e)
        {
            return ((OptionXmlCommon)e).GetFocusDay();
        }

        /// <summary>
        /// A null argument casts to a null string without error, so both null and the empty string
        /// give true.
        /// </summary>
        internal static bool IsTextEmpty(object e)
        {
            return string.IsNullOrEmpty((string)e);
        }

        /// <summary>
        /// PadLeft only adds characters: with totalWidth 5 and '0', "42" becomes "00042", while a
        /// string already five or more long comes back unchanged. A negative totalWidth throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static object PadLeftText(object e, int totalWidth, char paddingChar)
        {
            return ((string)e).PadLeft(totalWidth, paddingChar);
        }

        /// <summary>
        /// Reads the global flag on every call instead of caching it, so a change to
        /// GlobalSystemParam shows on the next call.
        /// </summary>
        internal static bool IsSelnoLixEnabled()
        {
            return ETRIMP_Common.GlobalSystemParam.IsSelnoLixAI;
        }

        /// <summary>
        /// Calls GetExchangeRate for its effect on the option object; nothing from that call is
        /// passed back to the caller.
        /// </summary>
        internal static void RefreshExchangeRate(object e)
        {
            ((OptionXmlCommon)e).GetExchangeRate();
        }

        internal static void SetYbAmount(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).yb_amt = o;
        }

        internal static void SetYbRate(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).yb_hl = o;
        }

        internal static void SetUsdRate(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).usd_hl = o;
        }

        /// <summary>
        /// The value must be a string or null; a boxed number or any other type throws
        /// InvalidCastException instead of being turned into text.
        /// </summary>
        internal static void SetBtsspNo(object e, object o)
        {
            ((CustomsDeclarationForExport)e).btssp = (string)o;
        }

        internal static void SetInvoiceNo(object e, object o)
        {
            ((CustomsDeclarationForExport)e).inv_no = (string)o;
        }

        internal static int CountStringPairs(object e)
        {
            return ((List<global::Collections2.CodePair<string, string>>)e).Count;
        }

        internal static object GetHlBiCode(object e)
        {
            return ((HLModelEntity)e).bicode;
        }

        /// <summary>
        /// String.Contains is an ordinal, case-sensitive search: a null needle throws
        /// ArgumentNullException, and an empty needle always matches.
        /// </summary>
        internal static bool TextContains(object e, object o)
        {
            return ((string)e).Contains((string)o);
        }

        internal static object GetHlBiName(object e)
        {
            return ((HLModelEntity)e).biname;
        }

        internal static object GetHlSbYm(object e)
        {
            return ((HLModelEntity)e).SbYmCode;
        }

        /// <summary>
        /// Forwards three strings and an amount to InsertHLSql and returns its result untyped; each
        /// object argument must be a string or null.
        /// </summary>
        internal static object InsertHlRecord(object e, object o, object s, object z, decimal aa)
        {
            return ((CustomerDeclarationQuery)e).InsertHLSql((string)o, (string)s, (string)z, aa);
        }

        /// <summary>
        /// Same as InsertHlRecord, with one more string handed to InsertHL2Sql as its last
        /// argument.
        /// </summary>
        internal static object InsertHl2Record(object e, object o, object s, object z, decimal aa, object ab)
        {
            return ((CustomerDeclarationQuery)e).InsertHL2Sql((string)o, (string)s, (string)z, aa, (string)ab);
        }

        internal static int CountDeclarationRows(object e)
        {
            return ((List<global::DateRanges.DateRangeKey<CustomsDeclarationForExport, string, string, DateTime, DateTime, decimal, string>>)e).Count;
        }

        internal static object GetDeclarationId(object e)
        {
            return ((CustomsDeclarationForExport)e).ckbgd_ID;
        }

        internal static object GetBgdNo(object e)
        {
            return ((CustomsDeclarationForExport)e).bgd_no;
        }

        /// <summary>
        /// string.Concat treats null parts as empty, so ("A", null, "B") gives "AB" instead of
        /// throwing.
        /// </summary>
        internal static object ConcatThree(object e, object o, object s)
        {
            return string.Concat((string)e, (string)o, (string)s);
        }

        internal static object GetSpxh(object e)
        {
            return ((CustomsDeclarationForExport)e).spxh;
        }

        /// <summary>
        /// Returned so callers can format or parse numbers and dates the same way whatever the
        /// machine's regional settings are.
        /// </summary>
        internal static object GetInvariantCulture()
        {
            return CultureInfo.InvariantCulture;
        }

        internal static int CountStringArrayMap(object e)
        {
            return ((Dictionary<string, string[]>)e).Count;
        }

        internal static void SetSelectedIndex(object e, int value)
        {
            ((CustomsDeclarationForCheckCmcode)e).selectedIndex_Kzm = value;
        }

        internal static int CountDeclarationItems(object e)
        {
            return ((List<global::DateRangeFilters.DateRangeFilter<CustomsDeclarationForExport, string, string, DateTime, DateTime, decimal, string>>)e).Count;
        }

        /// <summary>
        /// Uses the string == operator, an ordinal, case-sensitive value comparison: two nulls are
        /// equal, but null and the empty string are not.
        /// </summary>
        internal static bool TextEquals(object e, object o)
        {
            return (string)e == (string)o;
        }

        internal static object GetCmcode(object e)
        {
            return ((CustomsDeclarationForExport)e).cmcode;
        }

        internal static void SetCmcodeInvalid(object e, object o)
        {
            ((CustomsDeclarationForCheckCmcode)e).cmcode_Invalid = (string)o;
        }

        internal static object GetCmname2(object e)
        {
            return ((CustomsDeclarationForExport)e).cmname;
        }

        internal static void SetCmnameInvalid(object e, object o)
        {
            ((CustomsDeclarationForCheckCmcode)e).cmname_Invalid = (string)o;
        }

        /// <summary>
        /// lj_date and sb_date are DateTime on the export record but strings on the check record.
        /// These getters and the matching text setters carry a date across, and the caller does the
        /// conversion to text in between.
        /// </summary>
        internal static DateTime GetLjDate(object e)
        {
            return ((CustomsDeclarationForExport)e).lj_date;
        }

        internal static void SetLjDateText(object e, object o)
        {
            ((CustomsDeclarationForCheckCmcode)e).lj_date = (string)o;
        }

        /// <summary>
        /// ParseDate can turn the text stored by SetSbDateText back into a DateTime.
        /// </summary>
        internal static DateTime GetSbDate(object e)
        {
            return ((CustomsDeclarationForExport)e).sb_date;
        }

        internal static void SetSbDateText(object e, object o)
        {
            ((CustomsDeclarationForCheckCmcode)e).sb_date = (string)o;
        }

        internal static void SetCmcodeEffective(object e, object o)
        {
            ((CustomsDeclarationForCheckCmcode)e).cmcode_EffectiveSelected = (string)o;
        }

        internal static void SetCmnameEffective(object e, object o)
        {
            ((CustomsDeclarationForCheckCmcode)e).cmname_EffectiveSelected = (string)o;
        }

        internal static void SetTslEffective(object e, decimal value)
        {
            ((CustomsDeclarationForCheckCmcode)e).tsl_EffectiveSelected = value;
        }

        /// <summary>
        /// Clears through the ICollection interface, so any collection of export records works, not
        /// only a List.
        /// </summary>
        internal static void ClearExportList(object e)
        {
            ((ICollection<CustomsDeclarationForExport>)e).Clear();
        }

        internal static object GetCommodityName(object e)
        {
            return ((CommodityCode)e).cmname;
        }

        /// <summary>
        /// With format "{0}-{1}" and arguments "A" and 7 this yields "A-7". A placeholder above {1}
        /// throws FormatException, and a null format throws ArgumentNullException.
        /// </summary>
        internal static object FormatText(object e, object o, object s)
        {
            return string.Format((string)e, o, s);
        }

        /// <summary>
        /// Passes the exception and a message string to WriteExceptionLog; the message must be a
        /// string or null.
        /// </summary>
        internal static void LogException(object e, object o)
        {
            CommonFunctions.WriteExceptionLog((Exception)e, (string)o);
        }

        internal static object GetCmcodeEffective(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).cmcode_EffectiveSelected;
        }

        internal static object GetCmnameEffective(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).cmname_EffectiveSelected;
        }

        internal static object BuildSqlList(object e, object o, object s, object z, object aa)
        {
            return ((CustomerDeclarationQuery)e).GetSqlList((string)o, (string)s, (string)z, (string)aa);
        }

        /// <summary>
        /// Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET Core
        /// and later, so byte counts taken with it can differ between runtimes.
        /// </summary>
        internal static object GetDefaultEncoding()
        {
            return Encoding.Default;
        }

        /// <summary>
        /// Counts encoded bytes, not characters: "ab" gives 2, while a character outside ASCII
        /// takes more than one byte in UTF-8.
        /// </summary>
        internal static int CountByteLength(object e, object o)
        {
            return ((Encoding)e).GetByteCount((string)o);
        }

        /// <summary>
        /// The object overload of string.Concat calls ToString on each part and treats null as
        /// empty, so (12, "x") gives "12x".
        /// </summary>
        internal static object ConcatObjects(object e, object o)
        {
            return string.Concat(e, o);
        }

        /// <summary>
        /// StringBuilder.Append returns the same builder, so the result can be chained or ignored.
        /// </summary>
        internal static object AppendChar(object e, char o)
        {
            return ((StringBuilder)e).Append(o);
        }

        /// <summary>
        /// Convert.ToDateTime parses with the current culture, so the same text can read
        /// differently on machines with other settings. A null string gives DateTime.MinValue, and
        /// unparsable text throws FormatException.
        /// </summary>
        internal static DateTime ParseDate(object e)
        {
            return Convert.ToDateTime((string)e);
        }

        internal static int CountCommodityCodes(object e)
        {
            return ((List<CommodityCode>)e).Count;
        }

        internal static decimal GetCommodityTsl(object e)
        {
            return ((CommodityCode)e).cmtsl;
        }

        internal static int CountCheckItems(object e)
        {
            return ((Collection<CustomsDeclarationForCheckCmcode>)e).Count;
        }

        internal static object GetCheckSbDate(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).sb_date;
        }

        internal static object GetCheckLjDate(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).lj_date;
        }

        internal static object GetCheckCmcodeInvalid(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).cmcode_Invalid;
        }

        internal static object GetCheckCmnameInvalid(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).cmname_Invalid;
        }

        /// <summary>
        /// The invalid and effective commodity rates are read separately so the caller can compare
        /// the two values.
        /// </summary>
        internal static decimal GetCheckTslInvalid(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).tsl_Invalid;
        }

        internal static decimal GetCheckTslEffective(object e)
        {
            return ((CustomsDeclarationForCheckCmcode)e).tsl_EffectiveSelected;
        }

        /// <summary>
        /// Forwards twelve values to GerInsertCmdySql in the given order: strings in positions one
        /// to eight, 10 and 11, and decimals af and ai in positions nine and twelve. Because most
        /// parameters are object, swapping two of them still compiles.
        /// </summary>
        internal static object BuildInsertCmdSql(object e, object o, object s, object z, object aa, object ab, object ac, object ad, object ae, decimal af, object ag, object ah, decimal ai)
        {
            return ((CustomerDeclarationQuery)e).GerInsertCmdySql((string)o, (string)s, (string)z, (string)aa, (string)ab, (string)ac, (string)ad, (string)ae, af, (string)ag, (string)ah, ai);
        }

        internal static void ClearTextMap(object e)
        {
            ((Dictionary<string, string>)e).Clear();
        }

        internal static int CountNamedTexts(object e)
        {
            return ((List<global::NumberedRecords.NumberedRecord<string, string>>)e).Count;
        }

        internal static int CountCodeValuePairs(object e)
        {
            return ((List<global::App.Pairs.Pair<string, string>>)e).Count;
        }

        internal static int CountQuadRows(object e)
        {
            return ((List<global::App.Quartets.Quartet<string, string, string, string>>)e).Count;
        }

        internal static int CountTextMap(object e)
        {
            return ((Dictionary<string, string>)e).Count;
        }

        /// <summary>
        /// Forwards four strings to GetUpdateCol and returns the built result untyped.
        /// </summary>
        internal static object BuildUpdateColSql(object e, object o, object s, object z, object aa)
        {
            return ((CustomerDeclarationQuery)e).GetUpdateCol((string)o, (string)s, (string)z, (string)aa);
        }

        internal static int CountTdcodeModels(object e)
        {
            return ((Collection<DataCheckTdcodeModel>)e).Count;
        }

        /// <summary>
        /// Like IsSelnoLixEnabled, reads the global flag fresh on each call.
        /// </summary>
        internal static bool IsETaxDeclare()
        {
            return ETRIMP_Common.GlobalSystemParam.IsETaxDeclare;
        }

        internal static void WriteTestLog(object e)
        {
            CommonFunctions.WriterTestLog((string)e);
        }

        internal static object BuildSql(object e, object o, object s)
        {
            return ((CustomerDeclarationQuery)e).GetSql((string)o, (string)s);
        }

        /// <summary>
        /// Forwards a single string to GetTableInfo; the result is returned untyped for the caller
        /// to cast.
        /// </summary>
        internal static object GetTableInfo2(object e, object o)
        {
            return ((CustomerDeclarationQuery)e).GetTableInfo((string)o);
        }

        /// <summary>
        /// This helper and the next three walk a DataSet one level at a time: Tables, one table by
        /// index, its Rows, then one row by index. An index outside 0 to Count minus 1 throws.
        /// </summary>
        internal static object GetDataSetTables(object e)
        {
            return ((DataSet)e).Tables;
        }

        internal static object GetTableAt(object e, int o)
        {
            return ((DataTableCollection)e)[o];
        }

        internal static object GetTableRows(object e)
        {
            return ((DataTable)e).Rows;
        }

        internal static object GetRowAt(object e, int o)
        {
            return ((DataRowCollection)e)[o];
        }

        /// <summary>
        /// Looks up a column by name and returns DBNull.Value, not null, for an empty database
        /// field; an unknown column name throws ArgumentException.
        /// </summary>
        internal static object GetRowField(object e, object o)
        {
            return ((DataRow)e)[(string)o];
        }

        internal static decimal GetYbAmount2(object e)
        {
            return ((CustomsDeclarationForExport)e).yb_amt;
        }

        internal static void SetUsdAmount(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).usd_amt = o;
        }

        /// <summary>
        /// Reads the rate held on an HlCodeEntity, which callers can pair with the rate setters on
        /// the export record.
        /// </summary>
        internal static decimal GetHlRate(object e)
        {
            return ((HlCodeEntity)e).hl;
        }

        internal static decimal GetUsdRate2(object e)
        {
            return ((CustomsDeclarationForExport)e).usd_hl;
        }

        internal static decimal GetYbRate2(object e)
        {
            return ((CustomsDeclarationForExport)e).yb_hl;
        }

        internal static void SetYfRate(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).yf_hl = o;
        }

        internal static void SetBfRate(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).bf_hl = o;
        }

        internal static void SetZfRate(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).zf_hl = o;
        }

        /// <summary>
        /// sum_yb_amt is written here and read back through GetSumYbAmount, so its value lives on
        /// the export record between calls.
        /// </summary>
        internal static void SetSumYbAmount(object e, decimal o)
        {
            ((CustomsDeclarationForExport)e).sum_yb_amt = o;
        }

        internal static void SetCountNum(object e, int o)
        {
            ((CustomsDeclarationForExport)e).countNum = o;
        }

        internal static object GetCjType(object e)
        {
            return ((CustomsDeclarationForExport)e).cj_type;
        }

        internal static object GetYfType(object e)
        {
            return ((CustomsDeclarationForExport)e).yf_type;
        }

        internal static decimal GetSumYbAmount(object e)
        {
            return ((CustomsDeclarationForExport)e).sum_yb_amt;
        }

        /// <summary>
        /// Decimal != compares numeric value, so 1.0m and 1.00m count as equal and the result is
        /// false.
        /// </summary>
        internal static bool NotEqualDecimal(decimal e, decimal o)
        {
            return e != o;
        }

        /// <summary>
        /// yf, bf and zf each have a type, an amount and a rate getter in this group; the caller
        /// reads the three separately and combines them.
        /// </summary>
        internal static decimal GetYf(object e)
        {
            return ((CustomsDeclarationForExport)e).yf;
        }

        /// <summary>
        /// Decimal division throws DivideByZeroException when o is zero, so a zero rate must be
        /// ruled out first; 10m / 4m gives 2.5m.
        /// </summary>
        internal static decimal DivideDecimal(decimal e, decimal o)
        {
            return e / o;
        }

        /// <summary>
        /// A product beyond the decimal range of about 7.9e28 throws OverflowException instead of
        /// wrapping around.
        /// </summary>
        internal static decimal MultiplyDecimal(decimal e, decimal o)
        {
            return e * o;
        }

        internal static decimal GetYfRate(object e)
        {
            return ((CustomsDeclarationForExport)e).yf_hl;
        }

        internal static object GetBfType(object e)
        {
            return ((CustomsDeclarationForExport)e).bf_type;
        }

        internal static decimal GetBf(object e)
        {
            return ((CustomsDeclarationForExport)e).bf;
        }

        internal static decimal GetBfRate(object e)
        {
            return ((CustomsDeclarationForExport)e).bf_hl;
        }

        /// <summary>
        /// zf_type is returned as an untyped object like yf_type and bf_type, for the caller to
        /// cast.
        /// </summary>
        internal static object GetZfType(object e)
        {
            return ((CustomsDeclarationForExport)e).zf_type;
        }

        internal static decimal GetZf(object e)
        {
            return ((CustomsDeclarationForExport)e).zf;
        }
    }
}
