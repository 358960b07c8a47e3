using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the advanced filter the hub opens (高级查询); its XAML stands nowhere,
    /// this is the plainest window with AdvancedFilterViewModel as DataContext.
    /// </summary>
    public partial class WPF_AdvancedFilter : MetroWindow
    {
        public WPF_AdvancedFilter()
        {
            InitializeComponent();
        }
    }
}
