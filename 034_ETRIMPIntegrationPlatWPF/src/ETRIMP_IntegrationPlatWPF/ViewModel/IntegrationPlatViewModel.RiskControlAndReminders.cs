/*
 * Chooses which risk-control window to open, based on a flag and on annual completion counts held
 * by the shared RiskControlViewModel.Instence. It also shows lower-right notification windows for
 * reminders and account-permission warnings, and loads a code table into
 * GlobalSystemParam.DTCmcodeInfo.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using System.Data;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>
        /// When flag is false, the count checks are skipped and the risk-control window opens at
        /// once. Each branch that opens a window replaces the rcWin field.
        /// </summary>
        private void OpenRiskControlWindow(OptionXmlCommon optionXmlComRC, bool flag)
        {
            if (!flag)
            {
                rcWin = new RiskControl.View.RiskControl();
                rcWin.Show();
                return;
            }

            // If the administrator count read failed, only a notification is shown and no
            // risk-control window opens.
            if (RiskControlViewModel.Instence.IsWebInfGetGlyyCountNormal == false)
            {
                WinLowerRightMsg winMsg = new WinLowerRightMsg(true);
                LowerRightMsgViewModel vmMsg = new LowerRightMsgViewModel()
                {
                    Title = "数据连接提示",
                    Text = "管理员的年度完成情况数据读取失败,核查数据库连接是否有异常。",
                    ExplainText = "1/3",
                    ShowState = ShowState.Notification,
                    IsEnableClick = false
                };
                winMsg.DataContext = vmMsg;
                winMsg.Show();
            }
            else if (RiskControlViewModel.Instence.GlyhCountEntity.TotalZsCount != RiskControlViewModel.Instence.GlyhCountEntity.SyZsCount || RiskControlViewModel.Instence.GlyhCountEntity.TotalZrCount != RiskControlViewModel.Instence.GlyhCountEntity.SyZrCount)
            {
                // At least one total count differs from its matching Sy count, so the risk-control
                // window opens without the initialization dialog.
                rcWin = new RiskControl.View.RiskControl();
                rcWin.Show();
            }
            else
            {
                // Both total counts equal their Sy counts, so the initialization dialog, owned by
                // the main window, runs first.
                RCInitialization RCInitWin = new RCInitialization();
                RCInitWin.Owner = Application.Current.MainWindow;
                RCInitializationViewModel model = RCInitWin.DataContext as RCInitializationViewModel;
                // The view model receives its window and loads history data before the dialog is
                // shown.
                model.ThisWin = RCInitWin;
                model.QueryHistoryData();
                // ShowDialog blocks until the dialog closes. Only a true result opens the
                // risk-control window, but the is_load node is written as "0" whatever the result.
                bool? LastYearTaskReady = RCInitWin.ShowDialog();
                if (LastYearTaskReady == true)
                {
                    rcWin = new RiskControl.View.RiskControl();
                    rcWin.Show();
                }

                //is_load(数据加载状态：1-加载完成,0-加载中)
                optionXmlComRC.CreateNode("rclj", "is_load", "0");
            }
        }

        private void ShowLowerRightMsgRemind(LowerRightMsgRemindViewModel vm1)
        {
            var win1 = new WinLowerRightMsgRemind
            {
                DataContext = vm1
            };
            win1.Show();
        }

        private void ShowAccountPermissionMsg(string accountTypeName)
        {
            WinLowerRightMsg winMsg = new WinLowerRightMsg(true);
            LowerRightMsgViewModel vmMsg = new LowerRightMsgViewModel()
            {
                Title = "操作人员账户权限提示",
                Text = "不进行操作请退出本页面。",
                ExplainText_2 = "该账户类型是" + accountTypeName.TrimEnd('/') + "；账户操作无权限。",
                ExplainText_2Visibility = System.Windows.Visibility.Visible,
                ShowState = ShowState.Warning,
                IsEnableClick = false//操作点击关闭按钮
            };
            winMsg.DataContext = vmMsg;
            winMsg.Show();
        }

        private void VariousCodeTableBindingData(RiskControlBizLogic riskControlBizLogic)
        {
            // Only the first table of the returned DataSet is used, and it replaces the global
            // code table.
            DataSet ds = riskControlBizLogic.QueryTable("");
            GlobalSystemParam.DTCmcodeInfo = ds.Tables[0];
        }
    }
}
