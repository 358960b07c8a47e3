/*
 * Static helpers on the partial view model class, each taking loosely typed object arguments,
 * casting them to one concrete type and forwarding a single operation. They cover string and
 * StringBuilder work, counting and clearing collections, reading and writing fields on customs
 * declaration, invoice, commodity and matching models, calls into the matching business logic and
 * platform processing objects, and starting tasks or dispatcher calls. None of them keeps state,
 * so their order matters only as the wrapped API demands. An argument of the wrong runtime type
 * fails at the cast with InvalidCastException, and a null target fails at the member access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Entities;
using Entities.CustomsDeclaration;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ZalraRel;
using ETRIMP_MatchingDocumentsApp.Model;
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using System.Windows;
using System.Windows.Threading;
using ElraDor.Model;
namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 人工手动配单
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Calls the getter on the PlatformProcessing instance and returns its result as an object.
        /// </summary>
        internal static object FetchOptLdlpNo(object e)
        {
            return ((PlatformProcessing)e).GetOpt_ldlp_no();
        }

        internal static int ParseStringToInt(object e)
        {
            return CommonFunctions.ToInt((string)e);
        }

        /// <summary>
        /// A null argument casts to a null string, so the Trim call then throws
        /// NullReferenceException.
        /// </summary>
        internal static object TrimString(object e)
        {
            return ((string)e).Trim();
        }

        /// <summary>
        /// Returns local wall-clock time, not UTC.
        /// </summary>
        internal static DateTime GetCurrentTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Uses the static string equality operator, so two nulls compare equal and one null
        /// compares unequal without throwing; the comparison is ordinal and case-sensitive.
        /// </summary>
        internal static bool AreStringsEqual(object e, object o)
        {
            return (string)e == (string)o;
        }

        /// <summary>
        /// Left-pads to a total width, for example ("7", 3, '0') gives "007"; a width at or below
        /// the current length returns the string unchanged, and a negative width throws.
        /// </summary>
        internal static object PadLeftString(object e, int o, char u)
        {
            return ((string)e).PadLeft(o, u);
        }

        internal static bool IsNewEditionEnabled(object e)
        {
            return ((OptionXmlCommon)e).GetIsMatchingDocumentsNewEdition();
        }

        internal static TheCurrentEntityType GetCurrentEntityType(object e)
        {
            return ((MatchingDocumentsViewModel)e).TheCurrentEntityType;
        }

        internal static object GetBgdBusinessType(object e)
        {
            return ((NewMatchingBgdModel)e).BusinessType;
        }

        internal static bool IsLdlpNoSingle(object e)
        {
            return ((NewMatchingBgdModel)e).IsldlpNoOnlyOne;
        }

        /// <summary>
        /// Ordinal, case-sensitive test; a null second argument throws ArgumentNullException.
        /// </summary>
        internal static bool StringContains(object e, object o)
        {
            return ((string)e).Contains((string)o);
        }

        internal static object GetBgdBusinessTypeName(object e)
        {
            return ((NewMatchingBgdModel)e).BusinessTypeName;
        }

        internal static int GetBuilderLength(object e)
        {
            return ((StringBuilder)e).Length;
        }

        /// <summary>
        /// Returns the same StringBuilder instance, so callers can chain further appends on the
        /// result.
        /// </summary>
        internal static object AppendToBuilder(object e, object o)
        {
            return ((StringBuilder)e).Append((string)o);
        }

        internal static object GetBgdHwlxCode(object e)
        {
            return ((NewMatchingBgdModel)e).hwlxcode;
        }

        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        /// <summary>
        /// StartNew queues the action and returns the Task at once without waiting; it schedules on
        /// TaskScheduler.Current, so a call made from inside another task inherits that task's
        /// scheduler.
        /// </summary>
        internal static object StartTaskAction(object e, object o)
        {
            return ((TaskFactory)e).StartNew((Action)o);
        }

        /// <summary>
        /// Forwards the exception and a text argument to the shared exception logger.
        /// </summary>
        internal static void LogException(object e, object o)
        {
            CommonFunctions.WriteExceptionLog((Exception)e, (string)o);
        }

        internal static void ClearExports(object e)
        {
            ((Collection<CustomsDeclarationForExport>)e).Clear();
        }

        /// <summary>
        /// The object overload writes the value's ToString output; a null writes an empty line.
        /// </summary>
        internal static void WriteToConsole(object e)
        {
            Console.WriteLine(e);
        }

        internal static void ClearInvoices(object e)
        {
            ((Collection<Invoice>)e).Clear();
        }

        /// <summary>
        /// CountExports, CountInvoices and the other Count helpers each cast to one exact
        /// collection shape (Collection, List, ICollection or Dictionary), so passing a different
        /// collection type throws even when it holds the same items.
        /// </summary>
        internal static int CountExports(object e)
        {
            return ((Collection<CustomsDeclarationForExport>)e).Count;
        }

        internal static bool IsExportSelected(object e)
        {
            return ((CustomsDeclarationForExport)e).Selected;
        }

        /// <summary>
        /// Wraps the non-generic enumerator step; it returns false once the sequence is exhausted,
        /// after which the enumerator should be released through DisposeObject.
        /// </summary>
        internal static bool MoveNextItem(object e)
        {
            return ((IEnumerator)e).MoveNext();
        }

        internal static void DisposeObject(object e)
        {
            ((IDisposable)e).Dispose();
        }

        internal static int CountInvoices(object e)
        {
            return ((Collection<Invoice>)e).Count;
        }

        internal static bool IsInvoiceSelected2(object e)
        {
            return ((Invoice)e).Selected;
        }

        /// <summary>
        /// Application.Current is null when no WPF application object exists in the process.
        /// </summary>
        internal static object GetApplicationCurrent()
        {
            return Application.Current;
        }

        /// <summary>
        /// Every WPF element inherits from DispatcherObject, so this returns the dispatcher of the
        /// thread that created the element.
        /// </summary>
        internal static object GetDispatcher(object e)
        {
            return ((DispatcherObject)e).Dispatcher;
        }

        /// <summary>
        /// Dispatcher.Invoke runs the delegate synchronously on the dispatcher's thread and blocks
        /// the caller until it finishes; the object array supplies the delegate's arguments and the
        /// delegate's return value is passed back.
        /// </summary>
        internal static object InvokeOnDispatcher(object e, object o, object u)
        {
            return ((Dispatcher)e).Invoke((Delegate)o, (object[])u);
        }

        /// <summary>
        /// Unlike AreStringsEqual, this calls Equals on the first string, so a null first argument
        /// throws NullReferenceException; a null second argument just returns false.
        /// </summary>
        internal static bool StringEqualsValue(object e, object o)
        {
            return ((string)e).Equals((string)o);
        }

        internal static object GetComboItemKey(object e)
        {
            return ((ComboBoxItemSource)e).Key;
        }

        /// <summary>
        /// Fills placeholders {0} and {1}, for example ("{0}-{1}", "A", 5) gives "A-5"; a
        /// placeholder index above 1 throws FormatException.
        /// </summary>
        internal static string FormatStringWithTwo(object e, object o, object u)
        {
            return string.Format((string)e, o, u);
        }

        internal static string FormatStringWithOne(object e, object o)
        {
            return string.Format((string)e, o);
        }

        /// <summary>
        /// An index outside 0 to Length-1 throws IndexOutOfRangeException.
        /// </summary>
        internal static char GetCharAt(object e, int o)
        {
            return ((string)e)[o];
        }

        /// <summary>
        /// char.IsNumber accepts every Unicode numeric category, so besides '0' to '9' it is also
        /// true for characters such as superscript digits or vulgar fractions.
        /// </summary>
        internal static bool IsNumberChar(char e)
        {
            return char.IsNumber(e);
        }

        /// <summary>
        /// A start equal to the length returns an empty string; a larger start throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static object SubstringFrom(object e, int o)
        {
            return ((string)e).Substring(o);
        }

        /// <summary>
        /// Right-pads to a total width, for example ("AB", 5, ' ') gives "AB   ".
        /// </summary>
        internal static object PadRightString(object e, int o, char u)
        {
            return ((string)e).PadRight(o, u);
        }

        /// <summary>
        /// string.Concat on objects treats null as empty and uses each value's ToString, so (null,
        /// 5) gives "5".
        /// </summary>
        internal static object ConcatObjects(object e, object o)
        {
            return string.Concat(e, o);
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string and throws FormatException for non-numeric
        /// text and OverflowException beyond the int range.
        /// </summary>
        internal static int ConvertToInt(object e)
        {
            return Convert.ToInt32((string)e);
        }

        internal static object InsertImportDetails(object e, object o)
        {
            return ((MatchingDocumentBizLogic)e).InsertTsJh((ImportDetails)o);
        }

        internal static int CountDictionaryEntries(object e)
        {
            return ((Dictionary<string, string>)e).Count;
        }

        /// <summary>
        /// Formats a single argument into the builder and returns the same builder.
        /// </summary>
        internal static object AppendFormattedText(object e, object o, object u)
        {
            return ((StringBuilder)e).AppendFormat((string)o, u);
        }

        internal static void SetInvoicePpFlag(object e, object o)
        {
            ((Invoice)e).pp_flag = (string)o;
        }

        /// <summary>
        /// Removes a run of characters in place, for example Remove(3, 2) on "abcdef" leaves
        /// "abcf"; a range past the end throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object RemoveFromBuilder(object e, int o, int u)
        {
            return ((StringBuilder)e).Remove(o, u);
        }

        internal static object UpdateFpFlagByCode(object e, object o)
        {
            return ((MatchingDocumentBizLogic)e).UpdateFpPpflagDZByXh((string)o);
        }

        internal static object InsertExportDetails(object e, object o)
        {
            return ((MatchingDocumentBizLogic)e).InsertTssb((ExportDetails)o);
        }

        internal static string GetExportBgdNo(object e)
        {
            return ((ExportDetails)e).bgd_no;
        }

        internal static object UpdateBgdFlag(object e, object o)
        {
            return ((MatchingDocumentBizLogic)e).UpdateCkbgdPpflag((string)o);
        }

        /// <summary>
        /// Returns the integer result of the business logic's ExecuteSql for the given SQL text.
        /// </summary>
        internal static int ExecuteSqlCommand(object e, object o)
        {
            return ((MatchingDocumentBizLogic)e).ExecuteSql((string)o);
        }

        internal static void ClearBgdModels(object e)
        {
            ((List<NewMatchingBgdModel>)e).Clear();
        }

        internal static void ClearFpModels(object e)
        {
            ((List<NewMatchingFpModel>)e).Clear();
        }

        internal static void ClearExportList(object e)
        {
            ((List<CustomsDeclarationForExport>)e).Clear();
        }

        internal static void ClearInvoiceList(object e)
        {
            ((List<Invoice>)e).Clear();
        }

        internal static object InsertDbtsInfo(object e, object o)
        {
            return ((MatchingDocumentBizLogic)e).InsertDbts((dbts_info)o);
        }

        internal static object GetDbtsBgdNo(object e)
        {
            return ((dbts_info)e).bgd_no;
        }

        internal static int CountModifyModels(object e)
        {
            return ((Collection<MatchingModifyModel>)e).Count;
        }

        /// <summary>
        /// Takes a length, not an end index: ("ABCDEFG", 2, 3) gives "CDE".
        /// </summary>
        internal static string SubstringRange(object e, int o, int u)
        {
            return ((string)e).Substring(o, u);
        }

        internal static object GetEnterpriseStartDate(object e)
        {
            return ((EnterpriseKZEntity)e).st_date;
        }

        internal static DateTime ParseToDateTime(object e)
        {
            return CommonFunctions.ToDateTime((string)e);
        }

        internal static object GetEnterpriseEndDate(object e)
        {
            return ((EnterpriseKZEntity)e).end_date;
        }

        /// <summary>
        /// Forwards seven arguments unchanged to GetMaxldlp_no; the fourth is the only integer and
        /// passes through unboxed.
        /// </summary>
        internal static object GetMaxLdlpNo(object e, object o, object u, int v, object w, object x, object y, object z)
        {
            return ((PlatformProcessing)e).GetMaxldlp_no((string)o, (string)u, v, (string)w, (string)x, (string)y, (string)z);
        }

        internal static void ClearStringItems(object e)
        {
            ((Collection<string>)e).Clear();
        }

        internal static int CountStringItems(object e)
        {
            return ((Collection<string>)e).Count;
        }

        /// <summary>
        /// Operator form, so nulls are handled the same way as in AreStringsEqual.
        /// </summary>
        internal static bool AreStringsNotEqual(object e, object o)
        {
            return (string)e != (string)o;
        }

        internal static object GetNextLdlpNo(object e, int o, object u)
        {
            return ((PlatformProcessing)e).GetLdlpNoAddOne(o, (string)u);
        }

        internal static object GetExportCmCode(object e)
        {
            return ((CustomsDeclarationForExport)e).cmcode;
        }

        internal static void SetBgdTzCmcode(object e, object o)
        {
            ((NewMatchingBgdModel)e).TzCmcode = (string)o;
        }

        internal static int CountCommodityPairs(object e)
        {
            return ((List<Shared.BgdCommodityPair<NewMatchingBgdModel, CommodityCode>>)e).Count;
        }

        internal static DateTime GetExportLjDate(object e)
        {
            return ((CustomsDeclarationForExport)e).lj_date;
        }

        internal static DateTime GetCommodityStartDate(object e)
        {
            return ((CommodityCode)e).st_date;
        }

        /// <summary>
        /// Inclusive bound: a date equal to the limit returns true, and together with
        /// IsDateOnOrBefore it accepts both ends of a range.
        /// </summary>
        internal static bool IsDateOnOrAfter(DateTime e, DateTime o)
        {
            return e >= o;
        }

        internal static DateTime GetCommodityEndDate(object e)
        {
            return ((CommodityCode)e).end_date;
        }

        internal static bool IsDateOnOrBefore(DateTime e, DateTime o)
        {
            return e <= o;
        }

        internal static decimal GetCommodityTsl(object e)
        {
            return ((CommodityCode)e).cmtsl;
        }

        /// <summary>
        /// Sets TsjhTsl on the matching declaration model; TsjhSl is set through the separate
        /// helper that follows.
        /// </summary>
        internal static void SetBgdTsjhTsl(object e, decimal o)
        {
            ((NewMatchingBgdModel)e).TsjhTsl = o;
        }

        internal static object GetCommoditySslSet(object e)
        {
            return ((CommodityCode)e).zssl_set;
        }

        internal static decimal ParseToDecimal(object e)
        {
            return CommonFunctions.ToDecimal((string)e);
        }

        internal static void SetBgdTsjhSl(object e, decimal o)
        {
            ((NewMatchingBgdModel)e).TsjhSl = o;
        }

        internal static object GetCommodityName(object e)
        {
            return ((CommodityCode)e).cmname;
        }

        internal static void SetBgdTzCmname(object e, object o)
        {
            ((NewMatchingBgdModel)e).TzCmname = (string)o;
        }

        internal static object GetCommodityUnit(object e)
        {
            return ((CommodityCode)e).cmunit;
        }

        internal static void SetBgdTzCmunit(object e, object o)
        {
            ((NewMatchingBgdModel)e).TzCmunit = (string)o;
        }

        internal static object GetInvoiceFpDm(object e)
        {
            return ((Invoice)e).fp_dm;
        }

        internal static object GetInvoiceFpNo(object e)
        {
            return ((Invoice)e).fp_no;
        }

        internal static int CountFpModels(object e)
        {
            return ((ICollection<NewMatchingFpModel>)e).Count;
        }

        /// <summary>
        /// Removing at an index shifts later items down by one, so a forward loop over indices
        /// would skip the item after each removal.
        /// </summary>
        internal static void RemoveFpModelAt(object e, int o)
        {
            ((IList<NewMatchingFpModel>)e).RemoveAt(o);
        }

        /// <summary>
        /// Null parts are treated as empty strings, so ("A", null, "B") gives "AB".
        /// </summary>
        internal static object ConcatThreeStrings(object e, object o, object u)
        {
            return string.Concat((string)e, (string)o, (string)u);
        }

        /// <summary>
        /// Returns the shared SQL text held in CommonSqls rather than building it here.
        /// </summary>
        internal static string GetSumYtsDetailsSql()
        {
            return CommonSqls.CommonSql_SumYtsDetailsData;
        }

        /// <summary>
        /// On .NET Framework Encoding.Default is the system ANSI code page, while on .NET Core and
        /// later it is UTF-8, so byte counts from GetByteCountOfString depend on the runtime.
        /// </summary>
        internal static object GetDefaultEncoding()
        {
            return Encoding.Default;
        }

        /// <summary>
        /// Counts encoded bytes, not characters, so a string of multibyte characters yields more
        /// than its Length.
        /// </summary>
        internal static int GetByteCountOfString(object e, object o)
        {
            return ((Encoding)e).GetByteCount((string)o);
        }

        internal static int CountModifyNewModels(object e)
        {
            return ((Collection<MatchingModifyNewModel>)e).Count;
        }

        internal static object GetCommodityViewModelInstance()
        {
            // Returns the static Instance of the commodity view model.
            return MatchingCommodityViewModel.Instance;
        }

        internal static int CountFpModelItems(object e)
        {
            return ((Collection<NewMatchingFpModel>)e).Count;
        }

        internal static void ClearFpModelItems(object e)
        {
            ((Collection<NewMatchingFpModel>)e).Clear();
        }

        internal static int CountFpModelList(object e)
        {
            return ((List<NewMatchingFpModel>)e).Count;
        }

        internal static void ClearFpModelDictionary(object e)
        {
            ((Dictionary<string, NewMatchingFpModel>)e).Clear();
        }

        /// <summary>
        /// The implicit int to decimal conversion is exact for every int value.
        /// </summary>
        internal static decimal ConvertIntToDecimal(int e)
        {
            return e;
        }

        /// <summary>
        /// A zero divisor throws DivideByZeroException instead of yielding infinity as double
        /// division would.
        /// </summary>
        internal static decimal DivideDecimals(decimal e, decimal o)
        {
            return e / o;
        }

        internal static decimal RoundDecimalValue(decimal e, int o)
        {
            return CommonFunctions.RoundDecimal(e, o);
        }

        /// <summary>
        /// Each call produces a fresh random Guid, so two models given ids by separate calls to
        /// this helper never share one.
        /// </summary>
        internal static Guid CreateNewGuid()
        {
            return Guid.NewGuid();
        }

        internal static void SetFpGuidId(object e, Guid o)
        {
            ((NewMatchingFpModel)e).GuidFpId = o;
        }

        internal static object GetInvoiceFpcodeId(object e)
        {
            return ((Invoice)e).fpcode_ID;
        }

        internal static void SetInvoiceFpcodeId(object e, object o)
        {
            ((Invoice)e).fpcode_ID = (string)o;
        }

        internal static void SetInvoiceFpDm(object e, object o)
        {
            ((Invoice)e).fp_dm = (string)o;
        }

        internal static void SetInvoiceFpNo(object e, object o)
        {
            ((Invoice)e).fp_no = (string)o;
        }

        internal static decimal GetInvoiceJe(object e)
        {
            return ((Invoice)e).je;
        }
    }
}
