/*
 * WPF user control code-behind whose constructor does nothing beyond building the visual tree
 * defined in its XAML.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// UserCtrlAuditFeedBack.xaml 的交互逻辑
    /// </summary>
    public partial class UserCtrlAuditFeedBack : UserControl
    {
        public UserCtrlAuditFeedBack()
        {
            // Named XAML elements stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
