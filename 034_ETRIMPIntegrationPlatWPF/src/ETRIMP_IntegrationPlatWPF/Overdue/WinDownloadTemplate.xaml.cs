/*
 * Shows a Metro-styled window whose only behavior beyond construction is letting the user drag it
 * by pressing the left mouse button on an element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ServiceModel;
using System.Data.OleDb;
using System.Security;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinDownloadTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class WinDownloadTemplate : MahApps.Metro.Controls.MetroWindow
    {
        public WinDownloadTemplate()
        {
            this.InitializeComponent();
        }

        private void gri_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
