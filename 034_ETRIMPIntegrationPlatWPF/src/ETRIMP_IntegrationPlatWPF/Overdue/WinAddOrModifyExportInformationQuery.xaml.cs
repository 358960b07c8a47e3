/*
 * Window code-behind that steers keyboard focus: to sb_ym when the window loads, then to qr_flag
 * once the dzxx_date calendar closes.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ETRIMP_Common;
using CaldaNia;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinAddOrModifyExportInformationQuery.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddOrModifyExportInformationQuery : WinModification
    {
        public WinAddOrModifyExportInformationQuery()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Keyboard.Focus gives sb_ym keyboard focus before SelectAll runs, so the selected
            // text is in the active input.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

        private void dzxx_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            qr_flag.Focus();
        }


    }
}
