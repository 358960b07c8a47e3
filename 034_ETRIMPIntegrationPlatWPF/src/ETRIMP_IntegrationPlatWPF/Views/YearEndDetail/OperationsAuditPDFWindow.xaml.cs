using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>a year-end detail viewer that M YearEndSettlementViewModel.CheckProgress opens and whose XAML stands nowhere: the plainest
    /// window; its view model (read back through DataContext by the opener) is created here</summary>
    public partial class OperationsAuditPDFWindow : MetroWindow
    {
        public OperationsAuditPDFWindow()
        {
            InitializeComponent();
            DataContext = new ViewModel.OperationsAuditPDFViewModel();
        }
    }
}
