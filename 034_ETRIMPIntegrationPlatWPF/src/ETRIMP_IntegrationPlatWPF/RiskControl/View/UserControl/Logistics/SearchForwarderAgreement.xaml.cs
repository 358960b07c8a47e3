/*
 * WPF user control with no logic of its own; its content and behaviour are set entirely in its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Logistics
{
    /// <summary>
    /// SearchForwarderAgreement.xaml 的交互逻辑
    /// </summary>
    public partial class SearchForwarderAgreement : System.Windows.Controls.UserControl
    {
        public SearchForwarderAgreement()
        {
            InitializeComponent();
        }
    }
}
