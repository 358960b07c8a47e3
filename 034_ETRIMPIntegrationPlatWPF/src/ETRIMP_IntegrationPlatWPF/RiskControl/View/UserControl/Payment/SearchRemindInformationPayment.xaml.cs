/*
 * Code-behind for a user control whose constructor just loads the XAML layout; no DataContext is
 * set and no events are handled here.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Payment
{
    /// <summary>
    /// SearchRemindInformationPayment.xaml 的交互逻辑
    /// </summary>
    public partial class SearchRemindInformationPayment : System.Windows.Controls.UserControl
    {
        public SearchRemindInformationPayment()
        {
            InitializeComponent();
        }
    }
}
