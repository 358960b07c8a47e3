/*
 * Opens the add-or-edit dialog for the current detail grid and, in one mode, reloads the column
 * list afterwards. DetailModifyOrAddHandler first picks the row to edit. It then chooses a dialog
 * window from GlobalSystemParam.CurrentSBVersionType and the EntityName string, hands the row's
 * ysxmbh key to the window's view model, and shows the window modally. Each branch prepares its
 * view model in the same order: key, BindParameter, InitData, SetWindow, owner, ShowDialog. Only
 * in the non-报关 mode does a true dialog result replace ColumnsDecalre with data fetched through
 * _dataBizLogic.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using TorvoNix;
using ElraDor.Helper;
using Entities;
using DetailEntities;
using DetailEntities.SC;
using DetailEntities.WM;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 应税劳务
    /// </summary>
    public partial class TaxableServicesViewModel : ObservableObject
    {
        #region	新增，修改

        /// <summary>
        /// 新增，修改
        /// </summary>
        private void DetailModifyOrAddHandler()
        {
            // Wraps the whole flow, so a failed cast, a failing InitData or a failing data call
            // all end in the single catch below instead of propagating to the caller.
            try
            {
                // Declared as the common base type so that each branch below can cast it to its
                // own entity type.
                Selected selected;
                // The first entry of checkedRows takes priority over SelectItem. When both are
                // empty, selected stays null and the dialog opens with no key, which is the add
                // case.
                if (SelectItem == null && checkedRows.Count == 0)
                {
                    selected = null;
                }
                else
                {
                    // SelectItem is used only when checkedRows is empty. If it holds entries,
                    // SelectItem is ignored, even when it is not null.
                    if (checkedRows.Any())
                    {
                        var first = checkedRows.First();
                        // checkedRows yields key/value pairs here; the row object is the Value,
                        // and the pair's key is not used.
                        selected = first.Value;
                    }
                    else
                    {
                        selected = SelectItem;
                    }
                }

                // Stays null if no branch matches EntityName, in which case no window opens and
                // the refresh at the end is skipped.
                bool? dialogResult = null;
                var rkey = ImportanceCommanCollectionItem;
                var index = ImportanceCommanCollectionIndex;

                // Chooses between two fixed sets of entity names: the SC names in 报关 mode and the
                // WM names otherwise. An SC name outside 报关 mode, or a WM name inside it, opens
                // nothing.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.报关)
                {
                    // EntityName is compared by exact, case-sensitive string equality, so it must
                    // match one of these literals character for character.
                    if (EntityName == "SC.gjys_sb")
                    {
                        //个、转让旧房
                        ModifyOrAddITDeclare modify = new ModifyOrAddITDeclare();
                        // Each branch sets DetailVisibility to Visible before the view model is
                        // prepared, whether or not a row was selected.
                        modify.DetailVisibility = Visibility.Visible;
                        // The cast assumes the window's DataContext is exactly this view model
                        // type; if it is not, an InvalidCastException reaches the catch and no
                        // dialog is shown.
                        AddUpdGjysSbViewModel context = (AddUpdGjysSbViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            // selected must really be a gjys_sb here; a row of another type throws
                            // InvalidCastException before the window opens. Its ysxmbh value
                            // becomes the view model's LastKeyValue.
                            context.LastKeyValue = ((gjys_sb)selected).ysxmbh;
                        }

                        // The key is assigned before BindParameter and InitData, so both calls run
                        // with LastKeyValue already in place; IsDeclare is passed through
                        // unchanged.
                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        // Uses whichever application window is currently active as the owner; when
                        // none is active, FirstOrDefault yields null and the dialog opens without
                        // an owner.
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        // ShowDialog blocks until the window closes and returns a nullable bool,
                        // which is kept in dialogResult.
                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "SC.hkys_info")
                    {
                        //海空
                        ModifyOrAddATLiquidationIncome modify = new ModifyOrAddATLiquidationIncome();
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdHkysInfoViewModel context = (AddUpdHkysInfoViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((hkys_info)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "SC.htys_info")
                    {
                        //货物
                        ModifyOrAddAstronauticsDeclareDetail modify = new ModifyOrAddAstronauticsDeclareDetail();
                        // Follows the same sequence as the branches above, with
                        // AddUpdHtysInfoViewModel and htys_info. A new EntityName needs its own
                        // branch in this pattern, since unmatched names fall through without any
                        // message.
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdHtysInfoViewModel context = (AddUpdHtysInfoViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((htys_info)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "SC.htsk_info")
                    {
                        //航天 接受
                        ModifyOrAddAstronauticsReceiptDetail modify = new ModifyOrAddAstronauticsReceiptDetail();
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdHtskInfoViewModel context = (AddUpdHtskInfoViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((htsk_info)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "SC.kyqd_info")
                    {
                        //星内-客运-清单
                        ModifyOrAddPassengerTransportationClearing modify = new ModifyOrAddPassengerTransportationClearing();
                        // Here the selected row is cast to kyqd_info, so the checked row or
                        // SelectItem must come from a grid of that entity.
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdKyqdInfoViewModel context = (AddUpdKyqdInfoViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((kyqd_info)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "SC.tlhy_info")
                    {
                        //铁路运输
                        ModifyOrAddRailwayTransportationDetail modify = new ModifyOrAddRailwayTransportationDetail();
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdTlhyInfoViewModel context = (AddUpdTlhyInfoViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((tlhy_info)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "SC.yfsj_sb")
                    {
                        //预缴
                        ModifyOrAddZeroTaxDeclareDetail modify = new ModifyOrAddZeroTaxDeclareDetail();
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdYfsjSbViewModel context = (AddUpdYfsjSbViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((yfsj_sb)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "SC.syyk_sb")
                    {
                        //扣除
                        ModifyOrAddZeroTaxReceiptDetail modify = new ModifyOrAddZeroTaxReceiptDetail();
                        // This is the last 报关 branch. In this mode dialogResult is not read again
                        // after the window closes, so no column reload follows.
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdSyykSbViewModel context = (AddUpdSyykSbViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((syyk_sb)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                }
                else
                {
                    // Outside 报关 mode only these two WM entity names are handled; both use the
                    // same key handoff as the SC branches.
                    if (EntityName == "WM.lsck_info")
                    {
                        //零售出口
                        ModifyOrAddZeroTaxExportDetail modify = new ModifyOrAddZeroTaxExportDetail();
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdLsckInfoViewModel context = (AddUpdLsckInfoViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            // A selected row that is not an lsck_info throws here, which skips
                            // both ShowDialog and the reload below.
                            context.LastKeyValue = ((lsck_info)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        dialogResult = modify.ShowDialog();
                    }
                    else if (EntityName == "WM.lsjh_info")
                    {
                        //零售
                        ModifyOrAddZeroTaxImportDetail modify = new ModifyOrAddZeroTaxImportDetail();
                        modify.DetailVisibility = Visibility.Visible;
                        AddUpdLsjhInfoViewModel context = (AddUpdLsjhInfoViewModel)modify.DataContext;

                        if (selected != null)
                        {
                            context.LastKeyValue = ((lsjh_info)selected).ysxmbh;
                        }

                        context.BindParameter(IsDeclare);
                        context.InitData();
                        context.SetWindow(modify);
                        modify.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

                        // In this mode the result drives the column reload that follows.
                        dialogResult = modify.ShowDialog();
                    }

                    // Runs only when the dialog returned true. A false result, for example from
                    // closing the window without confirming, or a null result when neither WM name
                    // matched, leaves ColumnsDecalre as it was.
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        //获取最新数据库中所有重要程度代码列
                        //IsDeclare:申报表体true 申报清单false
                        ColumnsDecalre = new ObservableCollection<ColumnTemp>(_dataBizLogic.GetLsDeclare_WM<ColumnTemp>(IsDeclare));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from row selection, casting, window setup, ShowDialog or the
                // reload ends here. The method then returns without rethrowing, so callers never
                // see the failure.
                ex.Handler("新增，修改");
            }
        }

        #endregion

    }
}
