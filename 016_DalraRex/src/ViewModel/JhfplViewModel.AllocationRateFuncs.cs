/*
 * Command handlers for an allocation-rate screen with two tabs, BA and BG. What gets edited,
 * exported or saved depends on the current selection: the focused rows SelectItem and
 * SelectItemFeedBack, and the checked-row dictionary selectedRows. The chosen entity's full
 * runtime type name, compared with Constant.EntFPLBA or Constant.EntFPLBG, then picks the
 * permission query, the dialog, the export title and the footer totals. Export and template
 * download both describe the grid as a header-only DataTable built from DeclarationColumns and
 * hand it to a modal dialog's view model. Tab switches and the clear commands reset state and then
 * call QueryData or GetTableData to reload.
 */
using static ETRIMP_Common.CommonFunctions;
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.ResourceDic;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using TalviFen;
using DalraRex.Model;
using Entities.SC.PIMVerificationEntities;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    public partial class JhfplViewModel : ObservableObject
    {
        #region FUNCS

        /// <summary>
        /// 保存计划分配率
        /// </summary>
        /// <param name="obj"></param>
        void SaveFPLDsataFunc(bool obj)
        {
            #region
            // Filled from the selection in a fixed order of precedence below; it can still end up
            // null, which the check before the switch catches.
            Entities.ParentClass asEntity = null;
            // At least one of the focused row, the focused feedback row or a checked row must
            // exist, otherwise the user is prompted and nothing opens.
            if (SelectItem == null && SelectItemFeedBack == null && selectedRows.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Constant.PleaseSelectData, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            if (SelectItem != null)
            {
                // With a focused main row, the tab decides: the BA tab edits SelectItem, while any
                // other tab edits SelectItemFeedBack, even if that one is null.
                if (SelectTag.Equals(FplType.FPLBA.ToString()))
                {
                    asEntity = SelectItem;
                }
                else
                {
                    asEntity = SelectItemFeedBack;
                }
            }
            else
            {
                // Without a focused main row, the first entry enumerated from selectedRows wins
                // over SelectItemFeedBack.
                asEntity = selectedRows.Count > 0 ? selectedRows.First().Value : SelectItemFeedBack;
            }

            if (asEntity == null) return;
            // Type.ToString() yields the namespace-qualified name, so the constants must hold full
            // names; a type matching neither case does nothing.
            switch (asEntity.GetType().ToString())
            {
                case Constant.EntFPLBA:
                    // Two permission counts run in sequence with the same query, differing only in
                    // the boolean argument: a count above zero with false shows NoSavePermission,
                    // and only when it is zero is the true variant checked for NoEditPermission.
                    if (_bizLogic.checkSbInfoCount(Constant.CheckPermissionSql, GetPropertyValue(baSbYm), false, "", "", "") > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Constant.NoSavePermission, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    if (_bizLogic.checkSbInfoCount(Constant.CheckPermissionSql, GetPropertyValue(baSbYm), true, "", "", "") > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Constant.NoEditPermission, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    else
                    {
                        //有权限后，显示窗体
                        var ModifyOrAddPlanningAssignmentRateBAWindow = new WPF_ModifyOrAddPlanningAssignmentRateBA();
                        // The dialog gets its view model as DataContext and a ThisWin
                        // back-reference before Initial() runs; DataEntity is the result of
                        // Clone() on the chosen row, not the grid row itself.
                        ModifyOrAddPlanningAssignmentRateBAVM modifyOrAddPlanningAssignmentRateBAVM = new ModifyOrAddPlanningAssignmentRateBAVM();
                        ModifyOrAddPlanningAssignmentRateBAWindow.DataContext = modifyOrAddPlanningAssignmentRateBAVM;
                        ModifyOrAddPlanningAssignmentRateBAWindow.ButtonVisibility = Visibility.Visible;
                        // Owner is whichever application window is currently active; if none is
                        // active this is null and the dialog opens without an owner.
                        ModifyOrAddPlanningAssignmentRateBAWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        ModifyOrAddPlanningAssignmentRateBAWindow.ModificationState = WinModificationState.Add;
                        modifyOrAddPlanningAssignmentRateBAVM.ThisWin = ModifyOrAddPlanningAssignmentRateBAWindow;
                        modifyOrAddPlanningAssignmentRateBAVM.DataEntity = ((jlba_info)asEntity).Clone();
                        modifyOrAddPlanningAssignmentRateBAVM.Initial();
                        // IsAdd is assigned only after Initial() has returned, so Initial() runs
                        // with the view model's prior IsAdd value.
                        modifyOrAddPlanningAssignmentRateBAVM.IsAdd = obj;
                        // ShowDialog blocks this handler until the dialog closes.
                        ModifyOrAddPlanningAssignmentRateBAWindow.ShowDialog();
                    }
                    break;
                // The BG branch uses CheckPermissionSqlBG, the BG dialog and view model, and casts
                // the entity to jlbg_info; otherwise it follows the same sequence as BA.
                case Constant.EntFPLBG:
                    if (_bizLogic.checkSbInfoCount(Constant.CheckPermissionSqlBG, GetPropertyValue(baSbYm), false, "", "", "") > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Constant.NoSavePermission, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    if (_bizLogic.checkSbInfoCount(Constant.CheckPermissionSqlBG, GetPropertyValue(bgSbYm), true, "", "", "") > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Constant.NoEditPermission, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    else
                    {
                        //有权限后，显示窗体
                        var modifyOrAddPlanningAssignmentRateBGWindow = new WPF_ModifyOrAddPlanningAssignmentRateBG();
                        ModifyOrAddPlanningAssignmentRateBGVM modifyOrAddPlanningAssignmentRateBGVM = new ModifyOrAddPlanningAssignmentRateBGVM();
                        modifyOrAddPlanningAssignmentRateBGWindow.DataContext = modifyOrAddPlanningAssignmentRateBGVM;
                        modifyOrAddPlanningAssignmentRateBGWindow.ButtonVisibility = Visibility.Visible;
                        modifyOrAddPlanningAssignmentRateBGWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                        modifyOrAddPlanningAssignmentRateBGWindow.ModificationState = WinModificationState.Add;
                        modifyOrAddPlanningAssignmentRateBGVM.ThisWin = modifyOrAddPlanningAssignmentRateBGWindow;
                        modifyOrAddPlanningAssignmentRateBGVM.DataEntity = ((jlbg_info)asEntity).Clone();
                        modifyOrAddPlanningAssignmentRateBGVM.Initial();
                        modifyOrAddPlanningAssignmentRateBGVM.IsAdd = obj;
                        modifyOrAddPlanningAssignmentRateBGWindow.ShowDialog();
                    }
                    break;
            }
            #endregion
        }
        /// <summary>
        /// 批量保存选中数据
        /// </summary>
        void SaveFPLDsataFuncs()
        {
            // Builds one statement per checked row by joining Constant fragments with AsEntity's
            // full type name, the row's ToString() and its dictionary key; two checked rows give
            // two strings, and with none checked an empty list is still passed on.
            var lstSqlPar = new List<string>();
            foreach (var item in selectedRows)
            {
                lstSqlPar.Add(Constant.SqlParM + AsEntity.GetType().ToString() + Constant.SqlParN + item.Value.ToString() + Constant.SqlParX + item.Key + Constant.SqlParF);
            }
            // All statements go to the business layer in a single UserDefineExecute call.
            _bizLogic.UserDefineExecute(lstSqlPar);
        }
        /// <summary>
        /// 计划分配导出
        /// </summary>
        void FPLDaoChuFunc()
        {
            try
            {
                // Only checked rows are exported, not the whole grid, so an empty or null
                // selectedRows stops here with a prompt.
                if (selectedRows == null || selectedRows.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Constant.NoExportData, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                WPF_DataExport winConfig = new WPF_DataExport();
                winConfig.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);

                // The table carries no rows, only column names (DeclarationColumns keys) and
                // captions (values); for example keys CJ_XH, IsCheck, A, B give columns A and B.
                DataTable dataCol = new DataTable();
                
                foreach (var columns in DeclarationColumns)
                {
                    if (columns.Key.Equals(Constant.CJ_XH)) continue;
                    if (columns.Key.Equals(Constant.IsCheck)) continue;
                    DataColumn sourceColumn = new DataColumn();
                    sourceColumn.ColumnName = columns.Key;
                    sourceColumn.Caption = columns.Value;
                    dataCol.Columns.Add(sourceColumn);
                }

                // Dispatch follows AsEntity, the current tab's entity, rather than the checked
                // rows' type; for any other type the dialog still opens but its view model is
                // never configured.
                switch (AsEntity.GetType().ToString())
                {
                    // BA and BG differ in the title argument and footer totals: BG's
                    // GetTabletSummary list is empty, so its export has no summed columns.
                    case Constant.EntFPLBA:
                        (winConfig.DataContext as DataExportViewModel).WPF_DataExport(new ObservableCollection<Entities.ParentClass>(selectedRows.Values.ToList()), dataCol, true, "F41000", EntityAttribute, GetTabletSummary(Constant.EntFPLBA), null);
                        break;
                    case Constant.EntFPLBG:
                        (winConfig.DataContext as DataExportViewModel).WPF_DataExport(new ObservableCollection<Entities.ParentClass>(selectedRows.Values.ToList()), dataCol, true, "F31000", EntityAttribute, GetTabletSummary(Constant.EntFPLBG), null);
                        break;
                }
                winConfig.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the dialog is logged under ErrorTitle
                // instead of reaching the command binding.
                LogError(ex, Constant.ErrorTitle);
            }
        }
        /// <summary>
        /// 模板下载
        /// </summary>
        void FPLDaoBanFunc()
        {
            try
            {
                // Uses the same column layout as export, but no data rows are needed; only the BA
                // entity configures the template, so on BG the dialog opens unconfigured.
                WPF_DownloadTemplate winConfig = new WPF_DownloadTemplate();
                winConfig.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                DataTable dataCol = new DataTable();
                foreach (var columns in DeclarationColumns)
                {
                    if (columns.Key.Equals(Constant.CJ_XH)) continue;
                    if (columns.Key.Equals(Constant.IsCheck)) continue;
                    DataColumn sourceColumn = new DataColumn();
                    sourceColumn.ColumnName = columns.Key;
                    sourceColumn.Caption = columns.Value;
                    dataCol.Columns.Add(sourceColumn);
                }
                switch (AsEntity.GetType().ToString())    //判断模板类型
                {
                    case Constant.EntFPLBA:
                        (winConfig.DataContext as DownloadTemplateViewModel).DownloadTemplate(dataCol, false, "F41000", EntityAttribute, GetTabletSummary(Constant.EntFPLBA));
                        break;
                }
                winConfig.ShowDialog();
            }
            catch (Exception ex)
            {
                LogError(ex, Constant.ErrorTitle);
            }
        }
        /// <summary>
        /// 表尾总和
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        List<string> GetTabletSummary(string entityName)
        {
            // Returns the column keys to total in the table footer: BA gives a one-item list
            // holding CL_BBSL, and every other name, BG included, gives a new empty list.
            switch (entityName)
            {
                case Constant.EntFPLBA:
                    return new List<string> { Constant.CL_BBSL };
                default:
                    return new List<string>();
            }
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="obj"></param>
        void SummaryFuncs(object obj)
        {
            // The command parameter is ignored; this only reruns the query.
            QueryData();
        }

        /// <summary>
        ///  TAB切换事件
        /// </summary>
        /// <param name="param"></param>
        void ChangeTabSelectFuncs(ExCommandParameter param)
        {
            // The cast assumes the command is bound to a SelectionChanged event and throws
            // InvalidCastException otherwise.
            SelectionChangedEventArgs e = (SelectionChangedEventArgs)param.EventArgs;
            // SelectionChanged bubbles up from child selectors such as grids and combo boxes
            // inside the tabs, so only changes raised by the TabControl itself switch the entity.
            if (e.OriginalSource.GetType() == typeof(TabControl))
            {
                // A tag matching neither enum name leaves the entity name unchanged, but the table
                // is still reloaded.
                if (SelectTag.Equals(FplType.FPLBA.ToString()))
                {
                    GetEntityName(Constant.EntFPLBA);
                }
                else if (SelectTag.Equals(FplType.FPLBG.ToString()))
                {
                    GetEntityName(Constant.EntFPLBG);
                }
                GetTableData();
            }
        }
        /// <summary>
        /// 清空列表
        /// </summary>
        void ClearDGFPLDataFunc()
        {
            // Check boxes are cleared before the rows are removed, and QueryData then repopulates
            // the collection; without column definitions nothing happens.
            if (ColumnsDecalreItem != null)
            {
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
        }
        /// <summary>
        /// 清空实际分配列表
        /// </summary>
        void ClearDGFPLDataFuncs()
        {
            // Same sequence for the feedback collection, guarded by the second tab's column
            // definitions.
            if (ColumnsTab2DecalreItem != null)
            {
                ClearCheckBox();
                RealAllocationFeedBackCollection.Clear();
                QueryData();
            }
        }
        /// <summary>
        /// 全选功能
        /// </summary>
        void ChooseCbFPLDataFunc()
        {
            // Applies the declarations tab's header check state to all of its rows.
            IfAllSelectMethod(IsAllSelected);
        }
        /// <summary>
        /// 全选功能
        /// </summary>
        void ChooseCbFPLDataFuncs()
        {
            // Applies the BG tab's header check state, IsAllbgSelected, through the same helper.
            IfAllSelectMethod(IsAllbgSelected);
        }
        #endregion
    }
}
