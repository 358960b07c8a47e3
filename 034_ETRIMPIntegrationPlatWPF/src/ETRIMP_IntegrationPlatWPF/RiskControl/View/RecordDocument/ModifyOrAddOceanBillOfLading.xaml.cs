/*
 * Code-behind for a WinModification window whose handlers steer keyboard focus: xmht_no is focused
 * on load, and closing the zh_date or sjlgr calendar moves focus on to the next field.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddOceanBillOfLading.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddOceanBillOfLading : WinModification
    {        
        public ModifyOrAddOceanBillOfLading()
        {
            InitializeComponent();
        }        
        private void W_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }

        /// <summary>
        /// SelectAll after Focus lets the user type over hbh's existing text at once, without
        /// clearing it first.
        /// </summary>
        private void zh_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            (hbh).Focus();
            (hbh).SelectAll();
        }

        private void sjlgr_CalendarClosed(object sender, RoutedEventArgs e)
        {
            (zhg).Focus();
            (zhg).SelectAll();
        }        
    }
}
