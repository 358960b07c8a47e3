/*
 * Code-behind for a WinModification edit window that only steers keyboard focus: it puts the
 * cursor in ss_ym when the window loads, and moves it on to bgd_no when a calendar closes, so
 * entry can continue from the keyboard.
 */
using ETRIMP_ControlLibrary;
using ElraDor.Model;
using ElraDor.ResourceDic.Windows;
using Entities;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Windows.Input;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Media;
using System.Windows.Forms;
using ElraDor.ResourceDic.Combobox;
using ElraDor;

namespace SyneTia
{
    /// <summary>
    /// ModifyOrAddSCAuthorizeExportCargo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCAuthorizeExportCargo : WinModification
    {
		public ModifyOrAddSCAuthorizeExportCargo()
        {
            InitializeComponent();
        }
        //窗体加载事件
        private void GridMasterForm_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all right after focusing means the first keystroke replaces any text
            // already in ss_ym.
            Keyboard.Focus(this.ss_ym);
            this.ss_ym.SelectAll();
        }
        private void gbft_no_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Focus moves before SelectAll, so bgd_no's existing text is highlighted and ready to
            // overwrite.
            bgd_no.Focus();
            bgd_no.SelectAll();
        }
    }



}
