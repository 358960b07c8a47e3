/*
 * Code-behind for a MahApps Metro window that only loads its XAML, moves when its grid is dragged,
 * and closes from the cancel button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using MahApps.Metro.Controls;
namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinBusinessTypeCheckErrorInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WinBusinessTypeCheckErrorInfo: MetroWindow
    {
        public WinBusinessTypeCheckErrorInfo()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be held down, and this
            // MouseLeftButtonDown handler ensures that.
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
