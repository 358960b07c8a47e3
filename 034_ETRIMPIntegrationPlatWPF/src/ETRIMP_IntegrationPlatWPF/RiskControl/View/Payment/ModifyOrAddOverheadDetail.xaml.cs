/*
 * Code-behind for a window derived from WinModification; its only work is building the content
 * declared in the XAML markup.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment
{
    /// <summary>
    /// ModifyOrAddOverheadDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddOverheadDetail : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddOverheadDetail()
        {
            // Builds the elements declared in the markup, so it must run before any of them is
            // used.
            this.InitializeComponent();
        }
    }
}
