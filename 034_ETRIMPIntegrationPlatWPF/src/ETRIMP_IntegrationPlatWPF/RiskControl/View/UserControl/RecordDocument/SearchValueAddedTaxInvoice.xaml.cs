/*
 * Code-behind of a WPF UserControl that loads its XAML layout in the constructor and holds nothing
 * else.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// SearchValueAddedTaxInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class SearchValueAddedTaxInvoice : System.Windows.Controls.UserControl
    {
        public SearchValueAddedTaxInvoice()
        {
            // The XAML's elements and named fields exist only after this generated call has run.
            InitializeComponent();
        }
    }
}
