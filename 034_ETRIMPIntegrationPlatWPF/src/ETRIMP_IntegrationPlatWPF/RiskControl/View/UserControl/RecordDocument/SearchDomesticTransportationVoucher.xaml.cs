/*
 * Code-behind for a WPF user control whose constructor only loads the XAML layout defined
 * alongside it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    public partial class SearchDomesticTransportationVoucher : System.Windows.Controls.UserControl
    {
        public SearchDomesticTransportationVoucher()
        {
            InitializeComponent();
        }
    }
}
