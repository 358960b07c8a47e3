namespace TelriRix
{
    /// <summary>
    /// 报关单模版下载: the template download (DownloadTemplateVM). The window's XAML stands nowhere in
    /// this part; this is the plainest window its callers need (its view model as DataContext).
    /// </summary>
    public partial class WPF_DownloadTemplate : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_DownloadTemplate()
        {
            InitializeComponent();
        }
    }
}
