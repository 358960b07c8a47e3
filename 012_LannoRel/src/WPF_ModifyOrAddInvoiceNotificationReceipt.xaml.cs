/*
 * Code-behind for an invoice notification receipt window; its constructor only loads the
 * XAML-defined layout, and this part of the class adds no event handlers, fields or further logic.
 */
namespace LannoRel
{
    using ETRIMP_BusinessLogic;
    using SeldaLix;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// WPF_ModifyOrAddInvoiceNotificationReceipt.xaml 的交互逻辑 确认单
    /// </summary>
    public partial class WPF_ModifyOrAddInvoiceNotificationReceipt
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WPF_ModifyOrAddInvoiceNotificationReceipt()
        {
            InitializeComponent();
        }
    }
}
