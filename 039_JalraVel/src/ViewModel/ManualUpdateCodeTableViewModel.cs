/*
 * Lets the user pick an update package file and passes its path to UP_SysCmcode on a background
 * task. OpenFile clears the error text and path, shows a single-select file dialog and stores the
 * chosen path in FilePath. The OK command locks the dialog through bound flags, runs the update,
 * and then switches back to the UI thread to set the window's DialogResult and show a lower-right
 * notice. The OK and Cancel commands share the mIsUpdating flag, so neither acts while an update
 * is running.
 */
using System;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Windows;


using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace JalraVel.ViewModel
{
    public class ManualUpdateCodeTableViewModel : ObservableObject 
    {
        #region 業務邏輯

        /// <summary>
        /// Static, so one processing object serves every instance of this view model.
        /// </summary>
        private static readonly PlatformProcessing mPlatformProcessing = new PlatformProcessing();
        
        #endregion


        #region 宣告

        /// <summary>
        /// 是否更新中
        /// </summary>
        private bool mUpdateFlyout = false;
        /// <summary>
        /// Set to true when an update starts; each set raises a change notification so the bound
        /// busy display follows it.
        /// </summary>
        public bool UpdateFlyout
        {
            get { return mUpdateFlyout; }
            set
            {
                mUpdateFlyout = value;
                this.RaisePropertyChanged(nameof(UpdateFlyout));
            }
        }

        /// <summary>
        /// 是否可點選取消
        /// </summary>
        private bool mIsCancelEnable = true;
        /// <summary>
        /// Set to false when an update starts so the view can disable the cancel button.
        /// </summary>
        public bool IsCancelEnable
        {
            get { return mIsCancelEnable; }
            set
            {
                mIsCancelEnable = value;
                this.RaisePropertyChanged(nameof(IsCancelEnable));
            }
        }

        /// <summary>
        /// 是否正在執行更新
        /// </summary>
        private bool mIsUpdating;

        /// <summary>
        /// 呼叫的視窗
        /// </summary>
        private System.Windows.Window mWindow;

        /// <summary>
        /// Error訊息
        /// </summary>
        private string mErrowText;
        public string ErrowText
        {
            get { return mErrowText; }
            set
            {
                mErrowText = value;
                this.RaisePropertyChanged(nameof(ErrowText));
            }
        }

        /// <summary>
        /// 檔案路徑
        /// </summary>
        private string mFilePath;
        public string FilePath
        {
            get { return mFilePath; }
            set
            {
                mFilePath = value;
                this.RaisePropertyChanged(nameof(FilePath));
            }
        }

        #endregion


        public ManualUpdateCodeTableViewModel()
        {

        }

        #region 按鈕事件

        /// <summary>
        /// 打開檔案按鈕事件
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            // A new command object is built on each read of the property.
            get
            {
                return new RelayCommand(() =>
                {
                    OpenFile();
                });
            }
        }

        /// <summary>
        /// 確認按鈕
        /// </summary>
        public RelayCommand<System.Windows.Window> BtnOKCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(
                o =>
                {
                    // Stored so the background continuation can later close this window through
                    // DialogResult.
                    mWindow = o;

                    // Ignores repeat clicks while an update is running, so two updates are never
                    // started at the same time.
                    if (mIsUpdating)
                        return;

                    // With no chosen file there is nothing to update, and the dialog stays open.
                    if (string.IsNullOrEmpty(FilePath))
                        return;

                    // The flags are set on the UI thread before the task starts, so a second click
                    // during startup already returns at the guard above.
                    IsCancelEnable = false;
                    UpdateFlyout = true;
                    mIsUpdating = true;
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            string UpdateResult = "";
                            // UpdateResult receives any message the update returns, and the third
                            // argument is passed as null.
                            bool IsUpdateSuccessful = mPlatformProcessing.UP_SysCmcode(FilePath, out UpdateResult, null);

                            // The window and the notice windows are UI objects, so every step
                            // after the update is marshalled onto the dispatcher thread.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                mIsUpdating = false;
                                mIsCancelEnable = true;

                                // Setting DialogResult closes the window when it was shown
                                // modally; the notice is shown after the window is closed.
                                if (IsUpdateSuccessful == true)
                                {
                                    if (mWindow != null)
                                        mWindow.DialogResult = true;

                                    WinLowerRightMsg win = new WinLowerRightMsg(true);

                                    LowerRightMsgViewModel LowerRightMsgViewModel = new LowerRightMsgViewModel();
                                    LowerRightMsgViewModel.IsEnableClick = false;
                                    // default(ShowState) gives the enum's zero value, while the
                                    // failure branches use NoneClick.
                                    LowerRightMsgViewModel.ShowState = default(ShowState);
                                    LowerRightMsgViewModel.Text = "更新完成！";
                                    LowerRightMsgViewModel.Title = "更新通知";
                                    LowerRightMsgViewModel.ExplainText = "";

                                    win.DataContext = LowerRightMsgViewModel;
                                    win.Show();
                                }
                                else
                                {
                                    if (mWindow != null)
                                        mWindow.DialogResult = false;

                                    WinLowerRightMsg win = new WinLowerRightMsg(true);
                                    LowerRightMsgViewModel LowerRightMsgViewModel = new LowerRightMsgViewModel();
                                    LowerRightMsgViewModel.IsEnableClick = false;
                                    LowerRightMsgViewModel.Text = "";
                                    // If UpdateResult is null or empty, a fixed message is shown
                                    // instead, so the notice never has blank explanation text.
                                    LowerRightMsgViewModel.ExplainText = String.IsNullOrEmpty(UpdateResult) ? "更新發生錯誤，請上網下載更新檔！" : UpdateResult;
                                    LowerRightMsgViewModel.ShowState = ShowState.NoneClick;
                                    LowerRightMsgViewModel.Title = "更新通知";
                                    win.DataContext = LowerRightMsgViewModel;
                                    win.Show();
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            // Catches exceptions from UP_SysCmcode and also any exception thrown
                            // inside the dispatched success or failure handling, because Invoke
                            // passes them back to this thread.
                            CommonFunctions.WriteExceptionLog(ex, "BtnOKCommand");

                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                if (mWindow != null)
                                    mWindow.DialogResult = false;

                                //更新失敗
                                WinLowerRightMsg win = new WinLowerRightMsg(true);
                                LowerRightMsgViewModel LowerRightMsgViewModel = new LowerRightMsgViewModel();
                                LowerRightMsgViewModel.IsEnableClick = false;
                                LowerRightMsgViewModel.Text = "更新發生錯誤，請上網下載新版程式！";
                                LowerRightMsgViewModel.ShowState = ShowState.NoneClick;
                                LowerRightMsgViewModel.Title = "更新通知";
                                LowerRightMsgViewModel.ExplainText = "Error_";
                                win.DataContext = LowerRightMsgViewModel;
                                win.Show();

                                // The running flag is cleared here as well, so a new OK click is
                                // accepted after a failure.
                                mIsUpdating = false;
                                mIsCancelEnable = true;
                            }));
                        }
                    });
                });
            }
        }

        /// <summary>
        /// 取消按鈕
        /// </summary>
        public RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                // The command does nothing while an update is running; otherwise it closes the
                // window with a false result.
                return new RelayCommand<System.Windows.Window>(
                    o =>
                    {
                        if (mIsUpdating)
                            return;

                        if (o != null)
                            o.DialogResult = false;
                    });
            }
        }

        #endregion

        /// <summary>
        /// 打開檔案
        /// </summary>
        private void OpenFile()
        {
            ErrowText = "";

            OpenFileDialog openFileDialog = null;

            openFileDialog = new OpenFileDialog();
            // The filter accepts files with any extension.
            openFileDialog.Filter = "更新包|*.*";
            openFileDialog.Multiselect = false;

            // The path is cleared before the dialog opens, so cancelling the dialog leaves
            // FilePath empty and the OK command then does nothing.
            FilePath = "";

            bool? OpenResult = openFileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only true means a file was chosen.
            if (OpenResult == true)
            {
                FilePath = openFileDialog.FileName;
            }
        }
    }
}
