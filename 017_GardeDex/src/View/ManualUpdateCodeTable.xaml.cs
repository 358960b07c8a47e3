/*
 * Code-behind for a Metro window whose only behaviour is being dragged by a left-button press and
 * closed by a button click.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
namespace GardeDex.View
{
    /// <summary>
    /// ManualUpdateCodeTable.xaml 的交互逻辑
    /// </summary>
    public partial class ManualUpdateCodeTable : MetroWindow
    {
        public ManualUpdateCodeTable()
        {
            InitializeComponent();
        }

        #region Events

        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        /// <summary>
        /// Closing the window ends it; if it was opened with ShowDialog, that call then returns to
        /// its caller.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
