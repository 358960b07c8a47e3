/*
 * Drives a web page for downloading and installing update packages. Init queries a parameter table
 * on a background task, compares versions, then builds the page address on the UI thread from the
 * local and server version strings. When the page asks for one of four package types, the event is
 * cancelled and the address in the browser's status text is downloaded into a JGZBTEMP folder
 * under the application directory. Size and progress callbacks are marshalled to the UI thread,
 * and completion arms a one-second timer whose tick passes the file and the queried DataSet to the
 * business logic, then deletes the file.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using DradaZo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using System.Security.Permissions;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class AddZBViewModel : ObservableObject
    {
        protected readonly RiskControlBizLogic _bizLogic;

        private string _HTMLSource;
        public string HTMLSource
        {
            get
            {
                return _HTMLSource;
            }
            set
            {
                _HTMLSource = value;
                // Raising the notification with the literal name lets bindings on "HTMLSource"
                // pick up each new address built by ScriptMethod.
                RaisePropertyChanged("HTMLSource");
            }
        }

        public WinWebBrowser thisWin;
        private int _ProcType;
        /// <summary>
        /// Filled by QueryVersionInfo and read later by GetApp and by Timer_Tick, so a package can
        /// only be added after the query has finished.
        /// </summary>
        System.Data.DataSet dataSet;
        List<string> appNames;
        WebBrowser webBrowser1;
        /// <summary>
        /// Set when a download starts and cleared when the size is zero or the file has been
        /// processed, so only one download runs at a time.
        /// </summary>
        bool isLoad;
        SetSizeHandler ms;
        ETRIMP_BusinessLogic.HttpClient client;
        UpdateUIHandler ts;
        DispatcherTimer timer;

        private delegate void SetSizeHandler(int iSize);
        private delegate void UpdateUIHandler(int iComplete, bool complete);

        public AddZBViewModel()
        {
            _bizLogic = new RiskControlBizLogic();
            _strPath = AppDomain.CurrentDomain.BaseDirectory + @"JGZBTEMP";
            _strFileName = string.Empty;
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(Timer_Tick);
            // One tick a second after the download completes; Timer_Tick disables the timer at
            // once, so it fires a single time per download.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
        }

        public ICommand NewWindowCommand
        {
            get
            {
                // A new command instance is returned on every read; each one forwards the event
                // parameter to ClosingWindow.
                return new RelayCommand<ExCommandParameter>((w) => ClosingWindow(w));
            }

        }

        private string _strPath;
        private string _strFileName;
        public bool isDownLoad;

        /// <summary>
        /// thisWin must be assigned before this call, because its LoadingImg is set here.
        /// </summary>
        public void Init(int flag)
        {
            _ProcType = flag;
            thisWin.LoadingImg = LoadingImg.radialGradient;
            // The query runs off the UI thread so the window stays responsive; any exception is
            // only logged and the page address is then never built.
            System.Threading.Tasks.Task.Factory.StartNew(new Action(QueryVersionInfo));
        }

        private void QueryVersionInfo()
        {
            try
            {
                // Type 1 reads ZB_PARAM_TABLE and every other value reads EP_ES_PARAM; the same
                // _ProcType is later put in the page address and passed to AddZB.
                if (_ProcType == 1)
                {
                    dataSet = _bizLogic.QueryTable("ZB_PARAM_TABLE");
                }
                else
                {
                    dataSet = _bizLogic.QueryTable("EP_ES_PARAM");
                }
                //检查本地及服务器上的智能报关工具信息
                appNames = _bizLogic.CheckZBVersion(GlobalSystemParam.ZBWebVerPath, dataSet);

                // Invoke blocks this task until ScriptMethod has set HTMLSource on the UI thread,
                // which owns the bound property.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(ScriptMethod), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AddZBViewModel：webBrowser1_DocumentCompleted");
            }
        }

        //第二部分处理内容
        #region
        //获取本地智能报关工具名字和版本号
        public string GetApp(System.Data.DataSet ds)
        {
            string _localApp;
            string _appName;
            int _localApp_Num;
            _appName = "";
            _localApp = "";

            // Only the first table is used; an empty table gives an empty string, and a null
            // DataSet throws.
            _localApp_Num = ds.Tables[0].Rows.Count;
            for (int i = 0; i < _localApp_Num; i++)
            {
                // Each PARAM_VALUE is joined with "-" and no dash follows the last one, so rows
                // "A" and "B" give "A-B".
                _appName = ds.Tables[0].Rows[i]["PARAM_VALUE"].ToString();
                if (i == _localApp_Num - 1)
                {
                    _localApp = _localApp + _appName;
                }
                else
                {
                    //改变版本信息传递的格式
                    _localApp = _localApp + _appName + "-";
                }

            }
            
            return _localApp;
        }

        //获取智能报关工具更新包，版本号和文件大小
        public String GetUApp()
        {
            String _serverApp = "";
            if (appNames != null)
            {
                foreach (string appName in appNames)
                {
                    // A dash is appended after every name and the last one is removed below, so
                    // ["A","B"] becomes "A-B"; a null or empty list gives "".
                    _serverApp = _serverApp + appName + "-";
                }
                if (_serverApp.Length != 0)
                {
                    _serverApp = _serverApp.Substring(0, _serverApp.Length - 1);
                }
                else
                {
                    _serverApp = "";
                }
            }
            else
            { 
                _serverApp = ""; 
            }
            return _serverApp;
        }

        /// <summary>
        /// 下载智能报关工具
        /// </summary>
        /// <param name="pURL"></param>
        /// <param name="pFileName"></param>
        private void DownLoadZB(string pURL, string pFileName)
        {
            //获取需要更新包路径
            if (pURL == "" || pFileName == "" || _strPath == "")
            {
                ETRIMP_MessageBoxWPF.Show(null, "下载参数不完整，无法下载更新文件！");
                return;
            }
            // The temporary folder is created on demand, so the first download also works when it
            // does not yet exist.
            if (!Directory.Exists(_strPath))
            {
                Directory.CreateDirectory(_strPath);
            }
            //启动数据统计事件
            ms = new SetSizeHandler(SetSize);
            //启动视图显示事件
            ts = new UpdateUIHandler(UpdateUI);
            //获取待下载文件大小
            client = new ETRIMP_BusinessLogic.HttpClient(pURL, pFileName, _strPath);
            // The size is requested first; the download itself only starts in SetSize once a
            // non-zero size comes back.
            client.GetFileSize(new ETRIMP_BusinessLogic.HttpClient.SetFileSize(OnGetFileSize));
        }

        /// <summary>
        /// 获取到文件大小后转到界面线程处理
        /// </summary>
        /// <param name="iSize"></param>
        private void OnGetFileSize(int iSize)
        {
            try
            {
                // The size callback may come from another thread, so SetSize, which touches the
                // browser document, is run through the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(ms, iSize);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载报关工具时发送错误！");
            }
        }

        /// <summary>
        /// 下载进度转到界面线程处理
        /// </summary>
        /// <param name="iComplete"></param>
        /// <param name="complete"></param>
        private void OnDownloadProgress(int iComplete, bool complete)
        {
            try
            {
                // Progress is sent on through the dispatcher to UpdateUI, which only reacts when
                // complete is true.
                System.Windows.Application.Current.Dispatcher.Invoke(ts, iComplete, complete);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载报关工具时：");
            }
        }
        #endregion
        /// <summary>
        /// 下载完成后启动计时器
        /// </summary>
        /// <param name="iComplete"></param>
        /// <param name="complete"></param>
        private void UpdateUI(int iComplete, bool complete)
        {
            if (complete)
            {
                // The file is not processed here but on the next timer tick, about one second
                // after the download reports completion.
                timer.IsEnabled = true;
            }
        }

        /// <summary>
        /// 获取下载文件大小后开始下载
        /// </summary>
        /// <param name="iSize"></param>
        private void SetSize(int iSize)
        {
            if (iSize != 0)
            {
                // The page script receives the file name up to its first "-", so a name
                // "X-1-download_ZBBG_PACKAGE" sends "X".
                webBrowser1.Document.InvokeScript("showSelect", new object[] { _strFileName.Substring(0, _strFileName.IndexOf("-")) });
                //下载文件
                client.BeingDownload(new ETRIMP_BusinessLogic.HttpClient.UpdateUI(OnDownloadProgress));
            }
            else
            {
                // A zero size clears the busy flag so the user can request a package again.
                isLoad = false;
                ETRIMP_MessageBoxWPF.Show(null, "更新文件不存在或已被移除，请联系ETRIMP客户处理！");
            }
        }

        /// <summary>
        /// 处理下载完成的文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Disabling first keeps the tick from repeating while the file is processed or if
                // an exception is thrown.
                timer.IsEnabled = false;

                //如果下载成功后，则执行如下代码
                if (File.Exists(_strPath + @"\" + _strFileName))
                {
                    isLoad = false;
                    webBrowser1.Document.InvokeScript("removeClass", new object[] { _strFileName.Substring(0, _strFileName.IndexOf("-")) });
                    // The downloaded file is added with the same DataSet and type as the version
                    // query, then deleted from the temporary folder, and isDownLoad records the
                    // success.
                    _bizLogic.AddZB(dataSet, _strPath + @"\" + _strFileName, _ProcType);
                    File.Delete(_strPath + @"\" + _strFileName);
                    isDownLoad = true;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取进度条信息失败！");
                ETRIMP_MessageBoxWPF.Show(null, "获取文件下载的文件大小和下载速度失败，请联系ETRIMP管理员！");
            }
        }
        //页面处理
        #region 


        //页面处理程序
        private void ClosingWindow(ExCommandParameter w)
        {
            try
            {
                if (w != null)
                {
                    var e = (CancelEventArgs)w.EventArgs;
                    // The browser that raised the event is kept, and SetSize and Timer_Tick later
                    // call scripts on its document.
                    webBrowser1 = (WebBrowser)e.OriginalSource;
                    var strMessage = webBrowser1.StatusText;
                    // The type is the text after the last "-" and the file name is the text after
                    // the last "\"; for status text "…\X-1-download_ZBBG_PACKAGE" the type is
                    // "download_ZBBG_PACKAGE" and the file name is "X-1-download_ZBBG_PACKAGE".
                    string strType = strMessage.Substring(strMessage.LastIndexOf("-") + 1, strMessage.Length - strMessage.LastIndexOf("-") - 1);
                    string strFileName = strMessage.Substring(strMessage.LastIndexOf(@"\") + 1, strMessage.Length - strMessage.LastIndexOf(@"\") - 1);
                    // Only these four package types are handled here, and any other status text
                    // leaves the event unchanged.
                    if (strType.Equals("download_ZBBG_PACKAGE")
                        || strType.Equals("download_ZBBG_HB_PACKAGE")
                        || strType.Equals("download_DeclareData_PACKAGE")
                        || strType.Equals("download_AutoQueryWLJZT_PACKAGE"))
                    {
                        ((System.ComponentModel.CancelEventArgs)e.EventArgs).Cancel = true;
                        // The event is cancelled before this check, so a request made while
                        // another download runs is dropped without a message.
                        if (isLoad)
                        {
                            return;
                        }
                        _strFileName = strFileName;
                        isLoad = true;
                        // The whole status text is used as the download address and the last
                        // segment as the local file name.
                        DownLoadZB(strMessage, _strFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AddZBViewModel：webBrowser1_DocumentCompleted");
            }
        }

        private void ScriptMethod()
        {
            // Online declaration passes the local versions as reportVersion2 and other system
            // types pass them as localVersion; all other parameters are the same.
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.OnlineDeclare)
            {
               HTMLSource =
                GlobalSystemParam.ZBHomePage + "?sbbgUser=" + GlobalSystemParam.NsrdjNo +
                "&reportVersion2=" + GetApp(dataSet) +
                "&reportType=" + _ProcType +
                "&detailVersion2=" + GetUApp() +
                "&actTips=" + "#";
            }
            else
            {
               HTMLSource =
                GlobalSystemParam.ZBHomePage + "?sbbgUser=" + GlobalSystemParam.NsrdjNo +
                "&localVersion=" + GetApp(dataSet) +
                "&reportType=" + _ProcType +
                "&detailVersion2=" + GetUApp() +
                "&actTips=" + "#";
            }
        }
        #endregion
    }
}
