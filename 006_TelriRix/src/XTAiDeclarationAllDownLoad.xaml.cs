/*
 * Code-behind for a Metro-styled download window: its close button shuts the window, and its key
 * handler makes Enter act like Tab by moving keyboard focus to the next element in tab order.
 */
using DDIT.OnlineDeclare;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor;
using MiroMex;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriRix
{
    /// <summary>
    /// XTAiDeclarationAllDownLoad.xaml 的交互逻辑
    /// </summary>
    public partial class XTAiDeclarationDownload : MetroWindow
    {
        public XTAiDeclarationDownload()
        {
            InitializeComponent();
        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Enter moves focus forward like Tab, wrapping from the last focusable element to the
        /// first; other keys pass through untouched.
        /// </summary>
        void PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //如果当前按键是回车键
            if (e.Key == Key.Return)
            {
                //TraversalRequest导航请求类,相当于对下移焦点的一次请求
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                //在当前焦点元素上调用下移焦点的请求，
                UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null)
                {
                    //如果此元素不是最后一个可获得焦点的元素，则焦点移动将成功并且此方法返回 true。
                    //如果此元素是可获得焦点的最后一个元素， 则接收方法调用的最后一个元素将始终是 TAB 键序列中的第一个。 
                    //焦点将移到 TAB 键序列中的第一个元素。此方法调用继续返回 true。
                    //如果 TAB 键序列中没有任何可获得焦点的元素，则此元素为此集合中唯一的可获得焦点的元素。 
                    //此情况下，此方法将返回 false，并且接收方法调用的元素将保留焦点。
                    elementWithFocus.MoveFocus(tRequest);
                }
                // Marked handled even when no element has focus, so Enter is not passed on along
                // the route as an ordinary key press.
                e.Handled = true;
            }
        }
    }
}
