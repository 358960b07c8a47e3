namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build (no window of this name stands in the first commit): the number-rearrangement question of the check pages; hosts WinNumberRearrangementViewModel.
    /// </summary>
    public partial class WinNumberRearrangement : System.Windows.Window
    {
        public WinNumberRearrangement()
        {
            InitializeComponent();
            DataContext = new ViewModel.WinNumberRearrangementViewModel();
        }
    }
}
