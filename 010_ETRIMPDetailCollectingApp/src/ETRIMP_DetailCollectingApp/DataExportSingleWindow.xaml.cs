/*
 * Code-behind for a WPF window that loads its XAML content when constructed and lets the user drag
 * the window with the left mouse button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using DetailEntities;
namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// DataExportSingleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DataExportSingleWindow 
    {
        public DataExportSingleWindow()
        {
          InitializeComponent();
        }
        private   void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        { 
            // DragMove only works while the left button is held, which this handler ensures; the
            // window follows the mouse until release.
            this.DragMove();
        }
    }
}
