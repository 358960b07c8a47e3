namespace ETRIMP_IntegrationPlatWPF.Views.Start
{
    /// <summary>The online-update view (its XAML is session-written; the view model is UserCtrlOnlineUpdateViewModel).</summary>
    public partial class UserCtrlOnlineUpdate
    {
        public UserCtrlOnlineUpdate()
        {
            InitializeComponent();
        }
    }
}
