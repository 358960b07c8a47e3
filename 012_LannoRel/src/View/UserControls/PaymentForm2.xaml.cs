/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LannoRel.View.UserControls
{
    /// <summary>
    /// 支付方式.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentForm2 : UserControl
    {
        public PaymentForm2()
        {
            this.InitializeComponent();
          
        }
    }
}
