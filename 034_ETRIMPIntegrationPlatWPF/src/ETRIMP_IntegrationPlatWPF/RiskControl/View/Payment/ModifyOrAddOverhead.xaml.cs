using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;
using Microsoft.Win32;
using ElraDor.ResourceDic.DatePicker;
using System.Timers;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment
{
    /// <summary>
    /// ModifyOrAddOverhead.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddOverhead : WinModification
    {
        public ModifyOrAddOverhead()
        {
            ToolTipClass.StyleLibrary(this);
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment.ModifyOrAddOverheadVM { TableName = "zzf", EntityName = "zzf", KeyFiled = "zzf_id" }; // the opener takes its view model from DataContext; table and key of the record it edits (the key the page hands as KeyValue)
        }

        /// <summary>
        /// 加载窗体时用来处理加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts keyboard entry at the expense type, the first field of the form.
            Keyboard.Focus(fylx);
        }


        /// <summary>
        /// 金额获取焦点进行全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kprq_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Picking an invoice date moves focus straight to the amount box in the same row, so
            // entry continues without reaching for the mouse.
            amt.Focus();
            // Selecting all means typing replaces any existing amount rather than appending to it.
            amt.SelectAll();
        }
    }
}
