/*
 * Code-behind for a user control that only calls InitializeComponent to load its XAML layout,
 * setting no DataContext and handling no events.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// RecordDocumentLayout.xaml 的交互逻辑
    /// </summary>
    public partial class RecordDocumentLayout : System.Windows.Controls.UserControl
    {
        public RecordDocumentLayout()
        {
            InitializeComponent();
        }
    }
}
