/*
 * Two helpers of the customer view model report the outcome of an operation in a lower-right
 * message window. ShowOperateResult runs on the calling thread. It hides the wait indicator,
 * builds a message whose explanation counts SelectedDC according to MenuTag, shows it and clears
 * DeclarationsCollection. QueryCustomerData sends every UI change through
 * Application.Current.Dispatcher.Invoke around a blocking DeleteData call, so it can run on a
 * worker thread. It then clears the check boxes and re-runs QueryData.
 */
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using Entities;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风控管理-监管客户档案管理
    /// </summary>
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 显示操作结果
        /// </summary>
        /// <param name="flag">操作是否成功</param>
        private void ShowOperateResult(bool flag)
        {
            // Hides the wait indicator before the result window opens.
            WaitImg = false;
            WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
            LowerRightMsgViewModel lrMsg;
            if (flag)
            {
                string explainText = string.Empty;
                // explainText stays empty when MenuTag matches no case, so the success window then
                // shows no explanation. For example, three selected items with MenuTag
                // "MENU_TAG_B" give the prefix, then "3", then the B suffix.
                switch (MenuTag)
                {
                    case "MENU_TAG_A":
                        explainText = "COUNT_PREFIX" + SelectedDC.Count + "COUNT_SUFFIX_A";
                        break;
                    case "MENU_TAG_B":
                        explainText = "COUNT_PREFIX" + SelectedDC.Count + "COUNT_SUFFIX_B";
                        break;
                    case "MENU_TAG_C":
                        explainText = "COUNT_PREFIX" + SelectedDC.Count + "COUNT_SUFFIX_C";
                        break;
                }

                lrMsg = new LowerRightMsgViewModel
                {
                    Text = "SUCCESS_TEXT",
                    Title = "提示",
                    ShowState = ShowState.Normal,
                    IsEnableClick = false,
                    ExplainText = explainText
                };
            }
            else
            {
                // Failure uses the PopUp state and sets no ExplainText.
                lrMsg = new LowerRightMsgViewModel
                {
                    Text = "FAILURE_TEXT",
                    Title = "提示",
                    ShowState = ShowState.PopUp,
                    IsEnableClick = false
                };
            }

            winLowerRightMsg.DataContext = lrMsg;
            winLowerRightMsg.Show();
            // Clears the declarations after either outcome, once the window is shown.
            DeclarationsCollection.Clear();
        }

        /// <summary>
        /// 删除后重新查询
        /// </summary>
        /// <param name="explainText">成功时的说明文字</param>
        private void QueryCustomerData(string explainText)
        {
            try
            {
                #region MyRegion

                // Invoke blocks until the UI thread has set WaitImg, so the indicator is on before
                // deletion begins.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = true;
                }), null);

                #endregion

                Thread.Sleep(80);
                // DeleteData runs on the calling thread, and only a result above zero counts as
                // success.
                int flag = DeleteData();

                #region MyRegion

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                    WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
                    LowerRightMsgViewModel lrMsg;
                    // Zero or a negative result from DeleteData selects the failure message.
                    if (flag > 0)
                    {
                        lrMsg = new LowerRightMsgViewModel
                        {
                            Text = "DELETE_SUCCESS_TEXT",
                            Title = "提示",
                            ShowState = ShowState.Normal,
                            IsEnableClick = false,
                            ExplainText = explainText
                        };
                    }
                    else
                    {
                        lrMsg = new LowerRightMsgViewModel
                        {
                            Text = "查询异常！",
                            Title = "提示",
                            ShowState = ShowState.PopUp,
                            IsEnableClick = false
                        };
                    }

                    winLowerRightMsg.DataContext = lrMsg;
                    winLowerRightMsg.Show();
                    DeclarationsCollection.Clear();
                }), null);

                #endregion

                // Runs only after the result window is shown, since the preceding Invoke waits for
                // the UI thread.
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                // Exceptions from DeleteData, ClearCheckBox or QueryData end here. After logging,
                // the UI thread turns the indicator off and shows a message box.
                CommonFunctions.WriteExceptionLog(ex, @"RiskControl/ViewModel/CustomerViewModelCommon.cs MenuQuery_Click");
                #region MyRegion

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                    ETRIMP_MessageBoxWPF.Show(null, "查询异常！");
                }), null);

                #endregion

            }
        }
    }
}
