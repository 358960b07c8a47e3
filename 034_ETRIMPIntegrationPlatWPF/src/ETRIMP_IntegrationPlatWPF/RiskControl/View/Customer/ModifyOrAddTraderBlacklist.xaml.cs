using System.Windows;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// Trade-company blacklist entry: the fields of the blacklist row (DataEntity, ghs_hmd) and the save/cancel commands of its
    /// view model (AddUpdBaseVM), which is this window's DataContext; the caller sets KeyValue and calls Initial.
    /// </summary>
    public partial class ModifyOrAddTraderBlacklist : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddTraderBlacklist()
        {
            InitializeComponent();
            DataContext = new ModifyOrAddTraderBlacklistVM();
        }

        private void ModifyOrAddTraderBlacklist_Loaded(object sender, RoutedEventArgs e)
        {
            // As ModifyOrAddForwarderCompanyBlacklist: the first field gets the focus once shown.
            Keyboard.Focus(nsrmc);
            nsrmc.SelectAll();
        }
    }
}
