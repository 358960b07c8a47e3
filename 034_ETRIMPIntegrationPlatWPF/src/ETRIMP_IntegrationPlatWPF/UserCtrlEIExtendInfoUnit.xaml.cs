namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// One extended-information record of the enterprise information page
    /// (EnterpriseInfoViewModel.ExtendInfoList): its DataContext is the record, whose dates it shows.
    /// </summary>
    public partial class UserCtrlEIExtendInfoUnit : System.Windows.Controls.UserControl
    {
        public UserCtrlEIExtendInfoUnit()
        {
            InitializeComponent();
        }
    }
}
