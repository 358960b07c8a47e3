/*
 * Drives the feedback window: TimeStart runs a query keyed on the first four characters of SbYm,
 * then starts a repeating timer that calls Timer_Elapsed on each tick. CreateMessage shows a
 * lower-right message window whose text and colour depend on whether the business logic returns a
 * flag count above zero for FeedBackSb_ym. In both cases, closing that message window calls Close
 * on the owner window, and the shared PIMVerificationViewModel instance then refreshes its page.
 * Close and JumptoXk act only when the border is not Visible, which is the small-window mode.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using TalviFen;
using Newtonsoft.Json;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        private void TimeStart()
        {
            // SbYm must be non-null and at least four characters long. For example, "202401" gives
            // "2024"; a shorter string throws before the timer is created.
            UuZhFskjvU.QueryLatestYzqRecord(SbYm.Substring(0, 4));
            // The interval is pollIntervalSeconds seconds converted to milliseconds, e.g. 30 gives a 30000
            // ms tick.
            feedbackTimer = new Timer(pollIntervalSeconds * 1000);
            feedbackTimer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            // With AutoReset true, Elapsed fires on every interval until the timer is disabled,
            // and it runs on a thread-pool thread rather than the UI thread.
            feedbackTimer.AutoReset = true;
            feedbackTimer.Enabled = true;
        }
        private void Close(Window c)
        {
            // While IsHavingNow is true, this method returns early, so neither DialogResult nor
            // StopPolling is reached.
            if (IsHavingNow)
            {
                return;
            }
            if (BorderThicknessVisibility != Visibility.Visible)//小窗
            {
                if (c != null)
                {
                    // Setting DialogResult only works on a window opened with ShowDialog.
                    c.DialogResult = false;//点查看结果窗体直接关闭就行, 否则窗体再show不出来
                }
                StopPolling();
            }
        }

        private void JumptoXk(Window c)
        {
            if (BorderThicknessVisibility != Visibility.Visible)
            {
                LeaveForDetails(c);
            }
        }

        private void WinDialog(Window c)
        {
            GetDataToJlsbVisibility = true;
        }
        private void CreateMessage(Window thiswin)
        {
            if (TextMessage == "查看成功，详见业务详情界面！")
            {
                return;
            }
            else if (FeedBackSb_ym == null)
            {
                // Without a feedback period there is nothing to look up, so the user is warned and
                // nothing else runs.
                MessageBoxWPF.Show("请先尝试反馈！", "确认", MessageBoxIcon.Warning);
                return;
            }
            else
            {
                WinLowerRightMsg wlb = new WinLowerRightMsg(true);
                LowerRightMsgViewModel LRMsgVM = new LowerRightMsgViewModel();
                // A positive count selects the red failure prompt; zero or less selects the
                // neutral prompt.
                if (_bizLogic.queryFlagBySbym(FeedBackSb_ym) > 0)
                {
                    ((Action)(() =>
                    {
                        LRMsgVM.PromptMessage = "请查看业务详情中对应的备注信息！";
                        LRMsgVM.showstate = ShowState.MakeFileFailure;//将消息框设为红色
                        wlb.Closed += new EventHandler((a, b) =>
                        {
                            Close(thiswin);
                        });
                        wlb.Show(LRMsgVM, thiswin);
                        if (CollectIsCheck)
                        {
                            // When CollectIsCheck is set, the owner closes right after the message
                            // appears, and JumptoXk still receives that window.
                            thiswin.Close();
                        }
                        JumptoXk(thiswin);
                        PIMVerificationViewModel.instance.IsProcessAccount = false;
                        PIMVerificationViewModel.instance.GetPageData(CollectIsCheck);
                    }))();
                    return;
                }
                else
                {
                    wlb.Closed += new EventHandler((a, b) =>
                    {
                        Close(thiswin);
                    });
                    LRMsgVM.PromptMessage = "请查看反馈信息！";
                    LRMsgVM.showstate = ShowState.ProductionFlowCreating;
                    wlb.Show(LRMsgVM, thiswin);
                    if (CollectIsCheck)
                    {
                        thiswin.Close();
                    }
                    JumptoXk(thiswin);
                    PIMVerificationViewModel.instance.IsProcessAccount = false;
                }
                PIMVerificationViewModel.instance.GetPageData(CollectIsCheck);
            }
        }
        private void TextMessageSearch()
        {
            // These placeholders stay on screen unless MAXoJjOPm changes them.
            FkxxText = "无反馈信息";
            ZtText = "无状态";
            MAXoJjOPm();
        }
    }
}
