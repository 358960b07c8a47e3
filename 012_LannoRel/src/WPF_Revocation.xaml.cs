/*
 * Window that the user can move by dragging its grid with the left mouse button.
 */
using MahApps.Metro.Controls;
using System.Windows.Input;



namespace LannoRel
{
    /// <summary>
    /// WPF_Revocation.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_Revocation : MetroWindow
    {
        public WPF_Revocation()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler's event guarantees.
            DragMove();
        }
    }
}
