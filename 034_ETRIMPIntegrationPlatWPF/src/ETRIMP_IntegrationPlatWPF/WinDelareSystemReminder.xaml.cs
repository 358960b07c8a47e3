namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build (no window of this name stands in the first commit): the declaration-system reminder (incomplete information / undeclared customs declarations) of the produce check page; hosts WinDelareSystemReminderViewModel, which its openers read back from DataContext.
    /// </summary>
    public partial class WinDelareSystemReminder : System.Windows.Window
    {
        public WinDelareSystemReminder()
        {
            InitializeComponent();
            DataContext = new ViewModel.WinDelareSystemReminderViewModel();
        }
    }
}
