/*
 * Code-behind whose only work is loading the payment search control's XAML-defined content when
 * the control is constructed.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Payment
{
    public partial class SearchAbdProcurementContractPayment : System.Windows.Controls.UserControl
    {
		public SearchAbdProcurementContractPayment()
		{
            InitializeComponent();
        }
    }
}
