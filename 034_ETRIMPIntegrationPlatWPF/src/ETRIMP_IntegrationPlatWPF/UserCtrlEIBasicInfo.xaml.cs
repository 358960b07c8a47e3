/*
 * User control code-behind that only loads its XAML layout in the constructor, adding no state or
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// UserCtrlEIBasicInfo.xaml 的交互逻辑
    /// </summary>
    public partial class UserCtrlEIBasicInfo : UserControl
    {
        public UserCtrlEIBasicInfo()
        {
            InitializeComponent();
        }
    }
}
