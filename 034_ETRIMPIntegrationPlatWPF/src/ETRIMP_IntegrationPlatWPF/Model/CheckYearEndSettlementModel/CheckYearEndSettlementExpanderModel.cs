/*
 * Adds an open/closed flag to the header model so a bound expander can be toggled, and raises a
 * change notification on every assignment, even when the value is unchanged.
 */
using Entities;

namespace ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel
{
    public class CheckYearEndSettlementExpanderModel : CheckYearEndSettlementHeaderModel
    {
        private bool _isOpen;

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }
    }
}
