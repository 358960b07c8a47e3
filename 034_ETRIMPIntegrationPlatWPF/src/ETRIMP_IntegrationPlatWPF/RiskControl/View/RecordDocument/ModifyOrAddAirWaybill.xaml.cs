/*
 * Sets keyboard focus in an edit window: when it loads, the xmht_no field gets focus, and when the
 * Hb_date calendar closes, focus moves to cyr and its text is selected.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    using ElraDor.ResourceDic.Combobox;
    using ElraDor.ResourceDic.Windows;
    using Microsoft.Win32;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Input;

    public partial class ModifyOrAddAirWaybill : WinModification
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModifyOrAddAirWaybill()
        {
            InitializeComponent();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Win_ModifyOrAddAirWaybill_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Hb_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            cyr.Focus();
            // Selecting all of cyr's text after focusing it lets typing replace the whole existing
            // value instead of inserting into it.
            cyr.SelectAll();
        }
    }
}
