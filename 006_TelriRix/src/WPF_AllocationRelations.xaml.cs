namespace TelriRix
{
    /// <summary>
    /// 分配关系: the allocation relations of the selected declarations (AllocationRelationsVM).
    /// The window's XAML stands nowhere in the repository; this is the plainest window its callers
    /// need (its view model as DataContext).
    /// </summary>
    public partial class WPF_AllocationRelations : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_AllocationRelations()
        {
            InitializeComponent();
        }
    }
}
