/*
 * A WPF view model for a download screen. It holds bindable state: a date range, message and
 * result text, failure and repeat lists, and collections of download rows and result items. Its
 * commands wrap the class's own handlers. Progress shows as three stage icons: setting
 * CheckSdStatus redraws them on the application dispatcher through SetCheckSdStatusIco, which
 * combines that status with the current DSdItem stage. DSdItem's setter does not redraw, so assign
 * the stage first and then the status, as the constructor does, for a stage change to appear.
 */
using ElraDor.Helper;
using LannoRel.View;
using SeldaLix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using SolriRix;
using EvmeBex;
using LannoRel.Model;

namespace LannoRel.ViewModel
{
    public partial class DownloadInfoViewModel : ObservableObject
    {
        private DateTime _date;
        private DateTime _SDate;
        public bool IsFlyRealtimeInformation
        {
            get { return _IsFlyRealtimeInformation; }
            set { _IsFlyRealtimeInformation = value; this.RaisePropertyChanged("IsFlyRealtimeInformation"); }
        }
        private bool _IsFlyRealtimeInformation;
        public bool IsFlyDownloadResult
        {
            get { return _IsFlyDownloadResult; }
            set { _IsFlyDownloadResult = value; this.RaisePropertyChanged("IsFlyDownloadResult"); }
        }
        private bool _IsFlyDownloadResult;
        public bool IsFlyAchieve1
        {
            get { return _IsFlyAchieve1; }
            set { _IsFlyAchieve1 = value; this.RaisePropertyChanged("IsFlyAchieve1"); }
        }
        private bool _IsFlyAchieve1;
        public string Message
        {
            get { return _Message; }
            set { _Message = value; this.RaisePropertyChanged("Message"); }
        }
        private string _Message;
        public string Bgd
        {
            get { return _Bgd; }
            set { _Bgd = value; this.RaisePropertyChanged("Bgd"); }
        }
        private string _Bgd;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; this.RaisePropertyChanged("ErrorMessage"); }
        }
        private string _ErrorMessage;
        public DateTime SDate
        {
            get { return _SDate; }
            set { _SDate = value; this.RaisePropertyChanged("SDate"); }
        }

        private DateTime _EDate;
        public DateTime EDate
        {
            get { return _EDate; }
            set { _EDate = value; this.RaisePropertyChanged("EDate"); }
        }

        private bool _IsSd;
        public bool IsSd
        {
            get { return _IsSd; }
            set { _IsSd = value; this.RaisePropertyChanged("IsSd"); }
        }

        private string _DownResult;
        public string DownResult
        {
            get { return _DownResult; }
            set { _DownResult = value; this.RaisePropertyChanged("DownResult"); }
        }

        private string _DownInfo;
        public string DownInfo
        {
            get { return _DownInfo; }
            set { _DownInfo = value; this.RaisePropertyChanged("DownInfo"); }
        }

        /// <summary>
        /// These Image objects are created once in the constructor, and SetCheckSdStatusIco changes
        /// only their Source. A view bound to these properties therefore sees a new icon through
        /// the Image itself, with no property change raised here.
        /// </summary>
        private Image _ImageContent_tj;
        public Image ImageContent_tj
        {
            get { return _ImageContent_tj; }
            set { _ImageContent_tj = value; RaisePropertyChanged("ImageContent_tj"); }
        }

        private Image _ImageContent_zx;
        public Image ImageContent_zx
        {
            get { return _ImageContent_zx; }
            set { _ImageContent_zx = value; RaisePropertyChanged("ImageContent_zx"); }
        }

        private Image _ImageContent_jg;
        public Image ImageContent_jg
        {
            get { return _ImageContent_jg; }
            set { _ImageContent_jg = value; RaisePropertyChanged("ImageContent_jg"); }
        }

        /// <summary>
        /// This setter raises no property change. It redraws the stage icons through
        /// Dispatcher.Invoke, which blocks the calling thread until SetCheckSdStatusIco has run on
        /// the dispatcher thread. That lets the status be set from a non-UI thread, but
        /// newDispatcher must already be assigned.
        /// </summary>
        private CheckSdStatus _CheckSdStatus;
        /// <summary>
        /// 检查状态
        /// </summary>
        public CheckSdStatus CheckSdStatus
        {
            get { return _CheckSdStatus; }
            set
            {
                _CheckSdStatus = value;
                newDispatcher.Invoke(new Action(delegate
                {
                    SetCheckSdStatusIco();
                }), new object[0]);
            }
        }

        /// <summary>
        /// Assigning the stage neither notifies nor redraws. The icons reflect it only once
        /// CheckSdStatus is set next or SetCheckSdStatusIco is called.
        /// </summary>
        private DownSdItem _DSdItem;
        /// <summary>
        /// 下载项目阶段
        /// </summary>
        public DownSdItem DSdItem
        {
            get { return _DSdItem; }
            set
            {
                _DSdItem = value;
            }
        }

        public string DownStatus
        {
            get { return _DownStatus; }
            set { _DownStatus = value; this.RaisePropertyChanged("DownStatus"); }
        }
        private string _DownStatus;
        /// <summary>
        /// 失败识别码
        /// </summary>
        public List<string> FailItems
        {
            get { return _FailItems; }
            set { 
                _FailItems = value; 
                base.RaisePropertyChanged("FailItems"); 
            }
        }
        private List<string> _FailItems;
        public List<string> RepeatItems
        {
            get { return _RepeatItems; }
            set
            {
                _RepeatItems = value;
                base.RaisePropertyChanged("RepeatItems");
            }
        }
        private List<string> _RepeatItems;
        
        /// <summary>
        /// 下载的总记录
        /// </summary>
        public ObservableCollection<SdDownloadInfo> LogList
        {
            get { return _LogList; }
            set { _LogList = value; }
        }
        private ObservableCollection<SdDownloadInfo> _LogList;

        /// <summary>
        /// 表格最新数据
        /// </summary>
        public ObservableCollection<SdDownloadInfo> SdDownInfoItems
        {
            get { return _SdDownInfoItems; }
            set { 
                _SdDownInfoItems = value; 
                this.RaisePropertyChanged("SdDownInfoItems"); 
            }
        }
        private ObservableCollection<SdDownloadInfo> _SdDownInfoItems;
        /// <summary>
        /// 下户异常数据集合
        /// </summary>
        public ObservableCollection<SdDownloadResultItem> SdDownloadResultItems
        {
            get { return _SdDownloadResultItems; }
            set { 
                _SdDownloadResultItems = value;
                this.RaisePropertyChanged("SdDownloadResultItems");
            }
        }
        private ObservableCollection<SdDownloadResultItem> _SdDownloadResultItems;
        /// <summary>
        /// 是否显示详细信息按钮
        /// </summary>
        public Visibility IsDisplayDetailsButton
        {
            get { return _IsDisplayDetailsButton; }
            set { _IsDisplayDetailsButton = value; this.RaisePropertyChanged("IsDisplayDetailsButton"); }
        }
        private Visibility _IsDisplayDetailsButton;
        public Visibility IsShowCardPwd
        {
            get
            {
                return this._IsShowCardPwd;
            }
            set
            {
                this._IsShowCardPwd = value;
                base.RaisePropertyChanged("IsShowCardPwd");
            }
        }
        private Visibility _IsShowCardPwd;
        /// <summary>
        /// Captured from Application.Current in the constructor, so this view model can only be
        /// built while a WPF Application exists. It is the dispatcher the CheckSdStatus setter
        /// marshals to.
        /// </summary>
        public Dispatcher newDispatcher;
        private string _cardPwd;
        private string _value1;
        private string _value2;
        private string _value3;
        private string _value4;
        private string _value5;
        private string _value6;
        private string _value7;
        private Dictionary<string, string> mDic;
        public List<Dictionary<string, string>> m_cmds;
        public Thread tdo;
        public bool isLogin;
        public bool login_fail;
        private string _riqi;
        private int updatecount;
        private Dictionary<string, string> jsonMJObj;
        public int downCount;
        public int downSdCount;
        private bool temp_code;
        private string zhuanq;
        /// <summary>
        /// Order matters here. The Image fields are created before the first SetCheckSdStatusIco
        /// call, which writes their Source. newDispatcher is assigned before the CheckSdStatus
        /// setter runs, since that setter calls Invoke on it.
        /// </summary>
        public DownloadInfoViewModel()
        {
            this.jsonMJObj = new Dictionary<string, string>();
            this._LogList = new ObservableCollection<SdDownloadInfo>();
            this._SdDownInfoItems = new ObservableCollection<SdDownloadInfo>();
            this._SdDownloadResultItems = new System.Collections.ObjectModel.ObservableCollection<SdDownloadResultItem>();
            this.IsShowCardPwd = Visibility.Hidden;
            this.IsDisplayDetailsButton = Visibility.Hidden;
            this.newDispatcher = Application.Current.Dispatcher;
            this._FailItems = new List<string>();
            this._RepeatItems = new List<string>();
            this.m_cmds = new List<Dictionary<string, string>>();
            // Both ends of the range start at the same GetMonthFirstDay value, so the initial
            // range is a single point.
            this.SDate = GetMonthFirstDay();
            this.EDate = GetMonthFirstDay();
            this._riqi = "月份";
            this.mDic = new Dictionary<string, string>();
            this.Message = string.Empty;
            this.Bgd = string.Empty;
            this.IsSd = true;
            this.DownResult = string.Empty;
            this.DownInfo = string.Empty;
            this._value7 = string.Empty;
            this._cardPwd = string.Empty;
            this._ImageContent_tj = new Image();
            this._ImageContent_zx = new Image();
            this._ImageContent_jg = new Image();

            // This first redraw uses whatever default enum values the two fields hold. The
            // assignments below then pick the real starting state.
            this.SetCheckSdStatusIco();
            this.DSdItem = DownSdItem.设置条件;
            // Setting the status after the stage triggers the visible redraw. With stage 设置条件 and
            // Proceed, the first icon shows in.png and the other two show wait.png.
            this.CheckSdStatus = CheckSdStatus.Proceed;
        }
        /// <summary>
        /// Each read of the property builds a new RelayCommand. The command passes the bound Window
        /// to CloseForm as its parameter.
        /// </summary>
        public ICommand CForm
        {
            get
            {
                return new RelayCommand<Window>(CloseForm);
            }
        }

        public ICommand BForm
        {
            get
            {
                return new RelayCommand(BackForm, BackFormCanExecute);
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        private bool BackFormCanExecute()
        {
            return true;
        }

        /// <summary>
        /// 详细信息查看
        /// </summary>
        public ICommand DForm
        {
            get
            {
                // Detail viewing is enabled through BackFormCanExecute. Whether the button is
                // shown is governed separately by IsDisplayDetailsButton.
                return new RelayCommand(DetailsForm, BackFormCanExecute);
            }
        }
       
        /// <summary>
        /// 《1》按钮
        /// </summary>
        public ICommand EForm
        {
            get
            {
                return new RelayCommand<Window>(EFormCommand);
            }
        }

        public ICommand ContinueDowloadCommand
        {
            get
            {
                return new RelayCommand(ContinueDowload);
            }
        }

        /// <summary>
        /// The command takes the PasswordBox control itself as its parameter. WPF's
        /// PasswordBox.Password is not a bindable dependency property, so the handler has to read
        /// it from the control.
        /// </summary>
        public ICommand SDownLoad
        {
            get
            {
                return new RelayCommand<PasswordBox>(SDownLoadCommand);
            }
        }

        /// <summary>
        /// Touches Image.Source, so it must run on the thread that owns the Image objects. The
        /// CheckSdStatus setter ensures this via the dispatcher, but a direct call from another
        /// thread does not.
        /// </summary>
        public void SetCheckSdStatusIco()
        {
            // The first switch maps the status to one icon. Any status value not listed falls back
            // to wait.png, the same icon as Wait.
            BitmapImage bitmapImage;
            switch (this.CheckSdStatus)
            {
                case CheckSdStatus.Error:
                    bitmapImage = new BitmapImage(new System.Uri("/LannoRel;Component/Images/error.png", UriKind.Relative));
                    break;
                case CheckSdStatus.Succeed:
                    bitmapImage = new BitmapImage(new System.Uri("/LannoRel;Component/Images/ok.png", UriKind.Relative));
                    break;
                case CheckSdStatus.Wait:
                    bitmapImage = new BitmapImage(new System.Uri("/LannoRel;Component/Images/wait.png", UriKind.Relative));
                    break;
                case CheckSdStatus.Proceed:
                    bitmapImage = new BitmapImage(new System.Uri("/LannoRel;Component/Images/in.png", UriKind.Relative));
                    break;
                default:
                    bitmapImage = new BitmapImage(new System.Uri("/LannoRel;Component/Images/wait.png", UriKind.Relative));
                    break;
            }

            // The second switch places that icon by stage: earlier stages show ok.png, the current
            // stage shows the status icon, and later stages show wait.png. For example, stage 执行下载
            // with status Error gives ok, error and wait for the _tj, _zx and _jg images.
            switch (this.DSdItem)
            {
                case DownSdItem.设置条件:
                    this.ImageContent_tj.Source = bitmapImage;
                    this.ImageContent_zx.Source = new BitmapImage(new System.Uri("/LannoRel;Component/Images/wait.png", UriKind.Relative));
                    this.ImageContent_jg.Source = new BitmapImage(new System.Uri("/LannoRel;Component/Images/wait.png", UriKind.Relative));
                    break;
                case DownSdItem.执行下载:
                    this.ImageContent_tj.Source = new BitmapImage(new System.Uri("/LannoRel;Component/Images/ok.png", UriKind.Relative));
                    this.ImageContent_zx.Source = bitmapImage;
                    this.ImageContent_jg.Source = new BitmapImage(new System.Uri("/LannoRel;Component/Images/wait.png", UriKind.Relative));
                    break;
                case DownSdItem.下载结束:
                    this.ImageContent_tj.Source = new BitmapImage(new System.Uri("/LannoRel;Component/Images/ok.png", UriKind.Relative));
                    this.ImageContent_zx.Source = new BitmapImage(new System.Uri("/LannoRel;Component/Images/ok.png", UriKind.Relative));
                    this.ImageContent_jg.Source = bitmapImage;
                    break;
                // A stage value outside the three listed puts the status icon on all three images.
                default:
                    this.ImageContent_tj.Source = bitmapImage;
                    this.ImageContent_jg.Source = bitmapImage;
                    this.ImageContent_zx.Source = bitmapImage;
                    break;
            }
        }
    }
}
