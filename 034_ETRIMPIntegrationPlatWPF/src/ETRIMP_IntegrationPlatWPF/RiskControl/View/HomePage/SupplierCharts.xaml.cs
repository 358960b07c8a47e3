namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.HomePage
{
    /// <summary>
    /// The supplier chart of the risk-control home page (HomePageChartsLayout names it beside
    /// CommodityCharts; its view model is SupplierChartsViewModel).
    /// </summary>
    public partial class SupplierCharts : System.Windows.Controls.UserControl
    {
        public SupplierCharts()
        {
            InitializeComponent();
        }
    }
}
