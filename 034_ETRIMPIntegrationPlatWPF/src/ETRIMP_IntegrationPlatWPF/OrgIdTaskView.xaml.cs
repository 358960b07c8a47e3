// Written for the build (no window of this name stands in the first commit): hosts the OrgIdViewModel its opener
// (ForeignTradeAutotrophyViewModel.QuantityAndExchangeChecks) sets as DataContext.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class OrgIdTaskView : Window
    {
        public OrgIdTaskView()
        {
            InitializeComponent();
        }
    }
}
