using MahApps.Metro.Controls;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The invoice explanation list of the agency check page (ForeignTradeAgencyViewModel fills its view model); export and cancel are the view model's commands, given this window.
    /// </summary>
    public partial class WinInvoiceExplain : MetroWindow
    {
        public WinInvoiceExplain()
        {
            InitializeComponent();
            DataContext = new WinInvoiceExplainViewModel();
        }
    }
}
