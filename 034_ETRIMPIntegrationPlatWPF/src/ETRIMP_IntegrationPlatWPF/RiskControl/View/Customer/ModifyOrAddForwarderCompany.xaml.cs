/*
 * Code-behind for a WinModification window that, once loaded, puts keyboard focus in the nsrdj_no
 * field and selects its text.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    /// <summary>
    /// ModifyOrAddForwarderCompany.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddForwarderCompany : WinModification
    {
        public ModifyOrAddForwarderCompany()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(nsrdj_no);
            // Selecting the whole value lets the first keystroke replace it instead of appending
            // to it.
            nsrdj_no.SelectAll();
        }
    }
}
