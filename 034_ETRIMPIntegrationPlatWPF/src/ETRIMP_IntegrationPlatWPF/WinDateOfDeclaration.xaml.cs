/*
 * Window code-behind that only lets the user drag the window by a grid and close it with a button.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinDateOfDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class WinDateOfDeclaration : MetroWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinDateOfDeclaration()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler's event guarantees.
            this.DragMove();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
