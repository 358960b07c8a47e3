/*
 * Code-behind for a MahApps Metro download-log window. The minimize button's handler closes the
 * window, and a left press on the title-bar grid drags the window.
 */
using TelriRix.ViewModel;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriRix
{
    /// <summary>
    /// WPF_DownloadLog.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadLog : MetroWindow
    {
        public DownloadLog()
        {
            InitializeComponent();
        }

        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void GridTitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down, and this handler's event guarantees
            // that.
            this.DragMove();
        }
    }
}
