/*
 * Window that creates its own view model and moves keyboard focus for data entry: to xmht_no on
 * load, and to fhdz after the date picker's calendar closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddPostReceipt.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddPostReceipt : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddPostReceipt()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument.ModifyOrAddPostReceiptVM(); // the opener takes its view model from DataContext
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }

        private void Rcqj_DatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            fhdz.Focus();
            // Selecting all lets typing replace the existing fhdz text instead of appending to it.
            fhdz.SelectAll();
        }
    }
}
