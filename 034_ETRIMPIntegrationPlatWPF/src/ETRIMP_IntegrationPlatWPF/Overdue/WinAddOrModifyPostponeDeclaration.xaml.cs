/*
 * Window code-behind whose only behavior, once loaded, is moving keyboard focus to sb_ym and
 * selecting its contents.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.ResourceDic.Combobox;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinAddOrModifyPostponeDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddOrModifyPostponeDeclaration : ElraDor.ResourceDic.Windows.WinModification
    {
        public WinAddOrModifyPostponeDeclaration()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            // Selecting after focusing lets typed input replace the current value instead of being
            // inserted into it.
            sb_ym.SelectAll();
        }
    }
}
