/*
 * Code-behind for a modification window that, once loaded, focuses the cmname field and selects
 * its text.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification
{
    /// <summary>
    /// ModifyOrAddCommodityInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddCommodityInfo : WinModification
    {
        public ModifyOrAddCommodityInfo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(cmname);// 获取光标
            // Selecting everything after focusing lets the first keystroke replace the current
            // value instead of appending to it.
            cmname.SelectAll();//选择当前所有文本
        }
    }
}
