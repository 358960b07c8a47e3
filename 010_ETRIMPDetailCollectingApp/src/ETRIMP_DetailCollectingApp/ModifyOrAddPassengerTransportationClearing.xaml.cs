using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// SC kyqd_info add/modify window (its XAML stands nowhere; the taxable-services tab opens it and reads its AddUpdKyqdInfoViewModel DataContext).
    /// </summary>
    public partial class ModifyOrAddPassengerTransportationClearing : WinModification
    {
        public ModifyOrAddPassengerTransportationClearing()
        {
            InitializeComponent();
        }
    }
}
