/*
 * A user control that hosts the axPdfViewer ActiveX PDF viewer. Setting FolderPathPDF opens that
 * file, and setting SignPoint or SignSize stamps an electronic seal on every page of it. The
 * public methods pass calls straight to the viewer for sealing, dongle checks, settings and seal
 * installation. Each property change talks to the viewer right away, so the file path should be
 * set before any seal position is set.
 */
using AxTZPDFViewerLib;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using static ETRIMP_Common.CommonFunctions;

namespace ElraDor.UserControls
{
    /// <summary>
    /// PDFViewer.xaml 的交互逻辑
    /// </summary>
    public partial class PDFViewer : UserControl
    {
        /// <summary>
        /// PDF文件存储文件目录
        /// </summary>
        public string FolderPathPDF
        {
            get { return (string)GetValue(FolderPathPDFProperty); }
            set { SetValue(FolderPathPDFProperty, value); }
        }
        public static readonly DependencyProperty FolderPathPDFProperty = DependencyProperty.Register("FolderPathPDF", typeof(string), typeof(PDFViewer), new UIPropertyMetadata(string.Empty, new PropertyChangedCallback(OnFolderPathPDFChanged)));
        /// <summary>
        /// 文件目录更改
        /// </summary>
        private static void OnFolderPathPDFChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only one callback is registered for this property, so the cast always holds.
            PDFViewer pDFViewer = (PDFViewer)d;
            try
            {
                // An empty path, such as the default, opens nothing. string.Concat turns a null
                // NewValue into an empty string rather than throwing.
                if (!string.IsNullOrEmpty(pDFViewer.FolderPathPDF))
                {
                    pDFViewer.axPdfViewer.FMSTPOpenPdfByPath(string.Concat(e.NewValue), 0);
                }
            }
            catch (System.Exception ex)
            {
                // Failures are logged, not rethrown, so a bad path leaves the viewer as it was.
                WriteExceptionLog(ex, "InitPdfViewer");
            }
        }

        public void Frm_PDFViewer_FormClosed()
        {
            try
            {
                // Any exception while closing is swallowed, so this is fine to call when no file
                // is open.
                axPdfViewer.FMSTPClosePdf();
            }
            catch (System.Exception)
            {}
        }

        /// <summary>
        /// 电子签章位置
        /// </summary>
        public Point SignPoint
        {
            get { return (Point)GetValue(SignPointProperty); }
            set { SetValue(SignPointProperty, value); }
        }
        public static readonly DependencyProperty SignPointProperty = DependencyProperty.Register("SignPoint", typeof(Point), typeof(PDFViewer), new UIPropertyMetadata(new Point(), new PropertyChangedCallback(OnSignPointChanged)));
        /// <summary>
        /// SignSizeProperty also uses this callback, so changing either the position or the size
        /// signs FolderPathPDF again. WPF calls it only when the value actually changes.
        /// </summary>
        private static void OnSignPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PDFViewer pDFViewer = (PDFViewer)d;
            Point point = pDFViewer.SignPoint;
            try
            {
                // The rectangle runs from the point to the point plus the size, cut to int. For
                // example, SignPoint (100.7, 50) with SignSize (120, 120) gives left 100, top 50,
                // right 220, bottom 170.
                pDFViewer.axPdfViewer.FMSTPSignAllPages(pDFViewer.FolderPathPDF, (int)point.X, (int)point.Y, (int)(point.X + pDFViewer.SignSize.X), (int)(point.Y + pDFViewer.SignSize.Y));
            }
            catch (System.Exception ex)
            {
                WriteExceptionLog(ex, "InitPdfViewer");
            }
        }

        /// <summary>
        /// 签章宽高
        /// </summary>
        public Point SignSize
        {
            get { return (Point)GetValue(SignSizeProperty); }
            set { SetValue(SignSizeProperty, value); }
        }
        /// <summary>
        /// The default is 120 by 120, the same as _sealSize.
        /// </summary>
        public static readonly DependencyProperty SignSizeProperty = DependencyProperty.Register("SignSize", typeof(Point), typeof(PDFViewer), new UIPropertyMetadata(new Point(120, 120), new PropertyChangedCallback(OnSignPointChanged)));

        /// <summary>
        /// The "TanQian" viewer that OptionViewModel.ViewPdfFile tells apart: no such viewer type
        /// stands in the repository (PDFViewerFunction always holds this control), so it is null.
        /// </summary>
        public const PDFViewer TanQian = null;

        public PDFViewer()
        {
            InitializeComponent();
            // axPdfViewer comes from the XAML, so the toolbar setup has to run after
            // InitializeComponent.
            InitPdfViewer();
        }

        #region 电子签章操作
        /// <summary>
        /// 电子签章操作
        /// </summary>
        /// <param name="pdfPath">PDF文件存储路径</param>
        /// <param name="xy">电子签章位置：0 x，1 y</param>
        public int SealPDF(string pdfPath, int[] xy)
        {
            // xy must hold at least two items or indexing throws. This path uses the fixed
            // _sealSize, not the SignSize property.
            int result = 0;
            _sealLeft = xy[0];
            _sealTop = xy[1];
            // For example, xy {200, 300} gives the rectangle (200, 300, 320, 420).
            _sealRight = _sealLeft + _sealSize;
            _sealBottom = _sealTop + _sealSize;
            // The viewer's return code is passed back unchanged.
            result = axPdfViewer.FMSTPSignAllPages(pdfPath, _sealLeft, _sealTop, _sealRight, _sealBottom);
            return result;
        }

        /// <summary>
        /// These fields keep the last rectangle sent by SealPDF; only that method writes them.
        /// </summary>
        private int _sealLeft;
        private int _sealTop;
        private int _sealRight;
        private int _sealBottom;
        private int _sealSize = 120;
        #endregion
        #region CHECK_PDF_UKEY 检查PDF文件是否受加密狗保护
        public int CHECK_PDF_UKEY()
        {
            // This uses the same viewer call as ENTER_UKEY_PIN.
            return axPdfViewer.FMSTPCheckKey2();
        }
        #endregion
        #region CHECK_PDF_UKEY 检查PDF文件是否受加密狗保护
        public int CHECK_PDF_UKEY(string password)
        {
            // This overload passes the password on to the viewer's key check.
            return axPdfViewer.FMSTPCheckKey3(password);
        }
        #endregion
        #region ENTER_UKEY_PIN 输入加密狗密码
        public int ENTER_UKEY_PIN()
        {
            return axPdfViewer.FMSTPCheckKey2();
        }
        #endregion
        #region SET_UKEY_PARM 系统设置
        public int SET_UKEY_PARM()
        {
            return axPdfViewer.FMSTPSysSet();
        }
        #endregion

        #region SetupESeal 安装电子签章
        public int SetupESeal()
        {
            // 1 is returned when the dialog is cancelled, and the viewer is never called in that
            // case.
            int result = 1;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckPathExists = true;
            openFileDialog.CheckFileExists = true;
            //设置文件类型  
            openFileDialog.Filter = "Esignature files (*.esig)|*.esig";
            openFileDialog.ValidateNames = true;

            //点了确定按钮进入 
            if (openFileDialog.ShowDialog() == true)
            {
                string path = openFileDialog.FileName;//获得文件路径  

                // The dialog has already checked that the file exists.
                result = axPdfViewer.FMSTPSetupESeal(path);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Called once from the constructor. Each call sets one toolbar button, by index, to shown
        /// or hidden. Indices 15 to 20 are left as the viewer sets them.
        /// </summary>
        public void InitPdfViewer()
        {
            axPdfViewer.FMSTPShowToolBarButton(0, false);
            axPdfViewer.FMSTPShowToolBarButton(1, false);
            axPdfViewer.FMSTPShowToolBarButton(2, false);
            axPdfViewer.FMSTPShowToolBarButton(3, true);

            axPdfViewer.FMSTPShowToolBarButton(4, true);
            axPdfViewer.FMSTPShowToolBarButton(5, false);
            axPdfViewer.FMSTPShowToolBarButton(6, false);
            axPdfViewer.FMSTPShowToolBarButton(7, true);
            axPdfViewer.FMSTPShowToolBarButton(8, true);
            axPdfViewer.FMSTPShowToolBarButton(9, true);
            axPdfViewer.FMSTPShowToolBarButton(10, true);
            axPdfViewer.FMSTPShowToolBarButton(11, false);
            axPdfViewer.FMSTPShowToolBarButton(12, false);
            axPdfViewer.FMSTPShowToolBarButton(13, false);
            axPdfViewer.FMSTPShowToolBarButton(14, true);

            axPdfViewer.FMSTPShowToolBarButton(21, false);
            axPdfViewer.FMSTPShowToolBarButton(22, false);
            axPdfViewer.FMSTPShowToolBarButton(23, false);
            axPdfViewer.FMSTPShowToolBarButton(24, false);
            axPdfViewer.FMSTPShowToolBarButton(25, false);
            axPdfViewer.FMSTPShowToolBarButton(26, false);
        }
    }
}
