/*
 * Opens a modal edit or view dialog for the row the user picked, choosing the dialog by comparing
 * the runtime type name of AsEntity with strings looked up by key through GetString.
 * LetUpdWinAppear first checks that DeclarationsCollection, its count and AsEntity are present. It
 * then picks the row from SelectedDC or SelectItem according to its flag, and CanOpenUpdateWindow
 * can stop the open. One group of branches runs when GlobalSystemParam.CurrentSBVersionType is SC
 * and another runs otherwise. Each branch builds a window, passes that window's DataContext view
 * model through a run of setters, sets an owner and blocks in ShowDialog, and any exception goes
 * to HandleException.
 */
using DetailEntities;
using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{

    /// <summary>
    /// 详情采集 ViewModel
    /// </summary>
    public partial class DetailCollectingViewModel : ElraDor.Helper.ObservableObject
    {

        /// <summary>
        /// The which flag decides two things: where the row comes from and whether an empty pick is
        /// reported. With false the first value in SelectedDC is preferred and an information box
        /// appears when nothing is picked. With true SelectItem is used and the method returns
        /// silently. Nothing is returned; all effects come through the dialog shown and the setters
        /// called on its view model.
        /// </summary>
        private void LetUpdWinAppear(bool which)
        {
            // Casts, window construction, view model setup and the modal dialog all run inside
            // this try. A failure in any branch therefore ends the method through the catch below
            // instead of reaching the caller.
            try
            {
                // Three early returns come first: a null collection, a collection whose
                // GetDeclarationCount is 0, or a null AsEntity. Each leaves with no dialog and no
                // message.
                if (DeclarationsCollection == null)
                {
                    return;
                }
                if (GetDeclarationCount(DeclarationsCollection) == 0)
                {
                    return;
                }
                // AsEntity chooses the dialog below by its runtime type name, so without it no
                // branch could be matched.
                if (AsEntity == null)
                {
                    return;
                }

                Selected selected;
                // The pick counts as empty only when SelectItem is null and SelectedDC counts zero
                // together. If either side holds something, the method goes on.
                if (SelectItem == null && GetSelectedCount(SelectedDC) == 0)
                {
                    // The information box appears only for the false flag, and it has a null owner
                    // window; with true the method returns without feedback.
                    if (!which)
                    {
                        ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, (string)GetString(9794), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    return;
                }
                // Example: which is false and SelectedDC holds two entries, so selected becomes
                // the Value of the entry First() returns and SelectItem is ignored. If which is
                // true, selected is SelectItem even when only SelectedDC has entries, and then
                // selected is null at this point.
                if (!which && SelectedDC.Any())
                {
                    selected = SelectedDC.First().Value;
                }
                else
                {
                    selected = SelectItem;
                }
                // CanOpenUpdateWindow gets the chosen row and can end the method before any window
                // is created.
                if (!CanOpenUpdateWindow(selected))
                {
                    return;
                }

                // The SC group and the other group test some of the same GetString keys (508, 530,
                // 4242), but they open different window and view model types. The same entity type
                // name can therefore lead to a different dialog depending on this setting.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                    // The type name is compared through StringEquals with the string for key 460.
                    // Every later test uses the same pattern with its own key, and a name matching
                    // no key opens nothing.
                    if (StringEquals(GetTypeName(AsEntity.GetType()), GetString(460)))
                    {
                        // The window is built here, and its view model is taken from the
                        // DataContext the window supplies rather than created by this method.
                        ModifyOrAddSCExport exportWindow = new ModifyOrAddSCExport();
                        // The window itself is set Collapsed while its content is set Visible
                        // before ShowDialog. Every branch except the one for key 4558 repeats this
                        // pair.
                        SetWindowVisibility(exportWindow, Visibility.Collapsed);
                        SetContentVisibility(exportWindow, Visibility.Visible);
                        // The DataContext is cast to the expected view model type. An
                        // InvalidCastException from a DataContext of another type is handled by
                        // the catch.
                        ModifyOrAddSCExportViewModel exportViewModel = (ModifyOrAddSCExportViewModel)GetDataContext(exportWindow);
                        SetModificationState(exportWindow, WinModificationState.Modify);
                        SetScExportDeclare(exportViewModel, IsDeclare);
                        // The cast to hwcksb_info throws if selected has another type, which the
                        // catch handles. The view model gets the result of CloneHwcksb, not the
                        // selected row itself.
                        SetEntity(exportViewModel, CloneHwcksb((DetailEntities.SC.hwcksb_info)selected));
                        // In every branch the entity and the declare flag or option are set before
                        // InitializeViewModel. SetOpenFlag, where a branch calls it, always comes
                        // after. The position of SetView differs from branch to branch.
                        InitializeViewModel(exportViewModel);
                        SetView(exportViewModel, exportWindow);
                        // SetOpenFlag passes which on to the dialog's view model, so the dialog
                        // also receives the flag that chose the row.
                        SetOpenFlag(exportViewModel, which);
                        // The owner is the first application window that matches
                        // ScExportOwnerFilter, or null when none matches. Cast<Window> throws if
                        // an element of GetWindows is not a Window. Owner filters differ per
                        // branch.
                        SetOwner(exportWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(ScExportOwnerFilter));
                        ((Window)exportWindow).ShowDialog();
                    }
                    else if (StringEquals(GetTypeName(AsEntity.GetType()), GetString(574)))
                    {
                        // This branch pairs with the export test above through else-if, so at most
                        // one of those two dialogs opens. Here SetView runs before the declare
                        // flag and entity.
                        ModifyOrAddSCTaxTable taxTableWindow = new ModifyOrAddSCTaxTable();
                        SetWindowVisibility(taxTableWindow, Visibility.Collapsed);
                        SetContentVisibility(taxTableWindow, Visibility.Visible);
                        AddUpdTexTableViewModel taxTableViewModel = (AddUpdTexTableViewModel)GetDataContext(taxTableWindow);
                        SetModificationState(taxTableWindow, WinModificationState.Modify);
                        SetView(taxTableViewModel, taxTableWindow);
                        SetTaxTableDeclare(taxTableViewModel, IsDeclare);
                        // The row is cast to nsb_info and passed through CloneNsb before it
                        // reaches the tax table view model.
                        SetEntity(taxTableViewModel, CloneNsb((DetailEntities.SC.nsb_info)selected));
                        InitializeViewModel(taxTableViewModel);
                        SetOpenFlag(taxTableViewModel, which);
                        SetOwner(taxTableWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(TaxTableOwnerFilter));
                        ((Window)taxTableWindow).ShowDialog();
                    }

                    // This is a plain if, not an else-if. It runs after the two tests above
                    // whatever their result, and it checks AsEntity for null again before reading
                    // its type.
                    if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(486)))
                    {
                        ModifyOrAddSCFobDifferences fobWindow = new ModifyOrAddSCFobDifferences();
                        SetWindowVisibility(fobWindow, Visibility.Collapsed);
                        SetContentVisibility(fobWindow, Visibility.Visible);
                        AddUpdCysmViewModel cysmViewModel = (AddUpdCysmViewModel)GetDataContext(fobWindow);
                        SetModificationState(fobWindow, WinModificationState.Modify);
                        // Here the entity is set before SetCysmDeclare, the reverse of the export
                        // branch. Both still come before InitializeViewModel.
                        SetEntity(cysmViewModel, CloneCysm((DetailEntities.SC.cysm_info)selected));
                        SetCysmDeclare(cysmViewModel, IsDeclare);
                        InitializeViewModel(cysmViewModel);
                        SetOpenFlag(cysmViewModel, which);
                        SetView(cysmViewModel, fobWindow);
                        SetOwner(fobWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(FobDifferencesOwnerFilter));
                        ((Window)fobWindow).ShowDialog();
                    }

                    // This is another separate if for key 530. It opens the SC dialog that takes
                    // bnsh_info rows.
                    if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(530)))
                    {
                        ModifyOrAddSCCantExchange cantExchangeWindow = new ModifyOrAddSCCantExchange();
                        SetWindowVisibility(cantExchangeWindow, Visibility.Collapsed);
                        SetContentVisibility(cantExchangeWindow, Visibility.Visible);
                        AddUpdSCBnshInfoViewModel bnshViewModel = (AddUpdSCBnshInfoViewModel)GetDataContext(cantExchangeWindow);
                        SetModificationState(cantExchangeWindow, WinModificationState.Modify);
                        SetScBnshDeclare(bnshViewModel, IsDeclare);
                        SetEntity(bnshViewModel, CloneScBnsh((DetailEntities.SC.bnsh_info)selected));
                        InitializeViewModel(bnshViewModel);
                        SetOpenFlag(bnshViewModel, which);
                        SetView(bnshViewModel, cantExchangeWindow);
                        SetOwner(cantExchangeWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(ScCantExchangeOwnerFilter));
                        ((Window)cantExchangeWindow).ShowDialog();
                    }

                    // This starts a second else-if pair with key 552, so the 508 and 552 dialogs
                    // exclude each other.
                    if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(508)))
                    {
                        ModifyOrAddSCExportForeignExchange foreignExchangeWindow = new ModifyOrAddSCExportForeignExchange();
                        SetWindowVisibility(foreignExchangeWindow, Visibility.Collapsed);
                        SetContentVisibility(foreignExchangeWindow, Visibility.Visible);
                        AddUpdSCCkshInfoViewModel ckshViewModel = (AddUpdSCCkshInfoViewModel)GetDataContext(foreignExchangeWindow);
                        SetModificationState(foreignExchangeWindow, WinModificationState.Modify);
                        SetScCkshDeclare(ckshViewModel, IsDeclare);
                        // The row is cast to the SC cksh_info type. The non-SC branch for the same
                        // key casts to the WM type instead.
                        SetEntity(ckshViewModel, CloneScCksh((DetailEntities.SC.cksh_info)selected));
                        InitializeViewModel(ckshViewModel);
                        SetView(ckshViewModel, foreignExchangeWindow);
                        SetOpenFlag(ckshViewModel, which);
                        SetOwner(foreignExchangeWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(ScForeignExchangeOwnerFilter));
                        ((Window)foreignExchangeWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(552)))
                    {
                        // The summary branch differs from the rest. Its state is ReadOnly,
                        // SetEditable is false, SetOpenFlag is never called, and the entity goes
                        // through the general CloneSelected without a cast.
                        ModityOrAddSCDeclareSummary summaryWindow = new ModityOrAddSCDeclareSummary();
                        SetWindowVisibility(summaryWindow, Visibility.Collapsed);
                        SetContentVisibility(summaryWindow, Visibility.Visible);
                        AddUpdTshzInfoViewModel tshzViewModel = (AddUpdTshzInfoViewModel)GetDataContext(summaryWindow);
                        // ReadOnly is used here where the other branches use Modify, so this
                        // dialog opens for viewing.
                        SetModificationState(summaryWindow, WinModificationState.ReadOnly);
                        SetEntity(tshzViewModel, CloneSelected(selected));
                        SetTshzDeclare(tshzViewModel, IsDeclare);
                        InitializeViewModel(tshzViewModel);
                        SetView(tshzViewModel, summaryWindow);
                        // SetEditable runs after InitializeViewModel and SetView. The false value
                        // therefore lands after initialization has run.
                        SetEditable(tshzViewModel, false);
                        SetOwner(summaryWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(ScDeclareSummaryOwnerFilter));
                        ((Window)summaryWindow).ShowDialog();
                    }

                    // This is a separate if for key 4242. The non-SC group tests the same key and
                    // opens ModifyOrAddWMCmCdAdjust there instead.
                    if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(4242)))
                    {
                        ModifyOrAddSCCmCdAdjust cmCdAdjustWindow = new ModifyOrAddSCCmCdAdjust();
                        SetWindowVisibility(cmCdAdjustWindow, Visibility.Collapsed);
                        SetContentVisibility(cmCdAdjustWindow, Visibility.Visible);
                        AddUpdSCCmdyInfoViewModel cmdyViewModel = (AddUpdSCCmdyInfoViewModel)GetDataContext(cmCdAdjustWindow);
                        SetModificationState(cmCdAdjustWindow, WinModificationState.Modify);
                        SetEntity(cmdyViewModel, CloneScCmdy((DetailEntities.SC.cmdy_info)selected));
                        SetScCmdyDeclare(cmdyViewModel, IsDeclare);
                        InitializeViewModel(cmdyViewModel);
                        SetView(cmdyViewModel, cmCdAdjustWindow);
                        SetOpenFlag(cmdyViewModel, which);
                        SetOwner(cmCdAdjustWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(ScCmCdAdjustOwnerFilter));
                        ((Window)cmCdAdjustWindow).ShowDialog();
                    }
                }
                else
                {
                    // In the non-SC group, one else-if chain runs from key 4558 through key 1978,
                    // so at most one of those dialogs opens. The 4490 test after the chain is a
                    // separate if.
                    if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(4558)))
                    {
                        // This is the only branch that sets the owner before reading the view
                        // model. It never calls SetContentVisibility or SetView.
                        ModifyOrAdd modifyOrAddWindow = new ModifyOrAdd();
                        SetOwner(modifyOrAddWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(ModifyOrAddOwnerFilter));
                        OffsetWinModificationViewModel offsetViewModel = (OffsetWinModificationViewModel)GetDataContext(modifyOrAddWindow);
                        SetWindowVisibility(modifyOrAddWindow, Visibility.Collapsed);
                        SetModificationState(modifyOrAddWindow, WinModificationState.Modify);
                        // Among the non-SC branches, the export, import, cmdy, cksh and bnsh
                        // branches pass DeclareOption through their option setters. This branch
                        // and the qksm, summary and hdqk branches pass IsDeclare instead.
                        SetOffsetDeclare(offsetViewModel, IsDeclare);
                        // The row is cast to the WM cjsb_info type, and CloneCjsb's result is
                        // given to the offset view model.
                        SetEntity(offsetViewModel, CloneCjsb((DetailEntities.WM.cjsb_info)selected));
                        InitializeViewModel(offsetViewModel);
                        SetOpenFlag(offsetViewModel, which);
                        ((Window)modifyOrAddWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(4524)))
                    {
                        // This branch sets the view first and then the declare flag and entity,
                        // which is the same order as the SC tax table branch.
                        ModityOrAddConditionExplain conditionWindow = new ModityOrAddConditionExplain();
                        SetWindowVisibility(conditionWindow, Visibility.Collapsed);
                        SetContentVisibility(conditionWindow, Visibility.Visible);
                        InsertQksmViewModel qksmViewModel = (InsertQksmViewModel)GetDataContext(conditionWindow);
                        SetModificationState(conditionWindow, WinModificationState.Modify);
                        SetView(qksmViewModel, conditionWindow);
                        SetQksmDeclare(qksmViewModel, IsDeclare);
                        SetEntity(qksmViewModel, CloneQksm((DetailEntities.WM.qksm_info)selected));
                        InitializeViewModel(qksmViewModel);
                        SetOpenFlag(qksmViewModel, which);
                        SetOwner(conditionWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(ConditionExplainOwnerFilter));
                        ((Window)conditionWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(1850)))
                    {
                        // This branch starts the group that uses DeclareOption. Its entity is set
                        // before the option, while the import branch sets the option first.
                        ModifyOrAddWMExport exportWindow = new ModifyOrAddWMExport();
                        SetWindowVisibility(exportWindow, Visibility.Collapsed);
                        SetContentVisibility(exportWindow, Visibility.Visible);
                        AddUpdExportDetailViewModel exportViewModel = (AddUpdExportDetailViewModel)GetDataContext(exportWindow);
                        SetModificationState(exportWindow, WinModificationState.Modify);
                        SetView(exportViewModel, exportWindow);
                        SetEntity(exportViewModel, CloneExportDetail((DetailEntities.WM.ExportDetailDeclarationEntity)selected));
                        SetExportDetailOption(exportViewModel, DeclareOption);
                        InitializeViewModel(exportViewModel);
                        SetOpenFlag(exportViewModel, which);
                        SetOwner(exportWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(WmExportOwnerFilter));
                        ((Window)exportWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(1912)))
                    {
                        // The row is cast to PurchaseDetailDeclarationEntity, so a row of another
                        // type ends in the catch.
                        ModifyOrAddWMImport importWindow = new ModifyOrAddWMImport();
                        SetWindowVisibility(importWindow, Visibility.Collapsed);
                        SetContentVisibility(importWindow, Visibility.Visible);
                        AddUpdPurchaseDetailViewModel purchaseViewModel = (AddUpdPurchaseDetailViewModel)GetDataContext(importWindow);
                        SetModificationState(importWindow, WinModificationState.Modify);
                        SetView(purchaseViewModel, importWindow);
                        SetPurchaseDetailOption(purchaseViewModel, DeclareOption);
                        SetEntity(purchaseViewModel, ClonePurchaseDetail((DetailEntities.WM.PurchaseDetailDeclarationEntity)selected));
                        InitializeViewModel(purchaseViewModel);
                        SetOpenFlag(purchaseViewModel, which);
                        SetOwner(importWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(WmImportOwnerFilter));
                        ((Window)importWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(4242)))
                    {
                        // This branch matches the same key as the SC branch for key 4242. It
                        // builds the WM window and AddUpdCmdyInfoViewModel, and it casts to the WM
                        // cmdy_info type.
                        ModifyOrAddWMCmCdAdjust cmCdAdjustWindow = new ModifyOrAddWMCmCdAdjust();
                        SetWindowVisibility(cmCdAdjustWindow, Visibility.Collapsed);
                        SetContentVisibility(cmCdAdjustWindow, Visibility.Visible);
                        AddUpdCmdyInfoViewModel cmdyViewModel = (AddUpdCmdyInfoViewModel)GetDataContext(cmCdAdjustWindow);
                        SetModificationState(cmCdAdjustWindow, WinModificationState.Modify);
                        SetView(cmdyViewModel, cmCdAdjustWindow);
                        SetCmdyOption(cmdyViewModel, DeclareOption);
                        SetEntity(cmdyViewModel, CloneWmCmdy((DetailEntities.WM.cmdy_info)selected));
                        InitializeViewModel(cmdyViewModel);
                        SetOpenFlag(cmdyViewModel, which);
                        SetOwner(cmCdAdjustWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(WmCmCdAdjustOwnerFilter));
                        ((Window)cmCdAdjustWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(508)))
                    {
                        // The modification state is set before the visibility calls here, unlike
                        // the other branches. The owner is still set just before ShowDialog.
                        ModifyOrAddWMExportForeignExchange foreignExchangeWindow = new ModifyOrAddWMExportForeignExchange();
                        SetModificationState(foreignExchangeWindow, WinModificationState.Modify);
                        SetWindowVisibility(foreignExchangeWindow, Visibility.Collapsed);
                        SetContentVisibility(foreignExchangeWindow, Visibility.Visible);
                        AddUpdCkshInfoViewModel ckshViewModel = (AddUpdCkshInfoViewModel)GetDataContext(foreignExchangeWindow);
                        SetView(ckshViewModel, foreignExchangeWindow);
                        SetCkshOption(ckshViewModel, DeclareOption);
                        SetEntity(ckshViewModel, CloneWmCksh((DetailEntities.WM.cksh_info)selected));
                        InitializeViewModel(ckshViewModel);
                        SetOpenFlag(ckshViewModel, which);
                        SetOwner(foreignExchangeWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(WmForeignExchangeOwnerFilter));
                        ((Window)foreignExchangeWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(530)))
                    {
                        // This branch for key 530 builds the WM window and casts the row to the WM
                        // bnsh_info type.
                        ModifyOrAddWMCantExchange cantExchangeWindow = new ModifyOrAddWMCantExchange();
                        SetWindowVisibility(cantExchangeWindow, Visibility.Collapsed);
                        SetContentVisibility(cantExchangeWindow, Visibility.Visible);
                        AddUpdBnshInfoViewModel bnshViewModel = (AddUpdBnshInfoViewModel)GetDataContext(cantExchangeWindow);
                        SetModificationState(cantExchangeWindow, WinModificationState.Modify);
                        SetView(bnshViewModel, cantExchangeWindow);
                        SetBnshOption(bnshViewModel, DeclareOption);
                        SetEntity(bnshViewModel, CloneWmBnsh((DetailEntities.WM.bnsh_info)selected));
                        InitializeViewModel(bnshViewModel);
                        SetOpenFlag(bnshViewModel, which);
                        SetOwner(cantExchangeWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(WmCantExchangeOwnerFilter));
                        ((Window)cantExchangeWindow).ShowDialog();
                    }
                    else if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(1978)))
                    {
                        // This summary branch is ReadOnly, uses CloneSelected without a cast and
                        // sets SetEditable to false after SetView, like the SC summary branch. It
                        // ends the else-if chain.
                        ModityOrAddWMDeclareSummary summaryWindow = new ModityOrAddWMDeclareSummary();
                        SetWindowVisibility(summaryWindow, Visibility.Collapsed);
                        SetContentVisibility(summaryWindow, Visibility.Visible);
                        AddUpdTshzbInfoViewModel tshzbViewModel = (AddUpdTshzbInfoViewModel)GetDataContext(summaryWindow);
                        SetModificationState(summaryWindow, WinModificationState.ReadOnly);
                        SetEntity(tshzbViewModel, CloneSelected(selected));
                        SetTshzbDeclare(tshzbViewModel, IsDeclare);
                        InitializeViewModel(tshzbViewModel);
                        SetView(tshzbViewModel, summaryWindow);
                        SetEditable(tshzbViewModel, false);
                        SetOwner(summaryWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(WmDeclareSummaryOwnerFilter));
                        ((Window)summaryWindow).ShowDialog();
                    }

                    // This separate if runs after the chain above, whatever that chain did, and
                    // opens the dialog for hdqk_info rows.
                    if (AsEntity != null && StringEquals(GetTypeName(AsEntity.GetType()), GetString(4490)))
                    {
                        ModifyOrAddDocumentConfirmation confirmationWindow = new ModifyOrAddDocumentConfirmation();
                        SetWindowVisibility(confirmationWindow, Visibility.Collapsed);
                        SetContentVisibility(confirmationWindow, Visibility.Visible);
                        AddUpdDocumentConfirmationViewModel confirmationViewModel = (AddUpdDocumentConfirmationViewModel)GetDataContext(confirmationWindow);
                        SetModificationState(confirmationWindow, WinModificationState.Modify);
                        SetEntity(confirmationViewModel, CloneHdqk((DetailEntities.WM.hdqk_info)selected));
                        SetDocumentConfirmationDeclare(confirmationViewModel, IsDeclare);
                        InitializeViewModel(confirmationViewModel);
                        SetView(confirmationViewModel, confirmationWindow);
                        // The flag goes to the confirmation view model after SetView, the last
                        // setter before the owner is chosen.
                        SetOpenFlag(confirmationViewModel, which);
                        SetOwner(confirmationWindow, ((System.Collections.IEnumerable)GetWindows(GetCurrentApplication())).Cast<Window>().FirstOrDefault(DocumentConfirmationOwnerFilter));
                        ((Window)confirmationWindow).ShowDialog();
                    }
                }
            }
            catch (Exception e)/*用户打开出错*/
            {
                // The exception and the string looked up by key 9820 both go to HandleException,
                // and the method then returns normally.
                HandleException(e, GetString(9820));
            }
        }
    }
}
