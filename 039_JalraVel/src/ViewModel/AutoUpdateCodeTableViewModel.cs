/*
 * Drives a WPF dialog that downloads a code table file over FTP and applies it through
 * PlatformProcessing. Pressing OK starts a background task that asks the FtpClient for the remote
 * file size. A nonzero size is stored and starts the download, whose progress callbacks reach
 * ProgressValue through the dispatcher as a percentage. When the download reports completion, a
 * second task passes the file to UP_SysCmcode, closes the dialog with a DialogResult matching the
 * outcome, and shows a lower-right notice. The isLoading flag spans the whole sequence, blocking a
 * second start and Cancel, and the download folder is removed afterwards on every path.
 */
namespace JalraVel.ViewModel
{
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using Entities;
    using MahApps.Metro;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows;
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;

    public class AutoUpdateCodeTableViewModel : ObservableObject
    {
        #region "属性"
        /// <summary>
        /// Download folder: the application base directory joined with the configured path name.
        /// BeginUp creates it if absent, and DoUnzip deletes it with its contents when finished.
        /// </summary>
        private string CurrentDir = AppDomain.CurrentDomain.BaseDirectory.ToString() + GlobalSystemParam.LocalCmcodeFilePathName; //当前目录
        private string currCmCodeVesion;
        /// <summary>
        /// Bound version text. It stays null until Initial copies it from the global parameters,
        /// because the constructor does not set it.
        /// </summary>
        public string CurrCmCodeVesion
        {
            get { return currCmCodeVesion; }
            set
            {
                currCmCodeVesion = value;
                RaisePropertyChanged("CurrCmCodeVesion");
            }
        }


        private string newCmCodeVesion;
        public string NewCmCodeVesion
        {
            get { return newCmCodeVesion; }
            set
            {
                newCmCodeVesion = value;
                this.RaisePropertyChanged("NewCmCodeVesion");
            }
        }

        private double progressValue;
        /// <summary>
        /// Download percentage from 0 to 100, computed in ShowDownloadProgress from the completed
        /// amount divided by maxValue.
        /// </summary>
        public double ProgressValue
        {
            get{ return progressValue; }
            set
            {
                progressValue = value;
                this.RaisePropertyChanged("ProgressValue");
            }
        }

        private bool updateFlyout;

        /// <summary>
        /// Set to true once the download reports completion, just before the file is applied.
        /// Nothing here sets it back to false.
        /// </summary>
        public bool UpdateFlyout
        {
            get { return updateFlyout; }
            set { updateFlyout = value;
                  this.RaisePropertyChanged("UpdateFlyout");
            }
        }

        private bool isCancelEnable;

        /// <summary>
        /// Starts true in the constructor, and BtnOK clears it through this property when an update
        /// starts.
        /// </summary>
        public bool IsCancelEnable
        {
            get { return isCancelEnable; }
            set { isCancelEnable = value;
                  this.RaisePropertyChanged("IsCancelEnable");
            }
        }

        /// <summary>
        /// True from the moment BtnOK starts an update until the size check fails or DoUnzip
        /// finishes. While it is set, BtnOK starts nothing new and Cancel does nothing.
        /// </summary>
        private bool isLoading;

        private Window downFileShow;

        /// <summary>
        /// Remote file size reported by the FtpClient. It is only assigned when nonzero, so it is
        /// never zero when used as the progress divisor.
        /// </summary>
        private int maxValue = 0; //编码表文件大小
        string downFileName = string.Empty; //从查询列表下载保存的编码表名，如202201_Modify_v1.db
        /// <summary>
        /// Never assigned here, so the FtpClient always receives an empty string as its first
        /// argument.
        /// </summary>
        string localDownFileName = string.Empty;
        private FtpClient c;

        private UpdateProgressCallback setDownLoadProgressBar;

        private SetFileSize setFileSize;
        
        /// <summary>
        /// Signatures the dispatcher invokes on the UI thread. BeginUp creates instances of them
        /// that point at ShowDownloadProgress and ShowFileSize.
        /// </summary>
        private delegate void UpdateProgressCallback(int iComplete, bool complete);

        private delegate void SetFileSize(int iSize);

        /// <summary>
        /// 实例化退税率自动更新对话窗口句柄实例
        /// </summary>
        /// 
        private static readonly PlatformProcessing ysbe=new PlatformProcessing();
        #endregion

        #region "自动更新***"
        public AutoUpdateCodeTableViewModel()
        {
            isCancelEnable = true;
        }

        public RelayCommand<Window> BtnOKCommand
        {
            get
            {
                // A new command object is built on every get, and each one wraps BtnOK.
                return new RelayCommand<Window>(BtnOK);
            }
        }
        #endregion

      
        /// <summary>
        /// Remembers the dialog window so DoUnzip can set its DialogResult later, then runs
        /// AutoUpdate on a background task so the FTP calls do not block the UI. A repeated click
        /// while isLoading is set only disables Cancel again.
        /// </summary>
        private void BtnOK(Window obj)
        {
            downFileShow = obj;
            this.IsCancelEnable = false;
            if (!isLoading)
            {
                isLoading = true;
                Task.Factory.StartNew(() =>
                {
                    AutoUpdate();
                });
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(Cancel);
            }
        }


        private void Cancel(Window obj)
        {
            // While an update runs the click is ignored so the dialog stays open. Otherwise the
            // dialog closes with DialogResult false.
            if (isLoading)
            {
                return;
            }        
            if (obj != null)
            {
                obj.DialogResult = false;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initial()
        {
            try
            {
                // Failures here are logged rather than thrown, so the dialog still opens with the
                // versions left unset.
                CurrCmCodeVesion = GlobalSystemParam.CurrCmCodeVesion; //面板当前查询版本
                NewCmCodeVesion = ETRIMP_Common.GlobalSystemParam.NewCmCodeVesion; //面板最新查询版本

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AutoUpdate");
            }

        }

        /// <summary>
        /// 开始更新
        /// </summary>
        public void AutoUpdate()
        {
            try
            {
                // BeginUp only issues the size request. The rest of the update proceeds in
                // callbacks, so exceptions raised there are not caught by this block.
                BeginUp();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AutoUpdate");
            }
        }

        /// <summary>
        /// 开始更新
        /// </summary>
        private void BeginUp()
        {
            // The selected file name is read at the start of every run, so each update uses the
            // current selection.
            downFileName = GlobalSystemParam.cmcodeDownLoadFileName; //从查询列表中选择的查询表名如，202201_Modify_v1.3.db
            if (!Directory.Exists(CurrentDir))
            {
                Directory.CreateDirectory(CurrentDir);
            }
            // Both delegates must exist before GetFileSize is called, because its callback reaches
            // ShowFileSize through setFileSize.
            setFileSize = new SetFileSize(ShowFileSize);
            setDownLoadProgressBar = new UpdateProgressCallback(ShowDownloadProgress);
            c = new FtpClient(localDownFileName, "", "", downFileName, CurrentDir);
            // Only requests the size. The download itself starts in ShowFileSize once a nonzero
            // size arrives.
            c.GetFileSize(new FtpClient.SetFileSize(OnGetFileSize));
        }

        /// <summary>
        /// 获取文件大小回调
        /// </summary>
        private void OnGetFileSize(int iSize)
        {
            try
            {
                // The size is forwarded through the dispatcher so ShowFileSize runs on the UI
                // thread.
                Application.Current.Dispatcher.Invoke(setFileSize, new object[] { iSize });
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "开始下载");
            }
        }

        /// <summary>
        /// 下载进度回调
        /// </summary>
        private void OnDownloadUpdate(int iComplete, bool complete)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(setDownLoadProgressBar, new object[] { iComplete, complete });
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "开始下载");
            }
        }

        private void ShowFileSize(int iSize)
        {
            // This is already on the UI thread via OnGetFileSize, so this nested Invoke runs the
            // body at once.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // A size of zero is treated as a failed remote lookup. No download starts, a
                // notice is shown, and isLoading is cleared so OK can be pressed again.
                if (iSize != 0)
                {
                    maxValue = iSize;
                    c.BeingDownload(new FtpClient.UpdateUI(OnDownloadUpdate));
                }
                else
                {
                    WinLowerRightMsg MsgNotic = new WinLowerRightMsg(true);
                    LowerRightMsgViewModel lrMsgArgs = new LowerRightMsgViewModel();
                    lrMsgArgs.IsEnableClick = false;
                    lrMsgArgs.Title = "远程数据库异常";
                    lrMsgArgs.Text =  "请稍后再试";
                    lrMsgArgs.ShowState = ShowState.False;
                    MsgNotic.DataContext = lrMsgArgs;
                    lrMsgArgs.ExplainText = "退税率远程数据库异常,请稍后再试";
                   
                    MsgNotic.Show();
                    isLoading = false;
                }
            }));
        }

        private void ShowDownloadProgress(int iComplete, bool complete)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Example: 512 completed of a maxValue of 2048 gives 25. The cast to double avoids
                // integer division, which would give 0 until completion.
                ProgressValue = (iComplete / (double)maxValue) * 100;
                if (complete)
                {
                    this.UpdateFlyout = true;
                    // Applying the file runs on a new task so the UI thread is not held during
                    // UP_SysCmcode.
                    Task.Factory.StartNew(() =>
                    {
                        DoUnzip();
                    });
                }
            }));
        }

        private void DoUnzip()
        {
            try
            {
                string dq = ""; //UP_SysCmcode返回的提示信息
                // Hands the downloaded file's full path to UP_SysCmcode. dq receives its message,
                // which is shown on failure when it is not empty.
                bool bRet = ysbe.UP_SysCmcode(CurrentDir + "\\" + downFileName, out dq, null);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing isLoading here lets Cancel and OK act again before the dialog
                    // result is set.
                    isLoading = false;
                    isCancelEnable = true;
                    if (bRet)
                    {
                        if (downFileShow != null)
                        {
                            // Setting DialogResult closes a dialog shown with ShowDialog,
                            // returning true for success.
                            downFileShow.DialogResult = true;
                        }
                        WinLowerRightMsg MsgNotic = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel lrMsgArgs = new LowerRightMsgViewModel();
                        lrMsgArgs.IsEnableClick = false;
                        lrMsgArgs.Title = "更新退税率完成";
                        lrMsgArgs.Text =  "退税率更新完成";
                  
                        lrMsgArgs.ShowState = ShowState.True;
                        MsgNotic.DataContext = lrMsgArgs;
                        lrMsgArgs.ExplainText = "退税率更新完成";
                        MsgNotic.Show();
                    }
                    else
                    {
                        if (downFileShow != null)
                        {
                            downFileShow.DialogResult = false;
                        }
                        WinLowerRightMsg MsgNotic = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel lrMsgArgs = new LowerRightMsgViewModel();
                        lrMsgArgs.IsEnableClick = false;
                        lrMsgArgs.Title = "更新失败";
                        lrMsgArgs.Text = "退税率更新失败";

                        lrMsgArgs.ShowState = ShowState.False;
                        MsgNotic.DataContext = lrMsgArgs;
                        // Falls back to a generic retry message when UP_SysCmcode gave no text.
                        lrMsgArgs.ExplainText = string.IsNullOrEmpty(dq) ? "退税率更新失败,请重试" : dq;
                        MsgNotic.Show();
                    }
                }));
            }
            catch (Exception ex)
            {
                // Any exception from UP_SysCmcode or from the result UI lands here. It gets the
                // same failure notice and the same state reset as a false result.
                CommonFunctions.WriteExceptionLog(ex, "AutoUpdateCodeTableViewModel DoUnzip");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (downFileShow != null)
                    {
                        downFileShow.DialogResult = false;
                    }
                    WinLowerRightMsg MsgNotic = new WinLowerRightMsg(true);
                    LowerRightMsgViewModel lrMsgArgs = new LowerRightMsgViewModel();
                    lrMsgArgs.IsEnableClick = false;
                    lrMsgArgs.Title = "更新失败";
                    lrMsgArgs.Text = "退税率更新失败";
                  
                    lrMsgArgs.ShowState = ShowState.False;
                    MsgNotic.DataContext = lrMsgArgs;
                    lrMsgArgs.ExplainText = "退税率更新失败,请重试";
                 
                    MsgNotic.Show();
                    isLoading = false;
                    isCancelEnable = true;
                }));
            }
            finally
            {
                try
                {
                    System.IO.DirectoryInfo toDeleteFileDir;
                    // Runs on every path, removing the downloaded file together with its folder. A
                    // failure to delete is only logged.
                    if (Directory.Exists(CurrentDir))
                    {
                        toDeleteFileDir = new DirectoryInfo(CurrentDir);
                        toDeleteFileDir.Delete(true);
                    }
                }
                catch (Exception ex1)
                {
                    CommonFunctions.WriteExceptionLog(ex1, "AutoUpdateCodeTableViewModel DoUnzip 2015.11.28");
                }
            }
        }

        /// <summary>
        /// Cached in a static field and shared by every instance, which works because
        /// BtnManualDownload is static and needs no instance state.
        /// </summary>
        private static Action<Window> _BtnManualDownloadCommand;
        public RelayCommand<Window> ManualDownloadCommand
        {
            get
            {
                if (_BtnManualDownloadCommand == null)
                {
                    // An Action<object> can be stored as Action<Window> because delegate
                    // parameters are contravariant for reference types.
                    _BtnManualDownloadCommand = new Action<object>(BtnManualDownload);
                }
                return new RelayCommand<Window>(_BtnManualDownloadCommand);
            }
        }
        private static void BtnManualDownload(object o)
        {
            // Opens the configured website address through the shell.
            System.Diagnostics.Process.Start(ETRIMP_Common.GlobalSystemParam.ExportRebateWebsite); //跳转到退税率查询
        }


    }
}
