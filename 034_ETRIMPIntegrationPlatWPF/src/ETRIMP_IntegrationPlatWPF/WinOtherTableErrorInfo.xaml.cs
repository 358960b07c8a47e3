// Written for the build: the window of the other-tables check results (see the XAML's comment).
namespace ETRIMP_IntegrationPlatWPF
{
    public partial class WinOtherTableErrorInfo : System.Windows.Window
    {
        public WinOtherTableErrorInfo()
        {
            InitializeComponent();
            ViewModel.WinOtherTableErrorInfoViewModel viewModel = new ViewModel.WinOtherTableErrorInfoViewModel();
            DataContext = viewModel;
            viewModel.LoadData();
        }
    }
}
