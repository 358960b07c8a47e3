/*
 * Builds a window that binds itself to a new OffsetWinModificationViewModel when constructed and,
 * once loaded, gives sb_ym keyboard focus with its contents selected.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Windows;
using System.Windows.Input;

namespace ETRIMP_DetailCollectingApp
{
    // 修改页面
    public partial class ModifyOrAdd : WinModification
    {

        public ModifyOrAdd()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.OffsetWinModificationViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window

        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all after focusing lets typed input overwrite the current value.
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }

    }
}
