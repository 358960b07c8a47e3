namespace TelriRix
{
    /// <summary>
    /// 高级筛选: the advanced filter the list screens open (AdvancedFilterViewModel).
    /// The window's XAML stands nowhere in the repository; this is the plainest window its callers
    /// need (its view model as DataContext).
    /// </summary>
    public partial class WPF_AdvancedFilter : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_AdvancedFilter()
        {
            InitializeComponent();
        }
    }
}
