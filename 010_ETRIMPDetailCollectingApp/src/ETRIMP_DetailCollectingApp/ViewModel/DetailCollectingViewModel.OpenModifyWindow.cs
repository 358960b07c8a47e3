/*
 * Opens the add-or-modify dialog that matches the kind of detail record being shown, loaded with
 * the record the user picked. The record comes first from the multi-selection collection, then
 * from the single selected item, and may be null. The edition setting picks a group of branches,
 * and within that group the runtime type name of AsEntity picks one window and its view model.
 * Each branch takes the view model from the window's DataContext, passes it the IsDeclare flag or
 * PlatformInfo, sets the picked record's key, calls InitData and shows the window modally. Any
 * exception is reported through ShowErrorMessage instead of propagating.
 */
using DetailEntities;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Linq;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Returns only after the opened dialog closes, because each matching branch ends in the
        /// blocking ShowDialog call. If no branch matches, it returns at once without showing
        /// anything.
        /// </summary>
        private void OpenModifyWindow()
        {
            // Starts as null so the dialog can open without a record. Whether it is null decides,
            // in each branch, if LastKeyValue is assigned.
            Selected selected = null;
            try
            {
                // Example: with two entries in SelectedDC and SelectItem also set, the first
                // entry's Value is used. With SelectedDC empty and SelectItem set, SelectItem is
                // used. With both empty, the dialog opens with no key.
                if (this.SelectItem != null || SelectedDC.Count != 0)
                {
                    if (SelectedDC.Any())
                    {
                        // Takes the entry that comes first in enumeration order. Any further
                        // selected entries are ignored here.
                        selected = SelectedDC.First().Value;
                    }
                    else
                    {
                        selected = SelectItem;
                    }
                }
                else
                {
                    selected = null;
                }

                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.报关) // the SC edition, as the other pieces' branches name it
                {
                    #region SC
                    // Matching uses the simple runtime type name, not the full name. So the SC and
                    // WM entity classes that share a name (cmdy_info, cksh_info, bnsh_info) are
                    // told apart only by the edition check above. These SC checks are separate
                    // ifs, but a type has one name, so at most one of them runs. A name that
                    // matches none opens no window.
                    if (AsEntity != null && AsEntity.GetType().Name == "hwcksb_info")
                    {
                        ModifyOrAddSCExport exportWin = new ModifyOrAddSCExport();
                        exportWin.Visibility = Visibility.Visible;
                        // The view model is whatever the window set as its DataContext. If that is
                        // not this type, the cast throws and the catch below reports it.
                        ModifyOrAddSCExportViewModel exportVm = (ModifyOrAddSCExportViewModel)exportWin.DataContext;
                        // Every SC branch hands the IsDeclare flag to its dialog, while the
                        // cmdy_info, cksh_info and bnsh_info WM branches pass PlatformInfo
                        // instead.
                        exportVm.AddUpdSCType(this.IsDeclare);
                        if (selected != null)
                        {
                            // Casts the picked record to the SC export entity. A picked record of
                            // another class throws here and goes to the catch, so the selection
                            // must hold records of the kind AsEntity names.
                            exportVm.LastKeyValue = ((DetailEntities.SC.hwcksb_info)selected).KeyValue;
                        }
                        // Called after LastKeyValue is set, so the key, if any, is already in
                        // place when InitData runs. With no selection, LastKeyValue is left as the
                        // view model created it.
                        exportVm.InitData();
                        // Gives the view model a reference to its own window.
                        exportVm.CurrentWindow = exportWin;
                        // Owner is whichever window is active at this moment. If none is active it
                        // is null, and the dialog has no owner.
                        exportWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        // Blocks until the dialog is closed.
                        exportWin.ShowDialog();
                    }
                    if (AsEntity != null && AsEntity.GetType().Name == "cysm_info")
                    {
                        // Same sequence as the export branch, applied to the cysm_info entity with
                        // its own window and view model.
                        ModifyOrAddSCFobDifferences fobWin = new ModifyOrAddSCFobDifferences();
                        fobWin.Visibility = Visibility.Visible;
                        AddUpdCysmViewModel cysmVm = (AddUpdCysmViewModel)fobWin.DataContext;
                        cysmVm.AddUpdSCType(this.IsDeclare);
                        if (selected != null)
                        {
                            cysmVm.LastKeyValue = ((DetailEntities.SC.cysm_info)selected).KeyValue;
                        }
                        cysmVm.InitData();
                        cysmVm.CurrentWindow = fobWin;
                        fobWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        fobWin.ShowDialog();
                    }
                    if (AsEntity != null && AsEntity.GetType().Name == "bnsh_info")
                    {
                        ModifyOrAddSCCantExchange cantExchangeWin = new ModifyOrAddSCCantExchange();
                        cantExchangeWin.Visibility = Visibility.Visible;
                        AddUpdSCBnshInfoViewModel bnshVm = (AddUpdSCBnshInfoViewModel)cantExchangeWin.DataContext;
                        bnshVm.AddUpdSCType(this.IsDeclare);
                        if (selected != null)
                        {
                            bnshVm.LastKeyValue = ((DetailEntities.SC.bnsh_info)selected).KeyValue;
                        }
                        bnshVm.InitData();
                        bnshVm.CurrentWindow = cantExchangeWin;
                        cantExchangeWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        cantExchangeWin.ShowDialog();
                    }
                    if (AsEntity != null && AsEntity.GetType().Name == "cksh_info")
                    {
                        ModifyOrAddSCExportForeignExchange foreignExchangeWin = new ModifyOrAddSCExportForeignExchange();
                        foreignExchangeWin.Visibility = Visibility.Visible;
                        AddUpdSCCkshInfoViewModel ckshVm = (AddUpdSCCkshInfoViewModel)foreignExchangeWin.DataContext;
                        ckshVm.AddUpdSCType(this.IsDeclare);
                        if (selected != null)
                        {
                            ckshVm.LastKeyValue = ((DetailEntities.SC.cksh_info)selected).KeyValue;
                        }
                        ckshVm.InitData();
                        ckshVm.CurrentWindow = foreignExchangeWin;
                        foreignExchangeWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        foreignExchangeWin.ShowDialog();
                    }
                    if (AsEntity != null && AsEntity.GetType().Name == "cmdy_info")
                    {
                        ModifyOrAddSCCmCdAdjust cmCdAdjustWin = new ModifyOrAddSCCmCdAdjust();
                        cmCdAdjustWin.Visibility = Visibility.Visible;
                        AddUpdSCCmdyInfoViewModel cmdyVm = (AddUpdSCCmdyInfoViewModel)cmCdAdjustWin.DataContext;
                        cmdyVm.AddUpdSCType(this.IsDeclare);
                        if (selected != null)
                        {
                            cmdyVm.LastKeyValue = ((DetailEntities.SC.cmdy_info)selected).KeyValue;
                        }
                        cmdyVm.InitData();
                        cmdyVm.CurrentWindow = cmCdAdjustWin;
                        cmCdAdjustWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        cmCdAdjustWin.ShowDialog();
                    }
                    #endregion
                }
                else
                {
                    #region WM
                    // The WM checks form an else-if chain, so the first matching name wins and the
                    // rest are skipped.
                    if (AsEntity != null && AsEntity.GetType().Name == "cjsb_info")
                    {
                        ModifyOrAdd offsetWin = new ModifyOrAdd();
                        // In this branch the owner is set before the view model is configured, and
                        // neither Visibility nor CurrentWindow is assigned.
                        offsetWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        OffsetWinModificationViewModel offsetVm = (OffsetWinModificationViewModel)offsetWin.DataContext;
                        offsetVm.AddUpdWMType(this.IsDeclare);
                        if (selected != null)
                        {
                            offsetVm.LastKeyValue = ((DetailEntities.WM.cjsb_info)selected).KeyValue;
                        }
                        offsetVm.InitData();
                        offsetWin.ShowDialog();
                    }
                    else if (AsEntity != null && AsEntity.GetType().Name == "qksm_info")
                    {
                        ModityOrAddConditionExplain explainWin = new ModityOrAddConditionExplain();
                        explainWin.Visibility = Visibility.Visible;
                        InsertQksmViewModel qksmVm = (InsertQksmViewModel)explainWin.DataContext;
                        // In the WM branches CurrentWindow is set before the flag or platform
                        // info, whereas the SC branches set it after InitData. Every branch still
                        // sets the key before InitData.
                        qksmVm.CurrentWindow = explainWin;
                        qksmVm.AddUpdWMType(this.IsDeclare);
                        if (selected != null)
                        {
                            qksmVm.LastKeyValue = ((DetailEntities.WM.qksm_info)selected).KeyValue;
                        }
                        qksmVm.InitData();
                        explainWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        explainWin.ShowDialog();
                    }
                    else if (AsEntity != null && AsEntity.GetType().Name == "cmdy_info")
                    {
                        ModifyOrAddWMCmCdAdjust cmCdAdjustWin = new ModifyOrAddWMCmCdAdjust();
                        cmCdAdjustWin.Visibility = Visibility.Visible;
                        AddUpdCmdyInfoViewModel cmdyVm = (AddUpdCmdyInfoViewModel)cmCdAdjustWin.DataContext;
                        cmdyVm.CurrentWindow = cmCdAdjustWin;
                        // This view model gets the PlatformInfo of this view model, not the
                        // IsDeclare flag, so it relies on PlatformInfo being filled before this
                        // call.
                        cmdyVm.PlatformInfo = PlatformInfo;
                        if (selected != null)
                        {
                            // Casts to the WM commodity entity, which shares its simple name with
                            // the SC one but is a different class. Only the edition check above
                            // keeps the two apart.
                            cmdyVm.LastKeyValue = ((DetailEntities.WM.cmdy_info)selected).KeyValue;
                        }
                        cmdyVm.InitData();
                        cmCdAdjustWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        cmCdAdjustWin.ShowDialog();
                    }
                    else if (AsEntity != null && AsEntity.GetType().Name == "cksh_info")
                    {
                        ModifyOrAddWMExportForeignExchange foreignExchangeWin = new ModifyOrAddWMExportForeignExchange();
                        foreignExchangeWin.Visibility = Visibility.Visible;
                        AddUpdCkshInfoViewModel ckshVm = (AddUpdCkshInfoViewModel)foreignExchangeWin.DataContext;
                        ckshVm.CurrentWindow = foreignExchangeWin;
                        ckshVm.PlatformInfo = PlatformInfo;
                        if (selected != null)
                        {
                            ckshVm.LastKeyValue = ((DetailEntities.WM.cksh_info)selected).KeyValue;
                        }
                        ckshVm.InitData();
                        foreignExchangeWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        foreignExchangeWin.ShowDialog();
                    }
                    else if (AsEntity != null && AsEntity.GetType().Name == "bnsh_info")
                    {
                        ModifyOrAddWMCantExchange cantExchangeWin = new ModifyOrAddWMCantExchange();
                        cantExchangeWin.Visibility = Visibility.Visible;
                        AddUpdBnshInfoViewModel bnshVm = (AddUpdBnshInfoViewModel)cantExchangeWin.DataContext;
                        bnshVm.CurrentWindow = cantExchangeWin;
                        bnshVm.PlatformInfo = PlatformInfo;
                        if (selected != null)
                        {
                            bnshVm.LastKeyValue = ((DetailEntities.WM.bnsh_info)selected).KeyValue;
                        }
                        bnshVm.InitData();
                        cantExchangeWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        cantExchangeWin.ShowDialog();
                    }
                    else if (AsEntity != null && AsEntity.GetType().Name == "hdqk_info")
                    {
                        ModifyOrAddDocumentConfirmation confirmationWin = new ModifyOrAddDocumentConfirmation();
                        confirmationWin.Visibility = Visibility.Visible;
                        AddUpdDocumentConfirmationViewModel confirmationVm = (AddUpdDocumentConfirmationViewModel)confirmationWin.DataContext;
                        confirmationVm.CurrentWindow = confirmationWin;
                        // Like the qksm_info and cjsb_info branches, this WM dialog takes the
                        // IsDeclare flag rather than PlatformInfo.
                        confirmationVm.AddUpdWMType(this.IsDeclare);
                        if (selected != null)
                        {
                            confirmationVm.LastKeyValue = ((DetailEntities.WM.hdqk_info)selected).KeyValue;
                        }
                        confirmationVm.InitData();
                        confirmationWin.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        confirmationWin.ShowDialog();
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Passes the method name as context. The error is shown instead of rethrown, so a
                // failure in any branch, such as a failed cast or a failing InitData, leaves the
                // caller running with no dialog open.
                ShowErrorMessage(ex, "OpenModifyWindow");
            }
        }
    }
}
