/*
 * Code-behind for the contract record document search view: the constructor only builds the
 * control from its XAML markup, with no further behaviour defined here.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_IntegrationPlatWPF.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// SearchContractRecordDocument.xaml 的交互逻辑
    /// </summary>
    public partial class SearchContractRecordDocument : System.Windows.Controls.UserControl
    {
        public SearchContractRecordDocument()
        {
            // Creates and wires the elements declared in the markup.
            InitializeComponent();
        }

    }
}
