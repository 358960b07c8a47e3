/*
 * Code-behind for a WinModification window that, when its load handler runs, gives keyboard focus
 * to the cmname field and selects its contents.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment
{
    /// <summary>
    /// ModifyOrAddAbdCommodityInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddAbdCommodityInfo : WinModification
    {
        public ModifyOrAddAbdCommodityInfo()
        {
            InitializeComponent();
        }

        private void ModifyOrAddAbdCommodityInfo_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(cmname);
            // Selecting all the existing text lets the user replace the current value just by
            // typing.
            cmname.SelectAll();
        }
    }
}
