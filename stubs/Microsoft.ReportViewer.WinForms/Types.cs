// Stand-in for small types of Microsoft.Reporting.WinForms (Microsoft ReportViewer, not served
// here): rendering warnings, the stream callback of page rendering, the viewer's modes, page
// settings and print event arguments.
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Text;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>A warning reported by rendering.</summary>
    public sealed class Warning
    {
        internal Warning(string code, string message)
        {
            Code = code;
            Message = message;
        }

        public string Code { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>Supplies the stream that receives one rendered page or resource.</summary>
    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public enum PageCountMode
    {
        Estimate,
        Actual
    }

    /// <summary>Page size, orientation and margins that a report definition declares.</summary>
    public sealed class ReportPageSettings
    {
        internal ReportPageSettings(PaperSize paperSize, Margins margins, bool isLandscape)
        {
            PaperSize = paperSize;
            Margins = margins;
            IsLandscape = isLandscape;
        }

        public PaperSize PaperSize { get; private set; }

        public Margins Margins { get; private set; }

        public bool IsLandscape { get; private set; }
    }

    public delegate void ReportPrintEventHandler(object sender, ReportPrintEventArgs e);

    public sealed class ReportPrintEventArgs : CancelEventArgs
    {
        public ReportPrintEventArgs(PrinterSettings printerSettings)
        {
            PrinterSettings = printerSettings;
        }

        public PrinterSettings PrinterSettings { get; set; }
    }
}
