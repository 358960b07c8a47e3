using System.Collections.Generic;
using System.Collections.ObjectModel;
using Entities.WM.RiskControlEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// The members of the invoice-notice page that the invoice form (AddedValueTaxInvoiceVM) reads, copied
    /// from InvoiceNotificationViewModel.cs while that page's own pieces are not compiling. Delete them here
    /// when InvoiceNotificationViewModel.cs comes in (repeats).
    /// </summary>
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        //原始开票通知单编号集合
        private List<string> yscKpData;

        public List<string> YscKpData
        {
            get { return yscKpData; }
            set { yscKpData = value; RaisePropertyChanged("YscKpData"); }
        }
        //原始开票汇总单编号集合
        private List<string> yscKpHzdData;

        public List<string> YscKpHzdData
        {
            get { return yscKpHzdData; }
            set { yscKpHzdData = value; RaisePropertyChanged("YscKpHzdData"); }
        }
        //原始数量集合 
        public Dictionary<string, decimal> Bgd_noSumQnt;
        //界面上被选中的数据
        public ObservableCollection<kp_tzd_glxx> DeclarationsSelectedhzdDC;
    }
}
