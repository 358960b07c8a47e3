// The constructors the main window's message notice uses (IntegrationPlatViewModel.CmcodeAndMessages:
// new WinLowerRightMsgNotifyMsg(true)); the class (RiskControl/ViewModel/InvoiceNotification/BConst.cs) declares none, so its XAML
// (WinLowerRightMsgNotifyMsg.xaml) was never loaded.
namespace ETRIMP_IntegrationPlatWPF
{
    public partial class WinLowerRightMsgNotifyMsg
    {
        public WinLowerRightMsgNotifyMsg()
        {
            InitializeComponent();
        }

        /// <summary>topmost: the notice stays above the other windows</summary>
        public WinLowerRightMsgNotifyMsg(bool topmost) : this()
        {
            Topmost = topmost;
        }
    }
}
