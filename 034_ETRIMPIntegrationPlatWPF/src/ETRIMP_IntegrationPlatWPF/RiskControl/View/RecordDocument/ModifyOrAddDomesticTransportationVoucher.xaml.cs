/*
 * Code-behind for a WPF view that builds its XAML controls and steers keyboard focus: one handler
 * focuses xmht_no, and another moves focus to kcgs, with its text selected, once the sjr calendar
 * closes.
 */
using DetailEntities;
using ETRIMP_BusinessLogic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    ///ModifyOrAddDomesticTransportationVoucher 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddDomesticTransportationVoucher 
    {
        public ModifyOrAddDomesticTransportationVoucher()
        {
            // Assigns the named controls xmht_no and kcgs that both handlers rely on.
            InitializeComponent();
        }

        /// <summary>
        /// 窗口加载时将键盘焦点置于首个输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearText(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }

        private void sjr_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Selecting all after focusing lets typing replace kcgs's existing text instead of
            // appending to it.
            this.kcgs.Focus();
            this.kcgs.SelectAll();
        }

    }
}
