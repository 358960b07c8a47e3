using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// SC hkys_info add/modify window (its XAML stands nowhere; the taxable-services tab opens it and reads its AddUpdHkysInfoViewModel DataContext).
    /// </summary>
    public partial class ModifyOrAddATLiquidationIncome : WinModification
    {
        public ModifyOrAddATLiquidationIncome()
        {
            InitializeComponent();
        }
    }
}
