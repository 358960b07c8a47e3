/*
 * Shows the exchange-rate window and sets a new RateViewModel as its data context once the XAML
 * components are built.
 */
using LorleRix.ViewModel;
using MahApps.Metro.Controls;

namespace LorleRix
{
    /// <summary>
    /// 调汇主界面（区间折算、合约折算、日汇率、调汇维护），由 RateViewModel 驱动
    /// </summary>
    public partial class WPF_ExchangeRate : MetroWindow
    {
        public WPF_ExchangeRate()
        {
            InitializeComponent();
            DataContext = new RateViewModel();
        }
    }
}
