using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;
using GardeDex.ViewModel;

namespace GardeDex.View
{
    /// <summary>
    /// 修改密码 (opened by ServerManagerViewModel's password reset)
    /// </summary>
    public partial class ChangePassword : MetroWindow
    {
        public ChangePassword()
        {
            InitializeComponent();
            DataContext = new ChangePasswordViewModel();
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
