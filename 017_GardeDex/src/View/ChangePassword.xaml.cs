/*
 * Password change window. The constructor makes a new ChangePasswordViewModel the DataContext, and
 * each PasswordBox's handler copies the box's full current text into one of three view-model
 * properties.
 */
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

        // a PasswordBox's password cannot be bound: each box hands its text to the view model's field
        private void OldPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ChangePasswordViewModel)DataContext).LoginUserPwd = OldPassword.Password;
        }

        /// <summary>
        /// The direct cast assumes DataContext is still the ChangePasswordViewModel set in the
        /// constructor. Replacing it makes the next keystroke throw InvalidCastException.
        /// </summary>
        private void NewPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ChangePasswordViewModel)DataContext).LoginUserNewPwd = NewPassword.Password;
        }

        /// <summary>
        /// Like the other two handlers, this overwrites the property on every change, so the view
        /// model always holds the box's latest text.
        /// </summary>
        private void ConfirmPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ChangePasswordViewModel)DataContext).LoginUserConfirmPwd = ConfirmPassword.Password;
        }
    }
}
