// Written for the build (no class of this name stands in the first commit): the rows of the self-run check's
// document-consistency step (ForeignTradeAutotrophyViewModel.QuantityAndExchangeChecks) for the period and batch, shown by OrgIdTaskView.
using System.Collections.Generic;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    internal class OrgIdViewModel : ObservableObject
    {
        public string DateOfIssue { get; set; }

        public string Batch { get; set; }

        private List<ForeignTradeAutotrophyViewModel.SLGLJC> _datas;
        public List<ForeignTradeAutotrophyViewModel.SLGLJC> Datas
        {
            get { return _datas; }
            set { _datas = value; RaisePropertyChanged("Datas"); }
        }

        /// <summary>The rows to show.</summary>
        public void QueryDatasPlat(List<ForeignTradeAutotrophyViewModel.SLGLJC> datas)
        {
            Datas = datas;
        }
    }
}
