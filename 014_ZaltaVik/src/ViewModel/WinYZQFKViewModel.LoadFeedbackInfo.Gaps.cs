// Members of WinYZQFKViewModel.LoadFeedbackInfo (Load_SZSB / Load_FKInfo, the taxable-tax feedback of another version) used there
// and declared nowhere, written from their uses. Built together with .22.
using System.Collections.Generic;
using System.Windows;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        private FeedbackWinLogic _winLogic;
        private FeedbackWinLogic winLogic { get { return _winLogic ?? (_winLogic = new FeedbackWinLogic(_yzqFeedbackLogic)); } }

        private string sb_ym { get { return SbYm; } }

        private void StopLoading()
        {
            IsDownLoading = false;
            ProgressBarVisibility = Visibility.Hidden;
        }
    }

    /// <summary>
    /// the window's feedback requests in the form .LoadFeedbackInfo calls them: (month, business kind, feedback kind) over 042's
    /// YZQFeedbackLogic (request by feedback kind), and the last stored record of the taxable-tax feedback
    /// </summary>
    internal sealed class FeedbackWinLogic
    {
        private const string SzzsType = "应征税金反馈";
        private readonly YZQFeedbackLogic logic;

        public FeedbackWinLogic(YZQFeedbackLogic logic)
        {
            this.logic = logic;
        }

        /// <summary>the state and text of the last stored taxable-tax feedback record (empty when there is none)</summary>
        public Dictionary<string, string> GetSZZSInfo()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            YZQRecordInfo record = logic.QueryLatestYzqRecord(SzzsType);
            if (record != null)
                d.Add(record.fkzt ?? string.Empty, record.fkxx ?? string.Empty);
            return d;
        }

        public string SendFKUp(string sbym, string ywlx, string fkType)
        {
            return logic.SendFKUp(fkType, sbym, ywlx);
        }
    }
}
