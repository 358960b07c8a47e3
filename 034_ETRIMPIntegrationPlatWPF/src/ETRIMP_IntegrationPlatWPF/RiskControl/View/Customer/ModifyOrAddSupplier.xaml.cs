using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// The supplier (供货商, ghs) entry: its view model ModifyOrAddSupplierVM is the DataContext, which the opener reads back,
    /// sets up and initialises.
    /// </summary>
    public partial class ModifyOrAddSupplier : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddSupplier()
        {
            InitializeComponent();
            DataContext = new ModifyOrAddSupplierVM { TableName = "ghs", EntityName = "ghs", KeyFiled = "ghs_id" }; // the table and key the add saves to (a modify takes them from the record)
        }
    }
}
