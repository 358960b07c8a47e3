using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>a detail window of the year-end bill-count step (YearEndSettlementViewModel.DeclareBillCount), whose XAML stands nowhere: the plainest window</summary>
    public partial class DbtsaWindow : MetroWindow
    {
        public DbtsaWindow()
        {
            InitializeComponent();
        }
    }
}
