/*
 * Builds the report print screen and binds it to a new ReportPrintViewModel.
 */
using System.Windows.Controls;
using ETRIMP_DetailCollectingApp.ViewModel;
using ETRIMP_BusinessLogic;
using TorvoNix;
using ETRIMP_Common;
using System.Drawing.Imaging;
using System.Windows;
using System.Runtime.CompilerServices;
using MahApps.Metro.Controls;
using Microsoft.Reporting.WinForms;
using ThoughtWorks.QRCode.Codec;
using ThoughtWorks.QRCode.Codec.Data;

namespace ETRIMP_DetailCollectingApp.UcContent.ReportPrintSub
{
    /// <summary>
    /// ReportPrintView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportPrintView : UserControl
    {    
        public ReportPrintView()
        {
            // The XAML is built first so that the bindings can attach to the view model.
            InitializeComponent();
            // Each print view gets a fresh ReportPrintViewModel, so print settings such as the
            // range choice and the tab information start new for every instance.
            this.DataContext = new ReportPrintViewModel();
        }
    }
}
