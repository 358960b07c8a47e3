/*
 * Code-behind for a modification window that handles focus and minimum height: on load it focuses
 * and selects gxht_no and sizes the window from its TabControl, and closing the qd_date calendar
 * moves focus on to yfk.
 */
using ElraDor.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{
    /// <summary>
    /// ModifyOrAddDomesticSaleContract.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddDomesticSaleContract : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddDomesticSaleContract()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示窗口加载完成事件
        /// </summary>
        private void WinModification_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(gxht_no);
            gxht_no.SelectAll();
            //控制窗口最小高度，防止资源管理器窗口缩小后界面压缩变形
            //计算窗口所需的首选大小
            Size size = ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this), new Size(MaxContentWidth, double.PositiveInfinity), new Size(0, 120));
            // The value is capped by MaxHeight so the minimum never exceeds the maximum; for
            // example, a preferred height of 900 with MaxHeight 700 gives a MinHeight of 700.
            this.MinHeight = Math.Min(MaxHeight, size.Height);
        }

        #region 鼠标键盘事件
        /// <summary>
        /// 签订日期鼠标关闭事件，关闭下拉日历时焦点设置在当前输入框内容选中
        /// </summary>
        private void qd_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            this.yfk.Focus();
            this.yfk.SelectAll();
        }
        #endregion
    }
}
