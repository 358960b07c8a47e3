/*
 * Code-behind for a WPF user control with no logic of its own.
 */
namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// UserCtrlEIFilingChange.xaml 的交互逻辑
    /// </summary>
    public partial class UserCtrlEIFilingChange : System.Windows.Controls.UserControl
    {
        public UserCtrlEIFilingChange()
        {
            // Builds the visual tree from the XAML; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
