/*
 * Window code-behind that only steers keyboard focus: into fbht_no when loaded, and after each
 * date calendar closes.
 */
using System.Windows;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{
    /// <summary>
    /// ModifyOrAddSubContract.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSubContract :  WinModification
    {
        public ModifyOrAddSubContract()
        {
            InitializeComponent();
        }

        private void WinSubContractAdd_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(fbht_no);//获取键盘焦点
            // Selecting all lets typing replace the shown value instead of appending to it.
            this.fbht_no.SelectAll();
        }

        private void jg_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Returns focus to jg_date itself once its calendar closes.
            this.jg_date.Focus();
        }
        private void gq_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing the gq_date calendar moves focus on to gq, with its text selected for
            // overwriting.
            this.gq.Focus();
            this.gq.SelectAll();
        }
    }
}
