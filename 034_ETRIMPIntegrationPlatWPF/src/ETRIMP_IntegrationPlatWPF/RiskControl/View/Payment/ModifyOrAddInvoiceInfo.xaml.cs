using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment
{
    /// <summary>
    /// ModifyOrAddInvoiceInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddInvoiceInfo : ElraDor.ResourceDic.Windows.WinModification
    {
        /// <summary>
        /// Window has only an empty grid; fields are added from elsewhere.
        /// </summary>
        public ModifyOrAddInvoiceInfo()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment.ModifyOrAddInvoiceInfoVM(); // the opener takes its view model from DataContext
        }
    }
}
