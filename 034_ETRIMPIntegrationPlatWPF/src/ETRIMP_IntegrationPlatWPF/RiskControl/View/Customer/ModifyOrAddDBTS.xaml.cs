/*
 * Moves keyboard focus to the sb_no control when the window loads, and back to it whenever the
 * sq_date calendar closes.
 */
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// ModifyOrAddDBTS.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddDBTS : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddDBTS()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_no);
        }

        private void sq_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            sb_no.Focus();
            // Selecting all of sb_no's content means the next typing replaces it rather than
            // adding to it.
            sb_no.SelectAll();
        }

    }
}
