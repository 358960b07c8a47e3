/*
 * Code-behind for an edit window that creates its own view model as DataContext at construction
 * and, once the window is loaded, puts keyboard focus on the cmname element.
 */
using System.Windows;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;
using EvmeBex;
using ElraDor.ResourceDic.Combobox;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{
    /// <summary>
    /// ModifyOrAddProductInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddProductInfo : WinModification
    {
        public ModifyOrAddProductInfo()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract.ModifyOrAddProductInfoVM(); // the opener takes its view model from DataContext
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set here rather than in the constructor because an element must be in a
            // shown window before it can take keyboard focus.
            Keyboard.Focus(cmname);
        }
    }
}
