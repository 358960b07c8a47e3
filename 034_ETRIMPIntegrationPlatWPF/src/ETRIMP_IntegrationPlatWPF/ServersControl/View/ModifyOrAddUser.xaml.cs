/*
 * Code-behind for a user editing window built on WinModification. It assigns its view model at
 * construction and, once loaded, puts the caret in User_Code with its text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ElraDor.ResourceDic.Windows;
using ETRIMP_ControlLibrary;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.View
{
    public partial class ModifyOrAddUser : WinModification
    {
        public ModifyOrAddUser()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.ModifyOrAddUserViewModel(); // the opener takes its view model from DataContext
        }

        /// <summary>
        /// Focus is set at load rather than in the constructor, because the control cannot take
        /// keyboard focus before the window is shown.
        /// </summary>
        void ModifyOrAddUser_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(User_Code);
            // With all text selected, the first keystroke replaces an existing code instead of
            // appending to it.
            User_Code.SelectAll();
        }
    }
}
