/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no logic.
 */
using System.Windows.Controls;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// UserCtrlEvenMore.xaml 的交互逻辑
    /// </summary>
    public partial class UserCtrlEvenMore : UserControl
    {
        public UserCtrlEvenMore()
        {
            InitializeComponent();
        }
    }
}
