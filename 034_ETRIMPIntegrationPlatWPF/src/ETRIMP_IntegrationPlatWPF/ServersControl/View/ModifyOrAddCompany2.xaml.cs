/*
 * Code-behind for an edit window that gets a new customer view model on each construction and
 * guides keyboard focus for quick entry.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.View
{
    /// <summary>
    /// ModifyOrAddCompany2.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddCompany2 : WinModification
    {
        public ModifyOrAddCompany2()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.ModifyOrAddCustomerViewModel(); // the opener takes its view model from DataContext
            // Focus is set on Loaded, once the window's controls exist in the visual tree;
            // selecting all lets typing replace the current value.
            this.Loaded +=(o,e)=>{
                Keyboard.Focus(khda_no);
                khda_no.SelectAll();
            };
            // Closing the date picker's calendar moves focus to cpcode with its text selected.
            this.dldate.CalendarClosed += (o, e) => { cpcode.Focus(); this.cpcode.SelectAll(); };
        }
    }
}
