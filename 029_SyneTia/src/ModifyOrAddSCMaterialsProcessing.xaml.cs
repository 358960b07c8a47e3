/*
 * A modification window whose Window_Revival handler puts keyboard focus on ss_ym and selects its
 * contents.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ElraDor.ResourceDic.Windows;

namespace SyneTia
{
    /// <summary>
    /// ModifyOrAddSCMaterialsProcessing.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCMaterialsProcessing : WinModification
    {
        public ModifyOrAddSCMaterialsProcessing()
        {
            InitializeComponent();
        }
        private void Window_Revival(object sender, RoutedEventArgs e)
        {
            // With focus set and all text selected, the first keystroke replaces the whole
            // existing value.
            Keyboard.Focus(ss_ym);
            ss_ym.SelectAll();
        }
    }
}
