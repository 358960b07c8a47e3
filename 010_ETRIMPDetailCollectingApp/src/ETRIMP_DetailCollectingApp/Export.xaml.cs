/*
 * Code-behind for a MahApps Metro window that builds its XAML-defined layout and lets the user
 * drag the window by pressing the left button on an element wired to the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Data.SqlClient;
using System.Windows.Threading;
using System.Windows.Resources;
using ThoughtWorks.QRCode.Codec;
using Microsoft.Reporting.WinForms;
using Entities;
namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// Export.xaml の相互作用ロジック
    /// </summary>
    public partial class Export : MetroWindow
    {
        public Export()
        {
            InitializeComponent();
        }

        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is held, which this MouseLeftButtonDown
            // handler ensures.
            this.DragMove();
        }
    }

}
