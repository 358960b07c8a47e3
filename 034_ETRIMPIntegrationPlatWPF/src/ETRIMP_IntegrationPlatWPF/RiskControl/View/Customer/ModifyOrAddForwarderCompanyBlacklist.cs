/*
 * Code-behind for a window deriving from WinModification; its only logic, once the window has
 * loaded, gives keyboard focus to hd_mc and selects all of its contents.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    
    /// <summary>
    /// ModifyOrAddForwarderCompanyBlacklist
    /// </summary>
    public partial class ModifyOrAddForwarderCompanyBlacklist : ElraDor.ResourceDic.Windows.WinModification
    {
        /// <summary>ModifyOrAddForwarderCompanyBlacklist 构造函数</summary>
        public ModifyOrAddForwarderCompanyBlacklist()
        {
            InitializeComponent();
        }
        
        #region 窗口加载后文本框获得焦点并选中相应内容
        private void ModifyOrAddForwarderCompanyBlacklist_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus comes before selection so that the first keystroke replaces the selected text
            // instead of being typed beside it.
            Keyboard.Focus(hd_mc);
            hd_mc.SelectAll();
        }
        #endregion
    }
}
