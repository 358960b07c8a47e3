/*
 * Opens a modal add/edit dialog for the taxable-service detail row the user picked, choosing the
 * dialog by the current system version type and by EntityName. The method first checks that
 * DeclarationsCollection has rows and that a selection exists, then picks the entity and passes it
 * to CheckSelectedEntity as a gate. Every branch repeats one sequence: it builds the window and
 * takes the view model from its DataContext. It then hands that view model a Clone of the entity
 * along with IsDeclare, InitData, CurrentWindow and IsCopy, sets the owner and blocks in
 * ShowDialog. Any exception along the way ends in one log call instead of reaching the caller.
 */
using System;
using System.Linq;
using DetailEntities.SC;
using DetailEntities.WM;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TorvoNix;
using DetailEntities;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 应税服务明细
    /// </summary>
    public partial class TaxableServicesViewModel : ObservableObject
    {
        #region 调用窗口的事件

        /// <summary>
        /// 调用窗口的事件
        /// </summary>
        /// <param name="isCopy"/>
        private void AccessorToUIMethod(bool isCopy)
        {
            // The try covers the checks, the casts and the dialog itself, so a failure anywhere is
            // logged below and the method simply returns to its caller.
            try
            {
                // A null collection returns quietly with no prompt, because there are no rows to
                // copy or edit.
                if (DeclarationsCollection == null)
                {
                    return;
                }
                // An empty collection is treated like a null one: a silent return, not the
                // "nothing selected" prompt further down.
                if (DeclarationsCollection.Count == 0)
                {
                    return;
                }

                Selected selectedEntity = null;
                // This return is taken only when both SelectItem and SelectedDictionary are empty.
                // For example, with SelectItem null and one dictionary entry, the code moves on to
                // the choice below.
                if (SelectItem == null && SelectedDictionary.Count == 0)
                {
                    // Only the non-copy path tells the user that nothing is selected. The copy
                    // path leaves without any message.
                    if (!isCopy)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, UIErrorMessageResource.MSG_TaxableServicesViewModel_2, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    return;
                }

                // Without copying, the first entry of SelectedDictionary wins over SelectItem.
                // When copying, SelectItem is always used, even if it is null while the dictionary
                // holds entries; the check below then decides what happens.
                if (!isCopy && SelectedDictionary.Any())
                {
                    selectedEntity = SelectedDictionary.First().Value;
                }
                else
                {
                    selectedEntity = SelectItem;
                }

                // CheckSelectedEntity makes the final call on whether the chosen entity may be
                // opened. A false result ends the method before any window is created.
                if (!CheckSelectedEntity(selectedEntity))
                {
                    return;
                }

                // The PT version type handles eight entity names. Every other version type handles
                // only the two in the else branch.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.PT)
                {
                    // EntityName is compared as an exact, case-sensitive string, so the value must
                    // match one of the case labels exactly.
                    switch (EntityName)
                    {
                        case "gjys_sb":
                            ModifyOrAddITDeclare gjysSbWindow = new ModifyOrAddITDeclare();
                            gjysSbWindow.Visibility = Visibility.Collapsed;
                            gjysSbWindow.Visibility = Visibility.Visible;
                            // The cast assumes the window's DataContext already holds this view
                            // model type; a mismatch throws InvalidCastException, which the catch
                            // logs.
                            AddUpdGjysSbViewModel gjysSbViewModel = (AddUpdGjysSbViewModel)gjysSbWindow.DataContext;
                            // Every branch sets the window to Addition mode, whether isCopy is
                            // true or false.
                            gjysSbWindow.ModificationState = WinModificationState.Addition;
                            // The dialog gets the result of Clone, not the selected object itself.
                            // If EntityName and the runtime type of selectedEntity disagree, the
                            // cast throws and is logged below.
                            gjysSbViewModel.EditEntity = ((gjys_sb)selectedEntity).Clone();
                            gjysSbViewModel.IsDeclare = IsDeclare;
                            // InitData runs after EditEntity and IsDeclare are assigned but before
                            // CurrentWindow and IsCopy, so only the first two are in place when it
                            // runs.
                            gjysSbViewModel.InitData();
                            gjysSbViewModel.CurrentWindow = gjysSbWindow;
                            gjysSbViewModel.IsCopy = isCopy;
                            // The owner is the first window with IsActive true. If no window is
                            // active, FirstOrDefault yields null and the dialog has no owner.
                            gjysSbWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            // ShowDialog blocks here until the dialog closes, and then the switch
                            // ends.
                            gjysSbWindow.ShowDialog();
                            break;

                        // Same sequence as the gjys_sb case, using the hkys_info window, view
                        // model and entity cast.
                        case "hkys_info":
                            ModifyOrAddATLiquidationIncome hkysInfoWindow = new ModifyOrAddATLiquidationIncome();
                            hkysInfoWindow.Visibility = Visibility.Collapsed;
                            hkysInfoWindow.Visibility = Visibility.Visible;
                            AddUpdHkysInfoViewModel hkysInfoViewModel = (AddUpdHkysInfoViewModel)hkysInfoWindow.DataContext;
                            hkysInfoWindow.ModificationState = WinModificationState.Addition;
                            hkysInfoViewModel.EditEntity = ((hkys_info)selectedEntity).Clone();
                            hkysInfoViewModel.IsDeclare = IsDeclare;
                            hkysInfoViewModel.InitData();
                            hkysInfoViewModel.CurrentWindow = hkysInfoWindow;
                            hkysInfoViewModel.IsCopy = isCopy;
                            hkysInfoWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            hkysInfoWindow.ShowDialog();
                            break;

                        // Same sequence, this time for htys_info with its own window and view
                        // model types.
                        case "htys_info":
                            ModifyOrAddAstronauticsDeclareDetail htysInfoWindow = new ModifyOrAddAstronauticsDeclareDetail();
                            htysInfoWindow.Visibility = Visibility.Collapsed;
                            htysInfoWindow.Visibility = Visibility.Visible;
                            AddUpdHtysInfoViewModel htysInfoViewModel = (AddUpdHtysInfoViewModel)htysInfoWindow.DataContext;
                            htysInfoWindow.ModificationState = WinModificationState.Addition;
                            htysInfoViewModel.EditEntity = ((htys_info)selectedEntity).Clone();
                            htysInfoViewModel.IsDeclare = IsDeclare;
                            htysInfoViewModel.InitData();
                            htysInfoViewModel.CurrentWindow = htysInfoWindow;
                            htysInfoViewModel.IsCopy = isCopy;
                            htysInfoWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            htysInfoWindow.ShowDialog();
                            break;

                        // Same sequence for htsk_info; the cast below requires selectedEntity to
                        // be an htsk_info.
                        case "htsk_info":
                            ModifyOrAddAstronauticsReceiptDetail htskInfoWindow = new ModifyOrAddAstronauticsReceiptDetail();
                            htskInfoWindow.Visibility = Visibility.Collapsed;
                            htskInfoWindow.Visibility = Visibility.Visible;
                            AddUpdHtskInfoViewModel htskInfoViewModel = (AddUpdHtskInfoViewModel)htskInfoWindow.DataContext;
                            htskInfoWindow.ModificationState = WinModificationState.Addition;
                            htskInfoViewModel.EditEntity = ((htsk_info)selectedEntity).Clone();
                            htskInfoViewModel.IsDeclare = IsDeclare;
                            htskInfoViewModel.InitData();
                            htskInfoViewModel.CurrentWindow = htskInfoWindow;
                            htskInfoViewModel.IsCopy = isCopy;
                            htskInfoWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            htskInfoWindow.ShowDialog();
                            break;

                        // Same sequence for kyqd_info, with its own window and view model.
                        case "kyqd_info":
                            ModifyOrAddPassengerTransportationClearing kyqdInfoWindow = new ModifyOrAddPassengerTransportationClearing();
                            kyqdInfoWindow.Visibility = Visibility.Collapsed;
                            kyqdInfoWindow.Visibility = Visibility.Visible;
                            AddUpdKyqdInfoViewModel kyqdInfoViewModel = (AddUpdKyqdInfoViewModel)kyqdInfoWindow.DataContext;
                            kyqdInfoWindow.ModificationState = WinModificationState.Addition;
                            kyqdInfoViewModel.EditEntity = ((kyqd_info)selectedEntity).Clone();
                            kyqdInfoViewModel.IsDeclare = IsDeclare;
                            kyqdInfoViewModel.InitData();
                            kyqdInfoViewModel.CurrentWindow = kyqdInfoWindow;
                            kyqdInfoViewModel.IsCopy = isCopy;
                            kyqdInfoWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            kyqdInfoWindow.ShowDialog();
                            break;

                        // Same sequence for tlhy_info, again opening in Addition mode with a
                        // cloned entity.
                        case "tlhy_info":
                            ModifyOrAddRailwayTransportationDetail tlhyInfoWindow = new ModifyOrAddRailwayTransportationDetail();
                            tlhyInfoWindow.Visibility = Visibility.Collapsed;
                            tlhyInfoWindow.Visibility = Visibility.Visible;
                            AddUpdTlhyInfoViewModel tlhyInfoViewModel = (AddUpdTlhyInfoViewModel)tlhyInfoWindow.DataContext;
                            tlhyInfoWindow.ModificationState = WinModificationState.Addition;
                            tlhyInfoViewModel.EditEntity = ((tlhy_info)selectedEntity).Clone();
                            tlhyInfoViewModel.IsDeclare = IsDeclare;
                            tlhyInfoViewModel.InitData();
                            tlhyInfoViewModel.CurrentWindow = tlhyInfoWindow;
                            tlhyInfoViewModel.IsCopy = isCopy;
                            tlhyInfoWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            tlhyInfoWindow.ShowDialog();
                            break;

                        // Same sequence for yfsj_sb under the PT version type.
                        case "yfsj_sb":
                            ModifyOrAddZeroTaxDeclareDetail yfsjSbWindow = new ModifyOrAddZeroTaxDeclareDetail();
                            yfsjSbWindow.Visibility = Visibility.Collapsed;
                            yfsjSbWindow.Visibility = Visibility.Visible;
                            AddUpdYfsjSbViewModel yfsjSbViewModel = (AddUpdYfsjSbViewModel)yfsjSbWindow.DataContext;
                            yfsjSbWindow.ModificationState = WinModificationState.Addition;
                            yfsjSbViewModel.EditEntity = ((yfsj_sb)selectedEntity).Clone();
                            yfsjSbViewModel.IsDeclare = IsDeclare;
                            yfsjSbViewModel.InitData();
                            yfsjSbViewModel.CurrentWindow = yfsjSbWindow;
                            yfsjSbViewModel.IsCopy = isCopy;
                            yfsjSbWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            yfsjSbWindow.ShowDialog();
                            break;

                        // Last PT case: syyk_sb follows the same build, configure and ShowDialog
                        // sequence.
                        case "syyk_sb":
                            ModifyOrAddZeroTaxReceiptDetail syykSbWindow = new ModifyOrAddZeroTaxReceiptDetail();
                            syykSbWindow.Visibility = Visibility.Collapsed;
                            syykSbWindow.Visibility = Visibility.Visible;
                            AddUpdSyykSbViewModel syykSbViewModel = (AddUpdSyykSbViewModel)syykSbWindow.DataContext;
                            syykSbWindow.ModificationState = WinModificationState.Addition;
                            syykSbViewModel.EditEntity = ((syyk_sb)selectedEntity).Clone();
                            syykSbViewModel.IsDeclare = IsDeclare;
                            syykSbViewModel.InitData();
                            syykSbViewModel.CurrentWindow = syykSbWindow;
                            syykSbViewModel.IsCopy = isCopy;
                            syykSbWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            syykSbWindow.ShowDialog();
                            break;

                        // A name with no case here opens nothing and shows no message, even though
                        // the entity already passed CheckSelectedEntity.
                        default:
                            break;
                    }
                }
                else
                {
                    // In non-PT versions only lsck_info and lsjh_info open a dialog. The eight PT
                    // names reach the default case and do nothing.
                    switch (EntityName)
                    {
                        // Same sequence as the PT cases, with the lsck_info window, view model and
                        // entity cast.
                        case "lsck_info":
                            ModifyOrAddZeroTaxExportDetail lsckInfoWindow = new ModifyOrAddZeroTaxExportDetail();
                            lsckInfoWindow.Visibility = Visibility.Collapsed;
                            lsckInfoWindow.Visibility = Visibility.Visible;
                            AddUpdLsckInfoViewModel lsckInfoViewModel = (AddUpdLsckInfoViewModel)lsckInfoWindow.DataContext;
                            lsckInfoWindow.ModificationState = WinModificationState.Addition;
                            lsckInfoViewModel.EditEntity = ((lsck_info)selectedEntity).Clone();
                            lsckInfoViewModel.IsDeclare = IsDeclare;
                            lsckInfoViewModel.InitData();
                            lsckInfoViewModel.CurrentWindow = lsckInfoWindow;
                            lsckInfoViewModel.IsCopy = isCopy;
                            lsckInfoWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            lsckInfoWindow.ShowDialog();
                            break;

                        // Same sequence for lsjh_info; its view model also receives IsDeclare and
                        // IsCopy after InitData has run.
                        case "lsjh_info":
                            ModifyOrAddZeroTaxImportDetail lsjhInfoWindow = new ModifyOrAddZeroTaxImportDetail();
                            lsjhInfoWindow.Visibility = Visibility.Collapsed;
                            lsjhInfoWindow.Visibility = Visibility.Visible;
                            AddUpdLsjhInfoViewModel lsjhInfoViewModel = (AddUpdLsjhInfoViewModel)lsjhInfoWindow.DataContext;
                            lsjhInfoWindow.ModificationState = WinModificationState.Addition;
                            lsjhInfoViewModel.EditEntity = ((lsjh_info)selectedEntity).Clone();
                            lsjhInfoViewModel.IsDeclare = IsDeclare;
                            lsjhInfoViewModel.InitData();
                            lsjhInfoViewModel.CurrentWindow = lsjhInfoWindow;
                            lsjhInfoViewModel.IsCopy = isCopy;
                            lsjhInfoWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                            lsjhInfoWindow.ShowDialog();
                            break;

                        // An unmatched name in the non-PT branch also returns without a dialog or
                        // a prompt.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are handed to CatchExceptionLog together with a fixed message
                // resource and are not rethrown, so callers cannot tell a failure from a normal
                // return.
                ETRIMPMessageBoxAssist.CatchExceptionLog(ex, UIErrorMessageResource.MSG_TaxableServicesViewModel_1);
            }
        }

        #endregion
    }
}
