using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the domestic-sale list window (内销清单处理) the hub opens; its XAML
    /// stands nowhere, this is the plainest window (the hub sets DomesticSaleViewModel as DataContext).
    /// </summary>
    public partial class WPF_DomesticSale : MetroWindow
    {
        public WPF_DomesticSale()
        {
            InitializeComponent();
        }
    }
}
