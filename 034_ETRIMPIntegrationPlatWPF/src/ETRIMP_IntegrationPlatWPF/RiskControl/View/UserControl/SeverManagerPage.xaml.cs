/*
 * Code-behind for the IndexAnalysisLayout user control, which does nothing beyond building the
 * content its XAML declares.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// IndexAnalysisLayout.xaml 的交互逻辑
    /// </summary>
    public partial class IndexAnalysisLayout : System.Windows.Controls.UserControl
    {
        public IndexAnalysisLayout()
        {
            // Loads the declared elements into the control.
            this.InitializeComponent();
        }
    }
}
