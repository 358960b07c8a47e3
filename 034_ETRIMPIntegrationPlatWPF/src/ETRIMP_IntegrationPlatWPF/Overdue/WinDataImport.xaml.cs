/*
 * Code-behind for a MahApps Metro import window. Beyond loading its XAML, it only lets the user
 * drag the window by pressing the left mouse button on a grid.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// WinDataImport.xaml 的交互逻辑
    /// </summary>
    public partial class WinDataImport : MetroWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinDataImport()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held down, so it is called from this
            // MouseLeftButtonDown handler.
            DragMove();
        }
    }
}
