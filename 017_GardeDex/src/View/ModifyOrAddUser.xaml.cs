/*
 * Code-behind for a window that, once loaded, focuses the User_Code field and selects its existing
 * text.
 */
using System.Windows;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;

namespace GardeDex.View
{
    public partial class ModifyOrAddUser : WinModification
    {
        public ModifyOrAddUser()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs in Loaded because elements cannot take keyboard focus before the window is
            // shown.
            Keyboard.Focus(User_Code);
            User_Code.SelectAll();
        }
    }

}
