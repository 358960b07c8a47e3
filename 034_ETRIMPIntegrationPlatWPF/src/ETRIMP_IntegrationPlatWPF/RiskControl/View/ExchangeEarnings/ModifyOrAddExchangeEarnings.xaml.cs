/*
 * Code-behind for a WinModification dialog that edits or adds one record. The constructor binds a
 * view model set to the record's table, entity and key. The Loaded handlers then place keyboard
 * focus and make the window's minimum height fit its tab content.
 */
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFControl;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using System;
using System.Linq;
using System.Windows.Input;
using ElraDor.ResourceDic.Combobox;
using System.Windows.Controls.Primitives;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.ExchangeEarnings
{
    /// <summary>
    /// ModifyOrAddExchangeEarnings.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddExchangeEarnings : WinModification
    {
        public ModifyOrAddExchangeEarnings()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.ExchangeEarnings.ModifyOrAddExchangeEarningsVM { TableName = "cksh_erp", EntityName = "cksh_erp", KeyFiled = "sb_id" }; // the opener takes its view model from DataContext; table and key of the record it edits (the key the page hands as KeyValue)
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Keyboard focus lands on xmht_no once the window has loaded, so typing can start
            // without a click.
            Keyboard.Focus(xmht_no);
            // Measures the first TabControl found among the visual children, with width capped at
            // MaxContentWidth, height unbounded and 0 by 120 as the third size. Math.Min keeps
            // MinHeight at or below MaxHeight: a measured 500 against a MaxHeight of 400 gives
            // 400.
            this.MinHeight = Math.Min(this.MaxHeight, ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this),
                new Size(this.MaxContentWidth,Double.PositiveInfinity),new Size(0,120)).Height);
        }

        private void sh_date_CalendarClosed(object sender, RoutedEventArgs e)
        {

        }

        private void xmht_note_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void jh_type_Loaded(object sender, RoutedEventArgs e)
        {
            jh_type.Focus();
        }
    }
}
