/*
 * Code-behind for a Metro-style window that binds to a new declaration progress view model and
 * provides its own title-bar dragging and close, minimize and maximize/restore buttons, swapping
 * the maximize button's image to match the window state.
 */
namespace ZaltaVik
{
    /// <summary>
    /// WPF_OnlineDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_OnlineDeclaration : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_OnlineDeclaration()
        {
            InitializeComponent();
            // Set after InitializeComponent, so markup bindings resolve against this view model.
            DataContext = new ZaltaVik.ViewModel.DeclarationProgressViewModel();
        }

        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be held, which this event guarantees.
            DragMove();
        }

        private void BtnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void BtnMin_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void BtnMax_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Maximized or Minimized restores to Normal; only Normal maximizes.
            if (WindowState != System.Windows.WindowState.Normal)
            {
                WindowState = System.Windows.WindowState.Normal;
                BtnMaxImg.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(StringResources.HiddenStrings.Get(39132), System.UriKind.Relative));
            }
            else
            {
                WindowState = System.Windows.WindowState.Maximized;
                BtnMaxImg.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(StringResources.HiddenStrings.Get(39022), System.UriKind.Relative));
            }
        }
    }
}
