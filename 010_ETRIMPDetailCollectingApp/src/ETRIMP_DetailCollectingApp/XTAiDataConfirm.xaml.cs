/*
 * Code-behind for a Metro dialog window that only builds its XAML-defined content and lets the
 * user move the window by dragging with the left mouse button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using Entities;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_ControlLibrary;


namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// XTAiDataConfirm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class XTAiDataConfirm : MahApps.Metro.Controls.MetroWindow
    {
        public XTAiDataConfirm()
        {
            InitializeComponent();
        }

        private void MetroWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is held down, which this left-button-down
            // handler ensures.
            DragMove();
        }
    }
}
