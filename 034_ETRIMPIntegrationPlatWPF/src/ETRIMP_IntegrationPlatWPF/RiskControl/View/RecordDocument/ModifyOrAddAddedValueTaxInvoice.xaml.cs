/*
 * Code-behind for the VAT invoice view window. It only loads the markup, and all data and commands
 * come from its DataContext.
 */
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// 增值税发票查看窗口（单证页修改时打开，DataContext 为 ModifyOrAddAddedValueTaxInvoiceVM，发票列表为其 AddFpVm）
    /// </summary>
    public partial class ModifyOrAddAddedValueTaxInvoice : MetroWindow
    {
        public ModifyOrAddAddedValueTaxInvoice()
        {
            InitializeComponent();
        }
    }
}
