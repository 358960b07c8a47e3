// The constructors the main window's message notice uses (IntegrationPlatViewModel.9:
// new WinLowerRightMsgNotifyMsg(true)); the class (RiskControl/ViewModel/InvoiceNotification/BConst.cs) declares none.
namespace ETRIMP_IntegrationPlatWPF
{
    public partial class WinLowerRightMsgNotifyMsg
    {
        public WinLowerRightMsgNotifyMsg()
        {
        }

        /// <summary>topmost: the notice stays above the other windows</summary>
        public WinLowerRightMsgNotifyMsg(bool topmost) : this()
        {
            Topmost = topmost;
        }
    }
}
