/*
 * Window whose constructor loads its XAML layout and whose left-button handler lets the user drag
 * it around.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinBatchMotify.xaml 的交互逻辑
    /// </summary>
    public partial class WinBatchMotify
    {
        #region 构造函数+窗体默认动作

        public WinBatchMotify()
        {
            // Builds the controls declared in the XAML half of this partial class.
            InitializeComponent();
        }

        /// <summary>
        /// 窗体移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This handler runs on a left-button press, which DragMove needs in order to work.
            DragMove();
        }
        #endregion
    }
}
