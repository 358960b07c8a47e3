/*
 * Code-behind for a logistics search user control; the constructor only loads its XAML markup and
 * adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Logistics
{
    /// <summary>
    /// SearchCustomsDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class SearchCustomsDeclaration : System.Windows.Controls.UserControl
    {
        public SearchCustomsDeclaration()
        {
            InitializeComponent();
        }
    }
}
