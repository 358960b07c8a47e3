/*
 * Shows the batch import window with a new DbReadInViewModel as its DataContext. The button closes
 * it, and a left press on the grid drags it.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;
using GardeDex.ViewModel;

namespace GardeDex.View
{
    /// <summary>
    /// 从数据库批量导入 (opened by ServerManagerViewModel.DbReadImport, which reads its DbReadInViewModel)
    /// </summary>
    public partial class BatchImport : MetroWindow
    {
        public BatchImport()
        {
            InitializeComponent();
            DataContext = new DbReadInViewModel();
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
