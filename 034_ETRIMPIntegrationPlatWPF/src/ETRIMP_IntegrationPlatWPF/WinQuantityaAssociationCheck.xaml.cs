using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinQuantityaAssociationCheck.xaml 的交互逻辑
    /// </summary>
    public partial class WinQuantityaAssociationCheck : MetroWindow
    {
        public WinQuantityaAssociationCheck()
        {
            InitializeComponent();
        }

        #region 事件

		/// <summary>
		/// 当鼠标按下时触发
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove only works while the left button is down, so it must stay in a
			// MouseLeftButtonDown handler; the grid-level handler lets the whole window body act
			// as a drag handle.
			this.DragMove();
		}

		/// <summary>
		/// 关闭窗口
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// Closing ends this dialog; any ShowDialog caller resumes after this.
			this.Close();
		}

        #endregion

    }
}
