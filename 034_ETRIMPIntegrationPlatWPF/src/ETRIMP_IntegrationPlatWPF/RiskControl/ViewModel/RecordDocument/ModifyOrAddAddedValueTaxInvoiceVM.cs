/*
 * View model that holds the AddedValueTaxInvoiceVM edited by an add-or-modify invoice form, along
 * with its own RiskControlBizLogic instance.
 */
using System.Windows;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using CylaVio;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddAddedValueTaxInvoiceVM : ObservableObject
    {
        protected readonly RiskControlBizLogic _bizLogic;
        private AddedValueTaxInvoiceVM m_addFpVm;
        public AddedValueTaxInvoiceVM AddFpVm
        {
            get
            {
                return m_addFpVm;
            }
            set
            {
                m_addFpVm = value;
                // Raises a change notification so bindings to AddFpVm pick up a replaced instance.
                RaisePropertyChanged("AddFpVm");
            }
        }
        public ModifyOrAddAddedValueTaxInvoiceVM()
        {
            _bizLogic = new RiskControlBizLogic();
            // Assigned to the field directly, so no change notification is raised during
            // construction.
            m_addFpVm = new AddedValueTaxInvoiceVM();
        }
    }
}
