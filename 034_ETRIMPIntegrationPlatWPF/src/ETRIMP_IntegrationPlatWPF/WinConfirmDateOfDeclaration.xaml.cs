/*
 * Confirmation dialog code-behind: loads the XAML layout, closes on cancel, and lets the user drag
 * the window by its main element.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// 功能：申报日期确认弹框
    /// </summary>
    public partial class WinConfirmDateOfDeclaration : MetroWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WinConfirmDateOfDeclaration()
        {
            InitializeComponent();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void main_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this MouseLeftButtonDown handler
            // guarantees.
            this.DragMove();
        }
    }
}
