/*
 * Builds RDLC reports with the WinForms LocalReport and then prints them, writes them to a PDF or
 * Excel file, or wraps them in a ReportViewer. For printing, a public Print overload fills a
 * LocalReport from data sources, a definition and parameters. Export renders each page as an EMF
 * file whose open stream is kept in m_streams, and the private Print sends those pages to the
 * printer one per PrintPage event. Dispose closes the streams afterwards. Export must run before
 * the private Print, and the orientation flag and chosen printer settings stay on the instance
 * between calls.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ETRIMP_Common;

namespace CylaVio
{
    /// <summary>
    /// Holds per-instance print state, so one instance should not run two prints at once; the first
    /// print shows a dialog and later ones reuse its printer choice.
    /// </summary>
    public class ReportHelper : IDisposable
    {
        #region Report Helper
        /// <summary>
        /// Open page streams in rendering order, one per page; null before the first Export and
        /// after Dispose.
        /// </summary>
        private List<Stream> m_streams;
        /// <summary>
        /// Index into m_streams of the next page the PrintPage handler will draw.
        /// </summary>
        private int m_currentPageIndex;
        /// <summary>
        /// Set only when a definition is loaded from a file path, so a report loaded from a stream
        /// keeps whatever value an earlier call on this instance left here.
        /// </summary>
        private bool isLandscapeOrientation = false;
        /// <summary>
        /// Folder that receives the rendered EMF page files, not the report definitions.
        /// </summary>
        private readonly string RdlcFolderPath;
        /// <summary>
        /// Printer choice from the first confirmed print dialog, reused by every later print on
        /// this instance.
        /// </summary>
        private PrinterSettings printerSettings;

        public ReportHelper()
        {
            // Resolves to a PrintStreams folder beside the application's files; CreateStream
            // creates it when it is missing.
            RdlcFolderPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "PrintStreams";
        }

        /// <summary>
        /// Create/Print Report 
        /// </summary>
        /// <param name="list"></param> this list contains listOfdata sources
        /// <param name="nameList"></param> this list contains name of data sources
        /// <param name="parameter"></param> This is a array of ReportParameters
        /// <param name="inEn"></param> Boolean value irrespective of select true passed false
        /// <value></value>
        /// <param name="reportName"></param>
        /// <para name="rdlcStream"></para>
        /// <returns>This method is used to get the print for the report</returns>
        /// Date: 04/06/2012
        /// 
        public string Print(string ReportName, List<object> iList, List<string> iNameList, object r_parameter, string CurrentSBVersionType, Stream rdlcStream = null)
        {
            // Stays empty on success, so callers can treat any non-empty result as a failure or
            // cancellation message.
            string errorMsg = string.Empty;
            try
            {
                var report = new LocalReport();
                // iNameList must have at least as many entries as iList, or indexing throws and
                // the method returns the generic failure message.
                if (iList != null)
                {
                    for (int i = 0; i < iList.Count; i++)
                    {
                        var dataSource = new ReportDataSource();
                        // Data sources are named after the report plus the caller's name, e.g.
                        // report "Invoice" and name "Items" give "Invoice_Items", which must match
                        // the dataset name in the definition.
                        dataSource.Name = ReportName + "_" + iNameList[i];
                        dataSource.Value = iList[i];
                        report.DataSources.Add(dataSource);
                        report.Refresh();
                    }
                }

                // A supplied definition stream takes priority over the file lookup and leaves the
                // orientation flag unchanged.
                if (rdlcStream != null)
                {
                    report.LoadReportDefinition(rdlcStream);
                }
                else
                {
                    // Definitions are looked up as Reports\<version type>\<report name>.rdlc under
                    // the application directory.
                    var rdlcPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Reports", CurrentSBVersionType, ReportName + ".rdlc");
                    if (System.IO.File.Exists(rdlcPath))
                    {
                        report.ReportPath = rdlcPath;
                        // Records the layout's orientation so Export sizes the pages and Print
                        // sets the printer's Landscape flag to match.
                        isLandscapeOrientation = report.GetDefaultPageSettings().IsLandscape;
                    }
                    else
                    {
                        throw new Exception("Report not found");
                    }
                }

                // r_parameter must be a ReportParameter array or null; any other type makes the
                // cast throw into the catch below.
                ReportParameter[] parameter = (ReportParameter[])r_parameter;
                if (parameter != null && parameter.Length > 0)
                {
                    report.SetParameters(parameter);
                }

                // Rendering must finish first, because the private Print reads the pages that
                // Export leaves in m_streams.
                Export(report);
                errorMsg = Print();

            }
            catch (Exception ex)
            {
                // Every exception, including a missing definition, ends as this one fixed message
                // and the exception details are dropped.
                errorMsg = "Failed to load repot.Please try again!";
            }
            return errorMsg;
        }

        /// <summary>
        /// Create/Print Report 
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="dt"></param>
        /// <param name="parameter"></param> This is a array of ReportParameters
        /// <param name="inEn"></param> Boolean value irrespective of select true passed false
        /// <value></value>
        /// <param name="reportName"></param>
        /// <para name="rdlcStream"></para>
        /// 
        public string Print(string reportName, DataTable dt, object rParameter,string CurrentSBVersionType, Stream rdlcStream = null)
        {
            string errorMsg = string.Empty;
            try
            {
                var report = new LocalReport();
                ReportDataSource newReportDataSource;
                // With a null table the report is rendered without data sources.
                if (dt != null)
                {
                    // The source name joins the report name and the table's TableName, so the
                    // table must carry the name the definition expects.
                    newReportDataSource = new ReportDataSource
                    {
                        Name = reportName + "_" + dt.TableName,
                        Value = dt
                    };
                    report.DataSources.Add(newReportDataSource);
                    report.Refresh();
                }

                if (rdlcStream != null)
                {
                    report.LoadReportDefinition(rdlcStream);
                }
                else
                {
                    var rdlcPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Reports", CurrentSBVersionType, reportName + ".rdlc");
                    if (System.IO.File.Exists(rdlcPath))
                    {
                        report.ReportPath = rdlcPath;
                        isLandscapeOrientation = report.GetDefaultPageSettings().IsLandscape;
                    }
                    else
                    {
                        throw new Exception("Report not found");
                    }
                }

                // Same cast rule as the list overload: null or a ReportParameter array.
                ReportParameter[] parameter = (ReportParameter[])rParameter;
                if (parameter != null && parameter.Length > 0)
                {
                    report.SetParameters(parameter);
                }

                // Renders to EMF page files and then prints them, returning the private Print's
                // message.
                Export(report);
                errorMsg = Print();
            }
            catch (Exception ex)
            {
                errorMsg = "Failed to load repot.Please try again!";
            }
            return errorMsg;
        }

        /// <summary>
        /// Callback that LocalReport.Render calls once per rendered page; the name comes from the
        /// renderer.
        /// </summary>
        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            if (!Directory.Exists(RdlcFolderPath))
            {
                Directory.CreateDirectory(RdlcFolderPath);
            }
            // FileMode.Create overwrites any file left by an earlier print under the same name.
            Stream stream = new FileStream(RdlcFolderPath + "\\" + name + "." + fileNameExtension, FileMode.Create);
            // Keeping the stream open and listed is what lets the PrintPage handler read the pages
            // back in order.
            m_streams.Add(stream);
            return stream;
        }

        /// <summary>
        /// Renders the whole report as EMF images through CreateStream and leaves every page stream
        /// rewound for reading.
        /// </summary>
        private void Export(LocalReport report)
        {
            // Fixes the page to A4 size (8.27 x 11.69 in, swapped for a landscape layout) with
            // 0.5 in top and bottom and 0.25 in side margins, whatever the layout specifies. The
            // page orientation and the printer's Landscape flag follow the layout.
            string deviceInfo = "<DeviceInfo><OutputFormat>EMF</OutputFormat><PageWidth>" + (isLandscapeOrientation ? "11.69in" : "8.27in") + "</PageWidth><PageHeight>" + (isLandscapeOrientation ? "8.27in" : "11.69in") + "</PageHeight><MarginTop>0.50in</MarginTop><MarginLeft>0.25in</MarginLeft><MarginRight>0.25in</MarginRight><MarginBottom>0.50in</MarginBottom></DeviceInfo>";
            // A fresh list per render, so pages from an earlier report are not printed again.
            m_streams = new List<Stream>();
            Warning[] warnings;
            report.Render("Image", deviceInfo, CreateStream, out warnings);

            // The streams are positioned at their ends after writing; rewinding lets each Metafile
            // read its page from the start.
            foreach (Stream stream in m_streams)
            {
                stream.Position = 0;
            }
        }

        /// <summary>
        /// This method is used to PRINT the frmReport
        /// </summary>
        private string Print()
        {
            // Restarts paging at the first rendered page for this print job.
            m_currentPageIndex = 0;
            // An empty list means rendering produced no pages, so nothing is sent to the printer.
            if (m_streams == null || m_streams.Count == 0)
            {
                return "Failed to load repot.Please try again!";
            }

            PrintDocument printDocument;

            printDocument = new PrintDocument();
            // The dialog appears only until a printer has been chosen once on this instance.
            if (printerSettings == null)
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.Document = printDocument;
                DialogResult result = printDialog.ShowDialog();

                // Cancelling closes the page streams, so this rendered output cannot be printed
                // later without rendering it again.
                if (result != DialogResult.OK)
                {
                    Dispose();
                    return "Print cancelled";
                }
                // Saved so later prints skip the dialog; this job already uses the choice through
                // the dialog's Document link.
                printerSettings = printDialog.PrinterSettings;
            }
            else
            {
                // Later jobs reuse the earlier choice, including the printer and copy count.
                printDocument.PrinterSettings = printerSettings;
            }
            printDocument.PrintPage += Handle_PrintPage;
            // Matches the page orientation to the layout that was read when the definition was
            // loaded.
            printDocument.DefaultPageSettings.Landscape = isLandscapeOrientation;
            try
            {
                // Print raises PrintPage once per page until the handler reports that no pages
                // remain, then the streams are closed.
                printDocument.Print();
                Dispose();
            }
            catch (Exception ex)
            {
                return "Print failed.";
            }

            // An empty string signals success to the public Print overloads and their callers.
            return "";
        }

        #region Others
        /// <summary>
        /// This method is used to print the frmReport
        /// </summary>
        private void Handle_PrintPage(object sender, PrintPageEventArgs eventPageArgs)
        {
            // Reads the current page's EMF image from its rewound stream.
            Metafile pageMetaFile = new Metafile(m_streams[m_currentPageIndex]);
            // The Graphics origin sits at the printable area's corner, so subtracting the hard
            // margins moves the image back to the physical page edge; e.g. a HardMarginX of 16
            // puts the left edge at -16.
            var pageBounds = new System.Drawing.Rectangle(
                eventPageArgs.PageBounds.Left - (int)eventPageArgs.PageSettings.HardMarginX,
                eventPageArgs.PageBounds.Top - (int)eventPageArgs.PageSettings.HardMarginY,
                eventPageArgs.PageBounds.Width,
                eventPageArgs.PageBounds.Height);
            eventPageArgs.Graphics.DrawImage(pageMetaFile, pageBounds);
            // Each page's stream is closed once it has been drawn, because a page is never read
            // twice.
            m_streams[m_currentPageIndex].Close();
            m_currentPageIndex++;
            // With 3 pages the index reaches 3 after the third page, which ends the job.
            eventPageArgs.HasMorePages = (m_currentPageIndex < m_streams.Count);
        }

        /// <summary>
        /// Dispose memories
        /// </summary>
        public void Dispose()
        {
            // Nulling the list makes a second call do nothing and lets the private Print detect
            // that no pages are left.
            if (m_streams != null)
            {
                foreach (Stream stream in m_streams)
                {
                    stream.Close();
                }
                m_streams = null;
            }
        }
        #endregion
        #endregion

        #region PDF Helper Methods
        #region Report View Creation
        /// <summary>
        /// Create Report View
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="list_Parameter"></param>
        /// <param name="ReportName"></param>
        /// <returns>This method is used to create the view for the report</returns>
        /// 
        public ReportViewer CreateReportView(DataTable dt, List<ReportParameter> list_Parameter, string ReportName, string CurrentSBVersionType)
        {
            try
            {
                // A null or empty table returns null, so callers get no viewer for a report
                // without rows.
                if (dt != null && dt.Rows.Count > 0)
                {
                    ReportViewer reportViewer = new ReportViewer();

                    // get report page path
                    string reportPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Reports", CurrentSBVersionType, ReportName + ".rdlc");

                    // Create ReportDataSource
                    ReportDataSource reportSource = new ReportDataSource();
                    // Uses the same report name plus TableName pattern as the DataTable Print
                    // overload.
                    reportSource.Name = ReportName + "_" + dt.TableName;
                    reportSource.Value = dt;

                    reportViewer.LocalReport.DataSources.Add(reportSource);
                    // When the definition file is missing, the viewer is still returned, just
                    // without a report path.
                    if (File.Exists(reportPath))
                    {
                        reportViewer.LocalReport.ReportPath = reportPath;
                    }
                    // list_Parameter must not be null; ToArray on null throws and lands in the
                    // catch, which returns null.
                    ReportParameter[] parameter = list_Parameter.ToArray();
                    if (parameter != null && parameter.Length > 0)
                    {
                        reportViewer.LocalReport.SetParameters(parameter);
                    }
                    list_Parameter = null;

                    return reportViewer;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Failures are logged with this code and reported to the caller only as a null
                // viewer.
                CommonFunctions.WriteExceptionLog(ex, "ER00195");
                return null;
            }
        }
        #endregion

        #region Excel Export
        /// <summary>
        /// Get Excel Report
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>This method is used to create an excel report</returns>
        /// <returns></returns>
        public string ToExcel(LocalReport rpt, string pathExcel, string fileName)
        {
            try
            {
                Warning[] warnings;
                string[] streams;
                string mimeType;
                string encoding;
                string extension;
                // A null device info uses the renderer's defaults. Every caller hands the whole
                // file path in pathExcel, so the file is written there.
                Byte[] bytes = rpt.Render("EXCELOPENXML", null, out mimeType, out encoding, out extension, out streams, out warnings);
                // pathExcel is used as the full file name, and any existing file there is
                // overwritten.
                using (var fs = new FileStream(pathExcel, FileMode.Create))
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
                // Returns the written path, or null after logging when rendering or writing fails.
                return pathExcel;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "Error while creatiing excel");
                return null;
            }
        }
        #endregion

        #region PDF Export
        /// <summary>
        /// Get Pdf Report
        /// </summary>
        /// <param name="rpt"></param>
        public string ToPDF(LocalReport rpt,string path,string fileName)
        {
            try
            {
                Warning[] warnings;
                string[] streams;
                string mimeType;
                string encoding;
                string extension;
                // Renders the whole report into memory as a single PDF byte array.
                Byte[] bytes = rpt.Render("PDF", null, out mimeType, out encoding, out extension, out streams, out warnings);
                // The file takes the extension the renderer reports, e.g. folder "C:\Out", name
                // "Sales" and extension "pdf" give "C:\Out\Sales.pdf".
                path = Path.Combine(path, fileName + "." + extension);
                // Overwrites any existing file of that name.
                using (var fs = new FileStream(path, FileMode.Create))
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
                return path;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex,"Error While generating Report");
                return null;
            }
        }
        #endregion  
        #endregion

        #region Report Object

        /// <summary>
        /// Get Report object
        /// </summary>
        /// <param name="list"></param> this list contains listOfdata sources
        /// <param name="nameList"></param> this list contains name of data sources
        /// <param name="parameter"></param> This is a array of ReportParameters
        /// <param name="inEn"></param> Boolean value irrespective of select true passed false
        /// <value></value>
        /// <param name="reportName"></param>
        /// <para name="rdlcStream"></para>
        /// <returns>This method is used to get the report object</returns>
        /// Date: 04/06/2012
        public LocalReport GetReportObj(string reportName, List<object> iList, List<string> iNameList, object r_parameter, string CurrentSBVersionType, Stream rdlcStream = null)
        {
            try
            {
                var report = new LocalReport();
                if (iList != null)
                {
                    for (int i = 0; i < iList.Count; i++)
                    {
                        var dataSource = new ReportDataSource();
                        // Unlike Print, the name is used as given with no report-name prefix, so
                        // it must equal the dataset name in the definition.
                        dataSource.Name = iNameList[i];
                        dataSource.Value = iList[i];
                        report.DataSources.Add(dataSource);
                        report.Refresh();
                    }
                }

                if (rdlcStream != null)
                {
                    report.LoadReportDefinition(rdlcStream);
                }
                else
                {
                    var rdlcPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Reports", CurrentSBVersionType, reportName + ".rdlc");
                    if (System.IO.File.Exists(rdlcPath))
                    {
                        report.ReportPath = rdlcPath;
                        // Sets the shared orientation flag, which a later Print on this instance
                        // keeps if it loads its definition from a stream.
                        isLandscapeOrientation = report.GetDefaultPageSettings().IsLandscape;
                    }
                    else
                    {
                        throw new Exception("Report not found");
                    }
                }

                ReportParameter[] parameter = (ReportParameter[])r_parameter;
                if (parameter != null && parameter.Length > 0)
                {
                    report.SetParameters(parameter);
                }
                // The report is returned unrendered, so callers can pass it to ToPDF or ToExcel.
                return report;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing definition or a bad parameter cast, is logged
                // and turned into a null result.
                CommonFunctions.WriteExceptionLog(ex, "Failed to load repot");
                return null;
            }

        }

        #endregion
    }
}
