/*
 * A window with no view model. The button closes it, and a left press on the grid drags it;
 * DragMove is valid there because the left button is down.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;

namespace GardeDex.View
{
    /// <summary>
    /// 联系我们 (plainest window opened by ServerManagerViewModel.ContactUsCommand)
    /// </summary>
    public partial class ContactUs : MetroWindow
    {
        public ContactUs()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
