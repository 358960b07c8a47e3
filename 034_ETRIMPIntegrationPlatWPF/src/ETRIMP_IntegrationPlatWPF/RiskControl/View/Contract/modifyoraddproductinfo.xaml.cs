using System.Windows;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;
using EvmeBex;
using DradaZo.Control;
using ElraDor.ResourceDic.Combobox;
using ETRIMP_IntegrationPlatform.Entities.RiskControl.ContractDeclareInfo;
using ElraDor.Tool.DataPersistence;
using System.Windows.Controls;
using ElraDor.Tool.MenuConfiguration;
using ElraDor.Tool.Messagebox;
using ETRIMP_IntegrationPlatform.Entities.RiskControl.externalinterface;
using ETRIMP_IntegrationPlatform.BizLogic.ControlInterface.RiskControl;
using DradaZo.Enum;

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
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focuses the name combo box once the window loads, so typing can start on the first
            // field.
            Keyboard.Focus(cmname);
        }
    }
}
