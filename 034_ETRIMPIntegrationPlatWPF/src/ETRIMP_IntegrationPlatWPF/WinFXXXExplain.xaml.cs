using MahApps.Metro.Controls;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The purchase-invoice explanation list of the check pages (ForeignTradeAutotrophyViewModel, ForeignTradeAgencyViewModel fill its view model); export and cancel are the view model's commands, given this window.
    /// </summary>
    public partial class WinFXXXExplain : MetroWindow
    {
        public WinFXXXExplain()
        {
            InitializeComponent();
            DataContext = new WinFXXXExplainViewModel();
        }
    }
}
