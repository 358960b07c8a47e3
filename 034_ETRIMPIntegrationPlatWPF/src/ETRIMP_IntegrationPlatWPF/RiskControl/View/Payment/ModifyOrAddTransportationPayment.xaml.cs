/*
 * Code-behind for a WinModification window that steers keyboard focus: to xy_no when the window
 * loads, then to note once the yfk_date calendar closes.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment
{
    /// <summary>
    /// ModifyOrAddTransportationPayment.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddTransportationPayment : WinModification
    {
        public ModifyOrAddTransportationPayment()
        {
            InitializeComponent();
            // Once a date has been picked, focus moves to note with its text selected, so entry
            // continues without a mouse click.
            yfk_date.CalendarClosed += delegate
            {
                note.Focus();
                note.SelectAll();
            };
            this.Loaded += delegate
            {
                Keyboard.Focus(xy_no);
            };
        }
    }
}
