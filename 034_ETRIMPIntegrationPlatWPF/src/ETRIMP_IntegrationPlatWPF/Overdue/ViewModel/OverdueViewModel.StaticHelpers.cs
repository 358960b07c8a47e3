/*
 * Static, non-inlined pass-through helpers for OverdueViewModel: most take their receiver and
 * arguments typed as object, cast them to a concrete type, and perform one member access, call or
 * operator, returning the result as object or a primitive. None of them hold state of their own,
 * so they can be called in any order and from any code in the class. They cover several areas:
 * reading and writing WuXXInfoEntity and XXCXEntity fields, string formatting and comparison,
 * DataSet and DataTable navigation, WPF binding and template construction, routed-event
 * inspection, and forwarding to other view models and logic classes. Every cast is explicit, so a
 * mismatched argument type surfaces at run time as an InvalidCastException inside the helper
 * rather than at compile time.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
using System.Linq;
using System.Data;
using System.Windows;
using Entities;
using ETRIMP_BusinessLogic;
using System.Collections;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Security.Cryptography;
using ETRIMP_Common;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using EvmeBex;
using System.Xml.Serialization;
using Entities.PlatFormEntities;
using System.Windows.Data;
using DradaZo;
using ElraDor.Interactivity;
using ElraDor;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using MahApps.Metro;
using ETRIMP_InterfaceClassLibraryLogic;


namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        /// <summary>
        /// MethodImplOptions.NoInlining keeps each helper as its own call frame, so the JIT never
        /// folds it into the caller and stack traces show the helper's name. Here b must be an
        /// Exception and c a string; a wrong type throws InvalidCastException while the log call is
        /// being made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void WriteExceptionLog(object b, object c)
    {
        CommonFunctions.WriteExceptionLog((System.Exception)b, (string)c);
    }
    /// <summary>
    /// Returns the entity's sh_flag boxed as object; a null b passes the cast and then throws
    /// NullReferenceException on the field read.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetShFlag(object b)
    {
        return ((Entities.PlatFormEntities.WuXXInfoEntity)b).sh_flag;
    }
    /// <summary>
    /// Uses instance string.Equals, which is ordinal and case-sensitive and throws
    /// NullReferenceException when b is null; IsStringEqual below is the null-tolerant alternative.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool StringEquals(object b, object c)
    {
        return ((string)b).Equals((string)c);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetSbzt(object b, object c)
    {
        ((Entities.PlatFormEntities.WuXXInfoEntity)b).sbzt = (string)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSbFlag(object b)
    {
        return ((Entities.PlatFormEntities.WuXXInfoEntity)b).sb_flag;
    }
    /// <summary>
    /// Advances any non-generic enumerator and returns false once it passes the last element;
    /// paired with DisposeObject, this lets the caller drive a foreach-style loop by hand,
    /// disposing after the final false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool MoveNext(object b)
    {
        return ((System.Collections.IEnumerator)b).MoveNext();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void DisposeObject(object b)
    {
        ((System.IDisposable)b).Dispose();
    }
    /// <summary>
    /// Removes every key from the dictionary but leaves the dictionary instance itself in place, so
    /// other holders of the same reference see it empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ClearEntityDictionary(object b)
    {
        ((System.Collections.Generic.Dictionary<string, Entities.ParentClass>)b).Clear();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetEntityCount(object b)
    {
        return ((System.Collections.ObjectModel.Collection<Entities.ParentClass>)b).Count;
    }
    /// <summary>
    /// Forwards to the entity's own GetPrimaryKeyName override, so the result depends on the
    /// runtime subclass of ParentClass.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPrimaryKeyName(object b)
    {
        return ((Entities.ParentClass)b).GetPrimaryKeyName();
    }
    /// <summary>
    /// Three-argument string.Format; for example FormatThree("{0}-{1}-{2}", "x", 1, 2) returns
    /// "x-1-2". A null format string throws ArgumentNullException, and a placeholder above {2}
    /// throws FormatException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object FormatThree(object b, object c, object d, object e)
    {
        return string.Format((string)b, c, d, e);
    }
    /// <summary>
    /// The string == operator is ordinal and null-safe: two nulls compare equal, and null against
    /// "" compares unequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsStringEqual(object b, object c)
    {
        return (string)b == (string)c;
    }
    /// <summary>
    /// Returns the live DataColumnCollection, not a copy, so columns added through AddColumn appear
    /// immediately on the table.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetColumns(object b)
    {
        return ((System.Data.DataTable)b).Columns;
    }
    /// <summary>
    /// ColumnName must stay unique within the owning table; renaming an attached column to a name
    /// already in use throws DuplicateNameException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetColumnName(object b, object c)
    {
        ((System.Data.DataColumn)b).ColumnName = (string)c;
    }
    /// <summary>
    /// Caption is display text only and does not affect lookups by name; an empty Caption falls
    /// back to ColumnName.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetColumnCaption(object b, object c)
    {
        ((System.Data.DataColumn)b).Caption = (string)c;
    }
    /// <summary>
    /// The column must not already belong to a table, and its name must not clash with an existing
    /// column; either case throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddColumn(object b, object c)
    {
        ((System.Data.DataColumnCollection)b).Add((System.Data.DataColumn)c);
    }
    /// <summary>
    /// Returns the element's effective DataContext, which may be inherited from an ancestor rather
    /// than set on the element itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataContext(object b)
    {
        return ((System.Windows.FrameworkElement)b).DataContext;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object FormatTwo(object b, object c, object d)
    {
        return string.Format((string)b, c, d);
    }
    /// <summary>
    /// Appends c followed by Environment.NewLine and returns the same builder, allowing calls to be
    /// chained; a null c appends only the newline.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object AppendLine(object b, object c)
    {
        return ((System.Text.StringBuilder)b).AppendLine((string)c);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsSelected(object b)
    {
        return ((Entities.SelectedBase)b).Selected;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object FormatOne(object b, object c)
    {
        return string.Format((string)b, c);
    }
    /// <summary>
    /// Returns the DateTime value of dzxx_date directly; because DateTime is a value type, no null
    /// case arises here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.DateTime GetDzxxDate(object b)
    {
        return ((Entities.PlatFormEntities.WuXXInfoEntity)b).dzxx_date;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetDzxxDate(object b, System.DateTime c)
    {
        ((Entities.PlatFormEntities.WuXXInfoEntity)b).dzxx_date = c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCkxxFlag(object b)
    {
        return ((Entities.PlatFormEntities.WuXXInfoEntity)b).ckxx_flag;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetCkxxFlag(object b, object c)
    {
        ((Entities.PlatFormEntities.WuXXInfoEntity)b).ckxx_flag = (string)c;
    }
    /// <summary>
    /// Reads qr_flag from an XXCXEntity, not from a WuXXInfoEntity, so passing the other entity
    /// type throws InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQrFlag(object b)
    {
        return ((Entities.PlatFormEntities.XXCXEntity)b).qr_flag;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetQrzt(object b, object c)
    {
        ((Entities.PlatFormEntities.XXCXEntity)b).qrzt = (string)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetQrFlag(object b, object c)
    {
        ((Entities.PlatFormEntities.XXCXEntity)b).qr_flag = (string)c;
    }
    /// <summary>
    /// The getters that follow read SystemInfoEntity properties unchanged, with no trimming or null
    /// replacement.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCpcode(object b)
    {
        return ((Entities.PlatFormEntities.SystemInfoEntities.SystemInfoEntity)b).Cpcode;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCpname(object b)
    {
        return ((Entities.PlatFormEntities.SystemInfoEntities.SystemInfoEntity)b).Cpname;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetShxyNo(object b)
    {
        return ((Entities.PlatFormEntities.SystemInfoEntities.SystemInfoEntity)b).Shxy_no;
    }
    /// <summary>
    /// Null-tolerant: both null and "" return true. A non-string b still fails at the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsNullOrEmpty(object b)
    {
        return string.IsNullOrEmpty((string)b);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNsrdjNo(object b)
    {
        return ((Entities.PlatFormEntities.SystemInfoEntities.SystemInfoEntity)b).Nsrdj_no;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSystemSjname(object b)
    {
        return ((Entities.PlatFormEntities.SystemInfoEntities.SystemInfoEntity)b).Sjname;
    }
    /// <summary>
    /// Reads the lowercase sjname field of EnterpriceRDXXEntity, which is distinct from the Sjname
    /// property read by GetSystemSjname.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetEnterpriseSjname(object b)
    {
        return ((Entities.PlatFormEntities.EnterpriceRDXXEntity)b).sjname;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQylx(object b)
    {
        return ((Entities.PlatFormEntities.EnterpriceRDXXEntity)b).qylx;
    }
    /// <summary>
    /// Calls Get_qylxcode on the given PlatformProcessing instance and returns its result as
    /// object.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQylxCode(object b)
    {
        return ((ETRIMP_BusinessLogic.PlatformProcessing)b).Get_qylxcode();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTables(object b)
    {
        return ((System.Data.DataSet)b).Tables;
    }
    /// <summary>
    /// Indexes the table collection by position; c must lie in 0..Count-1 or the indexer throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTable(object b, int c)
    {
        return ((System.Data.DataTableCollection)b)[c];
    }
    /// <summary>
    /// DataTable.Select takes a filter expression in DataColumn expression syntax and returns a
    /// DataRow array, which is empty when nothing matches; malformed syntax throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object SelectRows(object b, object c)
    {
        return ((System.Data.DataTable)b).Select((string)c);
    }
    /// <summary>
    /// Looks the column up by name; a missing column throws ArgumentException, while a database
    /// null comes back as DBNull.Value, not as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRowValue(object b, object c)
    {
        return ((System.Data.DataRow)b)[(string)c];
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetZgname(object b)
    {
        return ((Entities.PlatFormEntities.EnterpriceRDXXEntity)b).zgname;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetStringLength(object b)
    {
        return ((string)b).Length;
    }
    /// <summary>
    /// For example, Substring("abcdef", 2, 3) returns "cde". Both c and d must be non-negative,
    /// with c + d no greater than the length, or ArgumentOutOfRangeException is thrown.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object Substring(object b, int c, int d)
    {
        return ((string)b).Substring(c, d);
    }
    /// <summary>
    /// List.ToArray copies the list into a new array, so adding parameters to the list later does
    /// not change an array already returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ReportParametersToArray(object b)
    {
        return ((System.Collections.Generic.List<Microsoft.Reporting.WinForms.ReportParameter>)b).ToArray();
    }
    /// <summary>
    /// A WinForms Show, which makes the control visible; this is separate from WPF visibility.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ShowControl(object b)
    {
        ((System.Windows.Forms.Control)b).Show();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetWuxxCount(object b)
    {
        return ((System.Collections.ObjectModel.Collection<Entities.PlatFormEntities.WuXXInfoEntity>)b).Count;
    }
    /// <summary>
    /// Forwards the object unchanged to CommonFunctions.SetDefultTimeToNull, whose effect is
    /// determined entirely by that method.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetDefaultTimeToNull(object b)
    {
        CommonFunctions.SetDefultTimeToNull(b);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetSelected(object b, bool c)
    {
        ((Entities.SelectedBase)b).Selected = c;
    }
    /// <summary>
    /// MemberInfo.Name is the simple name with no declaring type, for example a property's
    /// identifier.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetMemberName(object b)
    {
        return ((System.Reflection.MemberInfo)b).Name;
    }
    /// <summary>
    /// Ordinal, case-sensitive search; a null c throws ArgumentNullException, and "" is contained
    /// in every string.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool StringContains(object b, object c)
    {
        return ((string)b).Contains((string)c);
    }
    /// <summary>
    /// d is the index-argument array for indexed properties; pass null for ordinary properties.
    /// Exceptions thrown by the getter come back wrapped in TargetInvocationException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPropertyValue(object b, object c, object d)
    {
        return ((System.Reflection.PropertyInfo)b).GetValue(c, (object[])d);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetSbFlag(object b, object c)
    {
        ((Entities.PlatFormEntities.WuXXInfoEntity)b).sb_flag = (string)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetSbYm(object b, object c)
    {
        ((Entities.PlatFormEntities.WuXXInfoEntity)b).sb_ym = (string)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetSbPc(object b, object c)
    {
        ((Entities.PlatFormEntities.WuXXInfoEntity)b).sb_pc = (string)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetShFlag(object b, object c)
    {
        ((Entities.PlatFormEntities.WuXXInfoEntity)b).sh_flag = (string)c;
    }
    /// <summary>
    /// Empties the DataGrid column collection so columns can be rebuilt; the grid updates its
    /// layout from the collection change.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ClearGridColumns(object b)
    {
        ((System.Collections.ObjectModel.Collection<System.Windows.Controls.DataGridColumn>)b).Clear();
    }
    /// <summary>
    /// The Binding setters below only work before the binding is first used; after it is attached
    /// to a target, changing Mode, trigger, notification or Source throws
    /// InvalidOperationException, so all of them must run first.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetBindingMode(object b, System.Windows.Data.BindingMode c)
    {
        ((System.Windows.Data.Binding)b).Mode = c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetUpdateSourceTrigger(object b, System.Windows.Data.UpdateSourceTrigger c)
    {
        ((System.Windows.Data.Binding)b).UpdateSourceTrigger = c;
    }
    /// <summary>
    /// NotifyOnSourceUpdated makes the target raise SourceUpdated each time a value is pushed back
    /// to the source.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetNotifyOnSourceUpdated(object b, bool c)
    {
        ((System.Windows.Data.Binding)b).NotifyOnSourceUpdated = c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetCheckBoxColumnBinding(object b, object c)
    {
        ((ElraDor.ResourceDic.DataGridColumns.DefinedDataGridCheckBoxColumn)b).Binding = (System.Windows.Data.BindingBase)c;
    }
    /// <summary>
    /// Source cannot be combined with ElementName or RelativeSource on the same Binding; setting
    /// both throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetBindingSource(object b, object c)
    {
        ((System.Windows.Data.Binding)b).Source = c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetCheckBoxHeaderBinding(object b, object c)
    {
        ((ElraDor.ResourceDic.DataGridColumns.DefinedDataGridCheckBoxColumn)b).HeaderBinding = (System.Windows.Data.BindingBase)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetCheckBoxHeaderCommand(object b, object c)
    {
        ((ElraDor.ResourceDic.DataGridColumns.DefinedDataGridCheckBoxColumn)b).HeaderCommand = (System.Windows.Input.ICommand)c;
    }
    /// <summary>
    /// Turns a RuntimeTypeHandle into its System.Type, which is the same operation the C# typeof
    /// operator performs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle b)
    {
        return System.Type.GetTypeFromHandle(b);
    }
    /// <summary>
    /// Both factory helpers must be called before the template holding this factory is sealed; a
    /// sealed factory throws on any further change.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetFactoryBinding(object b, object c, object d)
    {
        ((System.Windows.FrameworkElementFactory)b).SetBinding((System.Windows.DependencyProperty)c, (System.Windows.Data.BindingBase)d);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetFactoryValue(object b, object c, object d)
    {
        ((System.Windows.FrameworkElementFactory)b).SetValue((System.Windows.DependencyProperty)c, d);
    }
    /// <summary>
    /// StringFormat applies only when the target property is of type string; for example
    /// "{0:yyyy-MM-dd}" renders a date in that pattern.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetStringFormat(object b, object c)
    {
        ((System.Windows.Data.BindingBase)b).StringFormat = (string)c;
    }
    /// <summary>
    /// Assign VisualTree first, then SealTemplate, then LoadTemplateContent; reversing the first
    /// two throws because a sealed template is immutable.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetVisualTree(object b, object c)
    {
        ((System.Windows.FrameworkTemplate)b).VisualTree = (System.Windows.FrameworkElementFactory)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SealTemplate(object b)
    {
        ((System.Windows.FrameworkTemplate)b).Seal();
    }
    /// <summary>
    /// Each call builds a fresh instance of the visual tree from the factory, so separate calls
    /// never share elements.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LoadTemplateContent(object b)
    {
        return ((System.Windows.FrameworkTemplate)b).LoadContent();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetColumnHeader(object b, object c)
    {
        ((System.Windows.Controls.DataGridColumn)b).Header = c;
    }
    /// <summary>
    /// A template column has no binding path of its own, which is why SetSortMemberPath is needed
    /// to make clicking its header sort by a named property.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetCellTemplate(object b, object c)
    {
        ((System.Windows.Controls.DataGridTemplateColumn)b).CellTemplate = (System.Windows.DataTemplate)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetSortMemberPath(object b, object c)
    {
        ((System.Windows.Controls.DataGridColumn)b).SortMemberPath = (string)c;
    }
    /// <summary>
    /// Unwraps the original event arguments carried by an ExCommandParameter, so routed-event data
    /// can reach a command handler.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCommandEventArgs(object b)
    {
        return ((ElraDor.Interactivity.ExCommandParameter)b).EventArgs;
    }
    /// <summary>
    /// OriginalSource is the innermost element that raised the event, often a part inside a
    /// template, and can differ from the element that handled it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetOriginalSource(object b)
    {
        return ((System.Windows.RoutedEventArgs)b).OriginalSource;
    }
    /// <summary>
    /// Compares two Type objects with the == operator; the same runtime type yields true, while a
    /// base type and a derived type yield false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool TypeEquals(System.Type b, System.Type c)
    {
        return b == c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetAddVisibility(object b, System.Windows.Visibility value)
    {
        ((OverdueAddViewModel)b).AddVisibility = value;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetModifyVisibility(object b, System.Windows.Visibility value)
    {
        ((OverdueAddViewModel)b).ModifyVisibility = value;
    }
    /// <summary>
    /// Forwards to checkSbInfoCount, keeping the argument order unchanged: c and d as strings, then
    /// e, then o as a string; the int result is returned without interpretation.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int CheckSbInfoCount(object b, object c, object d, bool e, object o)
    {
        return ((DradaZo.IntelligentReportDataCheckLogic)b).checkSbInfoCount((string)c, (string)d, e, (string)o);
    }
    /// <summary>
    /// string.Concat treats a null argument as "", so ConcatTwo(null, "x") returns "x".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ConcatTwo(object b, object c)
    {
        return string.Concat((string)b, (string)c);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetBatchModifyTag(object b, object c)
    {
        ((BatchMotifyViewModel)b).CurrentTag = (string)c;
    }
    /// <summary>
    /// ChangedButton names the button whose state change raised this particular event, not every
    /// button currently held down.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.Windows.Input.MouseButton GetChangedButton(object b)
    {
        return ((System.Windows.Input.MouseButtonEventArgs)b).ChangedButton;
    }
    /// <summary>
    /// Returns null at the top of the visual tree, which is what ends an upward walk; an argument
    /// that is not a Visual or Visual3D throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetVisualParent(object b)
    {
        return System.Windows.Media.VisualTreeHelper.GetParent((System.Windows.DependencyObject)b);
    }
    /// <summary>
    /// This uses the object overload, which calls ToString on each argument and treats null as "",
    /// so ConcatThree("a", 5, null) returns "a5".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ConcatThree(object b, object c, object d)
    {
        return string.Concat(b, c, d);
    }
    /// <summary>
    /// These setters write directly to properties of an AuditingFeedbackViewModel instance passed
    /// in; any change notification comes from that class's property setters.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetFeedbackFilePath(object b, object c)
    {
        ((ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel)b).FilePath = (string)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetOpenSuccessFlyout(object b, bool value)
    {
        ((ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel)b).IsOpenSuccessFlyoutPanel = value;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetReadInSuccessFlyout(object b, bool value)
    {
        ((ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel)b).IsSecuessReadInFlyoutPanel = value;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetZsFeedbackFlyout(object b, bool value)
    {
        ((ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel)b).IsZsFeedBackOpenFlyoutPanel = value;
    }
    /// <summary>
    /// The three helpers that follow pass their string arguments in order to the check logic and
    /// return its integer result unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetYqsbNote(object b, object c)
    {
        return ((DradaZo.IntelligentReportDataCheckLogic)b).Get_yqsb_note((string)c);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int CheckWuxxCqInfo(object b, object c, object d)
    {
        return ((DradaZo.IntelligentReportDataCheckLogic)b).checkWuxxCQInfo((string)c, (string)d);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int CheckSjpdInfo(object b, object c, object d)
    {
        return ((DradaZo.IntelligentReportDataCheckLogic)b).checkSjpdInfo((string)c, (string)d);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCryptWzhqy(object b)
    {
        return ((DradaZo.IntelligentReportDataCheckLogic)b).GetCrypt_wzhqy();
    }
    /// <summary>
    /// InternalDataCollectionBase is the shared base class of the row, table and column
    /// collections, so this Count works on the result of GetRows, GetTables or GetColumns.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetDataCollectionCount(object b)
    {
        return ((System.Data.InternalDataCollectionBase)b).Count;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRows(object b)
    {
        return ((System.Data.DataTable)b).Rows;
    }
    /// <summary>
    /// Positional row access; c must be within 0..Count-1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRow(object b, int c)
    {
        return ((System.Data.DataRowCollection)b)[c];
    }
    /// <summary>
    /// The null-safe counterpart of IsStringEqual: it returns true when exactly one side is null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsStringNotEqual(object b, object c)
    {
        return (string)b != (string)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetExportPath(object b)
    {
        return ((ETRIMP_Common.CommonXmlManager)b).GetExportPath();
    }
    /// <summary>
    /// Returns local time, not UTC, so values taken across a daylight-saving change can appear to
    /// jump.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.DateTime GetNow()
    {
        return System.DateTime.Now;
    }
    /// <summary>
    /// If c is an absolute path, Path.Combine returns c alone; otherwise it joins the two parts
    /// with a separator, for example "C:\\out" and "a.xls" become "C:\\out\\a.xls".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CombinePath(object b, object c)
    {
        return System.IO.Path.Combine((string)b, (string)c);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetImportWindow(object b, object c)
    {
        ((OverdueImportViewModel)b).ThisWindow = (System.Windows.Window)c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetImportTag(object b, object c)
    {
        ((OverdueImportViewModel)b).CurrentTag = (string)c;
    }
    /// <summary>
    /// Reads a static global with no instance or arguments, so every caller sees the current shared
    /// value.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static System.Windows.Visibility GetForeignServiceVisibility()
    {
        return ETRIMP_Common.GlobalSystemParam.ForeignServiceVisibility;
    }
    /// <summary>
    /// Application.Windows lists only the windows created on the application's UI thread.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetApplicationWindows(object b)
    {
        return ((System.Windows.Application)b).Windows;
    }
    /// <summary>
    /// IsActive is true only for the single window that currently has foreground focus in this
    /// application.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsWindowActive(object b)
    {
        return ((System.Windows.Window)b).IsActive;
    }
    }
}
