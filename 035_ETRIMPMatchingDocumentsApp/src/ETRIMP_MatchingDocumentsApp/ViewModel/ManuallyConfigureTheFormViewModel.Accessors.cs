/*
 * Provides one-line static helpers that the view model's other parts call for thread control,
 * command arguments, text-box and window state, string handling, decimal arithmetic, and reads or
 * writes of entity fields. Most take object and cast inside, so a wrong runtime type fails with
 * InvalidCastException at the call instead of at compile time. A null passed to a helper that
 * calls an instance method on it fails with NullReferenceException. No helper keeps state; each
 * call is independent and runs on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using DetailEntities.WM;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.TextBoxs;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// Small static accessors the pieces call and that no piece declares (obfuscator proxies of plain
    /// member reads/writes), written from their uses: the argument types the callers pass and the
    /// member the name names.
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel
    {
        // hidden-string lookup (the same numbers also go through DataAccessHelpers.FieldAccessors.HiddenString and ResolveString)
        internal static object HiddenString(int e)
        {
            // Passes the number unchanged to Formatting.CryptoHelper.DecryptResourceString and
            // returns its result as object, so callers cast it to the type they need.
            return Formatting.CryptoHelper.DecryptResourceString(e);
        }

        internal static void AbortThread(Thread e)
        {
            // Abort raises ThreadAbortException inside the target thread and can return before
            // that thread has finished unwinding, so IsThreadAlive may still report true right
            // after this call.
            e.Abort();
        }

        internal static bool IsThreadAlive(Thread e)
        {
            // IsAlive is true from a successful Start until the thread's method has returned or
            // been aborted.
            return e.IsAlive;
        }

        internal static void StartThread(Thread e, MetroWindow o)
        {
            // Start(object) hands the window to the thread's parameterized delegate; a thread
            // created with a parameterless delegate throws InvalidOperationException here, and
            // starting the same thread twice throws ThreadStateException.
            e.Start(o);
        }

        internal static bool SignalWaitHandle(AutoResetEvent e)
        {
            // Set releases one waiting thread, after which the event resets itself; it returns
            // true when the signal was set.
            return e.Set();
        }

        internal static void ExecuteCommand(ICommand e, object o)
        {
            // Execute is called directly, so CanExecute is never consulted here and the caller
            // decides whether the command may run.
            e.Execute(o);
        }

        internal static object GetCommandEventArgs(ExCommandParameter e)
        {
            // This reader and the two that follow return the pieces an ExCommandParameter carries:
            // the event arguments, the bound parameter and the sender, each as object.
            return e.EventArgs;
        }

        internal static object GetCommandParameter(ExCommandParameter e)
        {
            return e.Parameter;
        }

        internal static object GetCommandSender(ExCommandParameter e)
        {
            return e.Sender;
        }

        internal static object GetElementName(TipTextBox e)
        {
            return e.Name;
        }

        internal static object GetTextBoxText(TipTextBox e)
        {
            return e.Text;
        }

        internal static int GetTextBoxMaxLength(TipTextBox e)
        {
            return e.MaxLength;
        }

        internal static void SetTextBoxSelectionStart(TipTextBox e, int o)
        {
            e.SelectionStart = o;
        }

        internal static void SetTipPopupText(TipTextBox e, object o)
        {
            // A non-string argument throws InvalidCastException; null passes through the cast
            // unchanged.
            e.PopupText = (string)o;
        }

        internal static bool IsWindowActive(object e)
        {
            // The argument must be a Window at runtime; anything else throws InvalidCastException.
            return ((Window)e).IsActive;
        }

        internal static WindowCollection GetAppWindows(object e)
        {
            // The argument must be an Application; its Windows collection lists the windows
            // created on that application's thread.
            return ((Application)e).Windows;
        }

        internal static void SetWindowOwner(Window e, Window o)
        {
            // Once the owner is set, the owned window stays above its owner and is minimized and
            // closed along with it.
            e.Owner = o;
        }

        internal static bool IsRegexMatch(object e, object o)
        {
            // The first argument is the text to test and the second is the pattern; a null in
            // either throws ArgumentNullException, and an invalid pattern throws
            // ArgumentException.
            return Regex.IsMatch((string)e, (string)o);
        }

        // the goods name as the same keys are built elsewhere (.ApplyMatchingDocuments: hgcmname.Trim())
        internal static object NormalizeGoodsName(object e)
        {
            return ((string)e).Trim();
        }

        /// <summary>
        /// Does the same trimming as TrimText and NormalizeGoodsName but returns a typed string; "
        /// A1 " becomes "A1", and only leading and trailing whitespace is removed.
        /// </summary>
        internal static string NormalizeText(object e)
        {
            return ((string)e).Trim();
        }

        internal static object ConcatFourStrings(object e, object o, object u, object w)
        {
            // string.Concat treats null arguments as empty, so Concat("A", null, "B", null) yields
            // "AB" rather than throwing.
            return string.Concat(e, o, u, w);
        }

        internal static object ConcatText(object e, object o)
        {
            return string.Concat(e, o);
        }

        internal static bool ContainsText(object e, object o)
        {
            // The comparison is ordinal and case-sensitive; an empty search text returns true, and
            // a null search text throws ArgumentNullException.
            return ((string)e).Contains((string)o);
        }

        internal static object SplitText(object e, char[] o)
        {
            // Consecutive separators produce empty entries, so "a,,b" split on ',' gives "a", ""
            // and "b"; a null or empty separator array splits on whitespace.
            return ((string)e).Split(o);
        }

        internal static bool IsEmptyText(object e)
        {
            // Returns true for null and for ""; whitespace-only text returns false.
            // IsNullOrEmptyText performs exactly the same check.
            return string.IsNullOrEmpty((string)e);
        }

        internal static bool IsNullOrEmptyText(object e)
        {
            return string.IsNullOrEmpty((string)e);
        }

        internal static bool StringEquals(object e, object o)
        {
            // Compares ordinally and case-sensitively; two nulls are equal, while null and "" are
            // not.
            return string.Equals((string)e, (string)o);
        }

        internal static int GetByteCountOf(object e, object o)
        {
            // The first argument is the Encoding and the second the text; with Encoding.UTF8, "ab"
            // counts 2 bytes, and null text throws ArgumentNullException.
            return ((Encoding)e).GetByteCount((string)o);
        }

        internal static decimal Divide(decimal e, decimal o)
        {
            // A zero divisor throws DivideByZeroException; otherwise the quotient is rounded to
            // decimal precision, so 10m / 3m gives 3.3333333333333333333333333333.
            return e / o;
        }

        internal static decimal RoundDecimal(decimal value, int decimals, MidpointRounding mode)
        {
            // The mode decides only exact midpoints: with two decimals, 2.345m becomes 2.35 under
            // AwayFromZero and 2.34 under ToEven.
            return Math.Round(value, decimals, mode);
        }

        internal static bool IsDateBefore(DateTime e, DateTime o)
        {
            // The comparison is strict, so equal values return false; it compares ticks and
            // ignores DateTime.Kind.
            return e < o;
        }

        internal static DateTime ParseDate(string e)
        {
            // Parses with the current culture; a null string returns DateTime.MinValue, and text
            // that cannot be read as a date throws FormatException.
            return Convert.ToDateTime(e);
        }

        internal static object TrimText(object e)
        {
            return ((string)e).Trim();
        }

        /// <summary>
        /// The first argument must be a CustomsDeclarationForExport and the second a string or
        /// null; either cast fails with InvalidCastException otherwise.
        /// </summary>
        internal static void SetExportInvNo(object e, object o)
        {
            ((CustomsDeclarationForExport)e).inv_no = (string)o;
        }

        internal static void SetDetailsInvNo(ExportDetails e, object o)
        {
            e.inv_no = (string)o;
        }

        internal static string GetImportInvoiceNo(ImportDetails e)
        {
            return e.zyfp_no;
        }

        internal static decimal GetImportSe(object e)
        {
            return ((ImportDetails)e).se;
        }

        internal static string ConvertFpToText(NewMatchingFpModel e)
        {
            // Returns fp_no exactly as stored, without trimming or formatting.
            return e.fp_no;
        }

        internal static void OpenExcelFile(WelveLio.ExcelHelper e, string o)
        {
            // Opens the file through the ExcelHelper instance the caller supplies rather than
            // through a new one.
            e.OpenExcelFiles(o);
        }

        internal static System.Data.DataSet QuerySystemInfo(ZalraRel.MatchingDocumentBizLogic e)
        {
            return e.QuerySysInfo();
        }

        internal static object GetMaxSbnoDbts(object e, object o)
        {
            // Casts the first argument to MatchingDocumentBizLogic and passes the second, as a
            // string, as the only argument of Get_maxsbnoDbts.
            return ((ZalraRel.MatchingDocumentBizLogic)e).Get_maxsbnoDbts((string)o);
        }

        internal static bool IsCkfpNumConfigured(ElraDor.Model.OptionXmlCommon e)
        {
            return e.GetConfigCkfpNum();
        }

        /// <summary>
        /// The first argument must be a MatchingCommodityViewModel; its IsAllSelected is set to the
        /// given flag.
        /// </summary>
        internal static void SetCommodityAllSelected(object e, bool o)
        {
            ((MatchingCommodityViewModel)e).IsAllSelected = o;
        }

        internal static void SetModifyNote(MatchingModifyModel e, object o)
        {
            e.Note = (string)o;
        }

        // 报关单 (NewMatchingBgdModel / CustomsDeclarationForExport)
        internal static object GetExportYbBz(object e)
        {
            return ((CustomsDeclarationForExport)e).yb_bz;
        }

        internal static decimal GetExportYbPrice(object e)
        {
            return ((CustomsDeclarationForExport)e).yb_price;
        }

        internal static object GetExportRemark(object e)
        {
            return ((CustomsDeclarationForExport)e).note;
        }

        internal static object GetBgdMxNote(object e)
        {
            return ((NewMatchingBgdModel)e).MxNote;
        }

        internal static void SetBgdMxNote(object e, object o)
        {
            ((NewMatchingBgdModel)e).MxNote = (string)o;
        }

        internal static object GetMxNote(object e)
        {
            return ((NewMatchingBgdModel)e).MxNote;
        }

        internal static object GetBusinessType(object e)
        {
            return ((NewMatchingBgdModel)e).BusinessType;
        }

        internal static object GetDeclarationType(object e)
        {
            return ((NewMatchingBgdModel)e).hwlx;
        }

        internal static object GetDeclarationCode(object e)
        {
            return ((NewMatchingBgdModel)e).hwlxcode;
        }

        // 发票 (NewMatchingFpModel)
        internal static decimal GetFpJeUse(NewMatchingFpModel e)
        {
            return e.JeUse;
        }

        internal static decimal GetFpSeUse(NewMatchingFpModel e)
        {
            return e.SeUse;
        }

        internal static decimal GetFpTsjhSl(NewMatchingFpModel e)
        {
            return e.TsjhSl;
        }

        internal static decimal GetFpTsjhTsl(NewMatchingFpModel e)
        {
            return e.TsjhTsl;
        }

        internal static decimal GetFpTsAmount(NewMatchingFpModel e)
        {
            return e.TsAmt;
        }

        internal static object GetFpBgdInfo(NewMatchingFpModel e)
        {
            return e.BgdInfo;
        }

        internal static DateTime GetInvoiceDate(NewMatchingFpModel e)
        {
            return e.kprq;
        }

        internal static object GetFpJeUseErrorText(object e)
        {
            return ((NewMatchingFpModel)e).JeUseErrorText;
        }

        internal static object GetFpQntUseErrorText(object e)
        {
            return ((NewMatchingFpModel)e).QntUseErrorText;
        }

        internal static object GetFpSeUseErrorText(object e)
        {
            return ((NewMatchingFpModel)e).SeUseErrorText;
        }

        internal static object GetFpTsAmtErrorText(object e)
        {
            return ((NewMatchingFpModel)e).TsAmtErrorText;
        }

        /// <summary>
        /// Reads only the first invoice's Price in the group; First throws
        /// InvalidOperationException when the group's collection is empty.
        /// </summary>
        internal static decimal GetFirstFpPrice(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
        {
            return e.Value.First().Price;
        }

        // 销方发票行 (InvoiceItem)
        internal static decimal GetInvoiceFdsl(InvoiceItem e)
        {
            return e.fdsl;
        }

        internal static object GetInvoiceNo(InvoiceItem e)
        {
            return e.inv_no;
        }

        internal static object GetJbsCommodityCode(object e)
        {
            return ((JbsCmcode)e).cmcode;
        }

        // 退税申报明细 (dbts_info)
        internal static object GetDbtsBusinessCode(dbts_info e)
        {
            return e.ywlxcode;
        }

        internal static void SetDbtsBusinessCode(dbts_info e, object o)
        {
            e.ywlxcode = (string)o;
        }

        internal static object GetDbtsBusinessType(dbts_info e)
        {
            return e.ywlx;
        }

        internal static void SetDbtsBusinessType(dbts_info e, object o)
        {
            e.ywlx = (string)o;
        }

        internal static object GetDbtsNote(object e)
        {
            return ((dbts_info)e).note;
        }

        internal static void SetDbtsNote(object e, object o)
        {
            ((dbts_info)e).note = (string)o;
        }

        internal static void SetDbtsDeclarationType(object e, object o)
        {
            ((dbts_info)e).hwlx = (string)o;
        }

        internal static void SetDbtsDeclarationCode(object e, object o)
        {
            ((dbts_info)e).hwlxcode = (string)o;
        }

        /// <summary>
        /// Unlike the four setters below, amt is stored as a decimal, so no text conversion happens
        /// here.
        /// </summary>
        internal static void SetDbtsAmount(object e, decimal o)
        {
            ((dbts_info)e).amt = o;
        }

        /// <summary>
        /// decimal.ToString uses the current culture and keeps the value's scale, so 1.50m is
        /// stored as "1.50" and 3m as "3", and a culture with a comma separator writes "1,50". The
        /// same applies to the sl, tsl and ts_amt setters below.
        /// </summary>
        internal static void SetDbtsSe(object e, decimal o)
        {
            ((dbts_info)e).se = o.ToString();
        }

        internal static void SetDbtsSl(object e, decimal o)
        {
            ((dbts_info)e).sl = o.ToString();
        }

        internal static void SetDbtsTsl(object e, decimal o)
        {
            ((dbts_info)e).tsl = o.ToString();
        }

        internal static void SetDbtsTsAmount(object e, decimal o)
        {
            ((dbts_info)e).ts_amt = o.ToString();
        }

        // 进货/出口明细 (ImportDetails / ExportDetails)
        internal static object GetImportYwlxCode(ImportDetails e)
        {
            return e.ywlxcode;
        }

        internal static void SetImportYwlxCode(ImportDetails e, object o)
        {
            e.ywlxcode = (string)o;
        }

        /// <summary>
        /// Takes a typed string, so no cast is needed and null is stored as is.
        /// </summary>
        internal static void SetImportZyspNo(ImportDetails e, string o)
        {
            e.zysp_no = o;
        }

        internal static decimal ReadImportAmount(ImportDetails e)
        {
            return e.amt;
        }

        internal static decimal ReadImportQuantity(ImportDetails e)
        {
            return e.qnt;
        }

        internal static decimal ReadImportTsAmount(ImportDetails e)
        {
            return e.ts_amt;
        }

        internal static decimal ReadExportQuantity(ExportDetails e)
        {
            return e.qnt;
        }

        internal static object GetExportInvNo(ExportDetails e)
        {
            return e.inv_no;
        }

        internal static void SetExportSbYm(ExportDetails e, string o)
        {
            e.sb_ym = o;
        }

        // 匹配行 (MatchingModifyModel / MatchingModifyNewModel)
        internal static object GetModifyInvNo(object e)
        {
            return ((MatchingModifyModel)e).InvNo;
        }

        internal static object GetModifyCmname(object e)
        {
            return ((MatchingModifyModel)e).Cmname;
        }

        internal static object GetModifyHgcmname(object e)
        {
            return ((MatchingModifyModel)e).Hgcmname;
        }

        internal static object GetModifyTzCode(object e)
        {
            return ((MatchingModifyModel)e).TzCmcode;
        }

        internal static object GetModifyCmunit(object e)
        {
            return ((MatchingModifyModel)e).Cmunit;
        }

        internal static decimal GetModifyUsdAmount(object e)
        {
            return ((MatchingModifyModel)e).UsdAmount;
        }

        internal static decimal GetModifyUsdHl(object e)
        {
            return ((MatchingModifyModel)e).UsdExchangeRate;
        }

        internal static object GetModifySzSelected(object e)
        {
            return ((MatchingModifyModel)e).SzSelected;
        }

        internal static object GetModifyFpcodeId(object e)
        {
            return ((MatchingModifyModel)e).FpcodeId;
        }

        internal static object GetModifyFpDm(object e)
        {
            return ((MatchingModifyModel)e).InvoiceCode;
        }

        /// <summary>
        /// Returns the DateTime field itself, so a record whose date was never set yields
        /// DateTime's default value.
        /// </summary>
        internal static DateTime GetModifyKpdate(object e)
        {
            return ((MatchingModifyModel)e).Kpdate;
        }

        internal static object GetModifyCommodityCode(object e)
        {
            return ((MatchingModifyModel)e).CommodityCode;
        }

        internal static object GetModifyNoteValue(object e)
        {
            return ((MatchingModifyModel)e).Note;
        }

        internal static decimal GetModifySe(object e)
        {
            return ((MatchingModifyModel)e).TaxAmount;
        }

        internal static object GetModifyGhfnsNo(object e)
        {
            return ((MatchingModifyModel)e).GhfnsNo;
        }

        internal static object GetModifyHgdjcNo(object e)
        {
            return ((MatchingModifyModel)e).HgdjcNo;
        }

        internal static object GetModifyLdlpNo(object e)
        {
            return ((MatchingModifyModel)e).LdlpNo;
        }

        internal static decimal GetModifyTsAmount(object e)
        {
            return ((MatchingModifyModel)e).TsAmount;
        }

        internal static object GetModifySbNo(object e)
        {
            return ((MatchingModifyModel)e).SbNo;
        }

        internal static void SetModifyLdlpNo(MatchingModifyModel e, string o)
        {
            e.LdlpNo = o;
        }

        // join keys of the commodity-code adjustment (.CommodityPairHelpers)
        internal static object ConvertToDisplayValue(object e)
        {
            // Convert.ToString returns "" for null; any other value becomes its ToString under the
            // current culture.
            return Convert.ToString(e);
        }

        internal static object GetAdjustmentCommodityCode(object e)
        {
            return ((AdjustmentCommodityCode)e).cmcode;
        }

        internal static object GetCommodityCodeValue(object e)
        {
            return ((CommodityCode)e).cmcode;
        }

        /// <summary>
        /// Reads Selected, which the setter below writes; together they expose the row's check
        /// state to callers outside the model.
        /// </summary>
        internal static bool IsModifyNewSelected(MatchingModifyNewModel e)
        {
            return e.Selected;
        }

        internal static void SetModifyNewSelected(MatchingModifyNewModel e, bool o)
        {
            e.Selected = o;
        }
    }
}
