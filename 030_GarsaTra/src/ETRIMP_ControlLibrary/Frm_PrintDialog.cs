/*
 * A maximized form hosts a ReportViewer that a caller fills through one of the PrintReport
 * overloads before showing the form. Each overload adds data sources, loads an RDLC from a stream
 * or from the Report folder, and sets optional parameters. On load, the viewer's built-in toolbar
 * buttons stay hidden and custom page-setup, print and export buttons are added to its inner
 * ToolStrip; all of their handlers work from the same LocalReport. Printing goes either through
 * the viewer's own print dialog or through a path that renders the report into cache files, keeps
 * them as bitmaps, and feeds them to a PrintDocument by index. Exports write rendered bytes to a
 * user-chosen file, or open a temporary Excel file for print preview, and closing the form deletes
 * the image cache folder and disposes the report.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ElraDor.WPFWindow;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.Reporting.WinForms;
using ETRIMP_Common;

namespace ETRIMP_ControlLibrary
{
    public class Frm_PrintDialog : Form
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 成员变量
        /// <summary>
        /// Used only by the bitmap print path; its AllowSomePages flag and page range on
        /// PrinterSettings are set again on each print.
        /// </summary>
        private PrintDialog printDialog;
        /// <summary>
        /// The single viewer whose LocalReport is the source for every render, export and print
        /// here; PrintReport loads it and FormClosed disposes its report.
        /// </summary>
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer;
        /// <summary>
        /// Shared by the PDF and image exports; its filter and file name are overwritten on each
        /// use.
        /// </summary>
        private SaveFileDialog saveFileDialog;

        //记录总页数
        private int totalPages;
        /// <summary>
        /// Folder for the temporary .xls opened by the Excel export; each file is deleted after the
        /// preview, while the folder itself is kept.
        /// </summary>
        private string excelTempPath;
        /// <summary>
        /// Zero-based index of the next bitmap in m_images that PrintDocument_PrintPage will draw;
        /// set to the first requested page before printing and reset to 0 at EndPrint.
        /// </summary>
        private int m_currentPageIndex;

        //流对象设置(多个)
        private List<Stream> m_streams;
        /// <summary>
        /// Null until the first bitmap print; once PrepareImages fills it, the same bitmaps are
        /// reused for every later bitmap print from this form, so the report is not rendered again
        /// for them.
        /// </summary>
        private List<Image> m_images;

        //打印
        private int PrintFromPage = 0;
        /// <summary>
        /// One-based number of the last page to print, used as an exclusive bound on
        /// m_currentPageIndex; for example, ToPage 3 stops after the bitmap at index 2.
        /// </summary>
        private int ToPage = 0;
        /// <summary>
        /// Folder that receives the file behind each stream CreateStream opens; FormClosed deletes
        /// it with all its contents.
        /// </summary>
        private string ImgFilePath;

        public delegate void PrintFinish();
        /// <summary>
        /// Raised after a print handler returns normally, including when the user cancels a print
        /// dialog; it is not raised when the viewer's print dialog throws or when PrepareImages
        /// throws.
        /// </summary>
        public event PrintFinish OnPrintFinish;
        #endregion

        public Frm_PrintDialog()
        {
            // Both cache paths sit under the application's base directory; ImgFilePath is created
            // on demand by CreateStream and excelTempPath by the Excel export.
            ImgFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Cache\\TarIMP";
            excelTempPath = AppDomain.CurrentDomain.BaseDirectory + "\\Cache\\Excel";
            // Must exist before PrepareImages renders, because CreateStream appends each new
            // stream to it.
            m_streams = new List<Stream>();
            InitializeComponent();
            // Attached after InitializeComponent because reportViewer is created there.
            reportViewer.Print += new ReportPrintEventHandler(ReportViewer_Print);
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            // Only designer components are disposed here; the report itself is disposed in
            // FormClosed.
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_PrintDialog));
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // reportViewer
            // 
            this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer.Location = new System.Drawing.Point(0, 0);
            this.reportViewer.Name = "reportViewer";
            this.reportViewer.ShowBackButton = false;
            this.reportViewer.ShowExportButton = false;
            this.reportViewer.ShowFindControls = false;
            this.reportViewer.ShowPrintButton = false;
            this.reportViewer.ShowRefreshButton = false;
            this.reportViewer.ShowStopButton = false;
            this.reportViewer.Size = new System.Drawing.Size(562, 341);
            this.reportViewer.TabIndex = 1;
            // 
            // Frm_PrintDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(562, 341);
            this.Controls.Add(this.reportViewer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_PrintDialog";
            this.Text = "WpPiZ4DYmJ";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Frm_PrintDialog_FormClosed);
            this.Load += new System.EventHandler(this.Frm_PrintDialog_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        ///  REPORT总页数
        /// </summary>
        public int TotalPages
        {
            get { return totalPages; }
        }

        /// <summary>
        ///  REPORT文件路径(由PrintReport加载的RDLC文件;从流加载时为空)
        /// </summary>
        public string ReportFilePath
        {
            // Reflects only the file path set by PrintReport; when the definition was loaded from
            // a stream, this class never sets it.
            get { return reportViewer.LocalReport.ReportPath; }
        }

        #region 成员方法
        /// <summary>
        /// 加载设置：添加自定义工具栏按钮，清空右键菜单
        /// </summary>
        private void Frm_PrintDialog_Load(object sender, EventArgs e) {
            // Load does not check that a PrintReport overload has run; RefreshReport renders
            // whatever definition and data sources LocalReport holds at this point.
            ReportViewerMessagesZhcn en = new ReportViewerMessagesZhcn();
            reportViewer.RefreshReport();

            //设置为打印布局模式
            reportViewer.SetDisplayMode(DisplayMode.PrintLayout);

            AddMenuStrip(reportViewer);

            reportViewer.Messages = en;

            try {
                // Reflection reads three non-public fields by name, reportToolStrip on the viewer,
                // toolStrip inside it, then CONTEXT_MENU_FIELD, to empty the toolbar's context
                // menu. If a name is absent in the loaded ReportViewer, GetField returns null and
                // the next GetValue throws; the catch only shows the error, and the form still
                // loads.
                System.Reflection.BindingFlags eFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

                System.Reflection.FieldInfo fieldInfo = reportViewer.GetType().GetField("reportToolStrip", eFlags);
                object tsControl = fieldInfo.GetValue(reportViewer);
                fieldInfo = tsControl.GetType().GetField("toolStrip", eFlags);
                object toolStripControl = fieldInfo.GetValue(tsControl);
                fieldInfo = toolStripControl.GetType().GetField("CONTEXT_MENU_FIELD", eFlags);
                ContextMenuStrip contextMenu = fieldInfo.GetValue(toolStripControl) as ContextMenuStrip;
                // A null field value or one that is not a ContextMenuStrip makes the as-cast yield
                // null, and nothing is cleared.
                if (contextMenu != null) {
                    contextMenu.Items.Clear();
                }
            }
            catch (Exception ee) {

                BELMETRA_MessageBox.Show(null, ee.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);

            }
        }

        /// <summary>
        /// 关闭窗体：删除临时图片目录，释放报表
        /// </summary>
        private void Frm_PrintDialog_FormClosed(object sender, FormClosedEventArgs e) {
            // Removes the files written by CreateStream, recursively; m_images holds copies, so
            // the bitmaps do not keep these files open.
            if (Directory.Exists(ImgFilePath))
                Directory.Delete(ImgFilePath, true);

            // After this the form can no longer render, print or export, since its report is
            // disposed.
            if (reportViewer != null && reportViewer.LocalReport != null)
                reportViewer.LocalReport.Dispose();
        }

        /// <summary>
        /// 添加菜单属性
        /// </summary>
        /// <param name="ctrl"></param>
        private void AddMenuStrip(Control ctrl) {
            //总控件
            ToolStrip ts;

            //子控件
            ToolStripButton tsbPrint, tsbPageSetup, tsbNewPageSetup;
            ToolStripDropDownButton tsbNewPrint, tsbNewExport, tsbExport;
            // Searches depth-first for a control whose runtime type name is exactly "ToolStrip"; a
            // subclass with another name is treated as a container and searched further. The break
            // ends only the loop at the depth where the toolbar was found, so sibling branches at
            // outer levels are still searched.
            try {
                //动态添加控件
                foreach (Control c in ctrl.Controls) {
                    if (c.GetType().Name != "ToolStrip") {
                        AddMenuStrip(c);        //递归直到查到toolstrip控件为止
                    }
                    else {
                        ts = (ToolStrip)c;
                        //最基础的
                        tsbPrint = (ToolStripButton)ts.Items["printButton"];                               //打印
                        tsbPageSetup = (ToolStripButton)ts.Items["toolStripButton_SaveAll"];

                        //页面设置按钮
                        tsbNewPageSetup = new ToolStripButton();
                        tsbNewPageSetup.ToolTipText = "页面设置";
                        tsbNewPageSetup.Image = tsbPageSetup.Image;
                        ts.Items.Add(tsbNewPageSetup);
                        // Opens the viewer's page setup and then prefers an A4 paper size; see
                        // BtnPageSetup_Click.
                        tsbNewPageSetup.Click += new EventHandler(BtnPageSetup_Click);

                        //打印按钮
                        tsbNewPrint = new ToolStripDropDownButton();
                        tsbNewPrint.ToolTipText = "打印";
                        tsbNewPrint.Image = tsbPrint.Image;
                        ts.Items.Add(tsbNewPrint);
                        // The first entry prints through the viewer's own dialog, the second
                        // through the bitmap path in PrepareImages and PrintImages.
                        tsbNewPrint.DropDownItems.Add("A4", null, new EventHandler(BtnPrint_Click));
                        tsbNewPrint.DropDownItems.Add("A4", null, new EventHandler(BtnPrintImages_Click));

                        //导出按钮
                        tsbNewExport = new ToolStripDropDownButton();
                        tsbExport = (ToolStripDropDownButton)ts.Items["exportButton"];
                        tsbNewExport.ToolTipText = "导出";
                        tsbNewExport.Image = tsbExport.Image;
                        ts.Items.Add(tsbNewExport);
                        // Excel opens a temporary copy for print preview; PDF and image write a
                        // file the user picks.
                        tsbNewExport.DropDownItems.Add("Excel", null, new EventHandler(BtnExportXls_Click));
                        tsbNewExport.DropDownItems.Add("PDF", null, new EventHandler(BtnExportPdf_Click));
                        tsbNewExport.DropDownItems.Add("导出IMAGE", null, new EventHandler(BtnExportImage_Click));
                        break;
                    }
                }
            }
            catch (Exception ex) {
                BELMETRA_MessageBox.Show(null, ex.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 打印事件,取得总页数
        /// </summary>
        private void ReportViewer_Print(object sender, ReportPrintEventArgs e) {
            // Stores the page count when the viewer starts printing, so TotalPages stays 0 until
            // then; the bitmap print path does not update it.
            totalPages = reportViewer.GetTotalPages();
        }
        #endregion

        #region PrintReport
        /// <summary>
        /// 打印服务器
        /// </summary>
        public void PrintReport<T>(string ReportName, IList<T> iList, string iListName, object r_parameter, string CurrentSBVersionType, Stream RdlcStream = null) {
            // The data source name is ReportName + "_" + iListName, so the RDLC must declare a
            // dataset with that exact name; ReportName "Frnit" and iListName "dtm" give
            // "Frnit_dtm", which the Excel export also inspects. Sources are appended to any
            // already on LocalReport, and nothing here clears them, so calling an overload twice
            // adds a second set.
            try {
                if (iList != null) {
                    ReportDataSource rData = new ReportDataSource();
                    rData.Name = ReportName + "_" + iListName;
                    rData.Value = iList;
                    this.reportViewer.LocalReport.DataSources.Add(rData);
                }

                // A supplied RDLC stream takes precedence over the file lookup; it is read by
                // LoadReportDefinition and not closed here, so the caller keeps ownership.
                if (RdlcStream != null) {
                    Stream PrintRdlcStream = RdlcStream;
                    this.reportViewer.LocalReport.LoadReportDefinition(PrintRdlcStream);
                }
                else {
                    // Without a stream the definition must exist at the application base under
                    // Report\<CurrentSBVersionType>\<ReportName>.rdlc; for ReportName "Frnit" and
                    // version folder "A" that is Report\A\Frnit.rdlc. A missing file throws, and
                    // the catch below logs and replaces that exception.
                    string PrintRDLCPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, @"Report\", CurrentSBVersionType, ReportName + ".rdlc");
                    if (File.Exists(PrintRDLCPath))
                        this.reportViewer.LocalReport.ReportPath = PrintRDLCPath;
                    else
                        throw new Exception("无报表文件!");
                }

                // r_parameter must be null or a ReportParameter[]; any other type fails this cast
                // and ends in the generic exception below, and an empty array skips SetParameters.
                Microsoft.Reporting.WinForms.ReportParameter[] RParameter = (Microsoft.Reporting.WinForms.ReportParameter[])r_parameter;
                if (RParameter != null && RParameter.Length > 0) {
                    //设置本地的报表的Report的Parameter属性
                    this.reportViewer.LocalReport.SetParameters(RParameter);
                }
            }
            catch (Exception ee) {
                // Every failure, including a missing RDLC, is logged with the original exception
                // and rethrown as a new exception with a fixed message and no inner exception.
                CommonFunctions.WriteExceptionLog(ee, "PrintReport客户端");
                throw new Exception("PrintReport客户端错误");
            }
        }

        /// <summary>
        /// 打印客户端(支持多个)
        /// </summary>
        /// <param name="ReportName"></param>
        /// <param name="iList"></param>
        /// <param name="iNameList"></param>
        /// <param name="r_parameter"></param>
        /// <param name="CurrentSBVersionType"></param>
        /// <param name="RdlcStream"></param>
        public void PrintReport(string ReportName, List<object> iList, List<string> iNameList, object r_parameter, string CurrentSBVersionType, Stream RdlcStream = null) {
            // iNameList is read in step with iList by index, so it needs at least iList.Count
            // entries; a shorter or null list throws into the catch whenever iList is non-empty.
            try {
                if (iList != null) {
                    for (int ii = 0; ii < iList.Count; ii++) {
                        ReportDataSource rData = new ReportDataSource();
                        rData.Name = ReportName + "_" + iNameList[ii];
                        rData.Value = iList[ii];
                        this.reportViewer.LocalReport.DataSources.Add(rData);
                    }
                }

                if (RdlcStream != null) {
                    Stream PrintRdlcStream = RdlcStream;
                    this.reportViewer.LocalReport.LoadReportDefinition(PrintRdlcStream);
                }
                else {
                    string PrintRDLCPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, @"Report\", CurrentSBVersionType, ReportName + ".rdlc");
                    if (File.Exists(PrintRDLCPath))
                        this.reportViewer.LocalReport.ReportPath = PrintRDLCPath;
                    else
                        throw new Exception("无报表文件!");
                }

                Microsoft.Reporting.WinForms.ReportParameter[] RParameter = (Microsoft.Reporting.WinForms.ReportParameter[])r_parameter;
                if (RParameter != null && RParameter.Length > 0) {
                    //设置本地的报表的Report的Parameter属性
                    this.reportViewer.LocalReport.SetParameters(RParameter);
                }
            }
            catch (Exception ee) {
                CommonFunctions.WriteExceptionLog(ee, "PrintReport客户端");
                throw new Exception("PrintReport客户端错误");
            }
        }

        /// <summary>
        /// 打印客户端(DataTable)
        /// </summary>
        /// <param name="ReportName"></param>
        /// <param name="dt"></param>
        /// <param name="r_parameter"></param>
        /// <param name="CurrentSBVersionType"></param>
        /// <param name="RdlcStream"></param>
        public void PrintReport(string ReportName, DataTable dt, object r_parameter, string CurrentSBVersionType, Stream RdlcStream = null) {
            // Follows the same flow as the other overloads, with the table's TableName supplying
            // the part after the underscore.
            try {
                if (dt != null) {
                    Microsoft.Reporting.WinForms.ReportDataSource rData = new Microsoft.Reporting.WinForms.ReportDataSource();
                    rData.Name = ReportName + "_" + dt.TableName;
                    rData.Value = dt;
                    this.reportViewer.LocalReport.DataSources.Add(rData);
                }

                if (RdlcStream != null) {
                    Stream PrintRdlcStream = RdlcStream;
                    this.reportViewer.LocalReport.LoadReportDefinition(PrintRdlcStream);
                }
                else {
                    string PrintRDLCPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, @"Report\", CurrentSBVersionType, ReportName + ".rdlc");
                    if (File.Exists(PrintRDLCPath))
                        this.reportViewer.LocalReport.ReportPath = PrintRDLCPath;
                    else
                        throw new Exception("无报表文件!");
                }

                Microsoft.Reporting.WinForms.ReportParameter[] RParameter = (Microsoft.Reporting.WinForms.ReportParameter[])r_parameter;
                if (RParameter != null && RParameter.Length > 0) {
                    //设置本地的报表的Report的Parameter属性
                    this.reportViewer.LocalReport.SetParameters(RParameter);
                }
            }
            catch (Exception ee) {
                CommonFunctions.WriteExceptionLog(ee, "PrintReport客户端");
                throw new Exception("PrintReport客户端错误");
            }
        }

        /// <summary>
        /// 打印客户端(DataTable数组)
        /// </summary>
        /// <param name="ReportName"></param>
        /// <param name="dt"></param>
        /// <param name="r_parameter"></param>
        /// <param name="CurrentSBVersionType"></param>
        /// <param name="RdlcStream"></param>
        public void PrintReport(string ReportName, DataTable[] dt, object r_parameter, string CurrentSBVersionType, Stream RdlcStream = null) {
            // Each element must be non-null, since its TableName builds the source name; an empty
            // array adds no sources but still loads the definition and parameters.
            try {
                if (dt != null && dt.Length > 0) {
                    for (int ii = 0; ii < dt.Length; ii++) {
                        Microsoft.Reporting.WinForms.ReportDataSource rData = new Microsoft.Reporting.WinForms.ReportDataSource();
                        rData.Value = dt[ii];

                        rData.Name = ReportName + "_" + dt[ii].TableName;
                        this.reportViewer.LocalReport.DataSources.Add(rData);
                    }
                }

                if (RdlcStream != null) {
                    Stream PrintRdlcStream = RdlcStream;
                    this.reportViewer.LocalReport.LoadReportDefinition(PrintRdlcStream);
                }
                else {
                    string PrintRDLCPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, @"Report\", CurrentSBVersionType, ReportName + ".rdlc");
                    if (File.Exists(PrintRDLCPath))
                        this.reportViewer.LocalReport.ReportPath = PrintRDLCPath;
                    else
                        throw new Exception("无报表文件!");
                }

                Microsoft.Reporting.WinForms.ReportParameter[] RParameter = (Microsoft.Reporting.WinForms.ReportParameter[])r_parameter;
                if (RParameter != null && RParameter.Length > 0) {
                    //设置本地的报表的Report的Parameter属性
                    this.reportViewer.LocalReport.SetParameters(RParameter);
                }
            }
            catch (Exception ee) {
                CommonFunctions.WriteExceptionLog(ee, "PrintReport客户端");
                throw new Exception("PrintReport客户端错误");
            }
        }
        #endregion

        #region 导出事件控件
        /// <summary>
        /// 导出事件
        /// 转成EXCEL
        /// </summary>
        private void BtnExportXls_Click(object sender, EventArgs e) {
            // Renders Excel bytes to a timestamped .xls, opens it in a new visible Excel instance,
            // sets print titles and fit-to-width on the active sheet, and shows Excel's print
            // preview of the first worksheet. The finally block then closes the workbook without
            // saving, quits Excel and deletes the temp file, so nothing is kept after the preview.
            Microsoft.Office.Interop.Excel.Application excelApp = null;
            Microsoft.Office.Interop.Excel.Workbook workbook = null;
            string strFilePath = string.Empty;
            Microsoft.Office.Interop.Excel.Worksheet worksheet = null;

            try {
                if (!Directory.Exists(excelTempPath))
                    Directory.CreateDirectory(excelTempPath);
                Warning[] warnings;
                string[] streamIds;
                string mimeType;
                string encoding;
                string filenameExtension;
                byte[] bytes = reportViewer.LocalReport.Render("Excel", null, out mimeType, out encoding, out filenameExtension, out streamIds, out warnings);

                // The name has one-second resolution, so two exports within the same second write
                // to the same path, and FileMode.Create truncates the earlier file.
                strFilePath = excelTempPath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls";
                using (FileStream fs = new FileStream(strFilePath, FileMode.Create)) {
                    fs.Write(bytes, 0, bytes.Length);
                }

                //创建Excel对象
                Type type = Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
                excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(type);

                //Excel可视
                excelApp.Visible = true;
                object oMissing = System.Reflection.Missing.Value;

                //Excel获取模板,创建WorkBook
                workbook = excelApp.Workbooks.Open(strFilePath, 1, true, 5, oMissing, oMissing, true, 1, oMissing, false, false, oMissing, false, oMissing, oMissing);

                //是主报表:Frnit
                //子报表:Frnit_dtm,Frnit_dtls
                if (reportViewer.LocalReport.GetDataSourceNames() != null && reportViewer.LocalReport.GetDataSourceNames().Count > 0) {
                    //修改Excel的属性
                    if (reportViewer.LocalReport.GetDataSourceNames()[0].ToString().IndexOf("Frnit_dtm") != -1) {
                        // Title rows follow the first data source name: one containing "Frnit_dtm"
                        // repeats rows 2 to 4, one containing "Frnit_dtls" rows 2 to 7, any other
                        // rows 1 to 4. The dtm test runs first, and with no data sources no title
                        // rows are set.
                        excelApp.ActiveSheet.PageSetup.PrintTitleRows = "$2:$4";
                    }
                    else if (reportViewer.LocalReport.GetDataSourceNames()[0].ToString().IndexOf("Frnit_dtls") != -1) {
                        excelApp.ActiveSheet.PageSetup.PrintTitleRows = "$2:$7";
                    }
                    else {
                        excelApp.ActiveSheet.PageSetup.PrintTitleRows = "$1:$4";
                    }
                }

                if (reportViewer.LocalReport.GetDataSourceNames() != null && reportViewer.LocalReport.GetDataSourceNames().Count > 0 && !"dataSet_".Contains("," + reportViewer.LocalReport.GetDataSourceNames()[0].ToString() + ",")) {
                    // Scales the active sheet's printed width to a single page.
                    excelApp.ActiveSheet.PageSetup.FitToPagesWide = "1";

                }

                //Excel获取默认的信息(此处为工作薄1)
                worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];
                // Excel is hidden again only after this call returns, and the finally block then
                // closes the workbook and deletes the file.
                worksheet.PrintPreview(null);

                excelApp.Visible = false;

            }
            catch (System.Runtime.InteropServices.COMException) {
                BELMETRA_MessageBox.Show(null, "导出Excel文件出错,请检查本机是否已经安装Office及以上版本软件", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
            catch (Exception ee) {
                BELMETRA_MessageBox.Show(null, ee.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
            finally {
                // Errors while closing Excel are swallowed so that the temp file deletion and the
                // collection below still run.
                try {
                    worksheet = null;

                    if (workbook != null) {
                        workbook.Close(false, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                        workbook = null;
                    }

                    if (excelApp != null) {
                        excelApp.Quit();
                    }
                    excelApp = null;


                }
                catch { }

                if (strFilePath != "" && File.Exists(strFilePath)) {
                    File.Delete(strFilePath);
                }
                // Forces a collection after the COM references above have been set to null.
                GC.Collect();
            }
        }

        /// <summary>
        /// 导出事件
        /// 转成Image
        /// </summary>
        private void BtnExportImage_Click(object sender, EventArgs e)
        {
            // Renders through the local report's Image format, with JPEG output requested in
            // SaveFilePath.
            SaveFilePath("", "Image", "Image格式(*.jpg)|*.jpg");
        }

        /// <summary>
        /// 导出事件
        /// 转成PDF
        /// </summary>
        private void BtnExportPdf_Click(object sender, EventArgs e)
        {
            SaveFilePath("", "PDF", "PDF格式(*.pdf)|*.pdf");
        }

        /// <summary>
        /// 保存文件(适合输出Excel,PDF,Image等文档形式)
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="Type"></param>
        /// <param name="Filter"></param>
        private void SaveFilePath(string FileName, string Type, string Filter) {
            // Type is passed straight to LocalReport.Render as the format name, for example "PDF"
            // or "Image". Nothing is rendered when the user cancels the dialog; the chosen file is
            // overwritten, and render or write errors are shown in a message box.
            try {
                saveFileDialog.Filter = Filter;
                saveFileDialog.FileName = FileName;
                saveFileDialog.AddExtension = true;
                saveFileDialog.FilterIndex = 2;
                saveFileDialog.RestoreDirectory = true;

                string outputpath = string.Empty;
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    outputpath = saveFileDialog.FileName.ToString();
                    Warning[] slWarning;
                    string[] streamIds;
                    string mimeType, encoding, extension;
                    // For "Image", the device info requests JPEG output, matching the .jpg filter.
                    string deviceInfo = Type == "Image" ? "<DeviceInfo><OutputFormat>JPEG</OutputFormat></DeviceInfo>" : saveFileDialog.DefaultExt;
                    byte[] bytes = reportViewer.LocalReport.Render(Type, deviceInfo, out mimeType, out encoding, out extension, out streamIds, out slWarning);
                    using (FileStream fs = new FileStream(outputpath, FileMode.Create)) {
                        fs.Write(bytes, 0, bytes.Length);
                    }
                    BELMETRA_MessageBox.Show(null, "保存IMAGE格式信息至" + outputpath, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex) {
                BELMETRA_MessageBox.Show(null, ex.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }
        #endregion

        #region 打印控件
        /// <summary>
        /// 打印(报表自带打印对话框)
        /// </summary>
        private void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // The viewer's own dialog handles printer choice, range and printing;
                // OnPrintFinish follows once it returns, whatever the dialog result, and any
                // exception shows only the printer-check message, not its details.
                reportViewer.PrintDialog();
                if (this.OnPrintFinish != null)
                    this.OnPrintFinish();
            }
            catch (Exception)
            {
                BELMETRA_MessageBox.Show(null, "打印机设置错误检测:请确认是否已经安装打印机等设备，并通过电脑系统DOS命令: print 打印测试页显示打印机能否打印出测试页", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 打印(按页图片打印)
        /// </summary>
        private void BtnPrintImages_Click(object sender, EventArgs e)
        {
            // PrepareImages runs outside any try, so a render failure escapes this handler;
            // PrintImages catches its own errors, so OnPrintFinish is raised even when printing
            // failed or was cancelled.
            PrepareImages();
            PrintImages();
            if (this.OnPrintFinish != null)
                this.OnPrintFinish();
        }

        /// <summary>
        /// 页面设置
        /// </summary>
        private void BtnPageSetup_Click(object sender, EventArgs e)
        {
            try
            {
                // After OK, the first paper size whose name contains "A4" replaces the one just
                // chosen, so A4 is applied whenever the printer lists one; if none matches, the
                // dialog's settings are applied unchanged.
                System.Windows.Forms.DialogResult result = reportViewer.PageSetupDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    System.Drawing.Printing.PrinterSettings.PaperSizeCollection PsizeCollection = reportViewer.PrinterSettings.PaperSizes;
                    System.Drawing.Printing.PageSettings ps = reportViewer.GetPageSettings();

                    for (int ii = 0; ii < PsizeCollection.Count; ii++)
                    {
                        if (PsizeCollection[ii].PaperName.IndexOf("A4") > -1)
                        {
                            ps.PaperSize = PsizeCollection[ii];
                            break;
                        }
                    }
                    reportViewer.SetPageSettings(ps);
                }
            }
            catch (Exception ee)
            {
                BELMETRA_MessageBox.Show(null, ee.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }
        #endregion

        #region 打印方法
        /// <summary>
        /// 准备打印资源
        /// </summary>
        private void PrepareImages() {
            // m_images doubles as a done flag: once it is set, later calls return at once and
            // reuse the existing bitmaps.
            if (m_images != null)
                return;

            string a = "sbjngkshkjgbkshkjdhadbnjhdekjmkp";
            Microsoft.Reporting.WinForms.Warning[] warnings;
            // Render calls CreateStream each time it needs an output stream; each stream is then
            // decoded as one image, and m_images keeps that call order, which PrintImages treats
            // as page order.
            reportViewer.LocalReport.Render("Image", a, new CreateStreamCallback(CreateStream), out warnings);

            m_images = new List<Image>();
            foreach (Stream stream in m_streams) {
                // Each stream is rewound because writing leaves its position after the data; the
                // decoded image is copied into a new Bitmap so it stays usable after the stream is
                // closed, since a GDI+ image loaded from a stream needs that stream open.
                stream.Position = 0;
                using (Image src = Image.FromStream(stream)) {
                    m_images.Add(new Bitmap(src));
                }
                stream.Close();
            }
            // After this, m_streams is null, so CreateStream is reached only during this first
            // render; the early return above keeps Render from being called again.
            m_streams = null;
        }

        /// <summary>
        /// 自定义打印
        /// </summary>
        private void PrintImages() {
            try {
                // A new PrintDocument per call takes landscape and the left, right and bottom
                // margins from the viewer's page settings, sets the top margin to 0, and then
                // prefers the first paper size whose name contains "A4". With OriginAtMargins
                // true, drawing coordinates start at the margin corner.
                PrintDocument printDoc = new PrintDocument();
                printDialog.Document = printDoc;
                printDialog.AllowSomePages = true;
                printDoc.DefaultPageSettings.Landscape = reportViewer.GetPageSettings().Landscape;
                printDoc.OriginAtMargins = true;//设置检查边距是从边距还是是纸的左上角，显示是以边距为起点，还是以纸的左上角为起点
                printDoc.DefaultPageSettings.Margins.Left = reportViewer.GetPageSettings().Margins.Left;
                printDoc.DefaultPageSettings.Margins.Right = reportViewer.GetPageSettings().Margins.Right;
                printDoc.DefaultPageSettings.Margins.Top = 0;
                printDoc.DefaultPageSettings.Margins.Bottom = reportViewer.GetPageSettings().Margins.Bottom;

                System.Drawing.Printing.PrinterSettings.PaperSizeCollection PsizeCollection = printDoc.PrinterSettings.PaperSizes;

                for (int ii = 0; ii < PsizeCollection.Count; ii++) {
                    if (PsizeCollection[ii].PaperName.IndexOf("A4") > -1) {
                        printDoc.DefaultPageSettings.PaperSize = PsizeCollection[ii];
                        break;
                    }
                }
                printDoc.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);//事件一：打印什么东西
                printDoc.EndPrint += new PrintEventHandler(PrintDocument_EndPrint);//事件二：打印完成后，想做什么
                // With a single bitmap the page-range option is turned off; otherwise the dialog
                // offers pages 1 to m_images.Count.
                if (m_images.Count == 1) {
                    DisableSomePages();
                }
                else {
                    //设置从第几页到第几页
                    printDialog.PrinterSettings.FromPage = 1;
                    printDialog.PrinterSettings.ToPage = m_images.Count;
                    printDialog.PrinterSettings.MaximumPage = m_images.Count;
                    printDialog.PrinterSettings.MinimumPage = 1;
                }

                //打印，显示dialog
                m_currentPageIndex = 0;
                // The range is read before the result is checked, but printing starts only on OK.
                // For all pages, ToPage is the image count and drawing starts at index 0; for some
                // pages, FromPage 2 and ToPage 3 give a start index of 1, so PrintPage draws
                // indexes 1 and 2, which are pages 2 and 3.
                System.Windows.Forms.DialogResult result = printDialog.ShowDialog();
                //判断打印范围
                if (printDialog.PrinterSettings.PrintRange == PrintRange.AllPages) {
                    ToPage = m_images.Count;
                }

                if (printDialog.PrinterSettings.PrintRange == PrintRange.SomePages) {
                    PrintFromPage = printDialog.PrinterSettings.FromPage;
                    ToPage = printDialog.PrinterSettings.ToPage;
                    // A FromPage of 0 would give index -1, so the start index is left at 0 in that
                    // case.
                    if (PrintFromPage != 0) {
                        m_currentPageIndex = PrintFromPage - 1;
                    }
                }

                if (result == System.Windows.Forms.DialogResult.OK) {
                    printDoc.Print();
                }
            }
            catch (System.Drawing.Printing.InvalidPrinterException) {
                // Both printer-related exception types show the same printer-check message; any
                // other exception shows its full details.
                BELMETRA_MessageBox.Show(null, "打印机设置错误检测:请确认是否已经安装打印机等设备，并通过电脑系统DOS命令: print 打印测试页显示打印机能否打印出测试页", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
            catch (System.ComponentModel.Win32Exception) {
                BELMETRA_MessageBox.Show(null, "打印机设置错误检测:请确认是否已经安装打印机等设备，并通过电脑系统DOS命令: print 打印测试页显示打印机能否打印出测试页", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
            catch (Exception EE) {
                BELMETRA_MessageBox.Show(null, EE.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 只有一页时不允许选择页码范围
        /// </summary>
        private void DisableSomePages() {
            printDialog.AllowSomePages = false;
        }

        /// <summary>
        /// 打印每一页图片
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e) {
            try {
                // Draws one bitmap scaled into MarginBounds, advances the index, and asks for
                // another page while the index is below ToPage. An exception, such as an index
                // past the last bitmap, is shown in a message box and leaves HasMorePages at its
                // default false, which ends the job.
                e.Graphics.DrawImage(m_images[m_currentPageIndex], e.MarginBounds);
                m_currentPageIndex++;
                e.HasMorePages = m_currentPageIndex < ToPage;
            }
            catch (Exception ex) {
                BELMETRA_MessageBox.Show(null, ex.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 打印完成，重置页码
        /// </summary>
        private void PrintDocument_EndPrint(object sender, PrintEventArgs e) {
            // Resetting here means the next bitmap print starts from the beginning even if the
            // previous job ended early; PrintImages also sets the start index itself.
            m_currentPageIndex = 0;
        }

        /// <summary>
        /// 创建stream对象
        /// </summary>
        private Stream CreateStream(string name, string extension, System.Text.Encoding encoding, string mimeType, bool willSeek) {
            Stream stream = null;
            try {
                if (!Directory.Exists(ImgFilePath))
                    Directory.CreateDirectory(ImgFilePath);
                string[] streamParams = new string[5];
                streamParams[0] = ImgFilePath;
                streamParams[1] = "\\";
                streamParams[2] = name;
                streamParams[3] = ".";
                streamParams[4] = extension;

                // Files are named ImgFilePath\name.extension from the values Render supplies, and
                // FileMode.Create overwrites an existing file of the same name. The stream stays
                // open until PrepareImages closes it after decoding; on failure the error is shown
                // and null is returned to Render.
                stream = new FileStream(string.Concat(streamParams), FileMode.Create);

                m_streams.Add(stream);
                return stream;
            }
            catch (Exception ee) {
                BELMETRA_MessageBox.Show(null, ee.ToString(), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return null;
            }
        }
        #endregion
    }
}
