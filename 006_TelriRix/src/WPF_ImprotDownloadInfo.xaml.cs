/*
 * Code-behind for a Metro-styled window that builds its layout from the XAML and closes itself
 * when the cancel handler runs.
 */
using System.Windows;
using System.Windows.Controls;
using Entities;
using TelriRix.ViewModel;
using MahApps.Metro.Controls;
using MiroMex;
using System.Windows.Threading;
using MahApps.Metro.Controls.Dialogs;

namespace TelriRix
{
    /// <summary>
    /// WPF_ImprotDownloadInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_ImprotDownloadInfo : MetroWindow
    {
        public WPF_ImprotDownloadInfo()
        {
            InitializeComponent();
        }

        #region 关闭窗口操作

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Close ends the window at once, with no confirmation or cleanup step before it.
            this.Close();
        }

        #endregion
    }
}
