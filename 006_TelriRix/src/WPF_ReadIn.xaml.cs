namespace TelriRix
{
    /// <summary>
    /// 读入: the read-in window of the customs declaration screens. Its openers give it ReadInViewModel or
    /// JkReadInViewModel as DataContext; no window for these view models stands in this part (016's WPF_ReadIn
    /// is the trade-feedback read-in of its own view model), so this is the plainest one their commands need.
    /// </summary>
    public partial class WPF_ReadIn : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_ReadIn()
        {
            InitializeComponent();
        }
    }
}
