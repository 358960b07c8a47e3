/*
 * Code-behind for a WinModification-based window: its load handler gives keyboard focus to sb_ym
 * and selects all of its text, so typing replaces the value.
 */
using ElraDor.ResourceDic.Windows;
using System.Windows.Input;
using ETRIMP_Common;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinAddOrMotifyFktxjs.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddOrMotifyFktxjs : WinModification
    {
        public WinAddOrMotifyFktxjs()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focus is set here rather than in the constructor because an element cannot take
            // keyboard focus before it is in the visual tree.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }
    }
}
