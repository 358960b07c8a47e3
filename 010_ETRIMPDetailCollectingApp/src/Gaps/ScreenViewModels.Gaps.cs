// Members of the DBTS tab view model that DetailCollectingViewModel (DetailCollectingViewModel.RefreshAndCommands FillDataGridState) calls
// when the declare mode is switched and that no built piece holds: the declare mode handed on (its other
// members stand in the DBTS pieces and Gaps/DBTSViewModel.Gaps.cs; the taxable-services tab's in
// Gaps/TaxableServicesViewModel.Gaps.cs).
using System.Collections.Generic;
using System.Windows;
using DetailEntities;
using ElraDor.Helper;
using Entities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        private Visibility gridDataProgressBar;
        /// <summary>勾选的行</summary>
        public Dictionary<string, Selected> SelectedRows = new Dictionary<string, Selected>();

        public Visibility GridDataProgressBar
        {
            get { return gridDataProgressBar; }
            set { gridDataProgressBar = value; RaisePropertyChanged("GridDataProgressBar"); }
        }

        /// <summary>申报/未申报状态</summary>
        public void DeclareViewState(bool isDeclare)
        {
            IsDeclare = isDeclare;
        }
    }
}
