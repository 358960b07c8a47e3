/*
 * Exports a sorted record collection to an Excel file in a dated folder, and separately captures a
 * web page as a JPEG. One of the two WPF_DataExport overloads stores the records and a template
 * table, then calls Export. Export resolves the dated folder on the calling thread and runs
 * DataExport on a background task; a continuation then publishes the result and opens the fly-out
 * panel. The exportDataFile field is shared: it first holds the folder, is then overwritten with
 * DataExport's return value, and is read by the open-folder command. Page capture runs from
 * GetGDUrlPrint to GetGDUrlPrint1 to JTFunction, with every WebBrowser member call except the
 * snapshot marshalled to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using OnlineDeclarationAppAppBizLogic;
using DetailEntities.SC;
using System.Collections.ObjectModel;

namespace ZaltaVik.ViewModel
{
    public partial class DataExportVM : ObservableObject
    {
        /// <summary>
        /// 导出文件所在文件夹
        /// </summary>
        string exportDataFile = string.Empty;
        /// <summary>
        /// Created lazily by the ExcelHelper property from whatever exportDataFile holds at first
        /// access, then reused for every later export.
        /// </summary>
        ExcelHelper excelHelper;
        string NumDoubtfulPointTxt;
        bool flyPanelIsOpen = false;
        string exportDriectoryText = "";
        
        string exportStatus;
        Visibility imgResultPic;
        /// <summary>
        /// Shared by GetGDUrlPrint1 and JTFunction; each capture replaces it with a new control, so
        /// overlapping captures would work on whichever instance was assigned last.
        /// </summary>
        public WebBrowser webBrowser1;
        private Visibility qrduBtnVisibility;
        private bool isEnableClick;
        /// <summary>
        /// Fields are set directly because no binding listens yet; clicking starts enabled and the
        /// status text starts empty.
        /// </summary>
        public DataExportVM()
        {
            NumDoubtfulPointTxt = "";
            this.exportStatus = string.Empty;
            this.isEnableClick = true;

        }



        /// <summary>
        /// 导出农机户集合
        /// </summary>
        ObservableCollection<shyd_fk> exportFKCollection;

        /// <summary>
        /// Unlike the bound properties below, the two collections and TempTable raise no change
        /// notification; they are inputs that DataExport reads.
        /// </summary>
        public ObservableCollection<shyd_fk> MDTExportFKCollection
        {
            get { return exportFKCollection; }
            set { exportFKCollection = value; }
        }

        ObservableCollection<dzydfk_info> dzyexportFKCollection;

        public ObservableCollection<dzydfk_info> DZExportFKCollection
        {
            get { return dzyexportFKCollection; }
            set { dzyexportFKCollection = value; }
        }

        DataTable tableSource;

        /// <summary>
        /// Template passed to ToDesignateTable alongside the records to build the table that
        /// DataExport writes.
        /// </summary>
        public DataTable TempTable
        {
            get { return tableSource; }
            set { tableSource = value; }
        }

        /// <summary>
        /// The helper keeps the folder it was built with, so assigning a new helper is the only way
        /// to make it use a different folder.
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (this.excelHelper == null)
                    this.excelHelper = new ExcelHelper(this.exportDataFile);
                return excelHelper;
            }
            set { excelHelper = value; }
        }
        public string NumDoubtfulPoint
        {
            get { return NumDoubtfulPointTxt; }
            set
            {
                NumDoubtfulPointTxt = value;
                // Each notifying setter raises the literal property name, so a renamed property
                // must have its string changed too or bindings stop updating.
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }
        public bool FlyPanelIsOpen
        {
            get { return flyPanelIsOpen; }
            set
            {
                flyPanelIsOpen = value;
                RaisePropertyChanged("FlyPanelIsOpen");
            }
        }

        public string ExportDriectoryText
        {
            get { return exportDriectoryText; }
            set
            {
                exportDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        public string ExportStatus
        {
            get { return exportStatus; }
            set
            {
                exportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }

        public Visibility ResultPic
        {
            get { return imgResultPic; }
            set
            {
                imgResultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }

        public Visibility QrduBtnVisibility
        {
            get { return qrduBtnVisibility; }
            set
            {
                qrduBtnVisibility = value;
                RaisePropertyChanged("QrduBtnVisibility");
            }
        }

        public bool IsEnableClick
        {
            get { return isEnableClick; }
            set
            {
                isEnableClick = value;
                RaisePropertyChanged("IsEnableClick");
            }
        }

        /// <summary>
        /// 农机户存疑点查询
        /// </summary>
        /// <param name="selectForExports"></param>
        /// <param name="tempTable"></param>
        public void WPF_DataExport(ObservableCollection<shyd_fk> selectForExports,
            DataTable tempTable)
        {
            //为FK编码进行编码排序 
            MDTExportFKCollection = 
                new ObservableCollection<shyd_fk>(selectForExports.OrderBy(e => e.sb_no));
            // Set before Export because DataExport, running later on a background task, reads
            // TempTable.
            TempTable = tempTable; 
            // The count comes from the unsorted input; sorting does not change it, and a null
            // collection throws before Export is reached.
            NumDoubtfulPoint = string.Format("共对【{0}】个农机户进行存疑点分析，发现异常数据。", selectForExports.Count);
            Export();

        }

        /// <summary>
        /// 灾毁农机户
        /// </summary>
        /// <param name="selectForExports"></param>
        /// <param name="tempTable"></param>
        public void WPF_DataExport(ObservableCollection<dzydfk_info> selectForExports,
            DataTable tempTable)
        {
            //为FK编码进行编码排序 
            DZExportFKCollection =
                new ObservableCollection<dzydfk_info>(selectForExports.OrderBy(e => e.sb_no));
            TempTable = tempTable;
            // Same flow as the first overload but fills DZExportFKCollection;
            // MDTExportFKCollection keeps any earlier value.
            NumDoubtfulPoint = string.Format("共对【{0}】个农机户进行存疑点分析，发现异常数据。", selectForExports.Count);
            Export();

        }


        /// <summary>
        /// Returns ExcelHelper.DataOutput's result on success, or a user-facing error text on
        /// failure; GetDataPath stores either one in exportDataFile.
        /// </summary>
        public string DataExport()
        {
            try
            {
                DataTable dtConsolidated;
                // The first collection wins whenever it is non-null, so a view model reused for
                // the second overload still exports the earlier first-overload records.
                if (MDTExportFKCollection != null)
                {
                    dtConsolidated =
                   new DeclarationProgressBizLogic().ToDesignateTable<shyd_fk>(MDTExportFKCollection.ToList(),
                                                                               TempTable);
                }
                else
                {
                    dtConsolidated =
                   new DeclarationProgressBizLogic().ToDesignateTable<dzydfk_info>(DZExportFKCollection.ToList(),
                                                                               TempTable);
                }
                

                // Titled export with header output on and no extra mappings, column lists or
                // formats; the typed nulls pick the overload.
                return ExcelHelper.DataOutput(dtConsolidated,
                                                     "农机户信息存疑点清单",
                                                     true,
                                                     (Dictionary<string, Dictionary<string, string>>)null,
                                                     (List<string>)null,
                                                     (List<string>)null,
                                                     (Dictionary<string, string>)null);
            }
            catch (Exception exp)
            {
                // Failure hides the result picture and disables clicking, so the view cannot be
                // retried through bound buttons without resetting IsEnableClick.
                ResultPic = Visibility.Collapsed;
                IsEnableClick = false;
                this.ExportStatus = "导出失败！";
                CommonFunctions.WriteExceptionLog(exp, "Exception In WPF_DataExport");
                // Out-of-memory failures are recognised only by message text and get their own
                // tip; every other exception gets the generic tip.
                if (exp.Message.Contains("Out of memory"))
                {
                    return GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    return GlobalSystemParam.ErrTipsText;
                }
            }
        }

        /// <summary>
        /// Resolves today's export folder and records it in exportDataFile. Returns an empty string
        /// when no path is configured and null when anything throws; Export stops on both.
        /// </summary>
        public string GetDataExportPath()
        {
            try
            {
                string path = (new CommonXmlManager()).GetExportPath();

                if (string.IsNullOrEmpty(path))
                {
                    return "";
                }

                // Suffix of the form \DataExport\ followed by today's date in yyyy-MM-dd format,
                // used both to recognise an already dated path and to extend others.
                string defaultPath = @"\DataExport\" + DateTime.Now.ToString("yyyy-MM-dd");

                // An already dated path is used as is; this branch does not create the folder.
                if (path.EndsWith(defaultPath))
                {
                    this.exportDataFile = path;
                    return path;
                }
                else if (path.EndsWith(@"\DataExport\"))
                {
                    // Example: a configured path C:\Exports\DataExport\ becomes
                    // C:\Exports\DataExport\ plus today's yyyy-MM-dd, created if absent.
                    string datePath = path + DateTime.Now.ToString("yyyy-MM-dd");
                    if (!Directory.Exists(datePath))
                    {
                        DirectoryInfo di = new DirectoryInfo(datePath);
                        di.Create();
                    }
                    exportDataFile = datePath;
                    return datePath;
                }
                else
                {
                    // Any other path gets the whole suffix; C:\Exports becomes
                    // C:\Exports\DataExport\ plus the date, while C:\Exports\DataExport without
                    // the trailing slash gains a second DataExport level.
                    string notDefaultPath = path + defaultPath;
                    if (!Directory.Exists(notDefaultPath))
                    {
                        DirectoryInfo di = new DirectoryInfo(notDefaultPath);
                        di.Create();
                    }
                    exportDataFile = notDefaultPath;
                    return notDefaultPath;
                }
            }
            catch (Exception exp)
            {
                System.Console.WriteLine(exp);
                // Null rather than empty on failure; callers use IsNullOrEmpty, so both stop the
                // export.
                return null;
            }
        }

        /// <summary>
        /// Runs on the background task; it replaces the folder path in exportDataFile with the
        /// workbook result or error text.
        /// </summary>
        private void GetDataPath()
        {
            exportDataFile = this.DataExport();
        }


        /// <summary>
        /// 点击按钮导出数据
        /// </summary>
        public void Export()
        {
            Task pathTask = null;
            Action<Task> update = null;
            try
            {
                // Must run before the task starts, because DataExport's ExcelHelper is built from
                // exportDataFile at first use and needs the folder set by this call.
                if(string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }
                // The Excel write runs off the UI thread; the try around it catches only
                // scheduling errors, since DataExport catches its own exceptions.
                pathTask = Task.Factory.StartNew(() => GetDataPath());

                // Runs once the task ends in any state, displaying whatever exportDataFile then
                // holds and opening the fly-out panel.
                update = (t) =>
                {
                    ExportDriectoryText = exportDataFile;
                    FlyPanelIsOpen = true;
                };
                pathTask.ContinueWith(update);

            }
            catch (Exception exp)
            {
                Console.WriteLine(exp);

            }

        }

        #region 绑定方法


        /// <summary>
        /// 导出数据
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {
                // Each read of a command property builds a new RelayCommand; none of them keeps
                // state between reads.
                return new RelayCommand(() =>
                {
                    Export();
                });
            }
        }

        /// <summary>
        /// 打开导出数据所在文件夹
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                // Opens the exported file through the helper, then closes the passed window by
                // setting DialogResult, which WPF allows only for windows shown with ShowDialog.
                return new RelayCommand<Window>((e) =>
                {
                    this.ExcelHelper.OpenExcelFiles(this.exportDataFile);
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }
                });
            }
        }

        public ICommand FinishedCommand
        {
            get
            {
                // Closes the passed dialog without opening anything; a null parameter makes this a
                // no-op, as it does in CancelCommand.
                return new RelayCommand<Window>((e) =>
                {

                    if (e != null)
                    {
                        e.DialogResult = false;
                    }

                });
            }
        }


        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>((e) =>
                {

                    if (e != null)
                    {
                        e.DialogResult = false;
                    }

                });
            }
        }

        /// <summary>
        /// Starts the capture on a thread-pool task so the URL building and dispatcher calls do not
        /// block the caller.
        /// </summary>
        public void GetGDUrlPrint(object window)
        {
            Task.Factory.StartNew(() => GetGDUrlPrint1(window));
        }



        public void GetGDUrlPrint1(object window)
        {
            string urlString = "";

            // The URL is encoded as UTF-8, then the characters that give it structure are decoded
            // back.
            urlString = SimplifyMergeTax.CreatUrl();
            urlString = HttpUtility.UrlEncode(urlString, Encoding.UTF8);
            // Only :, /, ?, =, & and # are restored, so non-ASCII text and other reserved
            // characters in values stay percent-encoded, and spaces stay as '+'.
            urlString = urlString.Replace("%3A", ":").Replace("%2F", "/").Replace("%3F", "?").
                                  Replace("%3D", "=").Replace("%26", "&").Replace("%23", "#");
            urlString = GlobalSystemParam.GetGDPrintDataAddress + urlString;
            // Logs the final URL through the exception log under a fixed tag.
            CommonFunctions.WriteExceptionLog(new Exception(urlString), "GDPrintUrl");


            // The WinForms WebBrowser is created and navigated on the dispatcher thread; 1200 by
            // 800 is only the starting size before JTFunction resizes it.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                //获取网页截图，然后截图显示，关闭webbrower控件
                webBrowser1 = new System.Windows.Forms.WebBrowser();
                webBrowser1.Height = 800;
                webBrowser1.Width = 1200;
            }));

            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    webBrowser1.ScrollBarsEnabled = false;
                    webBrowser1.ScriptErrorsSuppressed = true;
                    webBrowser1.Navigate(urlString);
                }));

                // The wait and the capture run on a separate thread so the 20 second delay does
                // not hold this task or the UI; exceptions from that thread are caught there, not
                // by the catch below.
                Thread th = new Thread(new ParameterizedThreadStart(w =>
                {
                    try
                    {
                        JTFunction(w);
                    }
                    catch (Exception thExp)
                    {
                        CommonFunctions.WriteExceptionLog(thExp, "Exception In JTFunction");
                        ShowCaptureFailed(w);
                    }
                }));
                // The original window object is handed on so that success or failure can close it
                // later.
                th.Start(window);
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, "Exception In GetGDUrlPrint1");
                ShowCaptureFailed(window);
            }
        }

        /// <summary>
        /// Shows the capture's error notice and closes its window, on the dispatcher thread.
        /// </summary>
        private void ShowCaptureFailed(object window)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                // The window argument is cast to Window, so it must be a Window.
                WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
                // The message view model is taken from the new window's DataContext and filled in
                // before Show, as JTFunction does for its notices.
                var showedWdn = msgWindow.DataContext as LowerRightMsgViewModel;
                showedWdn.Title = "提示";
                showedWdn.Text = "截图失败！";
                showedWdn.ShowState = ShowState.Error;
                msgWindow.Show();
                ((Window)window).Close();
            }));
        }

        public void JTFunction(object window)
        {
            // A fixed 20-second wait stands in for a load-complete signal; a page slower than that
            // is captured as it is at that moment.
            System.Threading.Thread.Sleep(20000);

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                // Resizing to the body's scroll size makes the whole page fit the control, so one
                // snapshot covers it without scrolling.
                int hight = webBrowser1.Document.Body.ScrollRectangle.Height;
                int width = webBrowser1.Document.Body.ScrollRectangle.Width;
                webBrowser1.Height = hight;
                webBrowser1.Width = width;
            }));

            Snapshot snap =
                new Snapshot();
            // Snapshot size comes from the control's dimensions after the resize above.
            System.Drawing.Bitmap bt = snap.TakeSnapshot(webBrowser1.ActiveXInstance,
                                     new System.Drawing.Rectangle(0, 0, webBrowser1.Width, webBrowser1.Height));

            string getFilePath = CommonFunctions.GetCommonExportDirectory();
            // A second-resolution timestamp names the file, so two captures in the same second
            // would write to the same name.
            getFilePath = getFilePath + @"\GDPrint_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".jpg";
            bt.Save(getFilePath);

            System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                // The control is disposed on the dispatcher thread after the bitmap is saved; the
                // success notice offers to open the saved JPEG, and the window passed in is closed
                // afterwards.
                webBrowser1.Dispose();
                if (!string.IsNullOrEmpty(getFilePath))
                {
                    WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
                    var showedWdn = msgWindow.DataContext as LowerRightMsgViewModel;
                    showedWdn.Title = "提示";
                    showedWdn.Text = "截图成功！";
                    showedWdn.ShowState = ShowState.Success;
                    showedWdn.ExplainText = getFilePath;
                    showedWdn.IsEnableClick = true;
                    showedWdn.ExplainCommand = new RelayCommand(() => CommonFunctions.OpenFile(getFilePath));
                    msgWindow.Show();
                }
                else
                {
                    WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
                    var showedWdn = msgWindow.DataContext as LowerRightMsgViewModel;
                    showedWdn.Title = "提示";
                    showedWdn.Text = "截图失败！";
                    showedWdn.ShowState = ShowState.Error;
                    msgWindow.Show();
                }
                ((Window)window).Close();
            }));
        }
        #endregion


    }
}
