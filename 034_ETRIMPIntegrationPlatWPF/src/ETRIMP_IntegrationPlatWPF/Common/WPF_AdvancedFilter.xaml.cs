using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build: the advanced filter the risk-control and service lists open (高级筛选);
    /// its XAML stands nowhere, this is the plainest window with AdvancedFilterViewModel as DataContext.
    /// </summary>
    public partial class WPF_AdvancedFilter : MetroWindow
    {
        public WPF_AdvancedFilter()
        {
            InitializeComponent();
        }
    }
}
