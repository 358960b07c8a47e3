/*
 * Wraps single member accesses, operators and library calls in static one-statement methods of the
 * view model's partial class. The wrapped calls fall into four groups: field setters on purchase
 * detail rows, and getters on export declarations, invoices and risk records; string and
 * StringBuilder helpers; forwarding calls into the data-check logic objects; and DataTable and WPF
 * window helpers. No method keeps state or calls another member of this file, so they can be
 * called in any order. Each one returns exactly what the wrapped expression gives and throws
 * whatever that expression throws.
 */
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using WelveLio;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        /// <summary>
        /// Each Set method on PurchaseDetailDeclarationEntity stores its argument in one field as
        /// given, with no check, trimming or conversion; a null string is stored as null.
        /// </summary>
        internal static void SetSz(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.sz = value;
        }

        internal static void SetDpcode(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.dpcode = value;
        }

        internal static void SetSbYm(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.sb_ym = value;
        }

        internal static void SetSbPc(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.sb_pc = value;
        }

        internal static void SetFpcodeId(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.fpcode_ID = value;
        }

        internal static void SetFpDm(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.fp_dm = value;
        }

        internal static void SetZyfpNo(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.zyfp_no = value;
        }

        internal static void SetGhfnsNo(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.ghfns_no = value;
        }

        /// <summary>
        /// The date is stored as passed, so its Kind and time-of-day part are kept.
        /// </summary>
        internal static void SetKpdate(PurchaseDetailDeclarationEntity entity, DateTime value)
        {
            entity.kpdate = value;
        }

        internal static void SetCmcode(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.cmcode = value;
        }

        internal static void SetCmname(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.cmname = value;
        }

        internal static void SetCmunit(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.cmunit = value;
        }

        /// <summary>
        /// Quantities, amounts, rates and tax values are decimal, so a value such as 0.13 is stored
        /// exactly, without binary rounding.
        /// </summary>
        internal static void SetQnt(PurchaseDetailDeclarationEntity entity, decimal value)
        {
            entity.qnt = value;
        }

        internal static void SetAmt(PurchaseDetailDeclarationEntity entity, decimal value)
        {
            entity.amt = value;
        }

        internal static void SetSl(PurchaseDetailDeclarationEntity entity, decimal value)
        {
            entity.sl = value;
        }

        internal static void SetSe(PurchaseDetailDeclarationEntity entity, decimal value)
        {
            entity.se = value;
        }

        internal static void SetTsAmt(PurchaseDetailDeclarationEntity entity, decimal value)
        {
            entity.ts_amt = value;
        }

        internal static void SetNote(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.note = value;
        }

        internal static void SetYwlxcode(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.ywlxcode = value;
        }

        internal static void SetYwlx(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.ywlx = value;
        }

        internal static void SetTsl(PurchaseDetailDeclarationEntity entity, decimal value)
        {
            entity.tsl = value;
        }

        /// <summary>
        /// Returns the field boxed as object, so callers must cast it or convert it before
        /// comparing or doing arithmetic.
        /// </summary>
        internal static object GetExportDeclarationId(Entities.CustomsDeclaration.CustomsDeclarationForExport declaration)
        {
            return declaration.ckbgd_ID;
        }

        /// <summary>
        /// Formats with the current thread culture, so numbers and dates depend on the culture
        /// returned by GetCurrentCulture; a placeholder index beyond the supplied arguments, such
        /// as {1} here, throws FormatException.
        /// </summary>
        internal static string FormatText(string format, object arg)
        {
            return string.Format(format, arg);
        }

        /// <summary>
        /// Returns the same builder it was given, so calls can be chained; appending null adds
        /// nothing.
        /// </summary>
        internal static StringBuilder AppendText(StringBuilder builder, string text)
        {
            return builder.Append(text);
        }

        internal static object GetBgdNo(Entities.CustomsDeclaration.CustomsDeclarationForExport declaration)
        {
            return declaration.bgd_no;
        }

        internal static object GetSpxh(Entities.CustomsDeclaration.CustomsDeclarationForExport declaration)
        {
            return declaration.spxh;
        }

        /// <summary>
        /// Pads on the left up to totalWidth: "7" with width 3 and '0' gives "007", a text already
        /// at or above the width comes back unchanged, and a negative width throws.
        /// </summary>
        internal static string PadLeftText(string text, int totalWidth, char paddingChar)
        {
            return text.PadLeft(totalWidth, paddingChar);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when startIndex plus length runs past the builder's
        /// current Length, so callers usually check GetBuilderLength first (for example, to drop a
        /// trailing separator they remove 1 char at Length - 1).
        /// </summary>
        internal static StringBuilder RemoveText(StringBuilder builder, int startIndex, int length)
        {
            return builder.Remove(startIndex, length);
        }

        /// <summary>
        /// Empties the builder in place and returns that same instance, so it can be reused without
        /// allocating a new one.
        /// </summary>
        internal static StringBuilder ClearBuilder(StringBuilder builder)
        {
            return builder.Clear();
        }

        internal static int GetBuilderLength(StringBuilder builder)
        {
            return builder.Length;
        }

        /// <summary>
        /// The logic call's result is passed back unchanged but typed as object, like the other
        /// object-returning logic wrappers below.
        /// </summary>
        internal static object UpdateCkbgdByNo(IntelligentReportDataCheckLogic logic, string no)
        {
            return logic.UpdateCkbgdByNo(no);
        }

        internal static decimal GetInvoiceYzjsAmount(Entities.MatchingDocuments.Invoice invoice)
        {
            return invoice.yzjs_amt;
        }

        /// <summary>
        /// Decimal addition is exact and throws OverflowException rather than wrapping when the sum
        /// leaves the decimal range.
        /// </summary>
        internal static decimal AddAmounts(decimal left, decimal right)
        {
            return left + right;
        }

        internal static decimal GetInvoiceAmount(Entities.MatchingDocuments.Invoice invoice)
        {
            return invoice.je;
        }

        /// <summary>
        /// Equal values count as true here, unlike IsGreater, which returns false when left equals
        /// right.
        /// </summary>
        internal static bool IsGreaterOrEqual(decimal left, decimal right)
        {
            return left >= right;
        }

        internal static object UpdateFpByNo(IntelligentReportDataCheckLogic logic, string first, string second)
        {
            return logic.UpdateFpByNo(first, second);
        }

        internal static object UpdateLedgerByBgd(IntelligentReportDataCheckLogic logic, string bgd)
        {
            return logic.UpdateLedgerByBgd(bgd);
        }

        internal static void ClearStringList(List<string> list)
        {
            list.Clear();
        }

        internal static void AuditDetail(IntelligentReportDataCheckLogic logic, string first, string second)
        {
            logic.MXAudit_WZF(first, second);
        }

        /// <summary>
        /// Enumerates a DataTable-style collection without type safety; if the collection is
        /// changed while this enumerator is in use, the next MoveNext throws.
        /// </summary>
        internal static System.Collections.IEnumerator GetCollectionEnumerator(InternalDataCollectionBase collection)
        {
            return collection.GetEnumerator();
        }

        /// <summary>
        /// Valid only after a MoveNext call that returned true; the item comes back as object and
        /// must be cast, for example to DataRow.
        /// </summary>
        internal static object GetCurrentItem(System.Collections.IEnumerator enumerator)
        {
            return enumerator.Current;
        }

        internal static int GetExportDetailCollectionCount(ICollection<ExportDetailDeclarationEntity> collection)
        {
            return collection.Count;
        }

        /// <summary>
        /// The column name must exist in the row's table or the indexer throws; database nulls come
        /// back as DBNull.Value, not null.
        /// </summary>
        internal static object GetRowValue(DataRow row, string columnName)
        {
            return row[columnName];
        }

        internal static int GetExportDetailListCount(List<ExportDetailDeclarationEntity> list)
        {
            return list.Count;
        }

        internal static double ToDouble(object value)
        {
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// string.Concat on one object gives an empty string for null or DBNull.Value and
        /// ToString() otherwise, so a missing cell becomes "" here instead of throwing.
        /// </summary>
        internal static string ConcatValue(object value)
        {
            return string.Concat(value);
        }

        internal static int GetColumnTempCount(List<Entities.ColumnTemp> list)
        {
            return list.Count;
        }

        internal static void SetColumnT(Entities.ColumnTemp column, string value)
        {
            column.ColumnT = value;
        }

        internal static void SetColumnDate(Entities.ColumnTemp column, string value)
        {
            column.ColumnDate = value;
        }

        internal static string GetColumnDate(Entities.ColumnTemp column)
        {
            return column.ColumnDate;
        }

        internal static void SetColumnInt(Entities.ColumnTemp column, string value)
        {
            column.ColumnInt = value;
        }

        internal static string GetColumnState(Entities.ColumnTemp column)
        {
            return column.ColumnState;
        }

        internal static string GetColumnInt(Entities.ColumnTemp column)
        {
            return column.ColumnInt;
        }

        internal static object GetErrorText(IntelligentReportDataCheckLogic logic, string code)
        {
            return logic.GetErrorText(code);
        }

        internal static void SetColumnState(Entities.ColumnTemp column, string value)
        {
            column.ColumnState = value;
        }

        /// <summary>
        /// Reads the flag from the logic object on every call, so the answer reflects its state at
        /// call time rather than a cached value.
        /// </summary>
        internal static bool IsExportAuditWm(IntelligentReportDataCheckLogic logic)
        {
            return logic.isCksh_Wm();
        }

        internal static void ClearSerialNumberRepeats(List<SerialNumberToRepeatEntity> list)
        {
            list.Clear();
        }

        /// <summary>
        /// Two-argument overload of FormatText; it follows the same culture and placeholder rules,
        /// with placeholders {0} and {1}.
        /// </summary>
        internal static string FormatText(string format, object arg0, object arg1)
        {
            return string.Format(format, arg0, arg1);
        }

        internal static object GetMaxSbNo(IntelligentReportDataCheckLogic logic, string first, string second)
        {
            return logic.Get_maxsbno(first, second);
        }

        /// <summary>
        /// Passes the int result of the logic call back unchanged; the meaning of that count comes
        /// from the logic method, not from this wrapper.
        /// </summary>
        internal static int UpdateDataInHwckWm(IntelligentReportDataCheckLogic logic, string first, string second, bool flag)
        {
            return logic.UpdateDataInHwckWM_WZF(first, second, flag);
        }

        internal static int UpdateDataNotInHwckWm(IntelligentReportDataCheckLogic logic, string first, string second, bool flag)
        {
            return logic.UpdateDataNotInHwckWM_WZF(first, second, flag);
        }

        internal static void UpdateShBnshWmDataIsEmpty(IntelligentReportDataCheckLogic logic, string value)
        {
            logic.UpdateshBnshWMDataIsEmpty(value);
        }

        internal static int GetBallCount(Collection<BallInformationDataBase> balls)
        {
            return balls.Count;
        }

        internal static int CountCmdy(IntelligentReportDataCheckLogic logic, string first, string second)
        {
            return logic.CountCmdy_WZF(first, second);
        }

        internal static int CountCksb(IntelligentReportDataCheckLogic logic, string first, string second, bool flag)
        {
            return logic.CountCksb(first, second, flag);
        }

        internal static int CountBnsb(IntelligentReportDataCheckLogic logic, string first, string second, bool flag)
        {
            return logic.CountBnsb(first, second, flag);
        }

        internal static void UpdateQrsbPart2Wzf(IntelligentReportDataCheckLogic logic, bool flag, string first, string second)
        {
            logic.Upd_qrsb_cl_part2_WZF(flag, first, second);
        }

        /// <summary>
        /// Reads the static global setting each time it is called, so a change to GlobalSystemParam
        /// shows up on the next call.
        /// </summary>
        internal static bool IsSelnoLixAI()
        {
            return GlobalSystemParam.IsSelnoLixAI;
        }

        internal static void UpdateQrsbPart2(IntelligentReportDataCheckLogic logic, bool flag, string first, string second)
        {
            logic.Upd_qrsb_cl_part2(flag, first, second);
        }

        internal static int GetSbCount(ZeroTaxRateDataCheck check, string first, string second, string third)
        {
            return check.GetSbCount(first, second, third);
        }

        /// <summary>
        /// Null elements of the array are treated as empty strings, so { "a", null, "b" } gives
        /// "ab"; a null array throws ArgumentNullException.
        /// </summary>
        internal static string ConcatAll(string[] values)
        {
            return string.Concat(values);
        }

        internal static object QueryTableDs(IntelligentReportDataCheckLogic logic, string sql)
        {
            return logic.QueryTableDs(sql);
        }

        internal static int GetRiskCount(List<Entities.SC.RiskControlEnttities.risk_fxxx> risks)
        {
            return risks.Count;
        }

        /// <summary>
        /// Returns the thread that calls this method; in WPF command handlers that is usually the
        /// UI thread, whose culture then governs formatting and parsing.
        /// </summary>
        internal static Thread GetCurrentThread()
        {
            return Thread.CurrentThread;
        }

        internal static System.Globalization.CultureInfo GetCurrentCulture(Thread thread)
        {
            return thread.CurrentCulture;
        }

        internal static object GetRiskCmcode(Entities.SC.RiskControlEnttities.risk_fxxx risk)
        {
            return risk.cmcode;
        }

        internal static int GetPurchaseDetailCount(List<PurchaseDetailDeclarationEntity> list)
        {
            return list.Count;
        }

        internal static bool IsGreater(decimal left, decimal right)
        {
            return left > right;
        }

        internal static void SetFxReason(PurchaseDetailDeclarationEntity entity, string value)
        {
            entity.fx_Reason = value;
        }

        /// <summary>
        /// Three-argument overload of FormatText; placeholders {0} to {2} map to arg0 to arg2 in
        /// order.
        /// </summary>
        internal static string FormatText(string format, object arg0, object arg1, object arg2)
        {
            return string.Format(format, arg0, arg1, arg2);
        }

        internal static string GetGhfnsNo(PurchaseDetailDeclarationEntity entity)
        {
            return entity.ghfns_no;
        }

        /// <summary>
        /// Null parts are treated as empty, so ("a", null, "c") gives "ac" rather than throwing.
        /// </summary>
        internal static string ConcatThree(string first, string second, string third)
        {
            return string.Concat(first, second, third);
        }

        internal static Visibility GetForeignServiceVisibility()
        {
            return GlobalSystemParam.ForeignServiceVisibility;
        }

        internal static int CountQksm(IntelligentReportDataCheckLogic logic, string first, string second)
        {
            return logic.CountQksm(first, second);
        }

        internal static void SetBallNum(BallInformationDataBase ball, string value)
        {
            ball.Num = value;
        }

        /// <summary>
        /// Application.MainWindow can be null when no window has been set as the main window yet,
        /// and the value would then pass straight to SetOwner.
        /// </summary>
        internal static Window GetMainWindow(Application application)
        {
            return application.MainWindow;
        }

        /// <summary>
        /// Setting Owner keeps the window above its owner and closes it with the owner; it must run
        /// on the UI thread, and a window cannot own itself.
        /// </summary>
        internal static void SetOwner(Window window, Window owner)
        {
            window.Owner = owner;
        }

        /// <summary>
        /// Returns the DataContext set on the element or, if none is set locally, the one inherited
        /// from its parent in the element tree.
        /// </summary>
        internal static object GetDataContext(FrameworkElement element)
        {
            return element.DataContext;
        }

        internal static void SelectExportDetail(WinExportDetialViewModel viewModel)
        {
            viewModel.SelectData();
        }

        internal static void SetDlzmNoVisibility(WinExportDetialViewModel viewModel, Visibility value)
        {
            viewModel.DlzmNoVisibility = value;
        }

        internal static void SetBallTitle(BallInformationDataBase ball, string value)
        {
            ball.Title = value;
        }

        internal static void SetBallTextColor(BallInformationDataBase ball, string value)
        {
            ball.TextColor = value;
        }

        internal static void SetBallTableName(BallInformationDataBase ball, string value)
        {
            ball.TableName = value;
        }

        internal static object QueryTableDataSet(IntelligentReportDataCheckLogic logic, string first, string second)
        {
            return logic.QueryTableDataSet(first, second);
        }

        /// <summary>
        /// DefaultView is the same view object on every call, so a Sort set through SetSort also
        /// changes what any control bound to that view shows.
        /// </summary>
        internal static DataView GetDefaultView(DataTable table)
        {
            return table.DefaultView;
        }

        /// <summary>
        /// The sort text lists column names with optional ASC or DESC, for example "name ASC, qty
        /// DESC"; an unknown column name throws.
        /// </summary>
        internal static void SetSort(DataView view, string sort)
        {
            view.Sort = sort;
        }

        internal static DataColumnCollection GetColumns(DataTable table)
        {
            return table.Columns;
        }

        /// <summary>
        /// Looks up a column by zero-based position; an index at or past Columns.Count throws.
        /// </summary>
        internal static DataColumn GetColumn(DataColumnCollection columns, int index)
        {
            return columns[index];
        }

        internal static string GetColumnName(DataColumn column)
        {
            return column.ColumnName;
        }

        internal static object UpdateOrderSbNo(IntelligentReportDataCheckLogic logic, string first, string second, string third, string fourth)
        {
            return logic.Update_Order_sbno(first, second, third, fourth);
        }

        internal static object GetSysName()
        {
            return GlobalSystemParam.SysName;
        }
    }
}
