/*
 * Code-behind for an invoice notification window; its constructor only loads the layout defined in
 * XAML, and no event handlers or other members are added in this part of the class.
 */
namespace LannoRel
{
    using ETRIMP_BusinessLogic;
    using SeldaLix;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// WPF_ModifyOrAddInvoiceNotificationInfo.xaml 的交互逻辑 通知单
    /// </summary>
    public partial class WPF_ModifyOrAddInvoiceNotificationInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WPF_ModifyOrAddInvoiceNotificationInfo()
        {
            InitializeComponent();
        }
    }
}
