/*
 * Code-behind for a MetroWindow that gets its data from a new DataExportViewModel set as its
 * DataContext. The window itself only lets the user drag it with the mouse and close it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq.Expressions;
using MahApps.Metro.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace DalraRex
{
    /// <summary>
    /// WPF_DataExport.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DataExport : MetroWindow
    {
        #region 窗体初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        public WPF_DataExport()
        {
            InitializeComponent();
            // Set after InitializeComponent so XAML bindings resolve against this view model. Each
            // window instance gets its own fresh view model.
            DataContext = new ViewModel.DataExportViewModel();

        }
        #endregion

        #region 控制窗体移动与关闭
        /// <summary>
        /// 移动获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //获取焦点
            this.DragMove();
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closing and Closed, and the closed window cannot be shown again.
            this.Close();
        }
        #endregion
    }
}
