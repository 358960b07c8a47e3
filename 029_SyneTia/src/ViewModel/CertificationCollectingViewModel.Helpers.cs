/*
 * Gives CertificationCollectingViewModel a set of static helpers. Most take object arguments, cast
 * them to a concrete WPF, WinForms, ADO.NET, XML or entity type and make one call or property
 * access, so a wrong argument type fails inside the helper with InvalidCastException. Alongside
 * them sit small predicates over XML-setting dictionaries and row selection, and a worker that
 * starts a reload on the thread pool. Another worker deletes the selected records one by one. Two
 * holder classes complete the set: one carries a row collection and a total into ShowCollection
 * and NMax, the other tests whether a record's marked property has a value.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CertificationEntities.SC;
using CertificationEntities.WM;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using Microsoft.Reporting.WinForms;
using System.Collections.ObjectModel;
using ElraDor.WPFControl;
using ElraDor.AppWindow;
using MahApps.Metro.Controls;
using static ETRIMP_Common.CommonEnum;
using MenuItem = System.Windows.Controls.MenuItem;
using System.Reflection.Emit;
using SyneTiaBizLogic;
using DetailEntities.SC;
using CertificationEntities;
using System.Windows.Forms.Integration;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using ElraDor.ResourceDic.Windows;
using System.Data.Odbc;
using EvmeBex;
using ThoughtWorks.QRCode.Codec;
using System.Drawing;
using System.Windows.Forms;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 证明单据采集
    /// </summary>
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// NoInlining keeps each helper from here to GetSelectedItem as its own JIT-compiled call
        /// rather than folded into its caller, so each shows up as a separate frame in stack traces
        /// and exception logs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteExceptionLog(object exception, object source)
        {
            // A null exception passes the cast unchanged; an object that is not an Exception, or a
            // source that is not a string, throws InvalidCastException before anything is logged.
            ETRIMP_Common.CommonFunctions.WriteExceptionLog((Exception)exception, (string)source);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColumnCount(object columns)
        {
            // DataGrid.Columns is an ObservableCollection<DataGridColumn>, which derives from
            // Collection<DataGridColumn>, so a grid's column list passes this cast; RemoveColumnAt
            // expects the same list.
            return ((Collection<DataGridColumn>)columns).Count;
        }

        /// <summary>
        /// RemoveAt accepts 0 through Count - 1 and throws ArgumentOutOfRangeException otherwise;
        /// removing index 2 of 5 columns moves the column at 3 down to 2 and GetColumnCount then
        /// gives 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveColumnAt(object columns, int index)
        {
            ((Collection<DataGridColumn>)columns).RemoveAt(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnHeader(object column, object header)
        {
            ((DataGridColumn)column).Header = header;
        }

        /// <summary>
        /// Only DataGridBoundColumn subclasses such as DataGridTextColumn and
        /// DataGridCheckBoxColumn carry a Binding; a template column, or a binding argument that is
        /// not a BindingBase, throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnBinding(object column, object binding)
        {
            ((DataGridBoundColumn)column).Binding = (System.Windows.Data.BindingBase)binding;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnReadOnly(object column, bool isReadOnly)
        {
            ((DataGridColumn)column).IsReadOnly = isReadOnly;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnHeader(object column)
        {
            return ((DataGridColumn)column).Header;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetClipboardContentBinding(object column)
        {
            // On a bound column WPF falls back to the column's Binding when no clipboard binding
            // was set, so this can return the very binding object the cells use.
            return ((DataGridColumn)column).ClipboardContentBinding;
        }

        /// <summary>
        /// WPF seals a BindingBase once it has been applied to a target, and changing StringFormat
        /// after that throws InvalidOperationException; a binding from GetClipboardContentBinding
        /// on a live column can be in that state. Under an en-US culture "{0:N2}" shows 1234.5 as
        /// 1,234.50.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBindingStringFormat(object binding, object format)
        {
            ((System.Windows.Data.BindingBase)binding).StringFormat = (string)format;
        }

        /// <summary>
        /// Clear empties the instance in place, so every holder of the same collection sees it
        /// empty; an ObservableCollection raises one Reset notification for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringCollection(object collection)
        {
            ((Collection<string>)collection).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            // Local time, not UTC, read at the moment of the call.
            return DateTime.Now;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object first, object second)
        {
            // string.Concat over objects treats null as an empty string and calls ToString on the
            // rest, so ConcatObjects(null, 5) returns "5".
            return string.Concat(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetElementTag(object element)
        {
            // Tag is whatever object was assigned in XAML or code, or null when unset; callers
            // cast it themselves.
            return ((FrameworkElement)element).Tag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteConsoleLine(object value)
        {
            // Writes to standard output; a windowed process with no console and no redirection
            // shows nothing.
            Console.WriteLine(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendText(object builder, object text)
        {
            // Append returns the same StringBuilder, so the result can go straight back into
            // AppendText for chaining; a null text appends nothing.
            return ((StringBuilder)builder).Append((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseXaml(object xaml)
        {
            // XamlReader.Parse builds and returns the root object of the markup; the text needs
            // its xmlns declarations for WPF types to resolve, and malformed markup throws
            // XamlParseException.
            return XamlReader.Parse((string)xaml);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringDictionary(object dictionary)
        {
            ((Dictionary<string, string>)dictionary).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenApplicationWindow(object windowName, object action)
        {
            // The action must be a plain Action delegate; a delegate of another type, even with
            // the same signature, fails the cast.
            AppWindowLogic.OpenApplicationWindow((string)windowName, (Action)action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // Unlike ConcatObjects, both arguments must be strings or null; a boxed number throws
            // InvalidCastException, while null still counts as empty.
            return string.Concat((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDetailCount(object details)
        {
            return ((Collection<dzydfk_info>)details).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object arg)
        {
            // The argument fills placeholder {0}: "Rows: {0}" with 3 gives "Rows: 3"; a null
            // format throws ArgumentNullException, and a {1} placeholder throws FormatException
            // because only one argument is supplied.
            return string.Format((string)format, arg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDetailMean(object detail)
        {
            return ((dzydfk_info)detail).mean;
        }

        /// <summary>
        /// The new text is written into the detail object itself, so every other reference to the
        /// same dzydfk_info sees it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDetailMean(object detail, object mean)
        {
            ((dzydfk_info)detail).mean = (string)mean;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BeginDispatcherInvoke(object dispatcher, object method, object args)
        {
            // BeginInvoke queues the delegate at Normal priority on the dispatcher's thread and
            // returns a DispatcherOperation at once; args is passed as the params array and must
            // match the delegate's parameters in count and type, or the call fails when the
            // dispatcher runs it.
            return ((Dispatcher)dispatcher).BeginInvoke((Delegate)method, (object[])args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DispatcherOperationStatus WaitDispatcherOperation(object operation)
        {
            // Wait blocks the calling thread until the queued operation has completed or been
            // aborted and returns that final status, so BeginDispatcherInvoke followed by this
            // makes a queued call into a blocking one.
            return ((DispatcherOperation)operation).Wait();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepThread(int milliseconds)
        {
            // Blocks the calling thread; 0 only yields the rest of the time slice, -1 waits
            // forever, and other negative values throw ArgumentOutOfRangeException.
            System.Threading.Thread.Sleep(milliseconds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDataInfoDictionary(object dictionary)
        {
            ((Dictionary<string, IDataInfo>)dictionary).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryKeyValue(object dataInfo)
        {
            return ((IDataInfo)dataInfo).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDataInfoSelected(object dataInfo)
        {
            return ((IDataInfo)dataInfo).Selected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSBFlagValue(object dataInfo)
        {
            return ((IDataInfo)dataInfo).GetSBFlagValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringsEqual(object first, object second)
        {
            // Static string.Equals compares ordinally and case-sensitively and treats two nulls as
            // equal: ("a", "A") is false, (null, null) is true, ("", null) is false.
            return string.Equals((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPropertyValue(object property, object target, object index)
        {
            // The index array serves indexed properties and is null for ordinary ones; a null or
            // wrong-typed target on an instance property throws TargetException, and an exception
            // inside the getter arrives wrapped in TargetInvocationException.
            return ((PropertyInfo)property).GetValue(target, (object[])index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringsDiffer(object first, object second)
        {
            // != on strings is the same ordinal comparison as StringsEqual, so for string
            // arguments StringsDiffer always returns the opposite of StringsEqual.
            return (string)first != (string)second;
        }

        /// <summary>
        /// These getters read the SystemInfoEntity passed in; a null argument throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCpcode(object systemInfo)
        {
            return ((SystemInfoEntity)systemInfo).Cpcode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCpname(object systemInfo)
        {
            return ((SystemInfoEntity)systemInfo).Cpname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetShxyNo(object systemInfo)
        {
            return ((SystemInfoEntity)systemInfo).Shxy_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyText(object text)
        {
            // Whitespace counts as text, so " " gives false; a non-string argument throws
            // InvalidCastException, unlike IsEmpty, which accepts any object.
            return string.IsNullOrEmpty((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNsrdjNo(object systemInfo)
        {
            return ((SystemInfoEntity)systemInfo).Nsrdj_no;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDetailSbYm(object detail)
        {
            return ((dzydfk_info)detail).sb_ym;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetJsMode(object bizLogic)
        {
            return ((CertificationCollectingBizLogic)bizLogic).GetJsMode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnValue(object tableName, object columnName, object condition)
        {
            return DataOperationFunctions.Get_colValue((string)tableName, (string)columnName, (string)condition);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFlglcd(object bizLogic)
        {
            return ((CertificationCollectingBizLogic)bizLogic).GetFlglcd();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetJlMode(object bizLogic)
        {
            return ((CertificationCollectingBizLogic)bizLogic).GetJlMode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToParameterArray(object parameters)
        {
            // List.ToArray copies the current contents, so parameters added to the list later are
            // not in the result; an empty list gives an empty array.
            return ((List<ReportParameter>)parameters).ToArray();
        }

        /// <summary>
        /// Control.Show has the same effect as setting Visible to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowControl(object control)
        {
            ((System.Windows.Forms.Control)control).Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitSysInfo(object bizLogic)
        {
            ((CertificationCollectingBizLogic)bizLogic).InitSysInfo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDefaultTimeToNull(object entity)
        {
            ETRIMP_Common.CommonFunctions.SetDefultTimeToNull(entity);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataInfoSelected(object dataInfo, bool selected)
        {
            ((IDataInfo)dataInfo).Selected = selected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetApplicationWindows(object application)
        {
            // Application.Windows lists only windows created on the application's own thread.
            return ((System.Windows.Application)application).Windows;
        }

        /// <summary>
        /// WPF throws InvalidOperationException if the owner has never been shown or is the window
        /// itself; once set, the owned window stays in front of its owner and is minimized and
        /// closed with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWindowOwner(object window, object owner)
        {
            ((Window)window).Owner = (Window)owner;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataContext(object element)
        {
            // DataContext is inherited, so this returns the nearest value set on the element or an
            // ancestor, or null when none is set.
            return ((FrameworkElement)element).DataContext;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearListBoxItems(object items)
        {
            ((Collection<ListBoxItemClickWPF>)items).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCbxDbfcodeValue(object viewModel, object value)
        {
            ((DownloadTemplateViewModel)viewModel).CbxDbfcodeValue = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SelectFirstCollectionItemName(object viewModel)
        {
            ((DataImportViewModel)viewModel).ComboxCollectionItemNameFirst();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableColumns(object table)
        {
            // Returns the DataColumnCollection; GetCollectionCount accepts it because it and the
            // DataRowCollection from GetTableRows both derive from InternalDataCollectionBase.
            return ((DataTable)table).Columns;
        }

        /// <summary>
        /// Renaming to a name another column of the same table already uses throws
        /// DuplicateNameException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnName(object column, object name)
        {
            ((DataColumn)column).ColumnName = (string)name;
        }

        /// <summary>
        /// Caption is display text only and defaults to ColumnName until set; lookups by name still
        /// use ColumnName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnCaption(object column, object caption)
        {
            ((DataColumn)column).Caption = (string)caption;
        }

        /// <summary>
        /// Add throws ArgumentException when the column already belongs to a table and
        /// DuplicateNameException when its name is taken in this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDataColumn(object columns, object column)
        {
            ((DataColumnCollection)columns).Add((DataColumn)column);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTempTable(object viewModel, object table)
        {
            ((DataExportViewModel)viewModel).TempTable = (DataTable)table;
        }

        /// <summary>
        /// Removing by name throws ArgumentException when no such column exists or when a
        /// constraint depends on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveDataColumn(object columns, object name)
        {
            ((DataColumnCollection)columns).Remove((string)name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableRows(object table)
        {
            return ((DataTable)table).Rows;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCollectionCount(object collection)
        {
            return ((InternalDataCollectionBase)collection).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableNameFromEntity(object entityName, XtHelperType helperType)
        {
            return SimplifyMergeTax.GetTableNameFromEntity((string)entityName, helperType);
        }

        /// <summary>
        /// TableName identifies the table within a DataSet and in XML written from it; a name
        /// another table of the same DataSet uses throws DuplicateNameException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTableName(object table, object name)
        {
            ((DataTable)table).TableName = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelCntText(object viewModel, object text)
        {
            ((BatchEditViewModel)viewModel).SelCntText = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComboxColumns(object viewModel)
        {
            ((BatchEditViewModel)viewModel).SetComboxColunms();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryKeyName(object dataInfo)
        {
            return ((IDataInfo)dataInfo).GetPrimaryKeyName();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBatchEditKey(object viewModel, object key)
        {
            ((BatchEditViewModel)viewModel).Key = (string)key;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDataInfoDictionaryCount(object dictionary)
        {
            return ((Dictionary<string, IDataInfo>)dictionary).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWinState(object window, WinModificationState state)
        {
            ((WinModification)window).WinState = state;
        }

        /// <summary>
        /// Each Get…Id and Get…Guid getter from here to GetCigaretteZyjyId casts to one entity type
        /// and returns its key, either a field such as tgbs_ID, GUID or lljg_ID or
        /// GetPrimaryKeyValue(); an entity of another type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTgbsId(object entity)
        {
            return ((tgbs_info)entity).tgbs_ID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetKeyValue(object viewModel, object keyValue)
        {
            ((ElraDor.WPFWindow.AddUpdBaseVM)viewModel).KeyValue = (string)keyValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitialAddUpd(object viewModel)
        {
            ((ElraDor.WPFWindow.AddUpdBaseVM)viewModel).Initial();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetThisWin(object viewModel, object window)
        {
            ((ElraDor.WPFWindow.AddUpdBaseVM)viewModel).ThisWin = (Window)window;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsView(object viewModel, bool isView)
        {
            ((ElraDor.WPFWindow.AddUpdBaseVM)viewModel).IsView = isView;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReturnShipmentTgbsId(object entity)
        {
            return ((ReturnShipmentBackTaxesCertificateEntity)entity).tgbs_ID;
        }

        /// <summary>
        /// The new DataContext replaces the inherited one for the element and for descendants that
        /// set none of their own, so their bindings re-evaluate against it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataContext(object element, object dataContext)
        {
            ((FrameworkElement)element).DataContext = dataContext;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWtckId(object entity)
        {
            return ((wtck_info)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKjdlId(object entity)
        {
            return ((kjdl_info)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWmqyjlGuid(object entity)
        {
            return ((ckts_sb_wmqyjljgmymszmsqb)entity).GUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLljgGuid(object entity)
        {
            return ((ckts_sb_lljgmymshxzmsqb)entity).GUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCkznxId(object entity)
        {
            return ((ExportGoodsToDomesticSalesCertificateEntity)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKjdlzmId(object entity)
        {
            return ((DelegateExportCertificateEntity)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLljgId(object entity)
        {
            return ((ProcessingOfMaterialsExemptionCertificateEntity)entity).lljg_ID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLljghxId(object entity)
        {
            return ((ProcessingOfMaterialsExemptionCertificateToWriteOffEntity)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEntrustWtckId(object entity)
        {
            return ((EntrustExportCertificateEntity)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetJyhxId(object entity)
        {
            return ((jyhx_info)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetZyjyId(object entity)
        {
            return ((zyjy_info)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCigaretteJyhxId(object entity)
        {
            return ((DeclarationOfTaxExemptionForExportCigarettesEntity)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCigaretteZyjyId(object entity)
        {
            return ((DutyFreePurchaseCigarettesEntity)entity).GetPrimaryKeyValue();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool PropertiesDiffer(object first, object second)
        {
            // PropertyInfo's != compares the reflected members, not names: the same property
            // fetched through a derived type has a different ReflectedType and counts as
            // different, while null against null does not differ.
            return (PropertyInfo)first != (PropertyInfo)second;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetElementParent(object element)
        {
            // Parent is the logical parent, null for a root or an element not yet in a tree, so
            // walking up with repeated calls ends at null.
            return ((FrameworkElement)element).Parent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetElementName(object element)
        {
            // Name is an empty string, not null, when none was given.
            return ((FrameworkElement)element).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextBlockText(object textBlock)
        {
            return ((TextBlock)textBlock).Text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEventColumn(object args)
        {
            return ((DataGridColumnEventArgs)args).Column;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSortMemberPath(object column)
        {
            // SortMemberPath is the path the grid sorts on and can differ from the header; it is
            // an empty string when unset.
            return ((DataGridColumn)column).SortMemberPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetShowText(object item)
        {
            return ((ListBoxItemClickWPF)item).ShowText;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SplitText(object text, object separators)
        {
            // Split keeps empty pieces: "a,,b" split on ',' gives "a", "" and "b"; a null
            // separator array splits on white space instead.
            return ((string)text).Split((char[])separators);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDataInfoCollection(object collection)
        {
            ((Collection<IDataInfo>)collection).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNodeName(object node)
        {
            // For an attribute Name is the qualified name with any prefix, so "x:Key" stays
            // "x:Key" and a match against "Key" fails.
            return ((XmlNode)node).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNodeValue(object node)
        {
            // For an attribute Value is its text with entities expanded; element nodes return
            // null.
            return ((XmlNode)node).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPrintAsEntity(object viewModel, object entity)
        {
            ((PrintDataViewModel)viewModel).AsEntity = entity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CheckPrintCurrentTable(object viewModel)
        {
            ((PrintDataViewModel)viewModel).CheckCurrentTable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object first, object second, object third)
        {
            // Same null-as-empty rule as ConcatObjects, over three values.
            return string.Concat(first, second, third);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPrintTipText(object viewModel, object text)
        {
            ((PrintDataViewModel)viewModel).TipText = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsWindowActive(object window)
        {
            // True only while this window is the activated foreground window.
            return ((Window)window).IsActive;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCommandParameter(object parameter)
        {
            return ((ExCommandParameter)parameter).Parameter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSelectedItem(object selector)
        {
            // SelectedItem is null when nothing is selected; for a data-bound selector it is the
            // data item, not its container.
            return ((System.Windows.Controls.Primitives.Selector)selector).SelectedItem;
        }
    
        // Obfuscated helpers the other pieces call, written from their uses.

        // Numbered hidden strings: the empty lookup provider (no strings, no decoder).
        internal static object HiddenString(int id)
        {
            // Callers cast the result to string, so each id they pass has to map to a string or
            // null; HasBothKeys and HasForeignKeyText take their dictionary keys from here.
            return LookupString(id);
        }

        private static bool IsEmpty(object e)
        {
            // Goes through ToString, so a boxed 0 gives "0" and " " stays " ", and both count as
            // present; only null or empty text counts as empty.
            return e == null || string.IsNullOrEmpty(e.ToString());
        }

        private static string GetItemText(ListBoxItemClickWPF item)
        {
            return (string)GetShowText(item);
        }

        /// <summary>
        /// MKVMHnsS9j and GetAttributeValue give an attribute's name and text as strings through
        /// GetNodeName and GetNodeValue.
        /// </summary>
        private static string MKVMHnsS9j(XmlAttribute attribute)
        {
            return (string)GetNodeName(attribute);
        }

        private static string GetAttributeValue(XmlAttribute attribute)
        {
            return (string)GetNodeValue(attribute);
        }

        // the entities that carry both keys LoadXMLSetting reads
        private static bool HasBothKeys(Dictionary<string, string> properties)
        {
            // ContainsKey tests presence only, so a key mapped to null or empty text still passes;
            // && stops at the first missing key.
            return properties.ContainsKey((string)HiddenString(20402)) && properties.ContainsKey((string)HiddenString(3360));
        }

        // of those, the ones whose foreign-key text is set
        private static bool HasForeignKeyText(Dictionary<string, string> properties)
        {
            // The indexer throws KeyNotFoundException when the key is absent, so this applies only
            // to dictionaries HasBothKeys has accepted; null and empty text both count as unset.
            return !string.IsNullOrEmpty(properties[(string)HiddenString(3360)]);
        }

        // a row not ticked (select-all holds only while there is none)
        private static bool WmlMRjE00n(IDataInfo dataInfo)
        {
            // Inverts Selected, so an unticked row gives true and a ticked one false.
            return !dataInfo.Selected;
        }

        private static bool EabMEGuwDV(IDataInfo dataInfo)
        {
            // Same test as WmlMRjE00n; it reads Selected and changes nothing.
            return !dataInfo.Selected;
        }

        // QueryTable's refresh: LoadData waits on the dispatcher, so it runs on a worker task
        private void StartLoadData()
        {
            // StartNew queues LoadData on the thread pool and returns at once; the task is not
            // kept, so the caller never waits for the load and any exception LoadData throws stays
            // on that task.
            Task.Factory.StartNew(LoadData);
        }

        // DeleteSelected's worker: each selected record deleted from the entity's table by its key
        private void DeleteSelectedWorker()
        {
            // The table name is resolved once from AsEntity's runtime type name, so every record
            // in SelectedDC is deleted from that one table.
            string tableName = XtHelper.GetXtName(AsEntity.GetType().Name, CommonEnum.XtHelperType.WMCertification);
            // ToList copies the values first, so SelectedDC can change during the loop without the
            // enumeration throwing InvalidOperationException; an empty dictionary deletes nothing.
            foreach (IDataInfo dataInfo in SelectedDC.Values.ToList())
            {
                // One DeleteData call per record, using that record's own key name and value; if a
                // call throws, the loop ends and the records after it are left in place.
                csQuery.DeleteData(tableName, dataInfo.GetPrimaryKeyName(), dataInfo.GetPrimaryKeyValue());
            }
        }

        // the row double-click (CheckClickCommand): the record opens in its edit dialog
        private void G0IMmCnZLD(bool isRowClick)
        {
            Modify();
        }

        // LoadData's page (the decompiler's closure class)
        private sealed class PageResult
        {
            /// <summary>
            /// Owner, Rows and Total must all be assigned before Apply runs; a null Owner makes
            /// Apply throw NullReferenceException.
            /// </summary>
            public CertificationCollectingViewModel Owner;
            public ObservableCollection<IDataInfo> Rows;
            public int Total;

            /// <summary>
            /// Apply takes and returns nothing, so it fits an Action handed to a dispatcher; it
            /// swaps in a new collection rather than editing the old one, and NMax takes Total,
            /// which is kept apart from Rows.Count and can differ from it.
            /// </summary>
            public void Apply()
            {
                Owner.ShowCollection = Rows;
                Owner.NMax = Total;
            }
        }

        // DeleteSelected's filter (the decompiler's closure class): records whose marked property is set may not be deleted
        private sealed class MarkedPropertyFilter
        {
            /// <summary>
            /// Must be assigned before IsMarked runs, or IsMarked throws NullReferenceException.
            /// </summary>
            public PropertyInfo MarkedProperty;

            public bool IsMarked(IDataInfo dataInfo)
            {
                // GetValue with a null index reads an ordinary, non-indexed property; if
                // MarkedProperty is not declared on the record's type, GetValue throws
                // TargetException.
                return IsNotEmpty(MarkedProperty.GetValue(dataInfo, null));
            }
        }
}
}
