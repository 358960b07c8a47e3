/*
 * Code-behind for a search user control; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.ExchangeEarnings
{
    /// <summary>
    /// SearchCantExchangeEarningsInformation.xaml 的交互逻辑
    /// </summary>
    public partial class SearchCantExchangeEarningsInformation
    {
        public SearchCantExchangeEarningsInformation()
        {
            InitializeComponent();
        }
    }
}
