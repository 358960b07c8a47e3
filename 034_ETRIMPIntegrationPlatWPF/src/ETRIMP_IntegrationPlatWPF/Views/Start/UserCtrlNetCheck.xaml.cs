namespace ETRIMP_IntegrationPlatWPF.Views.Start
{
    /// <summary>The network-check view (its XAML is session-written; the view model is NetCheckViewModel).</summary>
    public partial class UserCtrlNetCheck
    {
        public UserCtrlNetCheck()
        {
            InitializeComponent();
        }
    }
}
