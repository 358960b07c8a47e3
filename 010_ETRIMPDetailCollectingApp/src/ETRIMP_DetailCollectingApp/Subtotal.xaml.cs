/*
 * Code-behind for a MetroWindow that closes when its close button is clicked and can be dragged by
 * a grid. Its OnKeyDown override turns the Enter key into a move to the next focusable control,
 * selecting that control's text when it is a TextBox, before the base handler runs.
 */
using ETRIMP_DetailCollectingApp.ViewModel;
using MahApps.Metro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// Subtotal.xaml 的交互逻辑
    /// </summary>
    public partial class Subtotal : MahApps.Metro.Controls.MetroWindow
    {
        public Subtotal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 窗口拖拽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down, which this MouseLeftButtonDown
            // handler guarantees.
            this.DragMove();
        }


        /// <summary>
        /// 重写OnKeyDown事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)  //回车键
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement kItem = Keyboard.FocusedElement as UIElement;
                if (kItem != null)
                {
                    //移动焦点
                    kItem.MoveFocus(tRequest);
                    // Keyboard focus is read again because MoveFocus has just changed it.
                    UIElement nextItem = Keyboard.FocusedElement as UIElement;
                    if (nextItem is TextBox)
                    {
                        //选中全部文字
                        (nextItem as TextBox).SelectAll();
                    }
                }
                // Setting Handled here means later handlers of this KeyDown see the Enter as
                // already handled, while the base call still runs.
                e.Handled = true;
            }
         
            base.OnKeyDown(e);

        }
	}
}
