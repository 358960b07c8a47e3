/*
 * Window code-behind that moves keyboard focus to the right text box on load and after the date
 * calendar closes, and on load sets the minimum height from the measured size of the window's tab
 * control.
 */
using System;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{ /// <summary>
  /// ModifyOrAddConsignment.xaml 的交互逻辑
  /// </summary>
    public partial class ModifyOrAddConsignment : WinModification
    {
        public ModifyOrAddConsignment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// After a date is picked, input continues in the next field.
        /// </summary>
        private void QdDate_CalendarClosed(object sender, RoutedEventArgs e)
        {
            yf_dz.Focus(); //设置光标位置到地址文本框上  
            yf_dz.SelectAll(); //全选文本框中的内容
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(wtxy_no); //键盘 设置焦点
            wtxy_no.SelectAll(); //全选文本框中的内容
            // Measures the tab control with width capped at MaxContentWidth and unbounded height;
            // the third argument is passed as a 120-high size.
            var nbb = ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this), new Size(MaxContentWidth, double.PositiveInfinity), new Size(0, 120));
            // Taking the smaller value keeps MinHeight from ever exceeding MaxHeight.
            MinHeight = Math.Min(MaxHeight, nbb.Height); //设置最小高度
        }
    }
}
