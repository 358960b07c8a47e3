/*
 * Code-behind for a user control whose constructor only loads its XAML layout; this code assigns
 * no DataContext and handles no events.
 */
using System.Windows;
using System.Windows.Controls;
using DradaZo;
using DetailEntities;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common
{
    /// <summary>
    /// AddedValueTaxInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class AddedValueTaxInvoice : System.Windows.Controls.UserControl
    {
        public AddedValueTaxInvoice()
        {
            InitializeComponent();
        }
    }
}
