/*
 * Window code-behind that sets a new view model in its constructor, lets the user drag the window
 * from a grid and closes it from a cancel button.
 */
using ElraDor;
using ElraDor.Helper;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CaldaNia;
using ElraDor.ResourceDic.Windows;
using System.Data.SqlClient;
using WelveLio;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// UpDownLoadLog.xaml 的交互逻辑
    /// </summary>
    public partial class UpDownLoadLog : MetroWindow
    {
        public UpDownLoadLog()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.UpDownLoadLogViewModel(); // the opener takes its view model from DataContext
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is pressed, which this handler's event
            // guarantees.
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the window; this handler runs no view model logic.
            this.Close();
        }
    }
}
