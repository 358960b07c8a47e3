/*
 * Code-behind for a user control whose constructor only loads the XAML-defined layout; it holds no
 * logic or state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using ETRIMP_Common;

using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// 企业生产耗用表
    /// </summary>
    public partial class PageProduceAutotrophy : UserControl
    {
        public PageProduceAutotrophy()
        {
            InitializeComponent();
        }
    }
}
