// What the agency check page (ForeignTradeAgencyViewModel.StartChecking/.InvoiceChecks) sets on the main view model and no piece declares.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        private int _rtime;
        /// <summary>剩余时间 of the running check (a stopped check sets 0)</summary>
        public int Rtime
        {
            get { return _rtime; }
            set { _rtime = value; RaisePropertyChanged("Rtime"); }
        }

        private string _description;
        /// <summary>检测说明 (a stopped check shows "检测已停止！")</summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; RaisePropertyChanged("Description"); }
        }
    }
}
