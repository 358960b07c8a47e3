/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout, adding no
 * behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class PageProduceAgencyDelegation : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PageProduceAgencyDelegation()
        {
            InitializeComponent();
        }


    }
}
