namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build (no window of this name stands in the first commit): the submit dialog of the
    /// audit-feedback page; hosts WinSubmitViewModel and closes when the view model sets IsCloseWindow.
    /// </summary>
    public partial class WinSubmit : System.Windows.Window
    {
        public WinSubmit()
        {
            InitializeComponent();
            ViewModel.WinSubmitViewModel vm = new ViewModel.WinSubmitViewModel();
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == "IsCloseWindow" && vm.IsCloseWindow) Close(); };
            DataContext = vm;
        }
    }
}
