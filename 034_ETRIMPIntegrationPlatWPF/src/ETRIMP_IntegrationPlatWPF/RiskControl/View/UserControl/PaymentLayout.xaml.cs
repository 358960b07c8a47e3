/*
 * Code-behind for a WPF user control whose constructor only builds its XAML-defined layout; no
 * fields, handlers or state are added here.
 */
using ElraDor.WPFControl;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// PaymentLayout.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentLayout : System.Windows.Controls.UserControl
    {
        public PaymentLayout()
        {
            // Instantiates the XAML-declared elements, so named elements can be used only after
            // this call.
            InitializeComponent();
        }
    }
}
