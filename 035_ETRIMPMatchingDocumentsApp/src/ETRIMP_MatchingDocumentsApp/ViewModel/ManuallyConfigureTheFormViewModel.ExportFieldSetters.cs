/*
 * Static helpers that each take untyped object arguments, cast them to one concrete entity,
 * encoding, WPF or framework type, and do exactly one read, write, arithmetic step or framework
 * call. They cover export detail fields, import detail fields filled from invoices, customs
 * declarations and matching models, decimal arithmetic, and access to the WPF application, its
 * windows and dispatchers. No helper keeps state: each works only on its arguments, so call order
 * matters only through the objects being changed. Every conversion is a plain cast, so an argument
 * of the wrong runtime type raises InvalidCastException and is never converted.
 */
using DetailEntities;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_MatchingDocumentsApp;
using ETRIMP_MatchingDocumentsApp.Model;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using Microsoft.Win32;
using System;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    ///人工配单逻辑
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class BindingHelpers
        {
            internal static object GetDefaultEncoding()
            {
                // Encoding.Default is the system ANSI code page on .NET Framework but UTF-8 on
                // .NET Core and later, so byte counts taken with it can differ between runtimes.
                return Encoding.Default;
            }

            internal static object TrimText(object text)
            {
                // A null argument passes the cast but makes Trim throw NullReferenceException;
                // only leading and trailing white space goes, so " A 1 " becomes "A 1".
                return ((string)text).Trim();
            }

            /// <summary>
            /// Counts the bytes the text takes in the given encoding, not its characters: ASCII
            /// text such as "AB12" gives 4 in both ANSI and UTF-8, while each non-ASCII character
            /// takes more than one byte. Null text makes GetByteCount throw ArgumentNullException.
            /// </summary>
            internal static int CountByteLength(object encoding, object text)
            {
                return ((Encoding)encoding).GetByteCount((string)text);
            }

            /// <summary>
            /// Each setter whose value is an object casts it with (string), so null is stored as
            /// null but a boxed number or other non-string throws InvalidCastException. No trimming
            /// or length check happens here.
            /// </summary>
            internal static void SetExportDpcode(object detail, object value)
            {
                ((ExportDetails)detail).dpcode = (string)value;
            }

            internal static object GetDpcodeInfoName(object info)
            {
                return ((dpcode_info)info).dpname;
            }

            internal static void SetExportDpname(object detail, object value)
            {
                ((ExportDetails)detail).dpname = (string)value;
            }

            /// <summary>
            /// Returns cj_type boxed as object, whatever its declared type is.
            /// </summary>
            internal static object GetCustomsType(object declaration)
            {
                return ((CustomsDeclarationForExport)declaration).cj_type;
            }

            internal static decimal GetYbAmount(object declaration)
            {
                return ((CustomsDeclarationForExport)declaration).yb_amt;
            }

            /// <summary>
            /// Decimal comparison goes by value and ignores scale, so 1.0m and 1.00m count as equal
            /// and this returns false.
            /// </summary>
            internal static bool IsDecimalNotEqual(decimal left, decimal right)
            {
                return left != right;
            }

            internal static void SetExportRmbAmount(object detail, decimal value)
            {
                ((ExportDetails)detail).rmb_amt = value;
            }

            /// <summary>
            /// Decimal arithmetic is always checked, so a product beyond the decimal range throws
            /// OverflowException whatever the compiler settings. The scales add up: 12.5m * 6.8m
            /// gives 85.00m.
            /// </summary>
            internal static decimal MultiplyDecimal(decimal left, decimal right)
            {
                return left * right;
            }

            /// <summary>
            /// A zero divisor throws DivideByZeroException. A result that does not terminate keeps
            /// up to 28 significant digits, so 10m / 3m gives 3.3333333333333333333333333333.
            /// </summary>
            internal static decimal DivideDecimal(decimal left, decimal right)
            {
                return left / right;
            }

            /// <summary>
            /// decimals must lie between 0 and 28 or Math.Round throws ArgumentOutOfRangeException.
            /// The mode only decides exact ties: 2.345m to 2 places gives 2.35 with
            /// MidpointRounding.AwayFromZero but 2.34 with ToEven.
            /// </summary>
            internal static decimal RoundDecimal(decimal value, int decimals, MidpointRounding mode)
            {
                return Math.Round(value, decimals, mode);
            }

            /// <summary>
            /// Returns hgdjc_no as an object, ready to pass to SetExportHgdjcNo or another setter
            /// that casts it back to string.
            /// </summary>
            internal static object GetCustomsDeclarationNo(object declaration)
            {
                return ((CustomsDeclarationForExport)declaration).hgdjc_no;
            }

            internal static void SetExportHgdjcNo(object detail, object value)
            {
                ((ExportDetails)detail).hgdjc_no = (string)value;
            }

            internal static void SetExportSjly(object detail, object value)
            {
                ((ExportDetails)detail).sjly = (string)value;
            }

            /// <summary>
            /// Application.Current is null when the process has no WPF Application object, and this
            /// helper returns that null unchanged.
            /// </summary>
            internal static object GetCurrentApplication()
            {
                return Application.Current;
            }

            /// <summary>
            /// Returns the dispatcher of the thread that created the object, the thread on which
            /// that object must be used.
            /// </summary>
            internal static object GetObjectDispatcher(object dispatcherObject)
            {
                return ((DispatcherObject)dispatcherObject).Dispatcher;
            }

            /// <summary>
            /// Dispatcher.Invoke runs the delegate synchronously on the dispatcher's thread and
            /// blocks the caller until it finishes. The args array is matched to the delegate's
            /// parameters, and an exception thrown inside is rethrown to the caller.
            /// </summary>
            internal static object InvokeOnDispatcher(object dispatcher, object method, object args)
            {
                return ((Dispatcher)dispatcher).Invoke((Delegate)method, (object[])args);
            }

            /// <summary>
            /// Import detail setters follow the same string-cast rule as the export ones, and a
            /// null detail throws NullReferenceException.
            /// </summary>
            internal static void SetImportTsjhId(object detail, object value)
            {
                ((ImportDetails)detail).tsjh_ID = (string)value;
            }

            internal static void SetImportLdlpNo(object detail, object value)
            {
                ((ImportDetails)detail).ldlp_no = (string)value;
            }

            internal static void SetImportSbYm(object detail, object value)
            {
                ((ImportDetails)detail).sb_ym = (string)value;
            }

            internal static void SetImportSbNo(object detail, object value)
            {
                ((ImportDetails)detail).sb_no = (string)value;
            }

            internal static void SetImportSbPc(object detail, object value)
            {
                ((ImportDetails)detail).sb_pc = (string)value;
            }

            internal static void SetImportSz(object detail, object value)
            {
                ((ImportDetails)detail).sz = (string)value;
            }

            /// <summary>
            /// ZyspNo is returned boxed, so it can be passed straight to SetImportZyfpNo.
            /// </summary>
            internal static object GetFpModelZyspNo(object model)
            {
                return ((NewMatchingFpModel)model).ZyspNo;
            }

            internal static void SetImportZyfpNo(object detail, object value)
            {
                ((ImportDetails)detail).zyfp_no = (string)value;
            }

            internal static object GetInvoiceFpDm(object invoice)
            {
                return ((Invoice)invoice).fp_dm;
            }

            internal static void SetImportFpDm(object detail, object value)
            {
                ((ImportDetails)detail).fp_dm = (string)value;
            }

            internal static object GetInvoiceFpcodeId(object invoice)
            {
                return ((Invoice)invoice).fpcode_ID;
            }

            internal static void SetImportFpcodeId(object detail, object value)
            {
                ((ImportDetails)detail).fpcode_ID = (string)value;
            }

            internal static void SetImportGhfnsNo(object detail, object value)
            {
                ((ImportDetails)detail).ghfns_no = (string)value;
            }

            /// <summary>
            /// kprq is a DateTime struct, so the caller receives its own copy, and SetImportKpdate
            /// takes a DateTime rather than an object.
            /// </summary>
            internal static DateTime GetInvoiceKprq(object invoice)
            {
                return ((Invoice)invoice).kprq;
            }

            internal static void SetImportKpdate(object detail, DateTime value)
            {
                ((ImportDetails)detail).kpdate = value;
            }

            internal static void SetImportCmcode(object detail, object value)
            {
                ((ImportDetails)detail).cmcode = (string)value;
            }

            internal static void SetImportCmname(object detail, object value)
            {
                ((ImportDetails)detail).cmname = (string)value;
            }

            internal static void SetImportCmunit(object detail, object value)
            {
                ((ImportDetails)detail).cmunit = (string)value;
            }

            /// <summary>
            /// The decimal getters cast the model and return the field directly; a null model
            /// throws NullReferenceException.
            /// </summary>
            internal static decimal GetFpModelQntUse(object model)
            {
                return ((NewMatchingFpModel)model).QntUse;
            }

            internal static void SetImportQnt(object detail, decimal value)
            {
                ((ImportDetails)detail).qnt = value;
            }

            /// <summary>
            /// Reads from a MatchingDocumentsViewModel, a different view model; any other object
            /// type throws InvalidCastException.
            /// </summary>
            internal static TheCurrentEntityType GetCurrentEntityType(object viewModel)
            {
                return ((MatchingDocumentsViewModel)viewModel).TheCurrentEntityType;
            }

            internal static decimal GetFpModelJeUse(object model)
            {
                return ((NewMatchingFpModel)model).JeUse;
            }

            internal static void SetImportAmt(object detail, decimal value)
            {
                ((ImportDetails)detail).amt = value;
            }

            internal static decimal GetFpModelTsjhSl(object model)
            {
                return ((NewMatchingFpModel)model).TsjhSl;
            }

            internal static void SetImportSl(object detail, decimal value)
            {
                ((ImportDetails)detail).sl = value;
            }

            internal static decimal GetFpModelSeUse(object model)
            {
                return ((NewMatchingFpModel)model).SeUse;
            }

            internal static void SetImportSe(object detail, decimal value)
            {
                ((ImportDetails)detail).se = value;
            }

            internal static decimal GetFpModelTsAmt(object model)
            {
                return ((NewMatchingFpModel)model).TsAmt;
            }

            internal static void SetImportTsAmt(object detail, decimal value)
            {
                ((ImportDetails)detail).ts_amt = value;
            }

            internal static void SetImportYwlxcode(object detail, object value)
            {
                ((ImportDetails)detail).ywlxcode = (string)value;
            }

            internal static void SetImportYwlx(object detail, object value)
            {
                ((ImportDetails)detail).ywlx = (string)value;
            }

            internal static void SetImportNote(object detail, object value)
            {
                ((ImportDetails)detail).note = (string)value;
            }

            internal static decimal GetFpModelTsjhTsl(object model)
            {
                return ((NewMatchingFpModel)model).TsjhTsl;
            }

            internal static void SetImportTsl(object detail, decimal value)
            {
                ((ImportDetails)detail).tsl = value;
            }

            /// <summary>
            /// These read back fields of an import detail as objects, the inverse of the matching
            /// setters above.
            /// </summary>
            internal static object GetImportYwlxcode(object detail)
            {
                return ((ImportDetails)detail).ywlxcode;
            }

            internal static object GetImportYwlx(object detail)
            {
                return ((ImportDetails)detail).ywlx;
            }

            internal static object GetImportNote(object detail)
            {
                return ((ImportDetails)detail).note;
            }

            /// <summary>
            /// Reads bgd_no from an export detail, the counterpart of SetImportBgdNo on an import
            /// detail.
            /// </summary>
            internal static object GetExportBgdNo(object detail)
            {
                return ((ExportDetails)detail).bgd_no;
            }

            internal static void SetImportBgdNo(object detail, object value)
            {
                ((ImportDetails)detail).bgd_no = (string)value;
            }

            internal static void SetImportSjly(object detail, object value)
            {
                ((ImportDetails)detail).sjly = (string)value;
            }

            internal static void SetImportDpcode(object detail, object value)
            {
                ((ImportDetails)detail).dpcode = (string)value;
            }

            internal static void SetImportDpname(object detail, object value)
            {
                ((ImportDetails)detail).dpname = (string)value;
            }

            /// <summary>
            /// fp_no and spxh both come from the same invoice entity as fp_dm, fpcode_ID and kprq.
            /// </summary>
            internal static object GetInvoiceFpNo(object invoice)
            {
                return ((Invoice)invoice).fp_no;
            }

            internal static object GetInvoiceSpxh(object invoice)
            {
                return ((Invoice)invoice).spxh;
            }

            internal static void SetImportDzfpNo(object detail, object value)
            {
                ((ImportDetails)detail).dzfp_no = (string)value;
            }

            internal static object GetImportZyfpNo(object detail)
            {
                return ((ImportDetails)detail).zyfp_no;
            }

            internal static object GetImportSz(object detail)
            {
                return ((ImportDetails)detail).sz;
            }

            /// <summary>
            /// string.Format fills each {n} placeholder from args: "{0}-{1}" with "A" and 7 gives
            /// "A-7". An index beyond the array, such as "{2}" with two arguments, throws
            /// FormatException.
            /// </summary>
            internal static object FormatString(object format, object args)
            {
                return string.Format((string)format, (object[])args);
            }

            /// <summary>
            /// Returns the application's WindowCollection as an object; a null application throws
            /// NullReferenceException.
            /// </summary>
            internal static object GetApplicationWindows(object application)
            {
                return ((Application)application).Windows;
            }

            /// <summary>
            /// A null owner clears ownership. WPF throws InvalidOperationException if the owner is
            /// the window itself or a window that has never been shown. An owned window stays above
            /// its owner and closes with it.
            /// </summary>
            internal static void SetWindowOwner(object window, object owner)
            {
                ((Window)window).Owner = (Window)owner;
            }

            /// <summary>
            /// DataContext is inherited from the nearest ancestor that sets it, so the value can
            /// come from a parent element rather than the element itself.
            /// </summary>
            internal static object GetDataContext(object element)
            {
                return ((FrameworkElement)element).DataContext;
            }

            /// <summary>
            /// Forwards the table to NotMatchDetailViewModel.Load; the table argument must be a
            /// DataTable or null, or the cast throws.
            /// </summary>
            internal static void LoadNotMatchDetails(object viewModel, object table)
            {
                ((NotMatchDetailViewModel)viewModel).Load((DataTable)table);
            }

            /// <summary>
            /// The export and import quantity and amount getters return decimals directly, so they
            /// can feed the arithmetic helpers above without unboxing.
            /// </summary>
            internal static decimal GetExportQnt(object detail)
            {
                return ((ExportDetails)detail).qnt;
            }

            internal static decimal GetImportQnt(object detail)
            {
                return ((ImportDetails)detail).qnt;
            }

            internal static decimal GetImportAmt(object detail)
            {
                return ((ImportDetails)detail).amt;
            }

            internal static decimal GetImportTsAmt(object detail)
            {
                return ((ImportDetails)detail).ts_amt;
            }

            /// <summary>
            /// ldlp_no and zyfp_no are read from the export side here, while GetImportLdlpNo and
            /// GetImportZyfpNo read the same-named fields of an import detail.
            /// </summary>
            internal static object GetExportLdlpNo(object detail)
            {
                return ((ExportDetails)detail).ldlp_no;
            }

            internal static object GetExportZyfpNo(object detail)
            {
                return ((ExportDetails)detail).zyfp_no;
            }

            internal static object GetImportLdlpNo(object detail)
            {
                return ((ImportDetails)detail).ldlp_no;
            }

            /// <summary>
            /// IsActive is true only while the window is the foreground window of the application.
            /// </summary>
            internal static bool IsWindowActive(object window)
            {
                return ((Window)window).IsActive;
            }
        }
    }
}
