namespace SyneTia
{
    /// <summary>
    /// 高级筛选: the window the collection screen's AdvancedFilter command opens, absent from the first commit;
    /// written as the plainest host of AdvancedFilterViewModel, which it creates.
    /// </summary>
    public partial class WPF_AdvancedFilter : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_AdvancedFilter()
        {
            InitializeComponent();
        }
    }
}
