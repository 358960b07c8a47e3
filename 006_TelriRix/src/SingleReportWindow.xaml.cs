namespace TelriRix
{
    /// <summary>
    /// 单一窗口报表: the single-window report the checklist tab opens.
    /// The window's XAML stands nowhere in the repository; this is the plainest window its callers
    /// need (it has no view model).
    /// </summary>
    public partial class SingleReportWindow : MahApps.Metro.Controls.MetroWindow
    {
        public SingleReportWindow()
        {
            InitializeComponent();
        }
    }
}
