/*
 * Code-behind for a WPF user control; its constructor only loads the content its XAML declares.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    /// <summary>
    /// SearchSupplier.xaml 的交互逻辑
    /// </summary>
    public partial class SearchSupplier : System.Windows.Controls.UserControl
    {
        public SearchSupplier()
        {
            InitializeComponent();
        }
    }

}
