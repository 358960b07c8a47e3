using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// The foreign merchant (ghs) entry: its view model ModifyOrAddForeignMerchantVM is the DataContext, which the opener reads back,
    /// sets up and initialises.
    /// </summary>
    public partial class ModifyOrAddForeignMerchant : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddForeignMerchant()
        {
            InitializeComponent();
            DataContext = new ModifyOrAddForeignMerchantVM();
        }
    }
}
