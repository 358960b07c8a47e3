/*
 * Backs a dialog that counts declarations whose enterprise send failed and resends them as one
 * uploaded file when the user confirms. InitLoad fetches the display list and splits it, by
 * whether xxjc is empty, into the not-sent and sent counts shown in TextShow. The confirm command
 * stops at once when the not-sent count is below one; otherwise it shows the progress bar and runs
 * SendBgdData on a worker task after a two-second pause. SendBgdData fetches the data, has the
 * business layer write it to a file, and posts the file bytes with template parameters, recording
 * the outcome in _IsSendSuccess. A continuation on the UI dispatcher reads that flag to pick the
 * lower-right notice and then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using System.IO;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using ETRIMP_Common;
using Entities.YCSBEntities;
using Entities.CustomsDeclaration;



namespace TelriRix.ViewModel
{
    /// <summary>
    /// View model for the resend dialog; the window itself is passed in as the command parameter,
    /// so closing is done by setting its DialogResult.
    /// </summary>
    public class XtaiUploadBgdInfoViewModel : ObservableObject
    {

        private readonly PlatformProcessing _BusinessLogic;//业务逻辑封装

        /// <summary>
        /// Filled only by SendBgdData on the worker thread; the setter raises no change
        /// notification.
        /// </summary>
        private IList<CustomsDeclarationForExport> _DtaCollection;

        /// <summary>
        /// Set when a send starts; while it is true, further confirm clicks return at once and
        /// cancel leaves the dialog open.
        /// </summary>
        private bool _Waiting = false;

        /// <summary>
        /// Written by SendBgdData on the worker thread and read by the continuation after the task
        /// ends; when no file path is produced it keeps its earlier value, false by default.
        /// </summary>
        private bool _IsSendSuccess;
        private string _TextShow;
        private string _TextErrorShow;
        /// <summary>
        /// Both counts are set in InitLoad; only the not-sent count gates the confirm command.
        /// </summary>
        private int _ListCountNoSend;
        private int _ListCountSend;
        private Visibility _ProgressBarVisibility;
        public IList<CustomsDeclarationForExport> DtaCollection
        {
            get
            {
                return _DtaCollection;
            }
            set
            {
                _DtaCollection = value;
            }
        }
        public string TextShow
        {
            get { return _TextShow; }
            set
            {
                _TextShow = value;
                RaisePropertyChanged("TextShow");
            }
        }

        public string TextErrorShow
        {
            get { return _TextErrorShow; }
            set
            {
                _TextErrorShow = value;
                RaisePropertyChanged("TextErrorShow");
            }
        }
        /// <summary>
        /// 进度条可见性
        /// </summary>
        public System.Windows.Visibility ProgressBarVisibility
        {
            get
            {
                return _ProgressBarVisibility;
            }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        public XtaiUploadBgdInfoViewModel()
        {
            _BusinessLogic = new PlatformProcessing();
            _ProgressBarVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        public void InitLoad()
        {
            IList<CustomsDeclarationForExport> items = _BusinessLogic.XtaiGetPpBgdInfoShow();

            if (items == null)
            {
                _ListCountNoSend = _ListCountSend = 0;
            }
            else
            {
                // Example: three items with xxjc "", "", "A" give 2 not sent and 1 sent; a null
                // xxjc is counted as sent because it is not equal to "".
                _ListCountNoSend = items.Count(e => e.xxjc == "");
                _ListCountSend = items.Count(e => e.xxjc != "");
                // The list is emptied after counting, so only the two counts outlive this method.
                items.Clear();
            }

            TextShow = string.Format("您有{0}条企业发送失败的报关单需重新发送，{1}条企业已重新发送清单数据，请核查！", _ListCountNoSend, _ListCountSend);
        }
        public ICommand QrduBtnClick
        {
            // A new RelayCommand is built on every read of the property.
            get { return new RelayCommand<Window>(DoQrduBtnClick); }
        }
        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>(DoCancelCommand); }
        }

        /// <summary>
        /// 确认按钮的执行方法
        /// </summary>       
        private void DoQrduBtnClick(Window p)
        {
            try
            {
                if (_Waiting)
                {
                    return;
                }
                _Waiting = true;
                TextErrorShow = "";
                // Relies on the count from InitLoad, so InitLoad must run before the confirm
                // button is usable.
                if (_ListCountNoSend < 1)
                {
                    _Waiting = false;
                    TextErrorShow = "没有需要重新发送的报关单！";
                    return;
                }
                ProgressBarVisibility = Visibility.Visible;
                var task = Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(2000);
                    SendBgdData();
                });
                // ContinueWith runs whether or not the task succeeded; Dispatcher.Invoke moves the
                // work to the UI thread, where the notice window must be created and DialogResult
                // set.
                task.ContinueWith((o) => Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ElraDor.WPFWindow.WinLowerRightMsg winLowerRightMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRightMsg.DataContext).Title = "提示";
                    if (_IsSendSuccess == true)
                    {
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRightMsg.DataContext).Text = "本次青岛小兔-FASTGO用户报关单发送成功！";
                    }
                    else
                    {
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRightMsg.DataContext).Text = "青岛小兔-FASTGO用户报关单发送失败，如有问题请添加小兔微信：support-demo，或联系相关人员进行反馈！";
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRightMsg.DataContext).IsEnableClick = false;
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRightMsg.DataContext).ShowState = ElraDor.ViewModel.ShowState.Shutdown;
                    }
                    winLowerRightMsg.Show();
                    // Closes the dialog on both outcomes; the notice window carries the result.
                    p.DialogResult = false;
                })));
            }
            catch (Exception ex)
            {
                // Only exceptions raised on the UI thread while starting the send land here;
                // errors inside the task are caught in SendBgdData.
                TextErrorShow = "数据发送失败，如有问题请进行反馈！";
                ProgressBarVisibility = Visibility.Collapsed;
                CommonFunctions.WriteExceptionLog(ex, "XtaiUploadBgdInfoViewModel");
            }
          
        }

        private void SendBgdData()
        {
            try
            {
                
                //没出现小兔信息的携带
                if (!GlobalSystemParam.IsXtaiBgdFirst.HasValue)
                {
                    var queryEntity = new WebCommQueryEntity()
                    {
                        qyId = GlobalSystemParam.XTTSAISettings.qyId,
                        yhId = GlobalSystemParam.XTTSAISettings.yhId,
                        msgId = CommonEnum.SelnoLixAIMsgCode.XtaiBgdFirst.ToString(),
                        flag = "1"
                    };
                    var result = _BusinessLogic.XtaiInstantMessaging(ServicesUrlConstant.XtaiSenderMessage, queryEntity);
                    GlobalSystemParam.IsXtaiBgdFirst = !result.ContainsKey("Errors");
                }

                _DtaCollection = _BusinessLogic.XtaiGetPpBgdInfo();

                // A null or empty path skips the upload entirely.
                string filePath = _BusinessLogic.XtaiUpdataLoadingCkbgdKp(_DtaCollection);

                // The indexers below throw when a key is missing; that exception is caught at the
                // end and counted as a failed send.
                Dictionary<string, object> dictionaryInfo = _BusinessLogic.XtaiBgdKptzParameters();

                if (!string.IsNullOrEmpty(filePath))
                {
                    //接口入参数据
                    var _notes = new Dictionary<string, object>();
                    _notes.Add("userName", GlobalSystemParam.XTTSAISettings.userName);
                    _notes.Add("templateCode", dictionaryInfo["templateCode"]);
                    _notes.Add("unCode", dictionaryInfo["unCode"]);
                    _notes.Add("jyzlx", dictionaryInfo["jyzlx"]);
                    _notes.Add("mhCodeOne", dictionaryInfo["mhCodeOne"]);

                    List<WebCommFjEntity> filesData = new List<WebCommFjEntity>();
                    //文件流:把流直接放在文件能力的参数传进去
                    using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] bytes = null;
                        using (BinaryReader br = new BinaryReader(fileStream))
                        {
                            // The whole file is read into one byte array, which is attached under
                            // the file's name only.
                            bytes = br.ReadBytes((int)fileStream.Length);
                        }
                        filesData.Add(new WebCommFjEntity
                        {
                            name = Path.GetFileName(filePath),
                            content = bytes
                        });
                    }

                    var sendDataMsg = new WebCommAddDataMsgEntity()
                    {
                        extraMsg = "", //报文
                        templateMsg = Newtonsoft.Json.JsonConvert.SerializeObject(_notes),  //协议内容
                        fjList = filesData
                    };
                    var entity = new WebCommAddEntity()
                    {
                        xxly = "IC",
                        qyId = GlobalSystemParam.XTTSAISettings.qyId,
                        yhId = GlobalSystemParam.XTTSAISettings.yhId,
                        ywId = "",
                        sbYm = "",
                        sbPc = "",
                        msgId = CommonEnum.SelnoLixAIMsgCode.SendXtaiBgdData.ToString(),
                        msgNote = sendDataMsg,
                        ywType = "320190000Q68798Q08"
                    };
                    var resultSend = new PlatformProcessing().XtaiInstantMessaging(ServicesUrlConstant.XtaiSenderMessage, entity);

                    // Success is recognised only by an "IC" key in the response dictionary; any
                    // other response counts as failure.
                    if (resultSend.ContainsKey("IC"))
                    {
                        _IsSendSuccess = true;
                    }
                    else
                    {
                        _IsSendSuccess = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during query, file creation or sending is logged and reported to
                // the continuation as failure.
                _IsSendSuccess = false;
                CommonFunctions.WriteExceptionLog(ex, "XtaiUploadBgdInfoViewModel");
            }
            
        }

        /// <summary>
        /// 取消按钮的执行方法
        /// </summary>       
        private void DoCancelCommand(Window p)
        {
            // A null window is ignored, and cancel has no effect while a send is in progress.
            if (p != null)
            {
                if (_Waiting == false)
                {
                    p.DialogResult = false;
                }
            }
        }
    }
}
