/*
 * Code-behind for a MahApps Metro window that shows download information. Its only logic closes
 * the window when cancel is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace TelriRix
{
    /// <summary>
    /// WPF_DlzmDownloadInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DlzmDownloadInfo : MetroWindow
    {
        public WPF_DlzmDownloadInfo()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
