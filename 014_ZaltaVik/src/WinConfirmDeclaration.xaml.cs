/*
 * Code-behind for a window that takes a new WinConfirmDeclarationViewModel as its data context,
 * moves the window when a handler drags it, and closes it from another handler.
 */
using MahApps.Metro.Controls;
using Entities.YCSBEntities;
using System.Windows;
using System.Windows.Input;
using ElraDor.ViewModel;
using ZaltaVik.ViewModel;
namespace ZaltaVik
{
    /// <summary>
    /// WinConfirmDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class WinConfirmDeclaration : MetroWindow
    {
        #region 构造

        public WinConfirmDeclaration()
        {
            InitializeComponent();
            DataContext = new WinConfirmDeclarationViewModel();
        }

        #endregion

        private void 导出_修改_Copy_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is pressed, so this handler suits only
            // a left-button-down event.
            this.DragMove();
        }

        private void Border_MouseLeftButtonDown_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
