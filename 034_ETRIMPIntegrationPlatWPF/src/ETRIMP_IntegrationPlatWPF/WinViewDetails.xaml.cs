namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build (no window of this name stands in the first commit): the detail list of the produce check page (declaration table, freight, international transport, zero-tax export items); hosts WinviewDetailsViewModel, which its opener reads back from DataContext.
    /// </summary>
    public partial class WinViewDetails : System.Windows.Window
    {
        public WinViewDetails()
        {
            InitializeComponent();
            DataContext = new ViewModel.WinviewDetailsViewModel();
        }
    }
}
