namespace TelriRix
{
    /// <summary>
    /// 打印选项: the print options of the export declarations (PrintingOptionsVM).
    /// The window's XAML stands nowhere in the repository; this is the plainest window its callers
    /// need (its view model as DataContext).
    /// </summary>
    public partial class WPF_PrintingOptions : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_PrintingOptions()
        {
            InitializeComponent();
        }
    }
}
