/*
 * Code-behind for a modification window whose only added behaviour is keyboard focus: the
 * constructor builds the XAML-defined controls, and the load handler then puts focus on cmcode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{
    /// <summary>
    /// ModifyOrAddPurchasingProductInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddPurchasingProductInfo : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddPurchasingProductInfo()
        {
            InitializeComponent();
        }

        #region 窗口载入事件
        /// <summary>
        /// 窗口载入事件
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(cmcode);//设置焦点在商品编码
        }
        #endregion
    }
}
