using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification
{
    /// <summary>
    /// The invoice form that opened this commodity dialog (AddedValueTaxInvoiceVM.ModifyDetails sets it).
    /// </summary>
    public partial class ModifyOrAddCommodityInfo
    {
        public AddedValueTaxInvoiceVM CallingWindows { get; set; }
    }
}
