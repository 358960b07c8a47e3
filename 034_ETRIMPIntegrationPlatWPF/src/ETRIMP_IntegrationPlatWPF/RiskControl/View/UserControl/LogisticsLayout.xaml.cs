/*
 * Code-behind for the logistics tab's user control; it only loads the markup.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// 物流页（LogisticsViewModel）的页签内容：工具条、列表与分页
    /// </summary>
    public partial class LogisticsLayout : System.Windows.Controls.UserControl
    {
        public LogisticsLayout()
        {
            InitializeComponent();
        }
    }
}
