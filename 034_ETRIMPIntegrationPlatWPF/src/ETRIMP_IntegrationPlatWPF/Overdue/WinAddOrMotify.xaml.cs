/*
 * Code-behind for a WinModification window that only steers keyboard focus: the GotFocus handler
 * sends focus to sb_ym, and the calendar-closed handler of dzxx_date sends it to note.
 */
using ElraDor.ResourceDic.Windows;
using Newtonsoft.Json;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinAddOrMotify.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddOrMotify : WinModification
    {
        public WinAddOrMotify()
        {
            InitializeComponent();
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            // Selecting the whole text lets the next keystroke replace the current value.
            sb_ym.SelectAll();
        }

        private void dzxx_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            note.Focus();
            note.SelectAll();
        }
    }
}
