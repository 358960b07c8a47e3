/*
 * Opens a modal edit dialog for one record of the overdue list, and runs the list query with a
 * waiting indicator shown around it. OpenWin takes the record from SelectItem, or else from
 * SelectedDC. It uses _businessType, and for some types GlobalSystemParam.CurrentSBVersionType, to
 * pick a window and view model pair. It passes the record to the view model through SetValue and
 * then Init, links the window back to the view model, and shows the window modally, owned by the
 * main window. ThreadQuery must be called off the UI thread. It marshals the opening and closing
 * of the waiting indicator to the dispatcher and calls Query between them. If anything throws, it
 * logs the exception and still closes the indicator.
 */
using Entities;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using ElraDor.LogTools;
using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
   public partial class OverdueViewModel:ObservableObject
    {
        /// <summary>
        /// b is forwarded as IsYQDZ to most of the view models built below. The two cases 出口后续申请
        /// and 出口收结汇情况申报 never use it.
        /// </summary>
        private void OpenWin(bool b)
        {
            // a stays null only on the path that returns early with the prompt, so every case
            // below receives a non-null record.
            ParentClass a = null;

            // A single selected row takes priority over the checked rows in SelectedDC.
            if (SelectItem != null)
            {
                a = SelectItem;
            }
            else
            {
                if (SelectedDC != null && SelectedDC.Count != 0)
                {
                    // When several rows are checked, only the first value in SelectedDC's
                    // enumeration order is opened, and the rest are ignored.
                    a = SelectedDC.Values.First();
                }
                else {
                    // With neither a selected row nor a checked row, the prompt is shown and no
                    // dialog opens.
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Properties.Resources.无操作数据, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
            }
            // _businessType selects the dialog by exact string match against the case labels below;
            // null returns silently after a record was found, with no prompt shown.
            if (_businessType == null)
                return;

            // A _businessType that matches no label falls to default, and no window opens.
            switch (_businessType)
            {
                case "无需报关单":
                    #region 无需报关单
                    // as yields null instead of throwing when the record is of another type, and
                    // that null is what reaches SetValue.
                    WuXXInfoEntity sbEntity = a as WuXXInfoEntity;
                    WinAddOrMotify addOrMotify = new WinAddOrMotify();
                    // The Motify tag marks the shared add-or-modify window as editing an existing
                    // record.
                    addOrMotify.Tag = WinModificationState.Motify;
                    Overdue.ViewModel.OverdueAddViewModel overdueAddViewModel = new Overdue.ViewModel.OverdueAddViewModel();
                    addOrMotify.DataContext = overdueAddViewModel;
                    // SetValue comes before Init in every branch, so Init runs on the loaded
                    // record. Keep this order when adding a business type.
                    overdueAddViewModel.SetValue(sbEntity);
                    overdueAddViewModel.Init();
                    // CurrentWindow gives the view model a handle to its own window, which it can
                    // use for things such as closing it.
                    overdueAddViewModel.CurrentWindow = addOrMotify;
                    overdueAddViewModel.IsYQDZ = b;
                    addOrMotify.Owner = Application.Current.MainWindow;
                    // ShowDialog blocks OpenWin until the dialog closes. Setting Owner first keeps
                    // the dialog above the main window.
                    addOrMotify.ShowDialog();
                    #endregion
                    break;
                case "新型贸易方式":
                    #region 新型贸易方式
                    XXCXEntity sBXXCXEntity = a as XXCXEntity;
                    WinAddOrModifyExportInformationQuery winAddOrModifyExportInformation = new WinAddOrModifyExportInformationQuery();
                    winAddOrModifyExportInformation.Tag = WinModificationState.Motify;
                    AddUpdXXCXViewModel addUpdXXCXViewModel = new AddUpdXXCXViewModel();
                    winAddOrModifyExportInformation.DataContext = addUpdXXCXViewModel;
                    addUpdXXCXViewModel.SetValue(sBXXCXEntity);
                    addUpdXXCXViewModel.Init();
                    addUpdXXCXViewModel.CurrentWindow = winAddOrModifyExportInformation;
                    addUpdXXCXViewModel.IsYQDZ = b;
                    winAddOrModifyExportInformation.Owner = Application.Current.MainWindow;
                    winAddOrModifyExportInformation.ShowDialog();
                    #endregion
                    break;
                case "延期申报":
                    #region 延期申报
                    Entities.PlatFormEntities.YqsbEntity yqsb = a as Entities.PlatFormEntities.YqsbEntity;
                    WinAddOrModifyPostponeDeclaration winAddOrModifyPostpone = new WinAddOrModifyPostponeDeclaration();
                    winAddOrModifyPostpone.Tag = WinModificationState.Motify;
                    AddUpdYqsbViewModel addUpdYqsb = new AddUpdYqsbViewModel();
                    winAddOrModifyPostpone.DataContext = addUpdYqsb;
                    addUpdYqsb.SetValue(yqsb);
                    addUpdYqsb.Init();
                    addUpdYqsb.CurrentWindow = winAddOrModifyPostpone;
                    addUpdYqsb.IsYQDZ = b;
                    winAddOrModifyPostpone.Owner = Application.Current.MainWindow;
                    winAddOrModifyPostpone.ShowDialog();
                    #endregion
                    break;
                // Neither branch of this case sets IsYQDZ, so b has no effect for 出口后续申请.
                case "出口后续申请":
                    // The DZKW declare system uses the 无纸贸易 window pair, and any other system uses
                    // the 市场采购 pair. The record is passed uncast.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.DZKW)
                    {
                        #region 无纸贸易出口后续申请
                        ModifyOrAddWMCantExchange modifyOrAddWMCantExchange = new ModifyOrAddWMCantExchange();
                        modifyOrAddWMCantExchange.Tag = WinModificationState.Motify;
                        AddUpdBnshInfoViewModel addUpdBnshInfoViewModel = new AddUpdBnshInfoViewModel();
                        modifyOrAddWMCantExchange.DataContext = addUpdBnshInfoViewModel;
                        addUpdBnshInfoViewModel.SetValue(a);
                        addUpdBnshInfoViewModel.Init();
                        addUpdBnshInfoViewModel.CurrentWindow = modifyOrAddWMCantExchange;
                        modifyOrAddWMCantExchange.Owner = Application.Current.MainWindow;
                        modifyOrAddWMCantExchange.ShowDialog();
                        #endregion
                    }
                    else
                    {
                        #region 市场采购出口后续申请
                        // Unlike the DZKW branch above, this window gets no Tag before it is
                        // shown.
                        ModifyOrAddSCCantExchange modifyOrAddSCCantExchange = new ModifyOrAddSCCantExchange();
                        AddUpdSCBnshInfoViewModel addUpdSCBnshInfoViewModel = new AddUpdSCBnshInfoViewModel();
                        modifyOrAddSCCantExchange.DataContext = addUpdSCBnshInfoViewModel;
                        addUpdSCBnshInfoViewModel.SetValue(a);
                        addUpdSCBnshInfoViewModel.Init();
                        addUpdSCBnshInfoViewModel.CurrentWindow = modifyOrAddSCCantExchange;
                        modifyOrAddSCCantExchange.Owner = Application.Current.MainWindow;
                        modifyOrAddSCCantExchange.ShowDialog();
                        #endregion
                    }
                    break;
                // As in the case above, the version type picks between the two window pairs.
                // Neither branch sets a Tag or IsYQDZ.
                case "出口收结汇情况申报":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.DZKW)
                    {
                        #region 无纸贸易出口收结汇情况申报
                        ModifyOrAddWMExportForeignExchange modifyOrAddWMExch = new ModifyOrAddWMExportForeignExchange();
                        AddUpdCkshInfoViewModel addUpdWMExchViewModel = new AddUpdCkshInfoViewModel();
                        modifyOrAddWMExch.DataContext = addUpdWMExchViewModel;
                        addUpdWMExchViewModel.SetValue(a);
                        addUpdWMExchViewModel.Init();
                        addUpdWMExchViewModel.CurrentWindow = modifyOrAddWMExch;
                        modifyOrAddWMExch.Owner = Application.Current.MainWindow;
                        modifyOrAddWMExch.ShowDialog();
                        #endregion
                    }
                    else
                    {
                        #region 市场采购出口收结汇情况申报
                        ModifyOrAddSCExportForeignExchange modifyOrAddSCExch = new ModifyOrAddSCExportForeignExchange();
                        AddUpdSCCkshInfoViewModel addUpdSCExchViewModel = new AddUpdSCCkshInfoViewModel();
                        modifyOrAddSCExch.DataContext = addUpdSCExchViewModel;
                        addUpdSCExchViewModel.SetValue(a);
                        addUpdSCExchViewModel.Init();
                        addUpdSCExchViewModel.CurrentWindow = modifyOrAddSCExch;
                        modifyOrAddSCExch.Owner = Application.Current.MainWindow;
                        modifyOrAddSCExch.ShowDialog();
                        #endregion
                    }
                    break;
                // The inner braces give this case's locals their own scope, since several cases
                // share the switch body.
                case "市场采购证明申请单":
                    #region 市场采购证明申请单
                    {
                        WinAddOrMotifyScnlqk winAddOrMotifyScnlqk = new WinAddOrMotifyScnlqk();
                        AddUpdScnlqkViewModel addUpdScnlqkViewModel = new AddUpdScnlqkViewModel();
                        winAddOrMotifyScnlqk.Tag = WinModificationState.Motify;
                        winAddOrMotifyScnlqk.DataContext = addUpdScnlqkViewModel;
                        addUpdScnlqkViewModel.SetValue(a);
                        addUpdScnlqkViewModel.Init();
                        addUpdScnlqkViewModel.CurrentWindow = winAddOrMotifyScnlqk;
                        addUpdScnlqkViewModel.IsYQDZ = b;
                        winAddOrMotifyScnlqk.Owner = Application.Current.MainWindow;
                        winAddOrMotifyScnlqk.ShowDialog();
                        #endregion
                    }
                    break;
                case "服贸退税结算":
                    #region 服贸退税结算
                    // Both branches build the same window and view model with identical settings,
                    // so the version type does not change what opens for 服贸退税结算.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.DZKW)
                    {
                        WinAddOrMotifyFktxjs addOrMotifyFktxjs = new WinAddOrMotifyFktxjs();
                        AddUpdFktxjsViewModel addUpdFktxjsViewModel = new AddUpdFktxjsViewModel();
                        addOrMotifyFktxjs.Tag = WinModificationState.Motify;
                        addOrMotifyFktxjs.DataContext = addUpdFktxjsViewModel;
                        addUpdFktxjsViewModel.SetValue(a);
                        addUpdFktxjsViewModel.Init();
                        addUpdFktxjsViewModel.CurrentWindow = addOrMotifyFktxjs;
                        addUpdFktxjsViewModel.IsYQDZ = b;
                        addOrMotifyFktxjs.Owner = Application.Current.MainWindow;
                        addOrMotifyFktxjs.ShowDialog();
                    }
                    else
                    {
                        WinAddOrMotifyFktxjs fwm = new WinAddOrMotifyFktxjs();
                        AddUpdFktxjsViewModel update = new AddUpdFktxjsViewModel();
                        fwm.Tag = WinModificationState.Motify;
                        fwm.DataContext = update;
                        update.SetValue(a);
                        update.Init();
                        update.CurrentWindow = fwm;
                        update.IsYQDZ = b;
                        fwm.Owner = Application.Current.MainWindow;
                        fwm.ShowDialog();
                    }
                    #endregion
                    break;
                case "发票核查登记查询":
                    #region 发票核查登记查询
                    {
                        // The record is cast with as before SetValue, as in the first three cases.
                        // The other cases pass a uncast.
                        fphtsj_info fphtInfo = a as fphtsj_info;
                        ModifyOrAddFalseCheckInvoice modifyOrAddFalseCheckInvoice = new ModifyOrAddFalseCheckInvoice();
                        modifyOrAddFalseCheckInvoice.Tag = WinModificationState.Motify;
                        AddUpdFalseCheckInvoiceViewModel addUpdviewModel = new AddUpdFalseCheckInvoiceViewModel();
                        modifyOrAddFalseCheckInvoice.DataContext = addUpdviewModel;
                        addUpdviewModel.SetValue(fphtInfo);
                        addUpdviewModel.Init();
                        addUpdviewModel.CurrentWindow = modifyOrAddFalseCheckInvoice;
                        addUpdviewModel.IsYQDZ = b;
                        modifyOrAddFalseCheckInvoice.Owner = Application.Current.MainWindow;
                        modifyOrAddFalseCheckInvoice.ShowDialog();
                        #endregion
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The calling thread blocks on the dispatcher while the indicator opens and closes.
        /// Calling this method on the UI thread would wait on an operation that thread itself must
        /// run.
        /// </summary>
        public void ThreadQuery()
        {
            try
            {
                Action action = () => { Dis_Watting(); };
                // BeginInvoke queues Dis_Watting, and Wait holds this thread until it has run, so
                // the indicator is up before Query starts.
                Application.Current.Dispatcher.BeginInvoke(action, new object[0]).Wait();

                // An 80 ms pause is added between showing the indicator and starting the query, on
                // every call.
                Thread.Sleep(80);
                // Query runs on the calling thread, not through the dispatcher.
                Query();

                action = () => { Close_Watting(); };
                // Invoke is synchronous, so ThreadQuery returns only after the indicator has
                // closed.
                Application.Current.Dispatcher.Invoke(action, new object[0]);
            }
            catch (Exception ee)
            {
                // An exception from showing the indicator, from Query or from closing the
                // indicator is logged here and not rethrown. Callers see no failure.
                LogHelper.WriteLog(ee, Properties.Resources.申报异常);

                Action action = () => { Close_Watting(); };
                // The indicator is closed on the failure path too, so it does not stay open after
                // a failed query. If Close_Watting itself throws here, that exception leaves
                // ThreadQuery.
                Application.Current.Dispatcher.Invoke(action, new object[0]);
            }
        }
    }
}
