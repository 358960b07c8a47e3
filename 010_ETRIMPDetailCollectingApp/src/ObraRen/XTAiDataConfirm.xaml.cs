using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELMETRA_BusinessLogic;
using Entities;
using BELMETRA_Common;
using BELMETRA_InterfaceClassLibraryLogic;
using BELMETRA_ControlLibrary;


namespace ObraRen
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

        /// <summary>
        /// Handler is wired on the inner content Grid, so dragging works from the content area;
        /// presses handled by the text boxes or button don't reach it.
        /// </summary>
        private void MetroWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down.
            DragMove();
        }
    }
}
