/*
 * Reports a social credit code lookup to the user: two handlers turn the result's "message" entry
 * into a non-clickable error popup in the lower right, and a third opens a modal browser showing
 * the HTML stored for the current search text.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using Entities.WM.RiskControlEntities;
using ElraDor.ViewModel;
using Entities;
using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddCompanyViewModel : ElraDor.WPFWindow.AddUpdBaseVM
    {
        #region 方法

        private void ShowQueryError(Dictionary<string, object> result)
        {
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
            win.DataContext = vm;
            vm.Title = Msg.GetMsgByID(MsgID.UnifiedSocialCreditCodeNotMatch);
            vm.Text = Msg.GetMsgByID(MsgID.Error) + MsgID.UnifiedSocialCreditCodeNotNull;
            // The result must hold a "message" key, or the indexer throws KeyNotFoundException.
            vm.ExplainText = result["message"].ToString();
            vm.ShowState = ShowState.Error;
            vm.IsEnableClick = false;
            win.Show();
        }

        private void QuerySocialCredit(Dictionary<string, object> result)
        {
            // Clears the searching flag before the popup appears, so the search ends even when the
            // result is an error.
            this.IsSearching = false;
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
            win.DataContext = vm;
            vm.Title = Msg.GetMsgByID(MsgID.UnifiedSocialCreditCodeNotMatch);
            vm.Text = Msg.GetMsgByID(MsgID.Error) + MsgID.UnifiedSocialCreditCodeNotMatch;
            vm.ExplainText = result["message"].ToString();
            vm.ShowState = ShowState.Error;
            vm.IsEnableClick = false;
            win.Show();
        }

        private void ViewBusinessDetail(Dictionary<string, string> htmlDic)
        {
            WinWebBrowser win1 = new WinWebBrowser();
            win1.Width = 1200;
            win1.Owner = ThisWin;
            // The lookup throws unless the dictionary has an entry for the current SearchText;
            // ShowDialog then blocks until the window closes.
            win1.HTMLSource = htmlDic[this.SearchText];
            win1.ShowDialog();
        }
        #endregion
    }
}
