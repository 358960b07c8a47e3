/*
 * Code-behind for a WinModification dialog that only moves keyboard focus: to xmht_no when
 * tyr_Copy loads, and to note once the jf_date calendar closes.
 */
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddRailwayBill.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddRailwayBill : WinModification
    {
        public ModifyOrAddRailwayBill()
        {
            InitializeComponent();
        }

        private void tyr_Copy_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }

        private void jf_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            note.Focus();
            // Selecting all lets typing replace the existing note at once.
            note.SelectAll();
        }
    }
}
