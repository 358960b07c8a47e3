/*
 * Code-behind for a draggable MetroWindow that builds its layout from XAML.
 */
using System.CodeDom.Compiler;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    public partial class FTCSDataImport : MetroWindow
    {
        public FTCSDataImport()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove tracks the mouse until release and needs the left button held, which this
            // press event provides.
            base.DragMove();
        }
    }
}
