/*
 * Code-behind for a user control whose constructor only builds the component declared in its XAML.
 */
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Contract
{
    /// <summary>
    /// 采购合同选择.xaml 的交互逻辑
    /// </summary>
    public partial class SearchPurchaseContract : System.Windows.Controls.UserControl
    {
        public SearchPurchaseContract()
        {
            InitializeComponent();
        }
    }
}
