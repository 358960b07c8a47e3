namespace TelriRix
{
    /// <summary>
    /// 报关单显示: shows one declaration report (CustomsDeclarationShowViewModel).
    /// The window's XAML stands nowhere in the repository; this is the plainest window its callers
    /// need (its view model as DataContext, the grid gri the report is added to).
    /// </summary>
    public partial class WPF_CustomsDeclarationShow : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_CustomsDeclarationShow()
        {
            InitializeComponent();
        }
    }
}
