/*
 * Code-behind for a MahApps MetroWindow; its constructor only builds the content declared in the
 * matching XAML.
 */
using MahApps.Metro.Controls;

namespace ElraDor.WPFWindow
{
    /// <summary>
    /// PDF 签章窗口（GlobalSystemParam.PDFViewerWindows）
    /// </summary>
    public partial class WPF_PDFViewer : MetroWindow
    {
        public WPF_PDFViewer()
        {
            InitializeComponent();
        }
    }
}
