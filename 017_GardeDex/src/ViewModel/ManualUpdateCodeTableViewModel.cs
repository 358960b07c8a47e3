/*
 * Drives a dialog that updates code table data from a chosen .xls file without blocking the UI.
 * OpenFile fills FilePath, and BtnOKCommand then stores the window, locks the dialog through
 * _IsUpdating and IsCancelEnable, and runs udpateTable on a background task. udpateTable builds a
 * list of code table IDs, passes it with the file to the platform processing call, and then
 * marshals back to the UI thread. There it clears the flags, sets the window's DialogResult and
 * shows a lower-right message with the outcome. Cancel does nothing while an update is running.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DradaZo;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace GardeDex.ViewModel
{
    /// <summary>
    /// 手动更新代码表ViewModel
    /// </summary>
    public class ManualUpdateCodeTableViewModel : ObservableObject
    {
        /// <summary>
        /// Static, so one processing instance is shared by every instance of this view model.
        /// </summary>
        private static readonly PlatformProcessing _PlatFormProcessing = new PlatformProcessing();     // 业务代理
        private readonly PlatformDataLogic _PlatformDataLogic; // 数据库操作业务逻辑
        /// <summary>
        /// Set to true in btnOK_FindUser and reset to false only inside the dispatcher callbacks of
        /// udpateTable, so repeated OK or Cancel clicks are ignored until a result has been shown.
        /// </summary>
        private bool _IsUpdating;   // 是否正在更新
        /// <summary>
        /// Captured from the OK command parameter so that the background completion can set
        /// DialogResult on the same window.
        /// </summary>
        private Window _Window;     // 当前窗口

        #region 绑定属性

        /// <summary>
        /// 是否弹出手动处理数据表框
        /// </summary>
        public bool UpdateFlyout
        {
            get { return _UpdateFlyout; }
            set
            {
                _UpdateFlyout = value;
                this.RaisePropertyChanged("UpdateFlyout");
            }
        }
        private bool _UpdateFlyout;

        /// <summary>
        /// 是否取消使能按钮
        /// </summary>
        public bool IsCancelEnable
        {
            get { return _IsCancelEnable; }
            set
            {
                _IsCancelEnable = value;
                this.RaisePropertyChanged("IsCancelEnable");
            }
        }
        private bool _IsCancelEnable;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrowText
        {
            get { return _ErrowText; }
            set
            {
                _ErrowText = value;
                this.RaisePropertyChanged("ErrowText");
            }
        }
        private string _ErrowText;

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            get { return _FilePath; }
            set
            {
                _FilePath = value;
                this.RaisePropertyChanged("FilePath");
            }
        }
        private string _FilePath;

        #endregion
        #region 构造函数
        /// <summary>
        /// The constructor sets the backing field directly, so cancel starts enabled without
        /// raising a change notification.
        /// </summary>
        public ManualUpdateCodeTableViewModel()
        {
            _PlatformDataLogic = new PlatformDataLogic();
            _IsCancelEnable = true;
        }
        #endregion
        #region 命令
        /// <summary>
        /// Each get builds a new RelayCommand around the same handler.
        /// </summary>
        public RelayCommand OpenFileCommand { get { return new RelayCommand(OpenFile); } }
        public RelayCommand<Window> BtnOKCommand { get { return new RelayCommand<Window>(btnOK_FindUser); } }
        public RelayCommand<Window> CancelCommand { get { return new RelayCommand<Window>(cancle); } }
        #endregion
        #region 打开文件
        /// <summary>
        /// 打开文件
        /// </summary>
        private void OpenFile()
        {
            OpenFileDialog ob = null;
            bool? flag;
            // Earlier error text and path are cleared before the dialog opens, so closing the
            // dialog without a choice leaves FilePath empty and OK then does nothing.
            ErrowText = "";
            FilePath = "";
            ob = new OpenFileDialog();
            ob.Filter = "*.xls|*.xls";
            ob.Multiselect = false;
            flag = ob.ShowDialog();
            // ShowDialog returns a nullable bool, and only true counts as a chosen file.
            if (flag == true)
                FilePath = ob.FileName;
        }
        #endregion

        #region 更新表
        /// <summary>
        /// 更新表
        /// </summary>
        private void udpateTable()
        {
            List<string> CodeTableIDList;
            string errMsg;
            bool flag;
            try
            {
                CodeTableIDList = new List<string>();
                // The result of GetAllKhdaData replaces the list created just above, and two more
                // IDs, an empty string and "D178", are then appended to it.
                CodeTableIDList = _PlatformDataLogic.GetAllKhdaData();
                CodeTableIDList.Add("");
                CodeTableIDList.Add("D178");
                errMsg = "";
                // Reports success through its return value and any error text through errMsg,
                // which the failure branch shows.
                flag = _PlatFormProcessing.UP_SysCmcode(FilePath, out errMsg, CodeTableIDList);
                //提示是否导入成功
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    _IsUpdating = false;
                    _IsCancelEnable = true;
                    if (flag == true)
                    {
                        // After a successful update, the current code version is written under the
                        // "CmCodeVersion" key.
                        new OptionXmlCommon().SetXmlCmVersion(GlobalSystemParam.CurrCmCodeVesion, "CmCodeVersion");
                        if (_Window != null)
                            _Window.DialogResult = true;
                        var M = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                        vm.Text = "更新完成";
                        vm.Title = "信息提示";
                        vm.ExplainText = "更新代码表数据成功";
                        vm.ShowState = ShowState.Normal;
                        vm.IsEnableClick = false;
                        M.DataContext = vm;
                        M.Show();
                    }
                    else
                    {
                        if (_Window != null)
                            _Window.DialogResult = false;
                        var M = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                        vm.Text = "更新失败";
                        vm.Title = "信息提示";
                        // If errMsg is empty, a generic failure text is shown instead.
                        vm.ExplainText = string.IsNullOrEmpty(errMsg) ? "更新代码表数据出错" : errMsg;
                        vm.ShowState = ShowState.Error;
                        vm.IsEnableClick = false;
                        M.DataContext = vm;
                        M.Show();
                    }
                }));
            }
            catch (Exception ex)
            {
                // Exceptions from GetAllKhdaData or UP_SysCmcode end up here, and they are logged
                // before the error popup is shown.
                CommonFunctions.WriteExceptionLog(ex, "#ManualUpdateCodeTableViewModel.udpateTable()");
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    if (_Window != null)
                        _Window.DialogResult = false;
                    var M = new WinLowerRightMsg(true);
                    LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                    vm.Text = "更新异常";
                    vm.Title = "信息提示";
                    vm.ExplainText = "更新代码表数据失败";
                    vm.ShowState = ShowState.Error;
                    vm.IsEnableClick = false;
                    M.DataContext = vm;
                    M.Show();
                    _IsUpdating = false;
                    _IsCancelEnable = true;
                }));
            }
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// 取消
        /// </summary>
        private void cancle(Window win)
        {
            // While an update runs, the window stays open.
            if (_IsUpdating == true)
                return;
            if (win != null)
                win.DialogResult = false;
        }
        /// <summary>
        /// 按钮确认时触发
        /// </summary>
        private void btnOK_FindUser(Window win)
        {
            // The window is stored before the guards run, so a rejected click still replaces the
            // stored reference.
            _Window = win;
            if (_IsUpdating == true)
                return;
            // With no file chosen, the click returns silently and shows no message.
            if (string.IsNullOrEmpty(FilePath) == true)
                return;
            _IsUpdating = true;
            IsCancelEnable = false;
            this.UpdateFlyout = true;
            // The update runs on a thread-pool task, and any result reaches the UI only through
            // the dispatcher calls inside udpateTable.
            Task.Factory.StartNew(udpateTable);
        }
        #endregion
    }
}
