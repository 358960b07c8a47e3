/*
 * Code-behind for a window derived from WinModification. Once the window has loaded, it puts
 * keyboard focus in sb_ym and selects all of its text, so the user can type over the value
 * straight away.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq.Expressions;
using ElraDor.ResourceDic.Windows;
using MahApps.Metro.Controls;
using System.Windows.Controls.Primitives;

namespace DalraRex
{
    /// <summary>
    /// WPF_ModifyOrAddVerificationApply.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_ModifyOrAddVerificationApply : WinModification
    {
        #region 初始化

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public WPF_ModifyOrAddVerificationApply()
        {

            // Builds the controls declared in XAML, including sb_ym, which Window_Loaded relies
            // on.
            InitializeComponent();
        }
        #endregion

        #region 加载窗体
        /// <summary>
        /// 加载窗体后进行的数据初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focus is set here rather than in the constructor because a control must be loaded
            // into a shown window before it can take keyboard focus.
            Keyboard.Focus(sb_ym);//进入页面光标停留到此文本框内 
            // Selecting after focusing means the first keystroke replaces any existing text
            // instead of adding to it.
            sb_ym.SelectAll();
        }
        #endregion
        #endregion
    }
}
