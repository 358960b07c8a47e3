/*
 * Drives the revocation dialog for matched documents. The private handlers close the dialog,
 * choose which clear or cancel option the main matching view model receives, and restart or cancel
 * the shared background worker around the window's lifetime. Most internal static members take and
 * return plain object values. They cast each argument to its concrete type (worker, string,
 * builder, detail row, invoice, business-logic object or form view model) and forward a single
 * property access or call, so a wrong argument type fails with InvalidCastException at the cast.
 * The dialog state they touch lives in the static instances of the main matching view model and
 * the manual form view model.
 */
using ETRIMP_Common;
using ZalraRel;
using Entities.MatchingDocuments;
using ElraDor.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System;
using DetailEntities.WM;
using System.ComponentModel;
using System.Text;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Empties the manual form's CollectionNew through ClearMatchingModifyNew, reached through
        /// the form's static instance, so it acts on whichever form instance is current.
        /// </summary>
        private static void ClearNewCollection()
        {
            ClearMatchingModifyNew(ManuallyConfigureTheFormViewModel.instance.CollectionNew);
        }

        /// <summary>
        /// Runs the same clearing call as ClearNewCollection on the same collection.
        /// </summary>
        private static void ResetNewCollection()
        {
            ClearMatchingModifyNew(ManuallyConfigureTheFormViewModel.instance.CollectionNew);
        }

        /// <summary>
        /// Clears CollectionNew first and only then raises WzfIsMatchingType, so the flag is set
        /// after the collection is already empty.
        /// </summary>
        private static void ResetNewCollectionAndEnableWzf()
        {
            ClearMatchingModifyNew(ManuallyConfigureTheFormViewModel.instance.CollectionNew);
            ManuallyConfigureTheFormViewModel.instance.WzfIsMatchingType = true;
        }

        private static string ToStringValue(object detail)
        {
            // Casts the bgd number from GetDetailBgdNo to string: a non-string result throws at
            // the cast, while null passes through as null.
            return (string)GetDetailBgdNo(detail);
        }

        private static List<dbts_info> ToDbtsInfoList(IGrouping<string, dbts_info> group)
        {
            // ToList copies the group into a new list, so later changes to the list do not touch
            // the grouping's source.
            return group.ToList();
        }

        /// <summary>
        /// 窗口关闭时：显示边框，后台任务空闲时重新启动。
        /// </summary>
        private void HandleWindowClosing(Window window)
        {
            BorderThicknessVisibility = Visibility.Visible;
            // Restarts only when a worker exists and is idle; a BackgroundWorker that is still
            // running cannot be started again.
            if (backgroundWorker != null && !IsWorkerBusy(backgroundWorker))
            {
                StartWorker(backgroundWorker);
            }
        }

        #region 【撤销匹配】按钮命名:ConfirmRevocation

        /// <summary>
        /// 确认撤销：关闭窗口，并按当前匹配类型设置选项。
        /// </summary>
        void ConfirmRevocation(Window window)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it with a true result;
            // the option tags below are chosen after that.
            window.DialogResult = true;
            // The clear-status flag on the main view model is reset before any option tag is
            // chosen, whatever the matching type.
            MatchingDocumentsViewModel.instance.isClearMatchingDataStaus = false;
            // With no matching type, the dialogResult field decides between clearing the database
            // and cancelling the deletion.
            if (TheCurrentMatchingType == MatchingType.None)
            {
                if (dialogResult)
                {
                    SetSelectTag(MatchingDocumentsViewModel.instance, "清空数据库的选项");
                }
                else
                {
                    SetSelectTag(MatchingDocumentsViewModel.instance, "取消数据库的删除选项");
                    // Only the cancel-deletion path also opens the manual form's flyouts.
                    SetFlyoutsOpen(ManuallyConfigureTheFormViewModel.instance, true);
                }
            }
            else if (TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD)
            {
                SetSelectTag(MatchingDocumentsViewModel.instance, "直接撤销，不进行数据库匹配选项");
            }
            else if (TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
            {
                SetSelectTag(MatchingDocumentsViewModel.instance, "直接撤销，不进行数据库匹配选项");
                // Auto mode also hands MTS_ZDPD_ZD to the manual form before invoking its MTS
                // method, so that call runs with this type already set.
                SetCurrentMatchingType(ManuallyConfigureTheFormViewModel.instance, MatchingType.MTS_ZDPD_ZD);
                InvokeMtsMethod(ManuallyConfigureTheFormViewModel.instance);
            }
            else if (TheCurrentMatchingType == MatchingType.WZF)
            {
                // WZF gets the same clear-database tag as None with dialogResult true; any other
                // matching type only closes the window.
                SetSelectTag(MatchingDocumentsViewModel.instance, "清空数据库的选项");
            }
        }
        #endregion

        #region 取消：关闭窗口 命名：CancelRevocation
        /// <summary>
        /// 取消：关闭窗口。
        /// </summary>
        void CancelRevocation(Window window)
        {
            // While IsGoing is set, cancel is ignored and the window stays open.
            if (IsGoing)
            {
                return;
            }
            // A busy worker gets a cancel request before the dialog closes; BackgroundWorker
            // cancellation is only a request, which the work code sees through CancellationPending
            // (see IsWorkerCancellationPending).
            if (backgroundWorker != null && IsWorkerBusy(backgroundWorker))
            {
                CancelWorker(backgroundWorker);
            }
            window.DialogResult = false;
        }
        #endregion

        private void ClearFlyImportDataError()
        {
            IsOpenFlyImportDataErrow = false;
        }

        /// <summary>
        /// Sets, and ClearFlyImportDataError resets, the same IsOpenFlyImportDataErrow property.
        /// </summary>
        private void SetFlyImportDataError()
        {
            IsOpenFlyImportDataErrow = true;
        }

        /// <summary>
        /// The property name arrives as object and is cast to string; a null name stays null at the
        /// cast.
        /// </summary>
        internal static void RaisePropertyChangedOn(object target, object propertyName)
        {
            ((ElraDor.Helper.ObservableObject)target).RaisePropertyChanged((string)propertyName);
        }

        /// <summary>
        /// ReportProgress throws InvalidOperationException unless this is true, so it must be set
        /// before the worker reports.
        /// </summary>
        internal static void SetWorkerReportsProgress(object worker, bool value)
        {
            ((BackgroundWorker)worker).WorkerReportsProgress = value;
        }

        /// <summary>
        /// CancelAsync throws InvalidOperationException unless this is true, so cancel requests
        /// depend on it.
        /// </summary>
        internal static void SetWorkerSupportsCancellation(object worker, bool value)
        {
            ((BackgroundWorker)worker).WorkerSupportsCancellation = value;
        }

        /// <summary>
        /// Uses +=, so each call adds another subscription; a handler added twice runs twice for
        /// every RunWorkerAsync.
        /// </summary>
        internal static void AddWorkerDoWorkHandler(object worker, object handler)
        {
            ((BackgroundWorker)worker).DoWork += (DoWorkEventHandler)handler;
        }

        internal static bool IsWorkerCancellationPending(object worker)
        {
            return ((BackgroundWorker)worker).CancellationPending;
        }

        internal static void ClearStringList(object list)
        {
            ((List<string>)list).Clear();
        }

        internal static object GetExportDetailsSbYm(object detail)
        {
            return ((ExportDetails)detail).sb_ym;
        }

        internal static object GetExportDetailsSbPc(object detail)
        {
            return ((ExportDetails)detail).sb_pc;
        }

        internal static object GetExportDetailsLdlpNo(object detail)
        {
            return ((ExportDetails)detail).ldlp_no;
        }

        /// <summary>
        /// Returns the same StringBuilder so calls can be chained; a null string appends nothing.
        /// </summary>
        internal static object AppendToStringBuilder(object builder, object value)
        {
            return ((StringBuilder)builder).Append((string)value);
        }

        /// <summary>
        /// A null object casts to a null string and yields true.
        /// </summary>
        internal static bool IsStringNullOrEmpty(object value)
        {
            return string.IsNullOrEmpty((string)value);
        }

        internal static int GetStringListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// Compares string values, not references; two nulls count as equal.
        /// </summary>
        internal static bool AreStringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }

        internal static int GetStringBuilderLength(object builder)
        {
            return ((StringBuilder)builder).Length;
        }

        /// <summary>
        /// Only casts the three keys to string and forwards them; the result is whatever
        /// DeleteImportDataSql returns.
        /// </summary>
        internal static object DeleteImportDataSql2(object bizLogic, object userId, object directionId, object number)
        {
            return ((MatchingDocumentBizLogic)bizLogic).DeleteImportDataSql((string)userId, (string)directionId, (string)number);
        }

        internal static object DeleteExportDataSql2(object bizLogic, object userId, object directionId, object number)
        {
            return ((MatchingDocumentBizLogic)bizLogic).DeleteExportDataSql((string)userId, (string)directionId, (string)number);
        }

        /// <summary>
        /// Works on the non-generic IEnumerator, so the element type is not checked here.
        /// </summary>
        internal static bool MoveEnumeratorNext(object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).MoveNext();
        }

        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static void SetWzfIsMatchingType(object viewModel, bool value)
        {
            ((ManuallyConfigureTheFormViewModel)viewModel).WzfIsMatchingType = value;
        }

        internal static bool GetIsMatchingDocumentsNewEdition2(object option)
        {
            return ((OptionXmlCommon)option).GetIsMatchingDocumentsNewEdition();
        }

        internal static void QueryBgdNewData(object viewModel)
        {
            ((ManuallyConfigureTheFormViewModel)viewModel).QueryData_BgdNew();
        }

        internal static void QueryFpNewData(object viewModel)
        {
            ((ManuallyConfigureTheFormViewModel)viewModel).QueryData_FpNew();
        }

        /// <summary>
        /// Application.Current is null when no WPF Application exists in the process.
        /// </summary>
        internal static object GetCurrentApplication()
        {
            return Application.Current;
        }

        internal static object GetDispatcher(object dispatcherObject)
        {
            return ((DispatcherObject)dispatcherObject).Dispatcher;
        }

        internal static object InvokeOnDispatcher(object dispatcher, object method, object args)
        {
            // Dispatcher.Invoke runs the delegate synchronously on the dispatcher's thread, blocks
            // the caller until it finishes, and returns the delegate's result.
            return ((Dispatcher)dispatcher).Invoke((Delegate)method, (object[])args);
        }

        internal static object GetInputCollection(object viewModel, object value)
        {
            return ((ManuallyConfigureTheFormViewModel)viewModel).InputCollection((string)value);
        }

        internal static int GetPageSizeBgd(object viewModel)
        {
            return ((ManuallyConfigureTheFormViewModel)viewModel).PageSizeBgd;
        }

        internal static int GetPageCurrentBgd(object viewModel)
        {
            return ((ManuallyConfigureTheFormViewModel)viewModel).PageCurrentBgd;
        }

        /// <summary>
        /// Writes MaxBgdCount on the form view model.
        /// </summary>
        internal static void SetNMaxBgd(object viewModel, int value)
        {
            ((ManuallyConfigureTheFormViewModel)viewModel).MaxBgdCount = value;
        }

        internal static int GetPageSizeFp(object viewModel)
        {
            return ((ManuallyConfigureTheFormViewModel)viewModel).PageSizeFp;
        }

        internal static int GetPageCurrentFp(object viewModel)
        {
            return ((ManuallyConfigureTheFormViewModel)viewModel).PageCurrentFp;
        }

        /// <summary>
        /// Writes MaxFpCount, the invoice-side counterpart of SetNMaxBgd.
        /// </summary>
        internal static void SetNMaxFp(object viewModel, int value)
        {
            ((ManuallyConfigureTheFormViewModel)viewModel).MaxFpCount = value;
        }

        internal static void DisposeComponent(object component)
        {
            ((Component)component).Dispose();
        }

        internal static void WriteExceptionLog(object exception, object message)
        {
            // Exception and message are cast before logging; a non-Exception object fails at the
            // cast instead of being logged.
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }

        internal static int GetImportDetailsCount(object collection)
        {
            return ((Collection<ImportDetails>)collection).Count;
        }

        internal static object GetImportDetailsZyfpNo(object detail)
        {
            return ((ImportDetails)detail).zyfp_no;
        }

        /// <summary>
        /// For "abcdef", 2, 3 this returns "cde"; startIndex plus length beyond the string's length
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object SubstringOf(object value, int startIndex, int length)
        {
            return ((string)value).Substring(startIndex, length);
        }

        internal static object UpdateFpcodeImport3(object bizLogic, object code, object number)
        {
            return ((MatchingDocumentBizLogic)bizLogic).UpdateFpcodeImport((string)code, (string)number);
        }

        internal static object GetImportDetailsDzfpNo(object detail)
        {
            return ((ImportDetails)detail).dzfp_no;
        }

        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            // string.Concat treats null as empty, so ("a", null, "b") gives "ab".
            return string.Concat((string)first, (string)second, (string)third);
        }

        internal static object UpdateFpcodeImportQuickDz3(object bizLogic, object value)
        {
            return ((MatchingDocumentBizLogic)bizLogic).UpdateFpcodeImportQuickDz((string)value);
        }

        internal static object ConcatStringArray(object values)
        {
            // Null elements in the array also count as empty strings.
            return string.Concat((string[])values);
        }

        internal static int GetExportDetailsCount(object collection)
        {
            return ((Collection<ExportDetails>)collection).Count;
        }

        internal static object GetExportDetailsBgdNo(object detail)
        {
            return ((ExportDetails)detail).bgd_no;
        }

        internal static object UpdateFpcodeExport3(object bizLogic, object value)
        {
            return ((MatchingDocumentBizLogic)bizLogic).UpdateFpcodeExport((string)value);
        }

        internal static object RemoveFromStringBuilder(object builder, int startIndex, int length)
        {
            // Removes length characters starting at startIndex: trimming the last of 10 characters
            // is Remove(9, 1), and a range past the end throws.
            return ((StringBuilder)builder).Remove(startIndex, length);
        }

        internal static object UpdateLedgerExport3(object bizLogic, object value)
        {
            return ((MatchingDocumentBizLogic)bizLogic).UpdateLedgerExport((string)value);
        }

        internal static object GetDbtsInfoSbYm(object info)
        {
            return ((dbts_info)info).sb_ym;
        }

        internal static object GetDbtsInfoSbPc(object info)
        {
            return ((dbts_info)info).sb_pc;
        }

        internal static object DeleteDbtsDataSql2(object bizLogic, object value)
        {
            return ((MatchingDocumentBizLogic)bizLogic).DeleteDbtsDataSql((string)value);
        }

        internal static Guid CreateNewGuid()
        {
            // Each call yields a fresh random Guid, used here to give a NewMatchingFpModel its
            // GuidFpId.
            return Guid.NewGuid();
        }

        internal static void SetNewMatchingFpGuidFpId(object model, Guid value)
        {
            ((NewMatchingFpModel)model).GuidFpId = value;
        }

        /// <summary>
        /// The Invoice accessors from here on each read or write one field, casting reference
        /// values to string and passing decimal and DateTime values through unchanged.
        /// </summary>
        internal static object GetInvoiceFpDm(object invoice)
        {
            return ((Invoice)invoice).fp_dm;
        }

        internal static void SetInvoiceFpDm(object invoice, object value)
        {
            ((Invoice)invoice).fp_dm = (string)value;
        }

        internal static object GetInvoiceFpNo(object invoice)
        {
            return ((Invoice)invoice).fp_no;
        }

        internal static void SetInvoiceFpNo(object invoice, object value)
        {
            ((Invoice)invoice).fp_no = (string)value;
        }

        internal static decimal GetInvoiceJe(object invoice)
        {
            return ((Invoice)invoice).je;
        }

        internal static void SetInvoiceJe(object invoice, decimal value)
        {
            ((Invoice)invoice).je = value;
        }

        internal static decimal GetInvoiceSl(object invoice)
        {
            return ((Invoice)invoice).sl;
        }

        internal static void SetInvoiceSl(object invoice, decimal value)
        {
            ((Invoice)invoice).sl = value;
        }

        internal static decimal GetInvoiceSe(object invoice)
        {
            return ((Invoice)invoice).se;
        }

        internal static void SetInvoiceSe(object invoice, decimal value)
        {
            ((Invoice)invoice).se = value;
        }

        /// <summary>
        /// Reads wt_nsrdj_no from a dbts_info row, unlike the surrounding Invoice accessors.
        /// </summary>
        internal static object GetDbtsInfoWtNsrdjNo(object info)
        {
            return ((dbts_info)info).wt_nsrdj_no;
        }

        internal static void SetInvoiceXfswsbh(object invoice, object value)
        {
            ((Invoice)invoice).xfswsbh = (string)value;
        }

        internal static DateTime GetInvoiceKprq(object invoice)
        {
            return ((Invoice)invoice).kprq;
        }

        internal static void SetInvoiceKprq(object invoice, DateTime value)
        {
            ((Invoice)invoice).kprq = value;
        }

        internal static object GetInvoiceGfswsbh(object invoice)
        {
            return ((Invoice)invoice).gfswsbh;
        }

        internal static void SetInvoiceGfswsbh(object invoice, object value)
        {
            ((Invoice)invoice).gfswsbh = (string)value;
        }

        internal static decimal GetInvoiceYzjsAmt(object invoice)
        {
            return ((Invoice)invoice).yzjs_amt;
        }

        internal static void SetInvoiceYzjsAmt(object invoice, decimal value)
        {
            ((Invoice)invoice).yzjs_amt = value;
        }

        /// <summary>
        /// Returns nx_flag as object without casting it to any narrower type.
        /// </summary>
        internal static object GetInvoiceNxFlag(object invoice)
        {
            return ((Invoice)invoice).nx_flag;
        }
    }

}
