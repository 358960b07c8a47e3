/*
 * Shows an AboutUsViewModel that each new window creates for itself; the button closes the window,
 * and pressing the left button on the grid lets the user drag it.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;
using GardeDex.ViewModel;

namespace GardeDex.View
{
    /// <summary>
    /// 关于我们 (plainest window opened by ServerManagerViewModel.AboutCommand; shows AboutUsViewModel)
    /// </summary>
    public partial class AboutUs : MetroWindow
    {
        public AboutUs()
        {
            InitializeComponent();
            DataContext = new AboutUsViewModel();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which it is here because only the
            // left-button press handler calls it.
            this.DragMove();
        }
    }
}
