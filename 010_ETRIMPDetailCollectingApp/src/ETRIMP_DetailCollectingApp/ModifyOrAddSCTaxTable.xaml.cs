/*
 * Code-behind for a WPF modification window that builds its XAML layout and, once loaded, puts
 * keyboard focus on sb_ym with its contents selected.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;
using ETRIMP_DetailCollectingApp;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// ModifyOrAddSCTaxTable.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCTaxTable : WinModification
    {
        #region 界面初始化
        public ModifyOrAddSCTaxTable()
        {
            // This must run before sb_ym is used, because it creates the XAML-named controls.
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }
        #endregion
    }
}
