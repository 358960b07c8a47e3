/*
 * Code-behind for a WinModification window that gives focus to each of two input controls when it
 * loads and selects its full content, so typing replaces the existing value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ElraDor.ResourceDic.Windows;
using ElraDor;
using MahApps.Metro.Controls.Dialogs;
using System.Data.SqlClient;
using System.Windows.Interop;

namespace GardeDex.View
{
    /// <summary>
    /// ModifyOrAddCustomer.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddCustomer : WinModification
    {
        public ModifyOrAddCustomer()
        {
            InitializeComponent();
        }

        private void khda_no_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(khda_no);
            this.khda_no.SelectAll();
        }

        /// <summary>
        /// If both controls load in the same window, whichever Loaded handler runs last keeps
        /// keyboard focus.
        /// </summary>
        private void cpcode_Loaded(object sender, RoutedEventArgs e)
        {
            cpcode.Focus();
            this.cpcode.SelectAll();
        }
    }
}
