/*
 * Code-behind for a customer info dialog that loads its XAML layout, moves the window while the
 * left mouse button is held, gives the Cmname field keyboard focus when loading finishes, and
 * closes on cancel.
 */
namespace LannoRel
{
    using ETRIMP_BusinessLogic;
    using SeldaLix;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// WPF_MotifyOrAddCustomerInfoZZ.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_MotifyOrAddCustomerInfoZZ
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WPF_MotifyOrAddCustomerInfoZZ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DragMove requires the left button to be down, which this handler guarantees; called at
        /// other times WPF throws InvalidOperationException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Window_MouseLeftButtonDown(
            object sender, MouseButtonEventArgs e
        ) => DragMove();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focusing and then selecting all lets typing replace any existing value in Cmname
            // rather than append to it.
            Keyboard.Focus(Cmname);
            Cmname.SelectAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
            => Close();
    }
}
