/*
 * Code-behind for the commodity edit window. Pressing the mouse on the window drags it, and a
 * button closes it. On load, keyboard focus goes to cmcode with its text selected, so typing
 * replaces it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using ElraDor.ResourceDic.Windows;

namespace LannoRel
{
    public partial class WPF_MotifyOrAddCommodityInfo : WinModification
    {
        #region 构造函数
        public WPF_MotifyOrAddCommodityInfo()
        {
            InitializeComponent();
        }

        //拖动窗口
        void winMotifyOrAddCompany_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse until the button is released.
            DragMove();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        /// <summary>
        /// 窗体初始化
        /// </summary>
        private void WPF_superSearch_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(cmcode);
            cmcode.SelectAll();
        }
    }
}
