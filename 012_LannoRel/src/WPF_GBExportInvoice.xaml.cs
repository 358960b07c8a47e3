/*
 * Code-behind that builds its XAML content and lets the user drag the window by pressing on a
 * grid.
 */
#pragma warning disable CA1416
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace LannoRel;

/// <summary>
/// WPF_GBExportInvoice.xaml 的交互逻辑
/// </summary>
public partial class WPF_GBExportInvoice
{
    public WPF_GBExportInvoice()
    {
        InitializeComponent();
    }

    private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // DragMove needs the left button held down, which this event ensures.
        DragMove();
    }


}
