using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElraDor.Server.Views
{
    /// <summary>
    /// ModifyOrAddUser.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModifyOrAddUser
    {
        /// <summary>
        /// Runs on Loaded so that the code field is part of the window before keyboard focus is
        /// given to it.
        /// </summary>
        private void WinModification_Loaded(object sender, RoutedEventArgs e)
        {
            // TextBox에 자동 포커스
            Keyboard.Focus(User_Code);
            // Selecting all lets typing replace the current code at once.
            User_Code.SelectAll();               // 전체 선택
        }
    }

}
