/*
 * Code-behind for a user control that only builds the component declared in its XAML, adding no
 * logic of its own.
 */
using ElraDor;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Contract
{
    /// <summary>
    /// 国内采购可用销售合同查询.xaml 的交互逻辑
    /// </summary>
    public partial class SearchDomesticSaleContract : System.Windows.Controls.UserControl
    {
        public SearchDomesticSaleContract()
        {
            InitializeComponent();
        }
    }
}
