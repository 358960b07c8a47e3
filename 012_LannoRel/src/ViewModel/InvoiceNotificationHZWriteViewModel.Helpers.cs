/*
 * Single-statement static helpers for InvoiceNotificationHZWriteViewModel. Each method does
 * exactly one thing: a string or StringBuilder call, a read or write of one field on entities such
 * as ckbgd, kp_tzd, kp_tzd_glxx and zzsfp, one decimal comparison or arithmetic step, a
 * conversion, or one property set on a WPF DataGrid column, DataTable column, window or
 * ExportViewModel. None of them holds state or checks its arguments. A null target therefore
 * throws NullReferenceException inside the helper, just as the direct member access would. The
 * caller controls ordering, for example giving a binding its format before that binding is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;
using Entities;
using Entities.WM.RiskControlEntities;
using SeldaLix;
using LannoRel.Model;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ElraDor.WPFControl;
using ElraDor.ResourceDic.Windows;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        /// <summary>
        /// StartNew queues the action on the factory's scheduler and returns at once. An exception
        /// thrown by the action is stored in the returned Task and is not raised here, so it only
        /// surfaces when the Task is awaited or waited on.
        /// </summary>
        internal static Task StartNewTask(TaskFactory factory, Action action)
        {
            return factory.StartNew(action);
        }

        internal static StringBuilder AppendText(StringBuilder builder, string text)
        {
            return builder.Append(text);
        }

        /// <summary>
        /// Throws NullReferenceException for null text. Only IsTextEmpty and the Concat helpers
        /// accept null.
        /// </summary>
        internal static int GetTextLength(string text)
        {
            return text.Length;
        }

        /// <summary>
        /// string.Concat treats null as empty, so ConcatTwo(null, "x") gives "x" and two nulls give
        /// "".
        /// </summary>
        internal static string ConcatTwo(string first, string second)
        {
            return string.Concat(first, second);
        }

        internal static DateTime GetBillLjDate(ckbgd bill)
        {
            return bill.lj_date;
        }

        internal static object GetBillCmcode(ckbgd bill)
        {
            return bill.cmcode;
        }

        /// <summary>
        /// A format containing an index above {0} throws FormatException. A null arg is written as
        /// empty text.
        /// </summary>
        internal static string FormatOne(string format, object arg)
        {
            return string.Format(format, arg);
        }

        /// <summary>
        /// Returns false once the enumerator has passed the last element, and Current is then no
        /// longer valid to read.
        /// </summary>
        internal static bool MoveNextItem(IEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }

        internal static void DisposeObject(IDisposable disposable)
        {
            disposable.Dispose();
        }

        internal static int GetDateCount(List<DateTime> dates)
        {
            return dates.Count;
        }

        /// <summary>
        /// Only null and "" count as empty. "  " returns false, so whitespace-only text counts as
        /// present.
        /// </summary>
        internal static bool IsTextEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        internal static void SetBillTzCmcode(ckbgd bill, string tzCmcode)
        {
            bill.tz_cmcode = tzCmcode;
        }

        internal static int GetBuilderLength(StringBuilder builder)
        {
            return builder.Length;
        }

        /// <summary>
        /// Removes length characters starting at startIndex, and throws ArgumentOutOfRangeException
        /// if startIndex + length exceeds Length. For example, "a,b," has Length 4, and Remove(3,
        /// 1) leaves "a,b", which drops a trailing separator.
        /// </summary>
        internal static StringBuilder RemoveFromBuilder(StringBuilder builder, int startIndex, int length)
        {
            return builder.Remove(startIndex, length);
        }

        internal static object GetBillNo(ckbgd bill)
        {
            return bill.bgd_no;
        }

        internal static decimal GetCommodityCmtsl(Entities.CommodityCode commodity)
        {
            return commodity.cmtsl;
        }

        internal static void SetBillTsl(ckbgd bill, decimal tsl)
        {
            bill.tsl = tsl;
        }

        internal static object GetCommodityZsslSet(Entities.CommodityCode commodity)
        {
            return commodity.zssl_set;
        }

        internal static decimal ParseDecimal(string text)
        {
            return CommonFunctions.ToDecimal(text);
        }

        internal static void SetBillZsl(ckbgd bill, decimal zsl)
        {
            bill.zsl = zsl;
        }

        internal static object GetNotifyState(kp_tzd notify)
        {
            return notify.kp_state;
        }

        /// <summary>
        /// The != operator compares strings ordinally and case-sensitively. So null and "" differ,
        /// and so do "A" and "a".
        /// </summary>
        internal static bool TextDiffers(string first, string second)
        {
            return first != second;
        }

        /// <summary>
        /// Convert.ToDateTime returns DateTime.MinValue for null. It throws InvalidCastException
        /// for DBNull or other non-convertible objects, and FormatException for an unparsable
        /// string.
        /// </summary>
        internal static DateTime ToDate(object value)
        {
            return Convert.ToDateTime(value);
        }

        /// <summary>
        /// Returns the local clock time with Kind Local.
        /// </summary>
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// The comparison is strict, so two equal times return false.
        /// </summary>
        internal static bool IsLater(DateTime first, DateTime second)
        {
            return first > second;
        }

        internal static void SetNotifyHzyqzt(kp_tzd notify, string hzyqzt)
        {
            notify.hzyqzt = hzyqzt;
        }

        internal static int GetEntityCount(Collection<ParentClass> entities)
        {
            return entities.Count;
        }

        internal static object GetElementTag(FrameworkElement element)
        {
            return element.Tag;
        }

        internal static string GetMemberName(MemberInfo member)
        {
            return member.Name;
        }

        internal static void ClearColumns(Collection<DataGridColumn> columns)
        {
            columns.Clear();
        }

        internal static void SetColumnHeader(DataGridColumn column, object header)
        {
            column.Header = header;
        }

        internal static void SetColumnBinding(DataGridBoundColumn column, BindingBase binding)
        {
            column.Binding = binding;
        }

        /// <summary>
        /// A DataGrid whose own IsReadOnly is true keeps every column read-only, so passing false
        /// here does not make cells editable on such a grid.
        /// </summary>
        internal static void SetColumnReadOnly(DataGridColumn column, bool isReadOnly)
        {
            column.IsReadOnly = isReadOnly;
        }

        internal static object GetColumnHeader(DataGridColumn column)
        {
            return column.Header;
        }

        /// <summary>
        /// string.Contains is ordinal and case-sensitive. A null part throws ArgumentNullException.
        /// </summary>
        internal static bool TextContains(string text, string part)
        {
            return text.Contains(part);
        }

        /// <summary>
        /// A DataGridBoundColumn with no ClipboardContentBinding of its own returns its Binding
        /// here. Other column types return null when nothing is set, and SetStringFormat then
        /// throws on that null.
        /// </summary>
        internal static BindingBase GetClipboardBinding(DataGridColumn column)
        {
            return column.ClipboardContentBinding;
        }

        /// <summary>
        /// A BindingBase is sealed once a binding expression uses it. Setting StringFormat after
        /// that throws InvalidOperationException, so the format must be set before the column's
        /// cells are generated.
        /// </summary>
        internal static void SetStringFormat(BindingBase binding, string format)
        {
            binding.StringFormat = format;
        }

        internal static object GetPrimaryKeyValue(ParentClass entity)
        {
            return entity.GetPrimaryKeyValue();
        }

        internal static bool IsEntitySelected(ParentClass entity)
        {
            return entity.Selected;
        }

        internal static int GetEntityMapCount(Dictionary<string, ParentClass> entities)
        {
            return entities.Count;
        }

        internal static object GetPrimaryKeyName(ParentClass entity)
        {
            return entity.GetPrimaryKeyName();
        }

        /// <summary>
        /// Null elements of the array are treated as empty strings. A null array throws
        /// ArgumentNullException.
        /// </summary>
        internal static string ConcatAll(string[] parts)
        {
            return string.Concat(parts);
        }

        internal static string ConcatThree(string first, string second, string third)
        {
            return string.Concat(first, second, third);
        }

        internal static int RunSql(InvoiceDataLogic dataLogic, string sql)
        {
            return dataLogic.ExecuteSql(sql);
        }

        /// <summary>
        /// With Owner set, the window stays above its owner and closes or minimizes with it. A
        /// window cannot be its own owner, and trying it throws InvalidOperationException.
        /// </summary>
        internal static void SetWindowOwner(Window window, Window owner)
        {
            window.Owner = owner;
        }

        internal static DataColumnCollection GetTableColumns(DataTable table)
        {
            return table.Columns;
        }

        /// <summary>
        /// ColumnName is the key used to look the column up in its table. Renaming to a name
        /// already present in the same table throws DuplicateNameException.
        /// </summary>
        internal static void SetColumnName(DataColumn column, string name)
        {
            column.ColumnName = name;
        }

        /// <summary>
        /// Caption is display text only. When never set, it returns ColumnName.
        /// </summary>
        internal static void SetColumnCaption(DataColumn column, string caption)
        {
            column.Caption = caption;
        }

        /// <summary>
        /// Throws DuplicateNameException if the collection already holds a column with that name,
        /// and ArgumentException if the column already belongs to another table.
        /// </summary>
        internal static void AddTableColumn(DataColumnCollection columns, DataColumn column)
        {
            columns.Add(column);
        }

        /// <summary>
        /// Without a local value, DataContext is inherited from the parent element, and it can be
        /// null.
        /// </summary>
        internal static object GetDataContext(FrameworkElement element)
        {
            return element.DataContext;
        }

        internal static void SetExportEntityType(ExportViewModel exportModel, TheCurrentEntityType value)
        {
            exportModel.CurrentEntityType = value;
        }

        internal static void SetExportDoubtfulPoint(ExportViewModel exportModel, string value)
        {
            exportModel.NumDoubtfulPoint = value;
        }

        internal static void SetExportTempTable(ExportViewModel exportModel, DataTable table)
        {
            exportModel.TempTable = table;
        }

        internal static void SetExportWindow(ExportViewModel exportModel, Window window)
        {
            exportModel.ThisWindow = window;
        }

        internal static void ClearEntityMap(Dictionary<string, ParentClass> entities)
        {
            entities.Clear();
        }

        internal static int GetDetailCount(Collection<kp_tzd_glxx> details)
        {
            return details.Count;
        }

        /// <summary>
        /// A format index above {1} throws FormatException. Null arguments are written as empty
        /// text.
        /// </summary>
        internal static StringBuilder AppendFormatTwo(StringBuilder builder, string format, object first, object second)
        {
            return builder.AppendFormat(format, first, second);
        }

        internal static string FormatTwo(string format, object first, object second)
        {
            return string.Format(format, first, second);
        }

        internal static decimal GetDetailTse(kp_tzd_glxx detail)
        {
            return detail.tse;
        }

        /// <summary>
        /// The comparison is inclusive, so equal values return true. IsGreater is the strict
        /// counterpart, which returns false for equal values.
        /// </summary>
        internal static bool IsNotGreater(decimal first, decimal second)
        {
            return first <= second;
        }

        internal static decimal GetDetailJe(kp_tzd_glxx detail)
        {
            return detail.je;
        }

        internal static bool IsGreater(decimal first, decimal second)
        {
            return first > second;
        }

        internal static decimal GetDetailTsl(kp_tzd_glxx detail)
        {
            return detail.tsl;
        }

        /// <summary>
        /// Decimal multiplication throws OverflowException when the result leaves the decimal
        /// range; it does not wrap around.
        /// </summary>
        internal static decimal Multiply(decimal first, decimal second)
        {
            return first * second;
        }

        /// <summary>
        /// Throws DivideByZeroException when second is 0. The result keeps up to 28-29 significant
        /// digits, so 10 / 3 gives 3.3333333333333333333333333333 and still needs RoundTo.
        /// </summary>
        internal static decimal Divide(decimal first, decimal second)
        {
            return first / second;
        }

        /// <summary>
        /// Math.Round(decimal, int) rounds midpoints to the even digit: 2.345 to two places gives
        /// 2.34, while 2.355 gives 2.36. A decimals value outside 0 to 28 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static decimal RoundTo(decimal value, int decimals)
        {
            return Math.Round(value, decimals);
        }

        internal static void SetDetailTse(kp_tzd_glxx detail, decimal tse)
        {
            detail.tse = tse;
        }

        internal static void SetInvoiceHzdId(zzsfp invoice, string hzdId)
        {
            invoice.kp_hzd_id = hzdId;
        }

        internal static void SetInvoiceCode(zzsfp invoice, string code)
        {
            invoice.fp_dm = code;
        }

        internal static void SetInvoiceNo(zzsfp invoice, string number)
        {
            invoice.fp_no = number;
        }

        internal static void SetInvoiceDate(zzsfp invoice, DateTime date)
        {
            invoice.kprq = date;
        }

        internal static double ParseDouble(string text)
        {
            return Convert.ToDouble(text);
        }

        internal static object GetUpperMoney(double amount)
        {
            return ChineseNum.GetUpperMoney(amount);
        }

        internal static object GetInvoiceCode(zzsfp invoice)
        {
            return invoice.fp_dm;
        }

        /// <summary>
        /// Removes leading and trailing whitespace. Null text throws NullReferenceException.
        /// </summary>
        internal static string TrimText(string text)
        {
            return text.Trim();
        }

        /// <summary>
        /// On AddedValueTaxInvoiceEntity, fp_dm and fp_no are bool values, unlike the string-valued
        /// fields of the same names on zzsfp.
        /// </summary>
        internal static void SetEntityCodeFlag(AddedValueTaxInvoiceEntity entity, bool value)
        {
            entity.fp_dm = value;
        }

        internal static object GetInvoiceNo(zzsfp invoice)
        {
            return invoice.fp_no;
        }

        internal static void SetEntityNoFlag(AddedValueTaxInvoiceEntity entity, bool value)
        {
            entity.fp_no = value;
        }

        internal static bool GetEntityCodeFlag(AddedValueTaxInvoiceEntity entity)
        {
            return entity.fp_dm;
        }

        internal static bool GetEntityNoFlag(AddedValueTaxInvoiceEntity entity)
        {
            return entity.fp_no;
        }

        internal static int GetSummaryCount(ICollection<kp_hzd> summaries)
        {
            return summaries.Count;
        }

        internal static object GetSummaryId(kp_hzd summary)
        {
            return summary.kp_hzd_id;
        }

        internal static object GetDetailInfoSummaryId(FpDetailInfo info)
        {
            return info.kp_hzd_id;
        }

        internal static int GetDetailInfoCount(List<FpDetailInfo> infos)
        {
            return infos.Count;
        }

        internal static decimal GetDetailSumAmt(kp_tzd_glxx detail)
        {
            return detail.Sum_amt;
        }

        /// <summary>
        /// Decimal subtraction throws OverflowException outside the decimal range and never wraps.
        /// </summary>
        internal static decimal Subtract(decimal first, decimal second)
        {
            return first - second;
        }

        internal static object GetDetailBillNo(kp_tzd_glxx detail)
        {
            return detail.bgd_no;
        }

        internal static decimal GetDetailPrice(kp_tzd_glxx detail)
        {
            return detail.pri;
        }

        internal static void SetDetailJe(kp_tzd_glxx detail, decimal je)
        {
            detail.je = je;
        }

        internal static decimal GetDetailSl(kp_tzd_glxx detail)
        {
            return detail.sl;
        }

        internal static void SetDetailSe(kp_tzd_glxx detail, decimal se)
        {
            detail.se = se;
        }

        internal static decimal GetDetailSe(kp_tzd_glxx detail)
        {
            return detail.se;
        }

        /// <summary>
        /// Decimal addition throws OverflowException outside the decimal range and never wraps.
        /// </summary>
        internal static decimal Add(decimal first, decimal second)
        {
            return first + second;
        }

        internal static void SetDetailJghj(kp_tzd_glxx detail, decimal jghj)
        {
            detail.jghj = jghj;
        }

        internal static decimal GetDetailDqQnt(kp_tzd_glxx detail)
        {
            return detail.dq_qnt;
        }

        internal static object GetDetailInfoCode(FpDetailInfo info)
        {
            return info.fp_dm;
        }

        internal static object GetDetailInfoNo(FpDetailInfo info)
        {
            return info.fp_no;
        }

        /// <summary>
        /// Removes every trailing occurrence of the given characters, so "1,2,," with ',' gives
        /// "1,2". A null or empty trimChars array trims trailing whitespace instead.
        /// </summary>
        internal static string TrimTextEnd(string text, char[] trimChars)
        {
            return text.TrimEnd(trimChars);
        }

        internal static object GetCommandEventArgs(ExCommandParameter parameter)
        {
            return parameter.EventArgs;
        }

        internal static object GetOriginalSource(RoutedEventArgs args)
        {
            return args.OriginalSource;
        }

        internal static Type TypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Type equality is exact, so a derived type compared with its base type returns false.
        /// </summary>
        internal static bool IsSameType(Type first, Type second)
        {
            return first == second;
        }

        internal static void SetAddIconVisibility(ElraDor.ResourceDic.Windows.WinModification window, Visibility visibility)
        {
            window.IsAddIcoVisibility = visibility;
        }

        internal static void InitialWindowModel(AddUpdBaseVM windowModel)
        {
            windowModel.Initial();
        }

        internal static void SetWindowModelWin(AddUpdBaseVM windowModel, Window window)
        {
            windowModel.ThisWin = window;
        }

        internal static void ClearEntities(Collection<ParentClass> entities)
        {
            entities.Clear();
        }

        internal static object GetColumnDate(ColumnTemp column)
        {
            return column.ColumnDate;
        }

        internal static void SetItemShowText(ListBoxItemClickWPF item, string text)
        {
            item.ShowText = text;
        }

        /// <summary>
        /// ChangedButton is the single button whose state changed in this event, such as
        /// MouseButton.Right for a right click. It does not list other buttons being held.
        /// </summary>
        internal static MouseButton GetChangedButton(MouseButtonEventArgs args)
        {
            return args.ChangedButton;
        }

        internal static object GetCommandSender(ExCommandParameter parameter)
        {
            return parameter.Sender;
        }
    }
}
