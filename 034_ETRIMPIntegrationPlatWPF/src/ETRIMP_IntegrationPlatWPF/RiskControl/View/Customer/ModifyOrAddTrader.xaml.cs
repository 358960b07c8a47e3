using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// The trade company (gou_ghs) entry: its view model ModifyOrAddTraderVM is the DataContext, which the opener reads back,
    /// sets up and initialises.
    /// </summary>
    public partial class ModifyOrAddTrader : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddTrader()
        {
            InitializeComponent();
            DataContext = new ModifyOrAddTraderVM { TableName = "gou_ghs", EntityName = "gou_ghs", KeyFiled = "ghs_id" }; // the table and key the add saves to (a modify takes them from the record)
        }
    }
}
