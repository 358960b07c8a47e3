/*
 * Code-behind for a MetroWindow that gets its data context on construction, closes on the close
 * button, and moves when the window is dragged.
 */
using System.Windows;
using System.Windows.Input;

namespace DalraRex
{
    /// <summary>
    /// WPF_Generate.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_Generate : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_Generate()
        {
            InitializeComponent();
            // Each window gets its own new view model, so no state carries over from one opening
            // to the next.
            DataContext = new ViewModel.GenerateDeclarationViewModel();
        }

        #region 关闭窗体
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WPF_Generate_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion
    }
}
