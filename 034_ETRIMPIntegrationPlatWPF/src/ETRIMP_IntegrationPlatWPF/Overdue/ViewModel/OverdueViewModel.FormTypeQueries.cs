/*
 * Handles the overdue-declaration grid's row selection and opens the add, modify or batch-modify
 * dialogs for it. Checkbox events keep SelectedDC, a dictionary keyed by Ety_Num_Dcl, in step with
 * the checked rows. FormLoadByFormTypeQuery takes a key from SelectedDC or SelectItem and opens
 * the window and view-model pair that matches _businessType. BatchModification first checks a
 * count through eG562MPhsmF. It then opens the batch window when several rows are checked and
 * re-queries the list only when that dialog returns true. Exceptions in both dialog methods are
 * logged, not rethrown.
 */
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using Entities;
using Entities.PlatFormEntities;
using MahApps.Metro.Controls;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ETRIMP_InterfaceClassLibraryLogic;
using WelveLio;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 逾期报关管理ViewModel类
    /// </summary>
    public partial class OverdueViewModel : ObservableObject
    {
        #region 命令绑定方法

        #region 加载前处理
        /// <summary>
        /// 窗体加载时查询数据
        /// </summary>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WindowLoadedQuery(MetroWindow b)
        {
            // BeginInvoke queues ThreadQuery on the current thread's dispatcher, so the query runs
            // after the loaded handler has returned rather than inside it.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => ThreadQuery()));
        }
        #endregion

        #region 报关单方法
        /// <summary>
        /// 勾选或取消勾选数据行时维护选中集合
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LookUpEvent(ExCommandParameter obj)
        {
            // The args are cast with as. Only events whose source is a CheckBox change the
            // selection, but the check-all state is refreshed for every event that reaches this
            // method.
            DataTransferEventArgs e = obj.EventArgs as DataTransferEventArgs;
            if (e.Source.GetType() == typeof(CheckBox))
            {
                CheckBox chkItem = (CheckBox)e.Source;
                // The row object comes from the checkbox's DataContext, so the binding has already
                // written the new IsChecked value when this runs.
                ParentClass dataItem = chkItem.DataContext as ParentClass;
                // Only IsChecked equal to true adds the row; any other value takes the removal
                // branch.
                if (dataItem.IsChecked == true)
                {
                    // SelectedDC is keyed by declaration number, so each number is held at most
                    // once. The ContainsKey guard stops Add from throwing when a row that is
                    // already stored fires again.
                    if (!SelectedDC.ContainsKey(dataItem.Ety_Num_Dcl))
                        SelectedDC.Add(dataItem.Ety_Num_Dcl, dataItem);
                }
                else
                {
                    // Removal is guarded too, so unchecking a row that was never stored does
                    // nothing.
                    if (SelectedDC.ContainsKey(dataItem.Ety_Num_Dcl))
                        SelectedDC.Remove(dataItem.Ety_Num_Dcl);
                }
            }
            // Runs after every event so the header check-all box reflects the current contents of
            // SelectedDC.
            UpdateCheckAllState();
        }
        #endregion

        #endregion

        #region 方法

        /// <summary>
        /// 按单据类型打开新增/修改窗口
        /// </summary>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormLoadByFormTypeQuery(MetroWindow b)
        {
            try
            {
                // The key stays null when nothing is checked and no row is current, and it is
                // passed on as null in that case.
                string strKeyValue = null;
                // Checked rows take priority over the highlighted row. For example, with rows A
                // and B checked and row C current, the key comes from A or B, not C. Which checked
                // row counts as first follows the dictionary's enumeration order.
                if (SelectedDC != null && SelectedDC.Count > 0)
                {
                    strKeyValue = SelectedDC.Values.First().Ety_Num_Dcl;
                }
                else if (SelectItem != null)
                {
                    strKeyValue = SelectItem.Ety_Num_Dcl;
                }

                // Each case builds its own window and view model. A _businessType that matches no
                // case opens nothing.
                switch (_businessType)
                {
                    //报关单
                    case BaseCommon.FormType:
                        {
                            WinAddOrMotify winAddOrMotify = new WinAddOrMotify();
                            OverdueAddViewModel overdueAddViewModel = new OverdueAddViewModel();
                            winAddOrMotify.DataContext = overdueAddViewModel;
                            // In every case the key is assigned before BindData is called, and the
                            // window is attached as CurrentWindow only after BindData.
                            overdueAddViewModel.LastKeyValue = strKeyValue;
                            overdueAddViewModel.BindData();
                            overdueAddViewModel.CurrentWindow = winAddOrMotify;
                            // Only the declaration form sets these two visibilities, showing
                            // gdAddUpdate and hiding gdUpdate.
                            overdueAddViewModel.gdAddUpdate = Visibility.Visible;
                            overdueAddViewModel.gdUpdate = Visibility.Hidden;
                            // The owner is the application's main window, and ShowDialog blocks
                            // until the dialog closes. The result is ignored, so this method never
                            // re-queries the list.
                            winAddOrMotify.Owner = Application.Current.MainWindow;
                            winAddOrMotify.ShowDialog();
                        }
                        break;
                    //出口信息查询
                    case BaseCommon.FormType1:
                        {
                            WinAddOrModifyExportInformationQuery winAddOrModifyExportInformationQuery = new WinAddOrModifyExportInformationQuery();
                            AddUpdXXCXViewModel addUpdXXXCXViewModel = new AddUpdXXCXViewModel();
                            winAddOrModifyExportInformationQuery.DataContext = addUpdXXXCXViewModel;
                            addUpdXXXCXViewModel.LastKeyValue = strKeyValue;
                            addUpdXXXCXViewModel.BindData();
                            addUpdXXXCXViewModel.CurrentWindow = winAddOrModifyExportInformationQuery;
                            winAddOrModifyExportInformationQuery.Owner = Application.Current.MainWindow;
                            winAddOrModifyExportInformationQuery.ShowDialog();
                        }
                        break;
                    //延期申报信息
                    case BaseCommon.FormType2:
                        {
                            WinAddOrModifyPostponeDeclaration winAddOrModifyPostponeDeclaration = new WinAddOrModifyPostponeDeclaration();
                            AddUpdYqsbViewModel addUpdYqsbViewModel = new AddUpdYqsbViewModel();
                            winAddOrModifyPostponeDeclaration.DataContext = addUpdYqsbViewModel;
                            addUpdYqsbViewModel.LastKeyValue = strKeyValue;
                            addUpdYqsbViewModel.BindData();
                            addUpdYqsbViewModel.CurrentWindow = winAddOrModifyPostponeDeclaration;
                            winAddOrModifyPostponeDeclaration.Owner = Application.Current.MainWindow;
                            winAddOrModifyPostponeDeclaration.ShowDialog();
                        }
                        break;
                    //不能换证报关信息
                    case BaseCommon.FormType3:
                        // When CurrentSBVersionType is CD, the WM window and view model are used;
                        // for any other value, the SC pair is used.
                        if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.CD)
                        {
                            ModifyOrAddWMCantExchange modifyOrAddWMCantExchange = new ModifyOrAddWMCantExchange();
                            AddUpdBnshInfoViewModel addUpdBnshInfoViewModel = new AddUpdBnshInfoViewModel();
                            modifyOrAddWMCantExchange.DataContext = addUpdBnshInfoViewModel;
                            addUpdBnshInfoViewModel.LastKeyValue = strKeyValue;
                            addUpdBnshInfoViewModel.BindData();
                            addUpdBnshInfoViewModel.CurrentWindow = modifyOrAddWMCantExchange;
                            modifyOrAddWMCantExchange.Owner = Application.Current.MainWindow;
                            modifyOrAddWMCantExchange.ShowDialog();
                        }
                        else
                        {
                            ModifyOrAddSCCantExchange modifyOrAddSCCantExchange = new ModifyOrAddSCCantExchange();
                            AddUpdSCBnshInfoViewModel addUpdSCBnshInfoViewModel = new AddUpdSCBnshInfoViewModel();
                            modifyOrAddSCCantExchange.DataContext = addUpdSCBnshInfoViewModel;
                            addUpdSCBnshInfoViewModel.LastKeyValue = strKeyValue;
                            addUpdSCBnshInfoViewModel.BindData();
                            addUpdSCBnshInfoViewModel.CurrentWindow = modifyOrAddSCCantExchange;
                            modifyOrAddSCCantExchange.Owner = Application.Current.MainWindow;
                            modifyOrAddSCCantExchange.ShowDialog();
                        }
                        break;
                    //出口外币换证报关信息
                    case BaseCommon.FormType4:
                        // Same CD test as the previous case, choosing between the WM and SC export
                        // pairs.
                        if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.CD)
                        {
                            ModifyOrAddWMExportForeignExchange modifyOrAddWMExportForeignExchange = new ModifyOrAddWMExportForeignExchange();
                            AddUpdCkshInfoViewModel addUpdCkshInfoViewModel = new AddUpdCkshInfoViewModel();
                            modifyOrAddWMExportForeignExchange.DataContext = addUpdCkshInfoViewModel;
                            addUpdCkshInfoViewModel.LastKeyValue = strKeyValue;
                            addUpdCkshInfoViewModel.BindData();
                            addUpdCkshInfoViewModel.CurrentWindow = modifyOrAddWMExportForeignExchange;
                            modifyOrAddWMExportForeignExchange.Owner = Application.Current.MainWindow;
                            modifyOrAddWMExportForeignExchange.ShowDialog();
                        }
                        else
                        {
                            ModifyOrAddSCExportForeignExchange modifyOrAddSCExportForeignExchange = new ModifyOrAddSCExportForeignExchange();
                            AddUpdSCCkshInfoViewModel addUpdSCCkshInfoViewModel = new AddUpdSCCkshInfoViewModel();
                            modifyOrAddSCExportForeignExchange.DataContext = addUpdSCCkshInfoViewModel;
                            addUpdSCCkshInfoViewModel.LastKeyValue = strKeyValue;
                            addUpdSCCkshInfoViewModel.BindData();
                            addUpdSCCkshInfoViewModel.CurrentWindow = modifyOrAddSCExportForeignExchange;
                            modifyOrAddSCExportForeignExchange.Owner = Application.Current.MainWindow;
                            modifyOrAddSCExportForeignExchange.ShowDialog();
                        }
                        break;
                    //超过10天报关向海关提交申请单
                    case BaseCommon.FormType5:
                        {
                            WinAddOrMotifyScnlqk winAddScnlqk = new WinAddOrMotifyScnlqk();
                            AddUpdScnlqkViewModel addUpdScnlqkViewModel = new AddUpdScnlqkViewModel();
                            winAddScnlqk.DataContext = addUpdScnlqkViewModel;
                            addUpdScnlqkViewModel.LastKeyValue = strKeyValue;
                            addUpdScnlqkViewModel.BindData();
                            addUpdScnlqkViewModel.CurrentWindow = winAddScnlqk;
                            winAddScnlqk.Owner = Application.Current.MainWindow;
                            winAddScnlqk.ShowDialog();
                        }
                        break;
                    case BaseCommon.FormType6:
                        // Both branches build the same Fktxjs window and view-model pair, so the
                        // version test does not change what opens.
                        if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.CD)
                        {
                            WinAddOrMotifyFktxjs winAddOrMotifyFktxjs = new WinAddOrMotifyFktxjs();
                            AddUpdFktxjsViewModel addUpdFktxjsViewModel = new AddUpdFktxjsViewModel();
                            winAddOrMotifyFktxjs.DataContext = addUpdFktxjsViewModel;
                            addUpdFktxjsViewModel.LastKeyValue = strKeyValue;
                            addUpdFktxjsViewModel.BindData();
                            addUpdFktxjsViewModel.CurrentWindow = winAddOrMotifyFktxjs;
                            winAddOrMotifyFktxjs.Owner = Application.Current.MainWindow;
                            winAddOrMotifyFktxjs.ShowDialog();
                        }
                        else
                        {
                            WinAddOrMotifyFktxjs winAddOrMotifyFktxjs = new WinAddOrMotifyFktxjs();
                            AddUpdFktxjsViewModel addUpdFktxjsViewModel = new AddUpdFktxjsViewModel();
                            winAddOrMotifyFktxjs.DataContext = addUpdFktxjsViewModel;
                            addUpdFktxjsViewModel.LastKeyValue = strKeyValue;
                            addUpdFktxjsViewModel.BindData();
                            addUpdFktxjsViewModel.CurrentWindow = winAddOrMotifyFktxjs;
                            winAddOrMotifyFktxjs.Owner = Application.Current.MainWindow;
                            winAddOrMotifyFktxjs.ShowDialog();
                        }
                        break;
                    case BaseCommon.FormType7:
                        {
                            ModifyOrAddFalseCheckInvoice modifyOrAddFalseCheckInvoice = new ModifyOrAddFalseCheckInvoice();
                            AddUpdFalseCheckInvoiceViewModel addUpdFalseCheckInvoiceViewModel = new AddUpdFalseCheckInvoiceViewModel();
                            modifyOrAddFalseCheckInvoice.DataContext = addUpdFalseCheckInvoiceViewModel;
                            addUpdFalseCheckInvoiceViewModel.LastKeyValue = strKeyValue;
                            addUpdFalseCheckInvoiceViewModel.BindData();
                            addUpdFalseCheckInvoiceViewModel.CurrentWindow = modifyOrAddFalseCheckInvoice;
                            modifyOrAddFalseCheckInvoice.Owner = Application.Current.MainWindow;
                            modifyOrAddFalseCheckInvoice.ShowDialog();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is written under ModuleName296 and swallowed, so the command's
                // caller sees no error.
                ExceptionWriterHelper.ExWriter(ex, BaseCommon.ModuleName296);
            }
        }

        /// <summary>
        /// 批量修改信息
        /// </summary>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BatchModification(MetroWindow b)
        {
            try
            {
                // isBxMould becomes true only with two or more checked rows. Zero or one checked
                // row, or a null SelectedDC, takes the single-item path.
                bool isBxMould = false;
                if (SelectedDC != null)
                {
                    isBxMould = SelectedDC.Count() > 1;
                }
                // This check applies only when iWr62QGdXx9 is set. Otherwise, the count check and
                // the assignment below are skipped entirely.
                if (iWr62QGdXx9 != null)
                {
                    // QueryCount over _tableName with WY_XM, true and KZ_32 must return zero. Any
                    // positive count shows the BwHasDcl warning and returns before any window
                    // opens.
                    if (eG562MPhsmF.QueryCount(_tableName, iWr62QGdXx9.WY_XM, true, iWr62QGdXx9.KZ_32) > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(b, BaseCommon.BwHasDcl, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Information);
                        return;
                    }
                    // TBL62gl9tAK is set only after the count check passes, to the two values
                    // joined directly; for example, "A" and "B" give "AB".
                    TBL62gl9tAK = string.Concat(iWr62QGdXx9.WY_XM, iWr62QGdXx9.KZ_32);
                }
                // showDialog stays null unless the batch window is actually shown, which decides
                // whether the refresh below runs.
                Nullable<bool> showDialog = null;
                if (isBxMould)
                {
                    WinBatchMotify winBatchMotify = new WinBatchMotify();
                    winBatchMotify.Owner = Application.Current.MainWindow;
                    // The view model is read from the window's own DataContext rather than created
                    // here, so the window must supply a BatchMotifyViewModel.
                    BatchMotifyViewModel viewModel = (BatchMotifyViewModel)winBatchMotify.DataContext;
                    // FormType is set before BatchModifying so the batch view model has the
                    // business type when it receives the rows.
                    viewModel.FormType = _businessType;
                    // A new collection holding the same row objects from SelectedDC is handed
                    // over.
                    viewModel.BatchModifying(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList()));
                    showDialog = winBatchMotify.ShowDialog();
                }
                else
                {
                    // The single-item path delegates to OpenAddOrModifyWindow with false.
                    // showDialog remains null, so this method neither clears the selection nor
                    // re-queries afterwards.
                    OpenAddOrModifyWindow(false);
                }
                // The refresh happens only when the batch dialog returns true; a false or null
                // result leaves the checked rows and the grid unchanged.
                if (showDialog.HasValue && showDialog.Value)
                {
                    // The selection is cleared before ThreadQuery reloads, so the reloaded rows
                    // start with an empty SelectedDC.
                    ClearSelectedItems();
                    ThreadQuery();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged under the same module name and swallowed, as in
                // FormLoadByFormTypeQuery.
                ExceptionWriterHelper.ExWriter(ex, BaseCommon.ModuleName296);
            }
        }
        #endregion
    }
}
