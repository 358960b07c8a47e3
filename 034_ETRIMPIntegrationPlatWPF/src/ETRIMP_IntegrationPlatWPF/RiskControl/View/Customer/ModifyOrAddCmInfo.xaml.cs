using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// Commodity (款号) entry of a customer: its view model ModifyOrAddCmInfoVM is the DataContext, which the
    /// opening dialogs read back, set up (table, entity, key) and initialise.
    /// </summary>
    public partial class ModifyOrAddCmInfo : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddCmInfo()
        {
            InitializeComponent();
            DataContext = new ModifyOrAddCmInfoVM();
        }
    }
}
