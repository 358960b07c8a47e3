/*
 * Code-behind for a WPF user control whose whole look and behaviour are declared in its XAML
 * markup.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// SearchShippingList.xaml 的交互逻辑
    /// </summary>
    public partial class SearchShippingList : System.Windows.Controls.UserControl
    {
        public SearchShippingList()
        {
            // Creates the elements the markup declares.
            this.InitializeComponent();
        }
    }
}
