/*
 * User-control code-behind whose constructor loads the XAML-defined layout through
 * InitializeComponent, adding no handlers or state here.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Contract
{
    /// <summary>
    /// SearchProjectContract.xaml 的交互逻辑
    /// </summary>
    public partial class SearchProjectContract : System.Windows.Controls.UserControl
    {
        public SearchProjectContract()
        {
            InitializeComponent();
        }
    }
}
