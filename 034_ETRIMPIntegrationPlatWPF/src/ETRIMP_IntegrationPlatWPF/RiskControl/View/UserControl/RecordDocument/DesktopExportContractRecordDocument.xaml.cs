/*
 * Code-behind for an export contract record-document user control whose only code builds the
 * elements declared in its XAML.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFControl;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Color = System.Windows.Media.Color;
using DataTable = System.Data.DataTable;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// DesktopExportContractRecordDocument.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopExportContractRecordDocument : System.Windows.Controls.UserControl
    {
        public DesktopExportContractRecordDocument()
        {
            // InitializeComponent loads the XAML and connects its named elements and handlers, so
            // any code touching those elements must run after this call.
            InitializeComponent();
        }
    }
}
