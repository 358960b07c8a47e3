/*
 * Code-behind for a WPF user control whose whole layout comes from its paired XAML markup.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// ContractLayout.xaml 的交互逻辑
    /// </summary>
    public partial class ContractLayout : System.Windows.Controls.UserControl
    {
        public ContractLayout()
        {

            this.InitializeComponent();
        }
    }

}
