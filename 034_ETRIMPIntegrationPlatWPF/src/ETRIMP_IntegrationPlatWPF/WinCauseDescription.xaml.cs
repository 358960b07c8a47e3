namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build (no window of this name stands in the first commit): the stockpile cause description of the export check pages; hosts WinCauseDescriptionViewModel, which its openers read back from DataContext.
    /// </summary>
    public partial class WinCauseDescription : System.Windows.Window
    {
        public WinCauseDescription()
        {
            InitializeComponent();
            DataContext = new ViewModel.WinCauseDescriptionViewModel();
        }
    }
}
