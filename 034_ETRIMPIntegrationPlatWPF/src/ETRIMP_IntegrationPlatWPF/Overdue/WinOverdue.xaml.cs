/*
 * Code-behind for a MahApps Metro window that loads its XAML, lets the user move it by dragging
 * its grid, and closes it from the cancel button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinOverdue.xaml 的交互逻辑
    /// </summary>
    public partial class WinOverdue : MetroWindow
    {
        public WinOverdue()
        {
            InitializeComponent();
        }
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
