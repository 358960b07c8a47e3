/*
 * Code-behind for a MahApps MetroWindow that loads its XAML layout and lets the user move the
 * window by dragging with the left mouse button.
 */
namespace LannoRel
{
    using SeldaLix;
    using MahApps.Metro.Controls;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Threading;

    /// <summary>
    /// WPF_VATInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_VATInvoice : MetroWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WPF_VATInvoice()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Window_MouseLeftButtonDown(
            object sender, MouseButtonEventArgs e
        )
        {
            // Runs only from the left-button-down event, so DragMove's pressed-button requirement
            // holds; the call returns once the button is released.
            this.DragMove();
        }
    }
}
