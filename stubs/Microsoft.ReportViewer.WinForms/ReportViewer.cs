// Stand-in for Microsoft.Reporting.WinForms.ReportViewer (Microsoft ReportViewer, not served here):
// a WinForms control holding a LocalReport, the viewer's toolbar and its page and printer settings.
// Pages are not drawn, because the RDLC renderer is not rebuilt: printing reports that rendering is
// not available, and the page count is 0.
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        private LocalReport localReport = new LocalReport();
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly ToolStripButton printButton = new ToolStripButton();
        private readonly ToolStripButton pageSetupButton = new ToolStripButton();
        private readonly ToolStripButton refreshButton = new ToolStripButton();
        private readonly ToolStripDropDownButton exportButton = new ToolStripDropDownButton();
        private readonly Label messageLabel = new Label();
        private IReportViewerMessages messages;
        private PageSettings pageSettings;

        public ReportViewer()
        {
            printButton.Name = "printButton";
            printButton.Text = "Print";
            printButton.Click += delegate { RunToolbarAction(delegate { PrintDialog(); }); };
            pageSetupButton.Name = "toolStripButton_SaveAll";
            pageSetupButton.Text = "Page Setup";
            pageSetupButton.Click += delegate { RunToolbarAction(delegate { PageSetupDialog(); }); };
            refreshButton.Name = "refreshButton";
            refreshButton.Text = "Refresh";
            refreshButton.Click += delegate { RunToolbarAction(RefreshReport); };
            exportButton.Name = "exportButton";
            exportButton.Text = "Export";
            toolStrip.Items.AddRange(new ToolStripItem[] { printButton, pageSetupButton, refreshButton, exportButton });
            toolStrip.Dock = DockStyle.Top;
            messageLabel.Dock = DockStyle.Fill;
            messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Controls.Add(messageLabel);
            Controls.Add(toolStrip);
            PrinterSettings = new PrinterSettings();
            DisplayMode = DisplayMode.Normal;
        }

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        public DisplayMode DisplayMode { get; private set; }

        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>Texts of the viewer's own toolbar.</summary>
        public IReportViewerMessages Messages
        {
            get { return messages; }
            set
            {
                messages = value;
                if (value != null)
                {
                    printButton.ToolTipText = value.PrintButtonToolTip;
                    pageSetupButton.ToolTipText = value.PageSetupButtonToolTip;
                    refreshButton.ToolTipText = value.RefreshButtonToolTip;
                    exportButton.ToolTipText = value.ExportButtonToolTip;
                }
            }
        }

        /// <summary>Raised when the user prints, before the pages are rendered; a handler may cancel.</summary>
        public event ReportPrintEventHandler Print;

        public bool ShowBackButton { get; set; }

        public bool ShowExportButton
        {
            get { return exportButton.Visible; }
            set { exportButton.Visible = value; }
        }

        public bool ShowFindControls { get; set; }

        public bool ShowPrintButton
        {
            get { return printButton.Visible; }
            set { printButton.Visible = value; }
        }

        public bool ShowRefreshButton
        {
            get { return refreshButton.Visible; }
            set { refreshButton.Visible = value; }
        }

        public bool ShowStopButton { get; set; }

        public void SetDisplayMode(DisplayMode mode)
        {
            DisplayMode = mode;
        }

        /// <summary>Shows, in place of the pages, that the report cannot be drawn here.</summary>
        public void RefreshReport()
        {
            messageLabel.Text = "Report rendering is not available in this build (no RDLC renderer).";
        }

        /// <summary>Drops the report, its data sources and parameters, and the page settings.</summary>
        public void Reset()
        {
            localReport.Dispose();
            localReport = new LocalReport();
            pageSettings = null;
            messageLabel.Text = string.Empty;
        }

        /// <summary>No page is rendered, so there are none to count.</summary>
        public int GetTotalPages()
        {
            return 0;
        }

        /// <summary>Printing needs the rendered pages, which this build cannot produce.</summary>
        public DialogResult PrintDialog()
        {
            var args = new ReportPrintEventArgs(PrinterSettings);
            if (Print != null)
                Print(this, args);
            if (args.Cancel)
                return DialogResult.Cancel;
            Warning[] warnings;
            localReport.Render("Image", null, delegate { return null; }, out warnings);
            return DialogResult.Cancel;
        }

        public DialogResult PageSetupDialog()
        {
            using (var dialog = new PageSetupDialog())
            {
                dialog.PageSettings = (PageSettings)GetPageSettings().Clone();
                dialog.PrinterSettings = PrinterSettings;
                DialogResult result = dialog.ShowDialog(this);
                if (result == DialogResult.OK)
                    pageSettings = dialog.PageSettings;
                return result;
            }
        }

        /// <summary>
        /// The page settings chosen for printing; until set, the ones the report definition
        /// declares (or the printer's defaults when there is no definition).
        /// </summary>
        public PageSettings GetPageSettings()
        {
            if (pageSettings != null)
                return pageSettings;
            var settings = new PageSettings(PrinterSettings);
            try
            {
                ReportPageSettings defaults = localReport.GetDefaultPageSettings();
                settings.PaperSize = defaults.PaperSize;
                settings.Margins = defaults.Margins;
                settings.Landscape = defaults.IsLandscape;
            }
            catch (InvalidOperationException)
            {
                // No report definition yet: the printer's defaults stand.
            }
            return settings;
        }

        public void SetPageSettings(PageSettings pageSettings)
        {
            if (pageSettings == null)
                throw new ArgumentNullException("pageSettings");
            this.pageSettings = pageSettings;
        }

        private void RunToolbarAction(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
    }
}
