/*
 * Code-behind for a window derived from WinModification whose load handler moves keyboard focus to
 * the sb_ym control and selects its contents, so typing replaces what is already there.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinAddOrMotifyScnlqk.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddOrMotifyScnlqk : WinModification
    {
        public WinAddOrMotifyScnlqk()
        {
            InitializeComponent();
        }

        private void WinModification_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();  
        }
    }
}
