/*
 * Checks whether the electronic-seal component can be used, and seals PDFs rendered from RDLC
 * reports. CheckPdfCom reads a system config row that gives the component code and says whether
 * sealing is switched on. Only when sealing is on does it create the shared viewer objects through
 * SetGlobalSystemParam and run PDF_COM_Check. The check and ConvertRdlcToPdf both reach the
 * component through Frm_PDFViewer, which dispatches an object array to the PDFViewer held in
 * GlobalSystemParam.PDFViewerFunction. PDF_CLASS_ID is shared state: it stays empty until
 * CheckPdfCom has read a config row, and the UKey check passes it on.
 */
using ETRIMP_Common;
using ElraDor.UserControls;
using ElraDor.WPFWindow;
using Microsoft.Reporting.WinForms;
using System;
using System.Data;
using System.IO;
using System.Windows;
using ETRIMP_BusinessLogic;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 电子签章
    /// </summary>
    public class DeclareSignaturePDF
    {
        /// <summary>
        /// 电子签章控件编码
        /// </summary>

        private string PDF_CLASS_ID = string.Empty;
        #region 提示语
        /// <summary>
        /// The message texts are the same; only the code suffix differs. QZ000 covers unexpected
        /// exceptions, QZ001 status -1, QZ002 status 1 after install attempts, QZ003 a failed setup
        /// step, QZ004 status 2 or a declined install, and QZ005 COM exceptions.
        /// </summary>
        public const string QZ000 = "电子签章组件检测失败，请安装电子签章组件后重试！";
        public const string QZ001 = "电子签章组件检测失败，请安装电子签章组件后重试！[错误代码:QZ001]";
        public const string QZ002 = "电子签章组件检测失败，请安装电子签章组件后重试！[错误代码:QZ002]";
        public const string QZ003 = "电子签章组件检测失败，请安装电子签章组件后重试！[错误代码:QZ003]";
        public const string QZ004 = "电子签章组件检测失败，请安装电子签章组件后重试！[错误代码:QZ004]";
        public const string QZ005 = "电子签章组件检测失败，请安装电子签章组件后重试！[错误代码:QZ005]";
        #endregion

        /// <summary>
        /// Frm_PDFViewer reassigns this from GlobalSystemParam.PDFViewerFunction on every call, so
        /// it only holds the instance used last.
        /// </summary>
        private ElraDor.UserControls.PDFViewer pdfViewer;
        public DeclareSignaturePDF()
        {
        }
        #region 检测PDF电子章控件是否正常
        /// <summary>
        /// Returns true without touching the component when the config table is null or empty. It
        /// also returns true when MODULE_INFO_VALUE in the first row does not parse as true; for
        /// example "False", "1" or an empty value all count as off. Otherwise it returns
        /// PDF_COM_Check's result, and msg is filled on failure.
        /// </summary>
        public bool CheckPdfCom(ref string msg)
        {   
            #region 录入全辖电子签章开关控制逻辑
            DataTable dt = null;
            bool bPDFOpen = default(bool);
            bool bReturn = false;
            try
            {
                ETRIMP_BusinessLogic.PlatformProcessing clsPlatformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();
                dt = clsPlatformProcessing.GetSyscfgInfo();
                if (dt != null && dt.Rows.Count > 0)
                {
                    // This is set before the switch is read, so the code is updated even when
                    // sealing turns out to be off.
                    PDF_CLASS_ID = dt.Rows[0]["MODULE_MAIN_CODE"].ToString();
                    bPDFOpen = false;
                    // When parsing fails, TryParse leaves bPDFOpen false, which takes the early
                    // return below.
                    bool.TryParse(dt.Rows[0]["MODULE_INFO_VALUE"].ToString(), out bPDFOpen);

                    if (!bPDFOpen)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            finally
            {
                // The finally block also disposes the table on both early returns.
                if (dt != null)
                {
                    dt.Dispose();
                }
            }

            // This must run before the check, because Frm_PDFViewer casts and calls
            // GlobalSystemParam.PDFViewerFunction.
            SetGlobalSystemParam();

            try
            {
                if (!PDF_COM_Check(ref msg))
                {
                    bReturn = false;
                }
                else
                {
                    bReturn = true;
                }
            }
            catch(Exception ex)
            {
               CommonFunctions.WriteExceptionLog(ex, "控件{0}创建失败");
                bReturn = false;
            }
                return bReturn;
            #endregion
        }

        /// <summary>
        /// Calls Frm_PDFViewer with method 1 and sub-operation 0 to check the UKey, then reads the
        /// status. 0 means success, -1 gives QZ001, 1 asks whether to install, 2 gives QZ004, and 3
        /// runs SetupESeal and checks again. Any status outside -1 to 3 reaches the final return
        /// true.
        /// </summary>
        public bool PDF_COM_Check(ref string msg)
        {
            #region 检验是否能签章
            try
            {
                object[] _params;             
                _params = new object[] { 1, 0, PDF_CLASS_ID };
                // The result is unboxed with (int). A null or non-int result therefore throws and
                // ends in the general catch with QZ000.
                int returnStatus = (int)Frm_PDFViewer(_params);
                if (returnStatus == 0)
                {
                    return true;
                }
                else if (returnStatus == -1)
                {
                    msg = QZ001;
                    return false;
                }
                else if (returnStatus == 1)
                {
                    // This is declared outside the delegate so the dialog's answer can be written
                    // back. If Show returns null, bShow.Value throws and the general catch gives
                    // QZ000.
                    bool? bShow = false;

                    System.Action messageAction = delegate
                    {
                        bShow = ETRIMP_MessageBoxWPF.Show(null, "未检测到电子签章组件，是否安装？", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                    };
                    // Dispatcher.Invoke runs the dialog on the UI thread and blocks until it
                    // closes, so bShow is set before it is read.
                    Application.Current.Dispatcher.Invoke(messageAction);
                    if (bShow.Value)
                    {
                        #region 用户选择 “是”
                        _params = new object[] { 1, 0, PDF_CLASS_ID };
                        // The check is repeated after the user says yes. Installation happens only
                        // if it still reports 1. A result of -1 gives QZ001; any other status falls
                        // through to the shared handling below.
                        returnStatus = (int)Frm_PDFViewer(_params);
                        if (returnStatus == -1)
                        {
                            msg = QZ001;
                            return false;
                        }
                        if (returnStatus == 1)
                        {
                            // Sub-operation 1 calls SET_UKEY_PARM. A 0 leads to a fresh check. A 2
                            // or 3 drops to the shared handling below, and any other value gives
                            // QZ002.
                            _params = new object[] { 1, 1 };
                            returnStatus = (int)Frm_PDFViewer(_params);
                            if (returnStatus == 0)
                            {
                                //再次检验签章
                                _params = new object[] { 1, 0, PDF_CLASS_ID };
                                returnStatus = (int)Frm_PDFViewer(_params);
                                if (returnStatus == -1)
                                {
                                    msg = QZ001;
                                    return false;
                                }
                                else if (returnStatus == 1)
                                {
                                    msg = QZ002;
                                    return false;
                                }
                                else if (returnStatus == 2)
                                {
                                    msg = QZ004;
                                    return false;
                                }
                                else if (returnStatus == 3)
                                {
                                    // If SetupESeal returns 0, returnStatus becomes 0, and the
                                    // shared handling below then returns true without another
                                    // check.
                                    _params = new object[] { 1, 3 };
                                    returnStatus = (int)Frm_PDFViewer(_params);
                                    if (returnStatus != 0)
                                    {
                                        msg = QZ003;
                                        return false;
                                    }
                                }
                            }
                            else if (returnStatus != 2 && returnStatus != 3)
                            {
                                msg = QZ002;
                                return false;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region 用户选择 “否”
                        msg = QZ004;
                        return false;
                        #endregion
                    }
                }
                #region 返回状态处理
                // Reached from the first check or from the yes branch. A status of 0, or any value
                // other than 2 and 3, passes straight to the final true.
                if (returnStatus == 2)
                {
                    msg = QZ004;
                    return false;
                }
                if (returnStatus == 3)
                {
                    // Sub-operation 3 calls SetupESeal, followed by one more check. For example,
                    // check 3, then setup 0, then check 0 returns true; a final 1 gives QZ002.
                    _params = new object[] { 1, 3 };
                    returnStatus = (int)Frm_PDFViewer(_params);
                    if (returnStatus != 0)
                    {
                        msg = QZ003;
                        return false;
                    }
                    _params = new object[] { 1, 0, PDF_CLASS_ID };
                    returnStatus = (int)Frm_PDFViewer(_params);
                    if (returnStatus == -1)
                    {
                        msg = QZ001;
                        return false;
                    }
                    if (returnStatus == 1)
                    {
                        msg = QZ002;
                        return false;
                    }
                    if (returnStatus == 2)
                    {
                        msg = QZ004;
                        return false;
                    }
                }
                #endregion
                //正常返回哦
                return true;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // COMException has to be caught before Exception because it derives from it, and
                // this order is what keeps QZ005 apart from QZ000.
                CommonFunctions.WriteExceptionLog(ex, "加载PDF控件出错！");
                msg = QZ005;
                return false;
            }
            catch(Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "加载PDF控件出错！");
                msg = QZ000;
                return false;
            }
            #endregion
        }
        #endregion
        #region 方法( 调用指定的方法, 以及返回状态)
        /// <summary>
        /// 调用指定的方法
        /// </summary>
        /// <param name="obj">调用的参数
        /// obj[0]，方法：1 UKey操作（obj[1]：0检测UKey；1设置UKey参数；2密码验证；其他安装签章）；
        ///                 2 PDF签章（obj[1]文件路径；obj[2]签章的位置）</param>
        /// <returns></returns>
        public object Frm_PDFViewer(object[] obj)
        {          
            // obj[0] must be a boxed int, or the cast throws. An unknown method number leaves rtn
            // null, and the callers' (int) casts then throw.
            object rtn = null;
            int method = (int)obj[0];
            // This is null until SetGlobalSystemParam has run, and in that case each call below
            // throws NullReferenceException.
            pdfViewer = (PDFViewer)GlobalSystemParam.PDFViewerFunction;
            switch (method) {
                case 1:
                    int ukeyMethod = (int)obj[1];
                    switch (ukeyMethod) {
                        case 0:
                            // The check uses the PDF_CLASS_ID field set by CheckPdfCom.
                            rtn = pdfViewer.CHECK_PDF_UKEY(PDF_CLASS_ID);
                            break;
                        case 1:
                            rtn = pdfViewer.SET_UKEY_PARM();
                            break;
                        case 2:
                            rtn = pdfViewer.ENTER_UKEY_PIN();
                            break;
                        // Any sub-operation other than 0, 1 or 2 calls SetupESeal; PDF_COM_Check
                        // passes 3.
                        default:
                            rtn = pdfViewer.SetupESeal();
                            break;
                    }
                    break;
                case 2:
                    // obj[2] is cast to int[], so the xy that ConvertRdlcToPdf passes must hold an
                    // int array.
                    rtn = pdfViewer.SealPDF(obj[1].ToString(), (int[])obj[2]);
                    break;
                default:
                    break;
            }
            return rtn;
        }
        #endregion
        #region SignPDFCom(PDF签章)
        /// <summary>
        /// Renders the report to a PDF in the preview folder, seals that file in place, and copies
        /// it to the output folder. It returns 0 on success, -1 for a null viewer, -2 when sealing
        /// fails (the code is logged by SignErr) and -3 for any exception.
        /// </summary>
        public int ConvertRdlcToPdf(string sbYm, ReportViewer reportViewer, string outputPath, string pathPDFPreview, string pdfName, object xy)
        {
            #region RDLC报表转PDF文件
            int iErrorCode = 0;
            try
            {
                if (reportViewer == null)
                {
                    return -1;
                }
                if (!Directory.Exists(outputPath))
                {
                    Directory.CreateDirectory(outputPath);
                }
                if (!Directory.Exists(pathPDFPreview))
                {
                    Directory.CreateDirectory(pathPDFPreview);
                }
                if (!string.IsNullOrEmpty(sbYm))
                {
                    // For example, pdfName "Decl" with sbYm "A" gives "Decl-A"; an empty sbYm
                    // keeps "Decl".
                    pdfName = pdfName + "-" + sbYm;
                }
                // pathPDFPreview is reassigned from a folder to the full file path that the seal
                // and copy steps below use.
                pathPDFPreview = pathPDFPreview + @"\" + pdfName + ".pdf";
                string mimeType, encoding, extension;
                string[] streamids;
                Warning[] warnings;

                byte[] bytes =reportViewer.LocalReport.Render("PDF", null, out mimeType, out encoding, out extension, out streamids, out warnings); 

                // FileMode.Create overwrites an earlier preview file with the same name.
                using (FileStream fs = new FileStream(pathPDFPreview, FileMode.Create))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Close();
                }
                object[] _params = new object[3] { 2, pathPDFPreview, xy };
                iErrorCode = (int)Frm_PDFViewer(_params);
                // The copy runs before iErrorCode is checked, so the output folder receives the
                // file whatever the seal result was, overwriting any existing copy.
                File.Copy(pathPDFPreview, outputPath + @"\" + pdfName + ".pdf", true);

                if (iErrorCode != 0)
                {
                    // Only error -6 gets one retry on the same file. The file in the output folder
                    // is recopied after a successful retry.
                    if (iErrorCode == -6)
                    {
                        _params = new object[3] { 2, pathPDFPreview, xy };
                        iErrorCode = (int)Frm_PDFViewer(_params);
                        if (iErrorCode != 0)
                        {
                            SignErr(iErrorCode, outputPath);
                            return -2;
                        }
                        File.Copy(pathPDFPreview, outputPath + @"\" + pdfName + ".pdf", true);
                    }
                    else
                    {
                        SignErr(iErrorCode, outputPath);
                        return -2;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "签章失败！");
                return -3;
            }
            finally
            {
                if (reportViewer != null)
                {
                    // Runs on every exit, including exceptions and the -2 returns, whenever a
                    // viewer was given.
                    reportViewer.LocalReport.ReleaseSandboxAppDomain();
                }
            }
            return 0;
            #endregion
        }
        #endregion
        #region SignErr（记录日志文件）
        /// <summary>
        /// 记录日志文件
        /// </summary>
        /// <param name="errNum"></param>
        /// <param name="outputPath"></param>
        public void SignErr(int errNum, string outputPath)
        {
            #region sub
            // The log goes in the folder above outputPath, so for C:\a\b it is written under C:\a.
            // An outputPath with no backslash makes LastIndexOf return -1 and Substring throw;
            // within ConvertRdlcToPdf that ends as -3.
            string path = outputPath.Substring(0, outputPath.LastIndexOf('\\')) + @"\\pdfLog.txt";
            // FileMode.Create truncates the log, so it only ever holds the last error code as
            // text.
            FileStream aFile = new FileStream(path, FileMode.Create, FileAccess.Write);
            using (FileStream fs = aFile)
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.Write(errNum);
                }
            }
            #endregion
        }
        #endregion
        #region　初始化控件
        /// <summary>
        /// Creates each shared object only when it is still null, so later calls reuse the same
        /// window and viewer. Creation goes through the dispatcher because WPF objects belong to
        /// the thread that creates them.
        /// </summary>
        public void SetGlobalSystemParam()
        {
            #region 初始化窗口类或控件类
            if (GlobalSystemParam.PDFViewerWindows == null)
            {
                System.Action messageAction = delegate
                {
                    GlobalSystemParam.PDFViewerWindows = new WPFWindow.WPF_PDFViewer();
                };
                Application.Current.Dispatcher.Invoke(messageAction);
            }
            if (GlobalSystemParam.PDFViewerFunction == null)
            {
                System.Action messageAction1 = delegate
                {
                    GlobalSystemParam.PDFViewerFunction = new PDFViewer();
                };
                Application.Current.Dispatcher.Invoke(messageAction1);
            }
            #endregion
        }
        #endregion
    }
}
