using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddCustomsDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddCustomsDeclaration : MetroWindow
    {
        public ModifyOrAddCustomsDeclaration()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // Both the header exit button and the footer button use this handler, so either one
            // closes the dialog without any save step here.
            this.Close();
        }
        /// <summary>
        /// 拖动渲染层窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The XAML attaches this to the top grid only. WPF's DragMove needs the left button
            // pressed at that moment, which this MouseLeftButtonDown event guarantees.
            this.DragMove();
        }
    }
}
