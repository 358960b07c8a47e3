/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML;
 * no other logic or state lives here.
 */
using ETRIMP_BusinessLogic;
using MahApps.Metro;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// PageMessage.xaml 的交互逻辑
    /// </summary>
    public partial class PageMessage : UserControl
    {
        public PageMessage()
        {
            InitializeComponent();
        }
    }
}
