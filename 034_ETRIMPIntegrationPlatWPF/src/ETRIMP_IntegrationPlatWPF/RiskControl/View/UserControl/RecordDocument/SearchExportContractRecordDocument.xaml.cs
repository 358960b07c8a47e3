/*
 * Constructs a WPF UserControl by loading its XAML-defined layout; the class adds no members of
 * its own here.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// SearchExportContractRecordDocument.xaml 的交互逻辑
    /// </summary>
    public partial class SearchExportContractRecordDocument : System.Windows.Controls.UserControl
    {
        public SearchExportContractRecordDocument()
        {
            // InitializeComponent is generated from the XAML and connects named elements and event
            // handlers declared there.
            InitializeComponent();
        }
    }
}
