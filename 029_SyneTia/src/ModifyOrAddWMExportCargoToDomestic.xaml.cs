/*
 * Code-behind for a WinModification edit window whose handlers only move keyboard focus. Loading
 * puts the cursor in ss_ym with its text selected. Each of its two CalendarClosed handlers sends
 * focus to a different next field, so a date can be picked and entry can continue from the
 * keyboard.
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
    /// ModifyOrAddWMExportCargoToDomestic.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddWMExportCargoToDomestic : WinModification
    {
        public ModifyOrAddWMExportCargoToDomestic()
        {
            InitializeComponent();
        }
        //窗体加载事件
        private void GridMasterForm_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this.ss_ym);
            this.ss_ym.SelectAll();
        }

        /// <summary>
        /// Unlike the other handlers, this one only focuses cmcode and leaves its contents
        /// unselected.
        /// </summary>
        private void ghfprq_CalendarClosed(object sender, RoutedEventArgs e)
        {
            cmcode.Focus();
        }
        
        private void gbft_no_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Focus has to land on fp_flag before SelectAll, so its text is highlighted and the
            // next keystroke overwrites it.
            fp_flag.Focus();
            fp_flag.SelectAll();
        }
    }



}
