/*
 * Holds three commands of the view model, and each opens a modal window owned by the main
 * DetailCollecting window. ModifyDCBTS picks one record, from the first checked row or else from
 * SelectItem, and passes its key to the edit dialog that matches EntityName.
 * ApprovalConfirmationCustomsDeclaration first rebuilds checkedRows. It sends zero or one row to
 * the single-record path and several rows to a shared Modify dialog, then clears the checks and
 * reloads the list unless that dialog returns false. SelectedColumnViewLeftShow loads the chosen
 * left-side columns on a worker task and rebuilds the list back on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using System.Windows;
using System.Windows.Controls.Primitives;
using DetailEntities;
using System.Windows.Threading;
using Entities;
using System.Threading.Tasks;
using CylaVio;
using DetailEntities.WM;
using ThoughtWorks.QRCode.Codec.Data;
using System.Drawing.Imaging;
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 代表报关单记录与列表之间的数据绑定
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 核查按钮功能
        /// </summary>
        private void ModifyDCBTS()
        {
            try
            {
                // This stays null when nothing is checked and SelectItem is also null, and the
                // dialogs below then open without a LastKeyValue.
                Selected select = null;
                if (checkedRows.Any())
                {
                    // When several rows are checked, only the first entry checkedRows gives back is
                    // used; the rest are ignored by this command.
                    KeyValuePair<string, Selected> first = checkedRows.First();
                    select = first.Value;
                }
                else
                {
                    select = SelectItem;
                }

                //报关单
                if (EntityName == CommonEntityName.wm + CommonEntityName.dcbts)
                {
                    // Each branch builds a new window, reads the view model it already carries as
                    // DataContext, and sets Owner to the first open DetailCollecting window, or to
                    // null when none is open.
                    ModifyOrAddWaitDealDeclaretDetail modifyOrAddWaitDealDeclaretDetail = new ModifyOrAddWaitDealDeclaretDetail();
                    (modifyOrAddWaitDealDeclaretDetail as Window).Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting));
                    var dcAddUpdateDC = (AddUpdateDBTSViewModel)modifyOrAddWaitDealDeclaretDetail.DataContext;
                    modifyOrAddWaitDealDeclaretDetail.Visibility = Visibility.Visible;
                    if (select != null)
                    {
                        // The cast goes through object, so a selected row of another type throws
                        // InvalidCastException here. The catch below logs it and nothing is shown.
                        dcAddUpdateDC.LastKeyValue = ((dbts_info)(select as object)).DCBTS_UID;
                    }
                    // IfCanModify, and IsDBTS in the other branches, must be applied before
                    // ShowDialog, which does not return until the user closes the window.
                    dcAddUpdateDC.IfCanModify(IsDeclare);
                    modifyOrAddWaitDealDeclaretDetail.ShowDialog();
                }

                // These are separate ifs rather than else-if, so every EntityName test runs, and
                // each one that matches opens its own dialog in turn.
                if (EntityName == CommonEntityName.wm + CommonEntityName.cmdy_Info)
                {
                    ModifyOrAddWMCmCdAdjust modifyOrAddWMCmCdAdjust = new ModifyOrAddWMCmCdAdjust();
                    (modifyOrAddWMCmCdAdjust as Window).Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting));
                    var addUpdCmdyInfoViewModel = (AddUpdCmdyInfoViewModel)modifyOrAddWMCmCdAdjust.DataContext;
                    modifyOrAddWMCmCdAdjust.Visibility = Visibility.Visible;
                    if (select != null)
                    {
                        addUpdCmdyInfoViewModel.LastKeyValue = ((cmdy_info)(select as object)).UID;
                    }
                    addUpdCmdyInfoViewModel.IfCanModify(IsDeclare);
                    addUpdCmdyInfoViewModel.IsDBTS = true;
                    modifyOrAddWMCmCdAdjust.ShowDialog();
                }

                //汇款编辑
                if (EntityName == CommonEntityName.wm + CommonEntityName.cksh)
                {
                    ModifyOrAddWMExportForeignExchange modifyOrAddWMExportForeignExchange = new ModifyOrAddWMExportForeignExchange();
                    (modifyOrAddWMExportForeignExchange as Window).Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting));
                    var addUpdCkshInfoViewModel = (AddUpdCkshInfoViewModel)modifyOrAddWMExportForeignExchange.DataContext;
                    modifyOrAddWMExportForeignExchange.Visibility = Visibility.Visible;
                    if (select != null)
                    {
                        // Remittance and settlement records are both keyed by ksh_code rather than
                        // by a UID field.
                        addUpdCkshInfoViewModel.LastKeyValue = ((cksh_info)(select as object)).ksh_code;
                    }
                    addUpdCkshInfoViewModel.IfCanModify(IsDeclare);
                    addUpdCkshInfoViewModel.IsDBTS = true;
                    modifyOrAddWMExportForeignExchange.ShowDialog();
                }
                //结汇编辑
                if (EntityName == CommonEntityName.wm + CommonEntityName.bnsh)
                {
                    ModifyOrAddWMCantExchange modifyOrAddWMCantExchange = new ModifyOrAddWMCantExchange();
                    (modifyOrAddWMCantExchange as Window).Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting));
                    var addUpdBnshInfoViewModel = (AddUpdBnshInfoViewModel)modifyOrAddWMCantExchange.DataContext;
                    modifyOrAddWMCantExchange.Visibility = Visibility.Visible;
                    if (select != null)
                    {
                        addUpdBnshInfoViewModel.LastKeyValue = ((bnsh_info)(select as object)).ksh_code;
                    }
                    addUpdBnshInfoViewModel.IfCanModify(IsDeclare);
                    addUpdBnshInfoViewModel.IsDBTS = true;
                    modifyOrAddWMCantExchange.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                // Any failure while building or showing a dialog is written through
                // UserConfig.CreateTxt with message id 10806G and the exception text; nothing is
                // rethrown.
                UserConfig.CreateTxt(entity.GetMsg("10806G", ex.Message));
            }
        }

        /// <summary>
        /// 审批确认报关单
        /// </summary>
        private void ApprovalConfirmationCustomsDeclaration()
        {
            // This rebuilds checkedRows from the current check boxes before its count is read.
            SelectedCustomsCollection();

            // With 0 or 1 checked row, for example one record ticked, the single-record path runs
            // with false; only 2 or more rows reach the batch dialog below.
            if (checkedRows == null || checkedRows.Count <= 1)
            {
                ApprovalConfirmationSingle(false);
                return;
            }

            // Only the first checked row is tested; if it fails, the whole batch stops here and no
            // dialog is shown.
            if (!CanApprovalConfirmation(checkedRows.Values.First()))
            {
                return;
            }

            if (EntityName == CommonEntityName.wm + CommonEntityName.dcbts)
            {
                // The two branches differ only in the last argument: the customs-declaration
                // entity gets 申报审批确认 and every other entity gets 审批确认. All checked rows go in as
                // one list.
                var s = new AddUpdateApprovalConfirmationDCViewModel(checkedRows.Values.ToList(), IsDeclare, udroDapqdO, Modify.GetXmlPath(EntityName, ETRIMP_Common.CommonEnum.XtHelperType.wm), XtendShowControls.申报审批确认);

                Modify modify = new Modify();
                modify.DataContext = s;
                (modify as Window).Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting));

                // ShowDialog returns bool?, and both true and null pass this test. Only an
                // explicit false skips clearing the check boxes and reloading through
                // GetDacalreList.
                if (modify.ShowDialog() != false)
                {
                    ClearCheckBox();
                    GetDacalreList(IsDeclare);
                }
            }
            else
            {
                var s = new AddUpdateApprovalConfirmationDCViewModel(checkedRows.Values.ToList(), IsDeclare, udroDapqdO, Modify.GetXmlPath(EntityName, ETRIMP_Common.CommonEnum.XtHelperType.wm), XtendShowControls.审批确认);

                Modify modify = new Modify();
                modify.DataContext = s;
                (modify as Window).Owner = (Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting));

                if (modify.ShowDialog() != false)
                {
                    ClearCheckBox();
                    GetDacalreList(IsDeclare);
                }
            }
        }

        /// <summary>
        /// 获取左半边展示出的数据
        /// </summary>
        private void SelectedColumnViewLeftShow()
        {
            SelectedDCLeftShowCollection();

            // When nothing is chosen for the left side, NoSelectedDCLeftShow handles it and no
            // load starts.
            if (SelectedDCLeftShow == null || SelectedDCLeftShow.Count <= 0)
            {
                NoSelectedDCLeftShow();
                return;
            }

            List<ColumnTemp> columnTemps = SelectedDCLeftShow.Select(e => e.Value).ToList();

            // The empty-column check applies only outside declare mode; when IsDeclare is true the
            // columns go straight to the confirmation prompt.
            if (!IsDeclare && IsEmptyColumnTemps(columnTemps))
            {
                ETRIMP_MessageBoxWPF.Show(null, "您没有选择要显示的列，请您重新选择！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.None, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.AcceptAndCancel);
                return;
            }

            // Loading starts only on a true answer; any other result leaves the columns and the
            // list as they were.
            if (ETRIMP_MessageBoxWPF.Show(null, string.Empty, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Question, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.YesAndNo) == true)
            {
                // WaitImg is set on the UI thread before the worker task starts, so it is already
                // true while LoadSelectedDCLeftShow runs off-thread.
                WaitImg = true;

                Task.Factory.StartNew(() =>
                {
                    LoadSelectedDCLeftShow();

                    // Bound properties and collections are changed back on the UI thread through
                    // Dispatcher.Invoke, which is synchronous, so the worker waits until this
                    // block finishes.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        IsAllSelectedLeftShow = false;
                        ClearCheckBox();
                        // The check boxes and ColumnsDecalre are cleared first, and only then is
                        // the list fetched again through GetDacalreList.
                        ColumnsDecalre.Clear();
                        GetDacalreList(IsDeclare);
                    }));
                });
            }
        }
    }
}
