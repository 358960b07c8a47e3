/*
 * WPF user control with no code-behind logic; its constructor only loads the layout defined in the
 * matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// SearchExportInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class SearchExportInvoice : System.Windows.Controls.UserControl
    {
        public SearchExportInvoice()
        {
            InitializeComponent();
        }
    }
}
