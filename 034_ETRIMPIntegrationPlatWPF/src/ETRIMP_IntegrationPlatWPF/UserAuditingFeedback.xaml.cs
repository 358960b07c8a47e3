/*
 * Code-behind for a WPF user control that only loads its XAML layout through InitializeComponent
 * and adds no behaviour.
 */
using DradaZo;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// UserAuditingFeedback.xaml 的交互逻辑
    /// </summary>
    public partial class UserAuditingFeedback : UserControl
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public UserAuditingFeedback()
        {
            InitializeComponent();
        }
    }
}
