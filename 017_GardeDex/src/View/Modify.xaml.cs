/*
 * Builds a fresh BatchMotifyViewModel as DataContext for the opener to read. The button closes the
 * window, and a left-button press on the grid drags it.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;
using GardeDex.ViewModel;

namespace GardeDex.View
{
    /// <summary>
    /// 批量修改 (opened by ServerManagerViewModel's batch modify, which reads its BatchMotifyViewModel)
    /// </summary>
    public partial class Modify : MetroWindow
    {
        public Modify()
        {
            InitializeComponent();
            // A new view model per window, so entries from an earlier opening do not carry over.
            DataContext = new BatchMotifyViewModel();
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
