/*
 * Runs the main-screen button actions of the invoice list. Each action reads the current selection
 * in SelectedDC, opens a modal dialog owned by the active window, and afterwards reloads the list
 * with QueryData(false) and resets the row checkboxes with ClearCheckBox. WxTuiSongClick and
 * InitSelect do not read the selection. Every action except GdClick catches exceptions and shows
 * them in a message box titled after the action. GdClick asks for confirmation, runs ExeGd on a
 * background task and refreshes in a continuation.
 */
using Entities;
using ETRIMP_ControlLibrary.UserControls;
using ElraDor.WPFWindow;
using CylaVio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.WPFControl;
using Entities.InvoiceEntities;
using System.Threading.Tasks;
using LannoRel.Model;
namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 微信推送
        /// </summary>
        void WxTuiSongClick()
        {
            try
            {
                WPF_GBClientMatch sgn = new WPF_GBClientMatch();
                // The owner is the first window GetHideWindow reports as active. If no window is
                // active, FirstOrDefault yields null and the dialog opens without an owner.
                sgn.Owner = GetHideWindow.GetWindows().Cast<Window>().FirstOrDefault(b => b.IsActive);
                sgn.ShowDialog();
                // ShowDialog blocks until the dialog closes, so the refresh runs after it closes,
                // whatever its result.
                QueryData(false);
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowExceptionMessageBox(ex, "微信推送");
            }
        }

        #region 进项归档主界面方法
        #region 备注登记
        /// <summary>
        /// 备注登记
        /// </summary>
        void GDremarkRegister()
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要导出的发票！");
                    return;
                }
                List<CkbgdFpzzModel> checkList = new List<CkbgdFpzzModel>();
                // The foreach casts each selected value to GuindanceInvoiceCkbgdFpZzModel. A value
                // of another type throws InvalidCastException, which the catch below reports.
                foreach (GuindanceInvoiceCkbgdFpZzModel model in SelectedDC.Values)
                {   
                    // Flattens the invoice lists of all selected rows into one list. For example,
                    // two selected rows holding 3 and 2 invoices give 5 entries.
                    model.GuidanceZzInvoiceList.ForEach(b=> 
                    {
                        checkList.Add(b);
                    });
                }
               WPF_DataCheckZZ dataCheck = new WPF_DataCheckZZ();       
               dataCheck.Owner = GetHideWindow.GetWindows().Cast<Window>().FirstOrDefault(b => b.IsActive);
               var vm = (DataCheckZZViewModel)dataCheck.DataContext;
               // The invoices are cast to ckbgd_fpzz and handed to the dialog's view model before
               // ShowDialog, because the dialog blocks once it is shown.
               vm.WPF_DataCheck(checkList.Select(b=>(ckbgd_fpzz)b).ToList());
               dataCheck.ShowDialog();

               QueryData(false);
               ClearCheckBox();
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowExceptionMessageBox(ex, "数据导出");
            }
        }
        #endregion

        #region 批量修改
        /// <summary>
        /// 批量修改
        /// </summary>
        void PlModify()
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要批量修改的发票！");
                    return;
                }



                // The view model gets the selected rows, tabName itself, and tabName with the text
                // "查询统计" removed. For example, "X查询统计" becomes "X".
                var vm = new BatchModifyingViewModel(SelectedDC.Values.ToList(), tabName, tabName.Replace("查询统计", ""));

                WPF_BatchModifying _WPF_BatchModifying = new WPF_BatchModifying();
                _WPF_BatchModifying.DataContext = vm;
                _WPF_BatchModifying.Owner = GetHideWindow.GetWindows().Cast<Window>().FirstOrDefault(b => b.IsActive);
                var ss = _WPF_BatchModifying.ShowDialog();
                // Only an explicit false result skips the refresh. A true or null result goes on
                // to reload and clear the selection.
                if (ss == false)
                {
                    return;
                }
                QueryData(false);

                ClearCheckBox();
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowExceptionMessageBox(ex, "批量修改");
            }
        }
        #endregion

        #region 数据导出
        /// <summary>
        /// 数据导出
        /// </summary>
        void SjExport()
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要导出的发票！");
                    return;
                }
                List<GuidanceInvoiceCkbgdFpModel> Collection = new List<GuidanceInvoiceCkbgdFpModel>();
                foreach (GuidanceInvoiceCkbgdFpModel item in SelectedDC.Values)
                {
                    Collection.Add(item);
                }
                // DataCollection and SetModelValue are applied to the dialog's view model before
                // ShowDialog, since nothing can be set once the dialog is blocking.
                WPF_GBExportInvoice wPF_GBExport = new WPF_GBExportInvoice();
                wPF_GBExport.Owner = GetHideWindow.GetWindows().Cast<Window>().FirstOrDefault(b => b.IsActive);
                ((WPF_GBExportInvoiceViewModel)wPF_GBExport.DataContext).DataCollection = Collection;
                ((WPF_GBExportInvoiceViewModel)wPF_GBExport.DataContext).SetModelValue();
                var isRefresh = wPF_GBExport.ShowDialog().Value;
                // The list refreshes only when the dialog's view model reports IsExport and the
                // dialog itself returned true.
                if (((WPF_GBExportInvoiceViewModel)wPF_GBExport.DataContext).IsExport)
                {
                    if (isRefresh)
                    {
                        QueryData(false);
                        ClearCheckBox();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowExceptionMessageBox(ex, "数据导出");
            }
        }
        #endregion

        #region 归档
        /// <summary>
        /// 归档
        /// </summary>
        void GdClick()
        {
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要归档的发票！");
                return;
            }

            // The prompt shows how many rows are selected, for example "[3]" for three rows. Only
            // a true (Yes) answer proceeds.
            bool? result = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "是否确认归档选中的[" + SelectedDC.Count().ToString() + "]条记录?",
                msgBoxButtons: ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.YesNo);

            if (result == true)
            {
                // WaitImg is set before the background work starts and is not reset in this
                // method.
                WaitImg = true;
                // ExeGd runs on the thread pool, so the dialog-free UI thread is not held. The
                // continuation runs once the task ends, whether ExeGd completed or threw.
                Task task = Task.Factory.StartNew(() => ExeGd());
                task.ContinueWith(p =>
                {
                    QueryData(false);
                    ClearCheckBox();
                });
            }
        }
        #endregion
        #endregion

        #region 初始化查询条件
        /// <summary>
        /// 初始化查询条件
        /// </summary>
        void InitSelect()
        {
            try
            {
                // Resets the filter state in order: the chosen items are cleared, the empty-filter
                // indicator is hidden, and a date index of -1 selects no date item. The list is
                // then reloaded with those conditions.
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Hidden;
                ListBoxDateItemIndex = -1;
                QueryData(false);
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowExceptionMessageBox(ex, "设置菜单初始值");
            }
        }
        #endregion
    }
}
