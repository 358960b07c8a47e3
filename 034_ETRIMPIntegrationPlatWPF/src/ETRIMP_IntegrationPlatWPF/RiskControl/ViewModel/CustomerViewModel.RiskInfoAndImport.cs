/*
 * Handles three actions on the customer grid selection: editing risk information in a modal
 * dialog, deleting the selected rows, and exporting them to Excel. Each action first checks
 * SelectedDC and stops with a "no selection" message if it is null or empty. Editing and deleting
 * then reload the grid through ClearCheckBox and QueryData. For the GHS and HDGS sources, the
 * export first checks that every selected sGUID is found in the matching table. Deletion and
 * export are queued on the dispatcher with BeginInvoke only after a yes/no confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Entities;
using System.Collections.ObjectModel;
using System.Data;
using Entities.WM;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// CustomerViewModel的数据显示
    /// </summary>
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 修改风险信息
        /// </summary>
        /// <param name="b"></param>
        private void UpdateRiskInfo(MahApps.Metro.Controls.MetroWindow b)
        {
            try
            {
                // These four counters are zeroed before the selection check, so they are reset
                // even when the method returns early for an empty selection.
                customerCount = 0;
                warningCustomerCount = 0;
                productCount = 0;
                warningProductCount = 0;
                // The null test must come first, because the LINQ Count() call throws on a null
                // source.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, WPFWindow.Window_NoSelectDataTip, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                    return;
                }

                ETRIMP_IntegrationPlatWPF.RiskControl.View.RCUpdateRiskInfo Win = new ETRIMP_IntegrationPlatWPF.RiskControl.View.RCUpdateRiskInfo();
                Win.InitWindow(b, Win);

                // The cast throws if the window's DataContext is not an RCUpdateRiskInfoViewModel;
                // that exception reaches the catch below.
                RCUpdateRiskInfoViewModel vm = (RCUpdateRiskInfoViewModel)Win.DataContext;
                vm.ThisWin = Win;
                // The view model gets the menu tag and the selection before ShowDialog, which
                // blocks until the dialog closes.
                vm.InitData(MenuTag, SelectedDC);
                System.Nullable<bool> result = Win.ShowDialog();
                // ShowDialog returns a value, true or false, when the window closes, so the reload
                // runs on cancel as well as on confirm.
                if (result.HasValue)
                {
                    ClearCheckBox();
                    // The displayed collection is emptied before QueryData fills it again.
                    DeclarationsCollection.Clear();
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                App.ShowExceptions(ex, "修改风险信息时出错！");
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="b"></param>
        private void Delete(MahApps.Metro.Controls.MetroWindow b)
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, WPFWindow.Window_NoSelectDataTip, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                    return;
                }
                else
                {
                    string msgStr = string.Empty;
                    msgStr = WPFWindow.Window_DelStr;
                    System.Nullable<bool> Show = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, msgStr, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.infoYesNo, ETRIMP_MessageBoxButtons.yesNo);
                    // Only an explicit "yes" goes on; "no" or a closed box returns with nothing
                    // changed.
                    if (Show.HasValue && Show == true)
                    {
                        // This lambda runs later on the UI dispatcher, so Delete returns before
                        // any row is removed.
                        Action acNet = () =>
                        {
                            try
                            {
                                // Synchronous Invoke, so WaitImg is set before the short sleep and
                                // the DeleteDataSucceeded call that follow.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.WaitImg = true;
                                }), new object[0]);
                                // Pauses 80 ms between showing the wait indicator and starting the
                                // deletion.
                                System.Threading.Thread.Sleep(80);
                                // A false result shows the delete error message; an exception goes
                                // to the catch instead.
                                bool flag = DeleteDataSucceeded();
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.WaitImg = false;
                                    if (!flag)
                                    {
                                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, WPFWindow.Window_DelError, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                                    }
                                }), new object[0]);
                                // The check boxes are cleared and the data reloaded even when the
                                // delete reported failure.
                                ClearCheckBox();
                                QueryData();
                            }
                            catch (Exception ex)
                            {
                                // The exception is reported, and the wait indicator is turned off
                                // so it does not stay visible; this path does not reload the grid.
                                App.ShowExceptions(ex, "删除出错！");
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.WaitImg = false;
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, WPFWindow.Window_DelError, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                                }), new object[0]);
                            }
                        };
                        Application.Current.Dispatcher.BeginInvoke(acNet);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised inside acNet are not caught here, because acNet runs after
                // this method has returned.
                App.ShowExceptions(ex, "删除出错！");
            }
        }

        /// <summary>
        /// Excel导出操作
        /// </summary>
        /// <param name="b"></param>
        private void ExcelImport(MahApps.Metro.Controls.MetroWindow b)
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, WPFWindow.Window_NoSelectDataTip, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                    return;
                }

                // tablename stays empty if MenuTag matches none of the three sources; only GHS and
                // HDGS build strQuery.
                var tablename = string.Empty;
                StringBuilder keys = new StringBuilder();
                String strQuery = "";
                if (MenuTag == DataSourceEnum.HXR.ToString())
                {
                    tablename = string.Concat("客户数据导出（共", SelectedDC.Count(), "条）");
                }
                else if (MenuTag == DataSourceEnum.GHS.ToString())
                {
                    foreach (var t in SelectedDC)
                    {
                        gou_ghs_hmd keyIn = (gou_ghs_hmd)t.Value;
                        // Each key is quoted, and single quotes inside it are doubled. For
                        // example, sGUIDs A and O'B give ",'A','O''B'". A null sGUID becomes ''.
                        keys.Append(",'" + (keyIn.sGUID ?? string.Empty).Replace("'", "''") + "'");
                    }
                    strQuery = "select sGUID from gou_ghs_hmd where sGUID in ";
                    // Drops the leading comma. The selection is known to be non-empty here, so
                    // keys has at least one character.
                    keys.Remove(0, 1);
                    strQuery = strQuery + "(" + keys.ToString() + ")";
                    tablename = string.Concat("客户数据导出（共", SelectedDC.Count(), "条，供货商）");
                }
                else if (MenuTag == DataSourceEnum.HDGS.ToString())
                {
                    foreach (var t in SelectedDC)
                    {
                        hdgs_hmd keyIn = (hdgs_hmd)t.Value;
                        keys.Append(",'" + (keyIn.sGUID ?? string.Empty).Replace("'", "''") + "'");
                    }
                    strQuery = "select sGUID from hdgs_hmd where sGUID in ";
                    keys.Remove(0, 1);
                    strQuery = strQuery + "(" + keys.ToString() + ")";
                    tablename = string.Concat("客户数据导出（共", SelectedDC.Count(), "条，货代公司）");
                }

                if (MenuTag == DataSourceEnum.GHS.ToString() || MenuTag == DataSourceEnum.HDGS.ToString())
                {
                    DataSet dataSet = (DataSet)_bizLogic.SelectOperation(strQuery);
                    // The export is refused when the number of rows found differs from the
                    // selection size. For example, 3 selected but 2 found stops the export. If no
                    // data set or table comes back, the check is skipped and the export goes on.
                    if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count != SelectedDC.Count())
                    {
                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "该客户的委托单位含示例商行，暂不支持的Excel导出功能。", WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                        return;
                    }
                }

                string strExport = "";
                strExport = "确定导出选中客户的历年核查数据及本次核查数据？";
                // The confirmation is asked only after the existence check passes.
                System.Nullable<bool> Show = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, strExport, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.infoYesNo, ETRIMP_MessageBoxButtons.yesNo);
                if (Show.HasValue && Show == true)
                {
                    Action acNetex = () =>
                    {
                        try
                        {
                            // The export is built from SelectedDC, matching the count stated in
                            // tablename.
                            App.ExportExcelTask(SelectedDC.Values.Cast<ParentClass>().ToList(), tablename);
                            // The success message appears only after ExportExcelTask returns
                            // without throwing.
                            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, WPFWindow.Window_ExportOK, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                        }
                        catch (Exception ex)
                        {
                            // Any export exception shows the generic export error only; the
                            // exception details are not passed on.
                            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, WPFWindow.Window_ExportError, WPFWindow.ETRIMP_MessageBoxCaption.标准提示信息, ETRIMP_MessageBoxIcon.info, ETRIMP_MessageBoxButtons.ok);
                        }
                    };
                    // The export is queued, so errors from it are handled inside acNetex, not by
                    // the outer catch.
                    Application.Current.Dispatcher.BeginInvoke(acNetex);
                }
            }
            catch (Exception ex)
            {
                App.ShowExceptions(ex, "Excel导出出错！");
            }
        }

    }
}
