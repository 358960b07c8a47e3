using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddSCTaxTable.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCTaxTable : WinModification
    {
        /// <summary>
        /// Loaded runs after the template is applied, which is when keyboard focus can be set.
        /// </summary>
        public ModifyOrAddSCTaxTable()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument.ModifyOrAddSCTaxTableVM(); // the opener takes its view model from DataContext
        }
        /// <summary>
        /// 加载完成
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //让sb_ym获取焦点
            Keyboard.Focus(sb_ym);
            // SelectAll after focusing lets the first keystroke replace the whole period value
            // instead of adding to it.
            sb_ym.SelectAll();//同时此输入框显示蓝色背景
        }
    }
}
