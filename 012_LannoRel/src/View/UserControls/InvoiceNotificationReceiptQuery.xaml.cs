using ElraDor.WPFControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LannoRel.View.UserControls
{
    /// <summary>
    /// 发票状态查询 
    /// 和	
    /// 发票凭证接收 
    /// 界面
    /// </summary>
    public partial class InvoiceNotificationReceiptQuery : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public InvoiceNotificationReceiptQuery()
        {
            // 初始化组件
            InitializeComponent();

        }
    }
}
