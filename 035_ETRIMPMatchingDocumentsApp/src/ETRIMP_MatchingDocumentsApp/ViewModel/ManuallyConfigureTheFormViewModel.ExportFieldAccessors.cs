/*
 * Gives the rest of the partial view model a set of static accessors that take and return loosely
 * typed values. Each one casts its arguments to a concrete type, then reads or writes a single
 * property or makes a single framework or helper call. The type check happens at the cast, which
 * throws InvalidCastException on a mismatch. The accessors hold no state of their own. Call order
 * matters only where the types force it: WaitForOperation needs the DispatcherOperation that
 * BeginInvokeOnDispatcher returns, and GetCurrentItem needs the enumerator from GetDataEnumerator.
 */
using System;
using System.Collections.Generic;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.PlatFormEntities;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using WelveLio;
using System.Data;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DetailEntities.WM;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// A direct cast is used, so a null fpModel is stored as null. An object of any other type
        /// throws before the model is touched.
        /// </summary>
        internal static void SetMatchingFpModel(object model, object fpModel)
        {
            ((MatchingModifyNewModel)model).FpZdpd = (NewMatchingFpModel)fpModel;
        }

        internal static object GetMatchingFpModel(object model)
        {
            return ((MatchingModifyNewModel)model).FpZdpd;
        }

        /// <summary>
        /// Sorts in place in ascending order and returns nothing, so the caller sees the result
        /// through its own reference; for example, 3.5, 1, 2 becomes 1, 2, 3.5.
        /// </summary>
        internal static void SortDecimals(object list)
        {
            ((List<decimal>)list).Sort();
        }

        /// <summary>
        /// Clear only drops the keys. The ObservableCollection values are not emptied, so anything
        /// else holding them still sees their items.
        /// </summary>
        internal static void ClearBgdGroupDictionary(object dictionary)
        {
            ((Dictionary<string, ObservableCollection<NewMatchingBgdModel>>)dictionary).Clear();
        }

        internal static object GetExportSpxh(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).spxh;
        }

        internal static object ConvertSpxh(object spxh)
        {
            // The string cast lets a null spxh through to GetConvertSpxh, while any non-string
            // value throws here.
            return CommonFunctions.GetConvertSpxh((string)spxh);
        }

        internal static object GetExportFdUnit(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).fd_unit;
        }

        internal static object GetExportHgcmName(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).hgcmname;
        }

        internal static object ConcatValues(object values)
        {
            // string.Concat turns each element into text and treats null elements as empty, so
            // {"A", 12, null} gives "A12". Array covariance lets a string[] pass the object[]
            // cast, but a List does not.
            return string.Concat((object[])values);
        }

        internal static object GetExportCjUnit(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).cj_unit;
        }

        internal static object GetExportFd2Unit(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).fd2_unit;
        }

        internal static decimal GetExportFd2Qnt(object declaration)
        {
            // The declaration value comes back as a decimal rather than object, so callers need no
            // further cast.
            return ((CustomsDeclarationForExport)declaration).fd2_qnt;
        }

        internal static bool GetExportIsZdpp(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).iszdpp;
        }

        internal static bool GetInvoiceIsZdpp(object invoice)
        {
            return ((Invoice)invoice).iszdpp;
        }

        internal static bool GetInvoiceIsZdpp2(object invoice)
        {
            return ((Invoice)invoice).iszdpp2;
        }

        internal static int IndexOfText(object text, object value)
        {
            // Returns -1 when value is absent and 0 when value is empty. The string overload
            // compares with the current culture, so it can differ from an ordinal search.
            return ((string)text).IndexOf((string)value);
        }

        internal static object GetExportHtNo(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).ht_no;
        }

        internal static void WriteLog(object title, object message)
        {
            CommonFunctions.WriterLog((string)title, (string)message);
        }

        internal static object ConcatThree(object first, object second, object third)
        {
            // Uses the object overload, so numbers and nulls need no cast; for example, ("No.", 5,
            // null) gives "No.5".
            return string.Concat(first, second, third);
        }

        internal static object GetExportYdg(object declaration)
        {
            return ((CustomsDeclarationForExport)declaration).ydg;
        }

        /// <summary>
        /// Collection.Clear runs ClearItems, so an ObservableCollection passed in still raises its
        /// reset notification. The same holds for ClearImportDetails, ClearNewModels,
        /// ClearModifyModels and ClearDbtsInfos.
        /// </summary>
        internal static void ClearExportDetails(object details)
        {
            ((Collection<ExportDetails>)details).Clear();
        }

        internal static void ClearImportDetails(object details)
        {
            ((Collection<ImportDetails>)details).Clear();
        }

        internal static void ClearNewModels(object models)
        {
            ((Collection<MatchingModifyNewModel>)models).Clear();
        }

        internal static object GetErrorReason(object model)
        {
            return ((MatchingModifyNewModel)model).ErrorReason;
        }

        /// <summary>
        /// Add throws if the table already belongs to another DataSet, or if a table with the same
        /// name and namespace is already in this collection.
        /// </summary>
        internal static void AddDataTable(object tables, object table)
        {
            ((DataTableCollection)tables).Add((DataTable)table);
        }

        internal static object ExportDataSet(object excelHelper, object dataSet, object fileName, bool flag)
        {
            // The flag is forwarded unchanged; its meaning belongs to DataOutput.
            return ((ExcelHelper)excelHelper).DataOutput((DataSet)dataSet, (string)fileName, flag);
        }

        internal static object GetExportPath(object xmlManager)
        {
            return ((CommonXmlManager)xmlManager).GetExportPath();
        }

        /// <summary>
        /// EndsWith with a string is culture-sensitive like IndexOfText; for example, ("C:\\out\\",
        /// "\\") gives true.
        /// </summary>
        internal static bool EndsWithText(object text, object value)
        {
            return ((string)text).EndsWith((string)value);
        }

        internal static bool DirectoryExists(object path)
        {
            // Directory.Exists returns false, rather than throwing, for null, empty or malformed
            // paths and for paths the caller cannot access.
            return Directory.Exists((string)path);
        }

        /// <summary>
        /// DirectoryInfo.Create also creates every missing parent directory, and does nothing if
        /// the directory already exists.
        /// </summary>
        internal static void CreateDirectory(object directoryInfo)
        {
            ((DirectoryInfo)directoryInfo).Create();
        }

        /// <summary>
        /// The filter must be description and pattern pairs joined by '|', such as "Excel|*.xlsx".
        /// An odd number of parts makes the setter throw ArgumentException.
        /// </summary>
        internal static void SetFileFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        /// <summary>
        /// Takes OpenFileDialog rather than FileDialog because only the open dialog has
        /// Multiselect, so a save dialog fails at the cast.
        /// </summary>
        internal static void SetMultiselect(object dialog, bool multiselect)
        {
            ((OpenFileDialog)dialog).Multiselect = multiselect;
        }

        internal static object GetFileName(object dialog)
        {
            // FileName is an empty string when nothing was chosen. With Multiselect on, it holds
            // only the first pick and the rest are in FileNames.
            return ((FileDialog)dialog).FileName;
        }

        internal static void ClearStrings(object list)
        {
            ((List<string>)list).Clear();
        }

        internal static object ImportExcel(object excelHelper, object filePath)
        {
            // The path is passed on as given, so an empty name from a cancelled dialog reaches
            // ExcelImport unchanged.
            return ((ExcelHelper)excelHelper).ExcelImport((string)filePath);
        }

        internal static object GetDataEnumerator(object collection)
        {
            // InternalDataCollectionBase is the base of DataTableCollection, DataRowCollection and
            // DataColumnCollection, so this one accessor can enumerate any of them.
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }

        internal static object GetCurrentItem(object enumerator)
        {
            // Current is meaningful only after MoveNext has returned true; reading it before the
            // first MoveNext or past the end may throw.
            return ((System.Collections.IEnumerator)enumerator).Current;
        }

        /// <summary>
        /// Writes hwlxcode, while GetHwlx below reads hwlx, a separate property of the same model.
        /// </summary>
        internal static void SetHwlxCode(object model, object code)
        {
            ((NewMatchingBgdModel)model).hwlxcode = (string)code;
        }

        internal static object GetHwlx(object model)
        {
            return ((NewMatchingBgdModel)model).hwlx;
        }

        internal static object GetYwlxCode(object businessTypeCode)
        {
            return ((BusinessTypeCode)businessTypeCode).ywlxcode;
        }

        internal static void SetIsOnlyOne(object model, bool value)
        {
            ((NewMatchingBgdModel)model).IsldlpNoOnlyOne = value;
        }

        internal static void SetBusinessType(object model, object businessType)
        {
            ((NewMatchingBgdModel)model).BusinessType = (string)businessType;
        }

        internal static void SetBusinessTypeName(object model, object businessTypeName)
        {
            ((NewMatchingBgdModel)model).BusinessTypeName = (string)businessTypeName;
        }

        internal static object GetLdlpNo(object detail)
        {
            return ((ExportDetails)detail).ldlp_no;
        }

        internal static object BeginInvokeOnDispatcher(object dispatcher, object method, object args)
        {
            // BeginInvoke queues the delegate at Normal priority and returns at once with a
            // DispatcherOperation. The args array becomes the delegate's parameter list, so its
            // length and order must match the delegate's signature.
            return ((Dispatcher)dispatcher).BeginInvoke((Delegate)method, (object[])args);
        }

        internal static DispatcherOperationStatus WaitForOperation(object operation)
        {
            // Blocks until the queued operation has run or was aborted, and reports which one
            // through the returned status.
            return ((DispatcherOperation)operation).Wait();
        }

        internal static void SleepThread(int milliseconds)
        {
            // Blocks the calling thread; on the UI thread a value of 500 leaves the window
            // unresponsive for half a second.
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// The amt, qnt and dzfp_no readers for ImportDetails come back as typed values, so the
        /// decimal ones need no unboxing by the caller.
        /// </summary>
        internal static decimal GetImportAmt(object detail)
        {
            return ((ImportDetails)detail).amt;
        }

        internal static object GetImportDzfpNo(object detail)
        {
            return ((ImportDetails)detail).dzfp_no;
        }

        internal static decimal GetImportQnt(object detail)
        {
            return ((ImportDetails)detail).qnt;
        }

        internal static object GetImportCmcode(object detail)
        {
            return ((ImportDetails)detail).cmcode;
        }

        internal static object GetDbtsZyfpNo(object info)
        {
            return ((dbts_info)info).zyfp_no;
        }

        internal static decimal GetDbtsAmt(object info)
        {
            return ((dbts_info)info).amt;
        }

        internal static void ClearModifyModels(object models)
        {
            ((Collection<MatchingModifyModel>)models).Clear();
        }

        internal static void ClearDbtsInfos(object infos)
        {
            ((Collection<dbts_info>)infos).Clear();
        }

        /// <summary>
        /// The LowerRightMsgViewModel setters here and below each change one property of the
        /// message model, so a caller sets text, title, explain text, show state and click state
        /// one at a time.
        /// </summary>
        internal static void SetMessageText(object message, object text)
        {
            ((LowerRightMsgViewModel)message).Text = (string)text;
        }

        internal static void SetMessageTitle(object message, object title)
        {
            ((LowerRightMsgViewModel)message).Title = (string)title;
        }

        internal static void SetExplainText(object message, object explainText)
        {
            ((LowerRightMsgViewModel)message).ExplainText = (string)explainText;
        }

        internal static void SetShowState(object message, ShowState showState)
        {
            ((LowerRightMsgViewModel)message).ShowState = showState;
        }

        internal static void SetIsEnableClick(object message, bool isEnableClick)
        {
            ((LowerRightMsgViewModel)message).IsEnableClick = isEnableClick;
        }

        /// <summary>
        /// DataContext is inherited by child elements, so setting it on a container makes the model
        /// the binding source for every descendant that does not set its own.
        /// </summary>
        internal static void SetDataContext(object element, object dataContext)
        {
            ((FrameworkElement)element).DataContext = dataContext;
        }

        internal static void ShowMessageWindow(object window)
        {
            ((WinLowerRightMsg)window).Show();
        }

        /// <summary>
        /// SetSelected and IsSelected write and read the same Selected flag on any SelectedBase.
        /// </summary>
        internal static void SetSelected(object item, bool selected)
        {
            ((SelectedBase)item).Selected = selected;
        }

        internal static object GetBgdNoSelected(object model)
        {
            return ((MatchingModifyModel)model).BgdNoSelected;
        }

        internal static object GetZyspNoSelected(object model)
        {
            return ((MatchingModifyModel)model).ZyspNoSelected;
        }

        internal static DateTime GetLjDate(object model)
        {
            return ((MatchingModifyModel)model).LjDate;
        }

        internal static object GetKzlx(object entity)
        {
            return ((EnterpriseKZEntity)entity).kzlx;
        }

        internal static object GetSbFlag(object entity)
        {
            return ((EnterpriseKZEntity)entity).sb_flag;
        }

        internal static object GetShFlag(object entity)
        {
            return ((EnterpriseKZEntity)entity).sh_flag;
        }

        internal static object GetFlag(object entity)
        {
            return ((EnterpriseKZEntity)entity).flag;
        }

        /// <summary>
        /// GetCkQnt reads DeclaredQuantity, GetJhQnt reads AllocatedQuantity and GetJe reads
        /// AllocatedAmount. SetCkQnt, SetJhQnt and SetJe below write those same three properties.
        /// </summary>
        internal static decimal GetCkQnt(object model)
        {
            return ((MatchingModifyModel)model).DeclaredQuantity;
        }

        internal static decimal GetJhQnt(object model)
        {
            return ((MatchingModifyModel)model).AllocatedQuantity;
        }

        internal static decimal GetJe(object model)
        {
            return ((MatchingModifyModel)model).AllocatedAmount;
        }

        /// <summary>
        /// Writes DeclarationNo; the string cast lets null through, so passing null clears the
        /// value.
        /// </summary>
        internal static void SetSbNo(object model, object declarationNo)
        {
            ((MatchingModifyModel)model).DeclarationNo = (string)declarationNo;
        }

        internal static void SetBgdNoSelected(object model, object bgdNo)
        {
            ((MatchingModifyModel)model).BgdNoSelected = (string)bgdNo;
        }

        internal static void SetZyspNoSelected(object model, object zyspNo)
        {
            ((MatchingModifyModel)model).ZyspNoSelected = (string)zyspNo;
        }

        internal static void SetJe(object model, decimal value)
        {
            ((MatchingModifyModel)model).AllocatedAmount = value;
        }

        internal static void SetSzSelected(object model, object sz)
        {
            ((MatchingModifyModel)model).SzSelected = (string)sz;
        }

        internal static void SetCmcode(object model, object commodityCode)
        {
            ((MatchingModifyModel)model).CommodityCode = (string)commodityCode;
        }

        internal static void SetCkQnt(object model, decimal value)
        {
            ((MatchingModifyModel)model).DeclaredQuantity = value;
        }

        internal static void SetJhQnt(object model, decimal value)
        {
            ((MatchingModifyModel)model).AllocatedQuantity = value;
        }

        internal static bool GetIsStartInvoiceInherit()
        {
            // Reads the global setting on every call instead of caching it, so a change made
            // elsewhere is seen at once.
            return GlobalSystemParam.IsStartInvoiceInherit;
        }

        internal static object GetExportInvNo2(object declaration)
        {
            // Returns inv_no as object so it can go straight into SetInvNo, which casts it back to
            // string.
            return ((CustomsDeclarationForExport)declaration).inv_no;
        }

        internal static void SetInvNo(object model, object invNo)
        {
            ((MatchingModifyModel)model).InvNo = (string)invNo;
        }

        internal static object FormatText(object format, object first, object second, object third)
        {
            // Fills placeholders {0} to {2} in order, so "{0}-{1}/{2}" with "A", 3 and null gives
            // "A-3/". A placeholder above {2} or a null format throws.
            return string.Format((string)format, first, second, third);
        }

        internal static object GetYbbzValue(object model)
        {
            return ((MatchingModifyModel)model).Remark;
        }

        internal static bool IsSelected(object item)
        {
            return ((SelectedBase)item).Selected;
        }

        internal static int IndexOfChar(object text, char value)
        {
            // The char overload is ordinal, unlike IndexOfText, and returns -1 when the character
            // is absent.
            return ((string)text).IndexOf(value);
        }

        internal static object RemoveFromIndex(object text, int startIndex)
        {
            // Keeps the characters before startIndex, so ("12.50", 2) gives "12". A -1 from
            // IndexOfChar makes Remove throw ArgumentOutOfRangeException, so a miss has to be
            // checked before calling this.
            return ((string)text).Remove(startIndex);
        }

        internal static object GetCkQntErrorText(object model)
        {
            return ((MatchingModifyModel)model).CkQntErrorText;
        }

        internal static object GetJhQntErrorText(object model)
        {
            return ((MatchingModifyModel)model).JhQntErrorText;
        }

        internal static object GetJeErrorText(object model)
        {
            return ((MatchingModifyModel)model).JeErrorText;
        }

        internal static void SetTzCmcode(object model, object code)
        {
            ((MatchingModifyModel)model).TzCmcode = (string)code;
        }

        internal static int GetPairCount(object pairs)
        {
            // The generic arguments must match exactly; a list of any other pair type fails the
            // cast even if it holds the same data.
            return ((List<Shared.BgdCommodityPair<MatchingModifyModel, CommodityCode>>)pairs).Count;
        }

        internal static void SetCmname(object model, object name)
        {
            ((MatchingModifyModel)model).Cmname = (string)name;
        }

        internal static void SetCmunit(object model, object unit)
        {
            ((MatchingModifyModel)model).Cmunit = (string)unit;
        }

        /// <summary>
        /// SetTsl writes TotalAmount, which GetTsl reads back. SetCmSl writes CommodityQuantity, a
        /// property separate from the Quantity that GetSl and SetSl use.
        /// </summary>
        internal static void SetTsl(object model, decimal value)
        {
            ((MatchingModifyModel)model).TotalAmount = value;
        }

        internal static void SetCmSl(object model, decimal value)
        {
            ((MatchingModifyModel)model).CommodityQuantity = value;
        }

        internal static decimal GetSl(object model)
        {
            return ((MatchingModifyModel)model).Quantity;
        }

        internal static void SetSl(object model, decimal value)
        {
            ((MatchingModifyModel)model).Quantity = value;
        }

        internal static decimal GetTsl(object model)
        {
            return ((MatchingModifyModel)model).TotalAmount;
        }

        /// <summary>
        /// Writes SecondaryAmount; none of these accessors reads it back.
        /// </summary>
        internal static void SetSe(object model, decimal value)
        {
            ((MatchingModifyModel)model).SecondaryAmount = value;
        }
    }
}
