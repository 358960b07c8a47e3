/*
 * Code-behind for a MahApps Metro window. Pressing the left mouse button lets the user drag the
 * window. Pressing Enter moves focus to the next control and selects all text when focus lands in
 * a text box, except when the key comes from a data grid cell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System.Data.OleDb;
using System.Timers;

namespace LannoRel
{
    /// <summary>
    /// WPF_InvoiceDownload.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_InvoiceDownload : MetroWindow
    {
        public WPF_InvoiceDownload()
        {
            InitializeComponent();
      
        }
        /// <summary>
        /// 窗专体拉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        /// <summary>
        /// 键盘回车事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Key presses that start in a DataGridCell return early, so Enter inside the grid does
            // not move focus and the base handler is not called.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }
            if (e.Key == Key.Return)
            {
                TraversalRequest next = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(next);
                    // Focus is read again after MoveFocus because the newly focused element is the
                    // one whose text gets selected, so typing replaces its old value.
                    UIElement newFocus = Keyboard.FocusedElement as UIElement;
                    if (newFocus is TextBox)
                    {
                        (newFocus as TextBox).SelectAll();
                    }
                }
                e.Handled = true;
                base.OnKeyDown(e);
            }
        
            else
            {
                base.OnKeyDown(e);
                return;
            }
        }
    }  
}
