using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// SC htys_info add/modify window (its XAML stands nowhere; the taxable-services tab opens it and reads its AddUpdHtysInfoViewModel DataContext).
    /// </summary>
    public partial class ModifyOrAddAstronauticsDeclareDetail : WinModification
    {
        public ModifyOrAddAstronauticsDeclareDetail()
        {
            InitializeComponent();
        }
    }
}
