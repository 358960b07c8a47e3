/*
 * Code-behind for a draggable MetroWindow whose bindings work against a new RevocationViewModel.
 */
using System.Windows;

using System.Windows.Controls;
using System.Windows.Input;


namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// WPF_Revocation.xaml 的互動邏輯
    /// </summary>
    public partial class WPF_Revocation : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_Revocation()
        {
            InitializeComponent();
            // Each window instance gets its own view model, which becomes the binding source for
            // the XAML loaded just above.
            DataContext = new ViewModel.RevocationViewModel();
         

        }
      
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //視窗可拖曳移動
            DragMove();         
        }
      
    }
}
