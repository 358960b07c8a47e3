/*
 * Risk-control initialization window that creates its view model when constructed and can be
 * dragged by pressing the left mouse button anywhere on it. When its height changes, it moves its
 * top edge so that its vertical center stays where it was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Data.SqlClient;
using ElraDor.UserControls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// RCInitialization.xaml 的交互逻辑
    /// </summary>
    public partial class RCInitialization : MetroWindow
    {
        #region 构造方法
        public RCInitialization()
        {
            InitializeComponent();
            // 打开者读取 DataContext 为 RCInitializationViewModel（设置 ThisWin 后查询历史数据）
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RCInitializationViewModel();
        }
        #endregion
        #region 重载鼠标左键按下方法
        /// <summary>
        /// 利用鼠标左键拖动窗体
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Any left press that reaches this override starts a window drag, including presses on
            // areas that are not the title bar.
            this.DragMove();
        }
        #endregion
        /// <summary>
        /// 重载窗体大小改变时执行的方法，高度改变时保持窗体垂直居中
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (sizeInfo.HeightChanged)
            {
                double move = sizeInfo.NewSize.Height - sizeInfo.PreviousSize.Height;
                // Example: height grows from 400 to 500, so move is 100 and Top drops by 50,
                // growing the window equally up and down; shrinking gives a negative move and
                // lowers Top.
                this.Top = this.Top - (move / 2);
            }
        }
    }
}
