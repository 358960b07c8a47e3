using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinQACheckViewDetails.xaml 的交互逻辑
    /// </summary>
    public partial class WinQACheckViewDetails : MetroWindow
    {
        public WinQACheckViewDetails()
        {
            InitializeComponent();
        }

        #region Events

		/// <summary>
		/// 当鼠标按下时触发
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove requires the left mouse button to be pressed, which this event guarantees;
			// moving it to another event would throw.
			this.DragMove();
		}

		/// <summary>
		/// 关闭窗口
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// Close ends the dialog and returns control to any ShowDialog caller.
			this.Close();
		}

        #endregion

    }
}
