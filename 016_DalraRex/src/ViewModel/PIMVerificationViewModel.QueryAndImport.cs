/*
 * Handles the toolbar actions of the verification list: opening the add or edit dialog, cancelling
 * report links for checked rows, running the data import dialog, and querying or refreshing. Each
 * action branches by comparing AsEntity's runtime type name with GetString entries, and casts rows
 * to the matching type: jlsb_info, jlck_info or jljk_info. Checked rows come from FVhOpLlfZf, and
 * editing falls back to SelectItem when nothing is checked. After a dialog closes or a
 * cancellation finishes, checkbox state is cleared and the table data is loaded again, so the grid
 * shows the changes.
 */
using ElraDor.WPFWindow;
using DalraRex.Model;
using Entities;
using Entities.SC.PIMVerificationEntities;
using ElraDor.Helper;
using TalviFen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;

namespace DalraRex.ViewModel
{
    public partial class PIMVerificationViewModel : ObservableObject
    {
        #region 新增&修改
        /// <summary>
        /// Picks the row to edit, then opens a modal dialog for AsEntity's type. That row's primary
        /// key is passed through LastKeyValue before Initial() runs. Checked rows in FVhOpLlfZf
        /// take priority over SelectItem, and only the first checked entry is used: with three rows
        /// checked, the dialog gets the first in enumeration order. If the type name matches none
        /// of the three branches, no dialog opens.
        /// </summary>
        private void AddOrUpdate()
        {
            try
            {
                ParentClass entity = null;
                WPF_ModifyOrAddVerificationApply addvfy = null;
                AddUpdJLSBViewModel jlsbVM = null;
                WPF_ModifyOrAddVerificationExportAdjust wmvex = null;
                AddUpdExportAjustViewModel ex = null;
                WPF_ModifyOrAddVerificationImportAdjust wmvim = null;
                AddUpdImportAdjustViewModel im = null;
                // With nothing selected and nothing checked, entity stays null, so LastKeyValue is
                // never assigned and the dialog gets no key.
                if (SelectItem == null && FVhOpLlfZf.Count == 0)
                {
                    entity = null;
                }
                else if (FVhOpLlfZf.Any())
                {
                    var vl = FVhOpLlfZf.First();
                    entity = vl.Value;
                }
                else
                {
                    entity = SelectItem;
                }

                // The cast to jlsb_info below depends on this type-name match; if the entity has
                // another runtime type, the cast throws and the catch at the end logs it.
                if (AsEntity.GetType().Name == GetString(18986))
                {
                    addvfy = new WPF_ModifyOrAddVerificationApply();
                    jlsbVM = new AddUpdJLSBViewModel();
                    addvfy.DataContext = jlsbVM;
                    addvfy.Visibility = Visibility.Visible;
                    // Owner is the active window, or null if no window is active; ShowDialog then
                    // blocks until the dialog is closed.
                    addvfy.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                    jlsbVM.ThisWin = addvfy;
                    if (entity != null)
                        jlsbVM.LastKeyValue = ((jlsb_info)entity).GetPrimaryKeyValue();
                    // Initial is called only after DataContext, ThisWin and LastKeyValue have been
                    // assigned.
                    jlsbVM.Initial();
                    addvfy.ShowDialog();
                }
                else if (AsEntity.GetType().Name == GetString(20118))
                {
                    wmvex = new WPF_ModifyOrAddVerificationExportAdjust();
                    ex = new AddUpdExportAjustViewModel();
                    wmvex.DataContext = ex;
                    wmvex.Visibility = Visibility.Visible;
                    wmvex.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                    ex.ThisWin = wmvex;
                    if (entity != null)
                        ex.LastKeyValue = ((jlck_info)entity).GetPrimaryKeyValue();
                    ex.Initial();
                    wmvex.ShowDialog();
                }
                else if (AsEntity.GetType().Name == GetString(20140))
                {
                    wmvim = new WPF_ModifyOrAddVerificationImportAdjust();
                    im = new AddUpdImportAdjustViewModel();
                    wmvim.DataContext = im;
                    wmvim.Visibility = Visibility.Visible;
                    wmvim.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                    im.ThisWin = wmvim;
                    if (entity != null)
                        im.LastKeyValue = ((jljk_info)entity).GetPrimaryKeyValue();
                    im.Initial();
                    wmvim.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch are logged, not shown, so a failed dialog just does not
                // appear.
                StaticFunction.RecordLogWPF(ex, GetString(1864));
            }
        }
        #endregion
        #region 查询
        /// <summary>
        /// The window argument is unused; every query restarts through QueryFromFirstPage(false).
        /// </summary>
        private void Query(MetroWindow c)
        {
            QueryFromFirstPage(false);
        }
        #endregion
        #region 取消已关联核报信息
        /// <summary>
        /// Runs in a fixed order: the report check for the application type, a required check for
        /// checked rows, per-report checks for the adjustment types, user confirmation, then
        /// CancelReportLink on a background task. Any check that fails returns before anything
        /// changes.
        /// </summary>
        private void ClearsGuanLian(MetroWindow c)
        {
            try
            {
                // For the verification-application entity, the check uses only _columnsDecalreItem.HeBaoNo,
                // not the checked rows. A positive count means the report blocks cancelling, so
                // the user gets a message and nothing is changed.
                if (AsEntity.GetType().Name == GetString(18986) && _columnsDecalreItem != null)
                {
                    var count = cHLOAgSETr.DelSql(GetString(1966),
                      _columnsDecalreItem.HeBaoNo, true, "", "", "");
                    if (count > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(c, GetString(15674),
                            ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Info, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                }
                // Checked rows are required from here on; with none, a warning is shown and the
                // method returns.
                if (FVhOpLlfZf == null || FVhOpLlfZf.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, GetString(15584),
                        ETRIMP_MessageBoxCaption.Warning);
                    return;
                }
                if (AsEntity.GetType().Name == GetString(20118))
                {
                    var lplist = new List<jlck_info>();
                    foreach (var item in FVhOpLlfZf.Values)
                    {
                        var lp = (jlck_info)item;
                        lplist.Add(lp);
                    }
                    // Grouping by HeBaoNo checks each distinct report number once. For example,
                    // five checked rows over two numbers make two DelSql calls. The first positive
                    // count shows the warning and ends the whole action.
                    var ck = lplist.GroupBy(x => x.HeBaoNo);
                    if (ck.ToList().Count > 0)
                    {
                        foreach (var xt in ck.ToList())
                        {
                            var count = cHLOAgSETr.DelSql(GetString(16296),
                           xt.Key, true, "", "", "");
                            if (count > 0)
                            {
                                ETRIMP_MessageBoxWPF.Show(c, GetString(15674),
                                    ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Info, ETRIMP_MessageBoxButtons.OK);
                                return;
                            }
                        }
                    }
                }
                else if (AsEntity.GetType().Name == GetString(20140))
                {
                    // Same per-report check for import adjustments, using a different GetString
                    // query key.
                    var lplist = new List<jljk_info>();
                    foreach (var item in FVhOpLlfZf.Values)
                    {
                        var lp = (jljk_info)item;
                        lplist.Add(lp);
                    }
                    var jk = lplist.GroupBy(x => x.HeBaoNo);
                    if (jk.ToList().Count > 0)
                    {
                        foreach (var xt in jk.ToList())
                        {
                            var count = cHLOAgSETr.DelSql(GetString(20836),
                           xt.Key, true, "", "", "");
                            if (count > 0)
                            {
                                ETRIMP_MessageBoxWPF.Show(c, GetString(15674),
                                    ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Info, ETRIMP_MessageBoxButtons.OK);
                                return;
                            }
                        }
                    }
                }
                // The confirmation text puts the number of checked rows between two message parts.
                var str = GetString(15754) + (FVhOpLlfZf.Count()).ToString() +
                 GetString(15772);
                if (ETRIMP_MessageBoxWPF.Show(null,
                    str, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel) == true)
                {
                    // Runs on a pool task so the dialog returns at once; WaitImg is changed
                    // through the dispatcher before and after the work.
                    Task.Factory.StartNew(() =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = true; }), new object[0]);
                        Thread.Sleep(80);
                        // If CancelReportLink fails, the error is logged and the steps after it
                        // still run: WaitImg is cleared and the table is reloaded.
                        try
                        {
                            CancelReportLink();
                        }
                        catch (Exception err)
                        {
                            StaticFunction.RecordLogWPF(err, GetString(1864));
                        }
                        Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }), new object[0]);
                        // ClearCheckBox and GetTableData run on the task itself, after the
                        // dispatcher has reset WaitImg.
                        ClearCheckBox();
                        GetTableData();
                    });
                }
            }
            catch (Exception ex)
            {
                StaticFunction.RecordLogWPF(ex, GetString(1864));
            }
        }
        #endregion
        #region 数据导入
        /// <summary>
        /// c is the command parameter. Only when it equals GetString(21554) is DataImportVisibility
        /// set to Visible; otherwise the view model keeps its own value. The view model is read
        /// from the window's DataContext and gets the entity type name in LForigin.
        /// </summary>
        private void DataImports(object c)
        {
            WPF_DataImport import = new WPF_DataImport();
            DataImportViewModel im = (DataImportViewModel)import.DataContext;
            im.LForigin = AsEntity.GetType().Name;
            im.ThisWindow = import;
            if (GetString(21554).Equals(c))
            {
                im.DataImportVisibility = Visibility.Visible;
            }
            import.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            import.ShowDialog();
            // After the modal import closes, checks are cleared and the table reloads from page 1,
            // whether or not anything was imported.
            ClearCheckBox();
            PageCurrent = 1;
            GetTableData();
        }
        #endregion
        #region 刷新
        /// <summary>
        /// Delegates to RefreshRows and keeps the current page, unlike Query and DataImports.
        /// </summary>
        private void Refresh()
        {
            RefreshRows();
        }
        #endregion
    }
}
