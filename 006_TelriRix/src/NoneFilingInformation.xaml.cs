namespace TelriRix
{
    /// <summary>
    /// 未备案信息: the unfiled-goods export of the overdue tab (NoneFilingInformationViewModel). The
    /// window's XAML stands nowhere in the repository; this is the plainest window its callers need
    /// (its view model as DataContext).
    /// </summary>
    public partial class NoneFilingInformation : MahApps.Metro.Controls.MetroWindow
    {
        public NoneFilingInformation()
        {
            InitializeComponent();
        }
    }
}
