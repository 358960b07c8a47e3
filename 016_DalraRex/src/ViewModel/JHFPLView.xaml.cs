/*
 * Handles the user actions of a view model that serves two record kinds, jlba_info and jlbg_info,
 * and picks the kind from the runtime type name of AsEntity. The shared state is selectedRows
 * (checked rows), SelectItem, SelectItemFeedBack, SelectTag and AsEntity. This state decides which
 * record an edit dialog receives and which rows are deleted. Deletion first runs server-side count
 * checks and asks for confirmation, then continues on a background task. That task switches
 * WaitImg through the UI dispatcher, then clears the checkboxes and reloads the table.
 */
using static ElraDor.WPFWindow.ETRIMP_MessageBoxWPF;
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro;
using MahApps.Metro.Controls;
using ElraDor.Helper;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json.Linq;
using Entities;
using Entities.SC.PIMVerificationEntities;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 此文档定义的类库对应[进口料件结转核销] 视图模型
    /// </summary>
    /// <Content>
    /// 视图模型中定义"进口料件结转核销"界面所需的包含了界面属性、数据属性、
    ///     方法、交互命令的实现
    /// </Content>
    public partial class JhfplViewModel : ObservableObject
    {
        #region 自定义方法
        /// <summary>
        /// 进入进口料件成品结转核销暨延期；
        /// 进入进口料件料件结转核销暨延期
        /// </summary>
        void ModifyJHFP()
        {
            try
            {
                // Checked rows take precedence over the single selection, and SelectTag then
                // chooses between the two selection properties. When nothing is selected or
                // checked, p stays null and the dialog opens without a LastKeyValue.
                ParentClass p = null;
                if (SelectItem == null && SelectItemFeedBack == null && selectedRows.Count == 0)
                {
                    p = null;
                }
                else if (selectedRows.Any())
                {
                    // Only the first checked entry in enumeration order is passed on. With three
                    // rows checked, only that one reaches the dialog.
                    KeyValuePair<string, ParentClass> firstItem = selectedRows.First();
                    p = firstItem.Value;
                }
                else if (SelectTag.Equals(FplType.FPLBA.ToString()))
                {
                    p = SelectItem;
                }
                else
                {
                    p = SelectItemFeedBack;
                }
                // The dialog is chosen by a substring of the full type name. If the name contains
                // neither marker, nothing opens.
                string typeName = AsEntity.GetType().ToString();
                if (typeName == null)
                {
                    return;
                }
                if (typeName.Contains("jlba_info"))
                {
                    WPF_ModifyOrAddPlanningAssignmentRateBA baWindow = new WPF_ModifyOrAddPlanningAssignmentRateBA();
                    ModifyOrAddPlanningAssignmentRateBAVM baViewModel = new ModifyOrAddPlanningAssignmentRateBAVM();
                    baWindow.DataContext = baViewModel;
                    baWindow.ButtonVisibility = System.Windows.Visibility.Visible;
                    // Owner is the currently active window, and it is null if no window is active.
                    baWindow.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                    baViewModel.ThisWin = baWindow;
                    if (p != null)
                    {
                        // The cast assumes the chosen row is a jlba_info. Any other type throws
                        // here and is reported by the catch below.
                        baViewModel.LastKeyValue = ((jlba_info)p).GetPrimaryKeyValue();
                    }
                    // Initial runs after LastKeyValue is set, so it can see the key of the chosen
                    // record.
                    baViewModel.Initial();
                    baWindow.ShowDialog();
                }
                else if (typeName.Contains("jlbg_info"))
                {
                    WPF_ModifyOrAddPlanningAssignmentRateBG bgWindow = new WPF_ModifyOrAddPlanningAssignmentRateBG();
                    ModifyOrAddPlanningAssignmentRateBGVM bgViewModel = new ModifyOrAddPlanningAssignmentRateBGVM();
                    bgWindow.DataContext = bgViewModel;
                    bgWindow.ButtonVisibility = System.Windows.Visibility.Visible;
                    bgWindow.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                    bgViewModel.ThisWin = bgWindow;
                    if (p != null)
                    {
                        // Same cast assumption as the jlba_info branch, here for jlbg_info.
                        bgViewModel.LastKeyValue = ((jlbg_info)p).GetPrimaryKeyValue();
                    }
                    bgViewModel.Initial();
                    bgWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex, "修改页面异常");
            }
        }

        /// <summary>
        /// The window argument is not used. This path calls SaveFPLDsataFunc with false, while a
        /// double-click on a row passes true.
        /// </summary>
        void ShowBusy(MetroWindow c)
        {
            try
            {
                SaveFPLDsataFunc(false);
            }
            catch (Exception ex)
            {
                ShowException(ex, "操作异常");
            }
        }

        /// <summary>
        /// 清空进口料件成品结转核销暨延期的数据；
        /// 清空进口料件料件结转核销暨延期的数据
        /// </summary>
        void ClearJHFP(MetroWindow c)
        {
            string strDelete = "";
            bool? blnFlagComfirm;
            try
            {
                // Four blocking checks run in order: the true-flag count ("validation not passed")
                // comes before the false-flag count ("has related records"). Each check runs only
                // for the matching type and only when its month value (baSbYm or bgSbYm) is
                // non-null. Any count above zero stops the delete.
                if (AsEntity.GetType().ToString().Contains("jlba_info") && baSbYm != null
                    && _bizLogic.checkSbInfoCount("FPLBA", baSbYm.ToString(), true, "", "", "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(c, "数据校验未通过，不能删除", ETRIMP_MessageBoxCaption.Information,
                       ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (AsEntity.GetType().ToString().Contains("jlbg_info") && bgSbYm != null
                    && _bizLogic.checkSbInfoCount("FPLBG", bgSbYm.ToString(), true, "", "", "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(c, "数据校验未通过，不能删除", ETRIMP_MessageBoxCaption.Information,
                       ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (AsEntity.GetType().ToString().Contains("jlba_info") && baSbYm != null
                    && _bizLogic.checkSbInfoCount("FPLBA", baSbYm.ToString(), false, "", "", "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(c, "数据存在关联记录，不能删除", ETRIMP_MessageBoxCaption.Information,
                       ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (AsEntity.GetType().ToString().Contains("jlbg_info") && bgSbYm != null
                    && _bizLogic.checkSbInfoCount("FPLBG", bgSbYm.ToString(), false, "", "", "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(c, "数据存在关联记录，不能删除", ETRIMP_MessageBoxCaption.Information,
                       ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // Checked rows are verified only after the server checks, so those checks run even
                // when nothing is ticked.
                if (selectedRows == null || selectedRows.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请勾选需要删除的项", ETRIMP_MessageBoxCaption.Information,
                    ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // For example, with 2 rows checked the prompt shows ['2'].
                strDelete = "确定要删除勾选的['" + selectedRows.Count().ToString() + "']单";
                blnFlagComfirm = ETRIMP_MessageBoxWPF.Show(null, strDelete, ETRIMP_MessageBoxCaption.Information,
                   ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                // A null dialog result counts as No, so the delete goes ahead only on an explicit
                // Yes.
                if (blnFlagComfirm.GetValueOrDefault() == true)
                {
                    // The delete is not awaited. Exceptions thrown inside DeleteCheckedData are
                    // not caught by the catch below.
                    Task.Factory.StartNew(DeleteCheckedData);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex, "清空异常");
            }
        }

        /// <summary>
        /// 后台删除勾选的数据并刷新表格
        /// </summary>
        void DeleteCheckedData()
        {
            // Invoke blocks until the UI thread has set WaitImg, so the indicator is on before the
            // 80 ms pause and the deletion start.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true), new object[0]);
            Thread.Sleep(80);
            DeleteCheckedRows();
            // The indicator is turned off before ClearCheckBox and GetTableData run. Both of those
            // still run on this background thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false), new object[0]);
            ClearCheckBox();
            GetTableData();
        }

        /// <summary>
        /// 双击表格行
        /// </summary>
        void GetMouseClick(ExCommandParameter c)
        {
            try
            {
                // The cast assumes the command was bound to a mouse button event.
                MouseButtonEventArgs e = (MouseButtonEventArgs)c.EventArgs;
                if (e.ChangedButton != MouseButton.Left)
                    return;
                // Walks up the visual tree from the clicked element. Reaching a CheckBox first
                // ends the walk, so ticking a row does not open it. Reaching a DataGridRow opens
                // the record. Clicks elsewhere, such as on headers, climb to the root and do
                // nothing.
                DependencyObject element = e.OriginalSource as DependencyObject;
                while (element != null)
                {
                    if (element is CheckBox)
                        return;
                    if (element is DataGridRow)
                    {
                        // Sender must be the DataGrid itself. The record opens only while the grid
                        // has a selected item.
                        if (((DataGrid)c.Sender).SelectedItem != null)
                        {
                            SaveFPLDsataFunc(true);
                        }
                        return;
                    }
                    element = VisualTreeHelper.GetParent(element);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex, "双击查看异常");
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        void Print()
        {
            // The print window's DataContext is assumed to be a PrintingOptionsVM.
            WPF_Print printWindow = new WPF_Print();
            printWindow.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            ((PrintingOptionsVM)printWindow.DataContext).Visibility = System.Windows.Visibility.Collapsed;
            // The column set is passed as its string form, and only when ColumnsDecalreItem is
            // set. Otherwise the print options keep their own columns.
            if (ColumnsDecalreItem != null)
            {
                ((PrintingOptionsVM)printWindow.DataContext).SetColumns(ColumnsDecalreItem.ToString());
            }
            printWindow.ShowDialog();
        }

        /// <summary>
        /// 读入
        /// </summary>
        void ReadIn(Window c)
        {
            WPF_ReadIn readInWindow = new WPF_ReadIn();
            readInWindow.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            // IndexOfFeedBack is set on the shared ReadInFeedBackViewModel instance: 3 for FPLBA
            // and 4 for FPLBG. Any other tag leaves the previous value in place.
            if (SelectTag.Equals(FplType.FPLBA.ToString()))
            {
                ReadInFeedBackViewModel.instance.IndexOfFeedBack = 3;
            }
            else if (SelectTag.Equals(FplType.FPLBG.ToString()))
            {
                ReadInFeedBackViewModel.instance.IndexOfFeedBack = 4;
            }
            readInWindow.ShowDialog();
        }

        #endregion
    }
}
