using System.Windows;
using Entities;
using Entities.PreSeizureInput;
using ETRIMP_Common;
using DradaZo.PreSeizureInputBizLogic;
using MilaVik.RiskControl.ViewModel.Common;
using ElraDor.Entities;
using ElraDor.WPFPages.FileUpLoadAndDelete;
using DradaZo.DataSetDownloadBizLogic;
using CylaVio;
using Entities.DeclareInfo;
using ETRIMP_BusinessLogic;
using ElraDor.ResourceDic.User;
using ElraDor.Helper;
using DradaZo;

namespace MilaVik.RiskControl.ViewModel.RecordDocument
{
    /// <summary>
    /// Backs the add/edit VAT invoice dialog; AddFpVm holds the invoice being entered.
    /// </summary>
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
                RaisePropertyChanged("AddFpVm");
            }
        }
        public ModifyOrAddAddedValueTaxInvoiceVM()
        {
            _bizLogic = new RiskControlBizLogic();
            // Assigned to the field so no change notification fires during construction; AddFpVm
            // is never null after this.
            m_addFpVm = new AddedValueTaxInvoiceVM();
        }
    }
}
