/*
 * A WinModification-based window that builds its XAML content and, whenever a wired control gains
 * focus, sends keyboard focus to nsrdj_no and selects its text.
 */
using ETRIMP_ControlLibrary;
using ElraDor.ResourceDic.Windows;
using EvmeBex;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LannoRel
{
    /// <summary>
    /// WPF_ModifyOrAddSupplier.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_ModifyOrAddSupplier : WinModification
    {
        public WPF_ModifyOrAddSupplier()
        {
            InitializeComponent();
        }

        private void Control_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all the text lets typed input replace the current value at once.
            Keyboard.Focus(nsrdj_no);
            nsrdj_no.SelectAll();
        }
    }
}
