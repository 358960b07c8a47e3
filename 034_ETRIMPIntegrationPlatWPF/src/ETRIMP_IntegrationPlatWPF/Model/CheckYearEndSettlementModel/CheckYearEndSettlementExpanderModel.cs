using Entities;

namespace ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel
{
    public class CheckYearEndSettlementExpanderModel : CheckYearEndSettlementHeaderModel
    {
        /// <summary>
        /// Whether this settlement group is shown expanded.
        /// </summary>
        private bool _isOpen;

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                _isOpen = value;
                // Notify the binding so the expander follows the model.
                RaisePropertyChanged(() => IsOpen);
            }
        }

        /// <summary>the same flag under the name the year-end runner (M YearEndSettlementViewModel.2) sets</summary>
        public bool IsExpanded
        {
            get { return IsOpen; }
            set { IsOpen = value; }
        }
    }
}
