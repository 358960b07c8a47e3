namespace LannoRel
{
    /// <summary>
    /// 新增开票通知书窗口（its XAML is not in the first commit: the plainest window hosting ModifyOrAddInvoiceNotificationVM）
    /// </summary>
    public partial class WPF_ModifyOrAddInvoiceNotification
    {
        public WPF_ModifyOrAddInvoiceNotification()
        {
            InitializeComponent();
        }
    }
}
