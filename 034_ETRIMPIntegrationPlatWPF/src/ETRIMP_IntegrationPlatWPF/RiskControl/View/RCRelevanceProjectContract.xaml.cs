/*
 * Code-behind for a Metro-styled window whose only behaviour is building its XAML layout, letting
 * the user drag it by a grid and closing it from a cancel button.
 */
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using System.Windows;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.WPFControl;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Data.SqlClient;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// RCRelevanceProjectContract.xaml 的交互逻辑
    /// </summary>
    public partial class RCRelevanceProjectContract : MetroWindow
    {
        public RCRelevanceProjectContract()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 移动窗体
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down, which holds here because this runs
            // from a left-button press.
            this.DragMove();
        }
        /// <summary>
        /// 点击关闭
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
