/*
 * Partial WPF UserControl class whose constructor builds the visual tree declared in its XAML.
 */
using Entities;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.IndexAnalysis
{
    /// <summary>
    /// ChartAnalysis.xaml 的交互逻辑
    /// </summary>
    public partial class ChartAnalysis : System.Windows.Controls.UserControl
    {
        public ChartAnalysis()
        {
            // Until this call returns, fields for x:Name elements stay null and bindings are not
            // attached.
            InitializeComponent();
        }
    }
}
