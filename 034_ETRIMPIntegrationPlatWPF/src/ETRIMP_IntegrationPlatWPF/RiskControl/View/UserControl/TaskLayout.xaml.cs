/*
 * Code-behind for a WPF user control whose content is declared entirely in its XAML file.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// TaskLayout.xaml 的交互逻辑
    /// </summary>
    public partial class TaskLayout : System.Windows.Controls.UserControl
    {
        public TaskLayout()
        {
            this.InitializeComponent();
        }
    }

}
