/*
 * Holds the bindable state and commands of a WPF registration user control's view model. Each
 * property keeps its value in a backing field, and its setter raises a change notification under
 * the property's own name so that bound controls refresh. The constructor creates the
 * business-logic helpers, sets default texts, visibility flags and brushes, and calls InitUI last.
 * Each command property wraps a handler method in a RelayCommand. OpenHost self-hosts a WCF
 * service on localhost at a given port and, if that fails, queues an error display on the UI
 * dispatcher.
 */
using ElraDor.Helper;
using EvmeBex;
using DradaZo;
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Windows.Media;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM: ObservableObject
    {
        /// <summary>
        /// Progress text shown during registration; the constructor seeds it with a message. The
        /// setter raises the notification on every assignment, even when the value is unchanged.
        /// </summary>
        public string RegisterMessage
        {
            get { return OPk6WMoZGiN; }
            set
            {
                OPk6WMoZGiN = value;
                RaisePropertyChanged("RegisterMessage");
            }
        }

        /// <summary>
        /// 网络状态
        /// </summary>
        public Visibility NetState
        {
            // Starts as Visibility.Collapsed because the constructor assigns _netState, so the
            // network state indicator is hidden until something sets it.
            get { return _netState; }
            set
            {
                _netState = value;
                RaisePropertyChanged("NetState");
            }
        }

        /// <summary>
        /// 绿色圆点
        /// </summary>
        public SolidColorBrush CircleColor
        {
            // Falls back to _defaultCircleColor when the field is null. The constructor gives both
            // the same colour string, so the fallback only matters after null is assigned;
            // bindings are then notified and read the default brush.
            get
            {
                if (_circleColor == null)
                {
                    return _defaultCircleColor;
                }
                return _circleColor;
            }
            set
            {
                _circleColor = value;
                RaisePropertyChanged("CircleColor");
            }
        }
        /// <summary>
        /// 第三个绿色点点
        /// </summary>
        public SolidColorBrush CircleColor3
        {
            // Same null fallback to _defaultCircleColor as CircleColor.
            get
            {
                if (_circleColor3 == null)
                {
                    return _defaultCircleColor;
                }
                return _circleColor3;
            }
            set
            {
                _circleColor3 = value;
                RaisePropertyChanged("CircleColor3");
            }
        }
        /// <summary>
        /// 第四个绿色点点
        /// </summary>
        public SolidColorBrush CircleColor4
        {
            get
            {
                // Unlike CircleColor and CircleColor3, there is no fallback here, so assigning
                // null makes the binding receive null.
                return _circleColor4;
            }
            set
            {
                _circleColor4 = value;
                RaisePropertyChanged("CircleColor4");
            }
        }
        /// <summary>
        /// 验证文件路径
        /// </summary>
        public string VerificationFilePath
        {
            // Holds the chosen verification file's path; it is raised under its own name so the
            // path box updates after browsing.
            get { return BsG6WZEDcop; }
            set
            {
                BsG6WZEDcop = value;
                RaisePropertyChanged("VerificationFilePath");
            }
        }

        /// <summary>
        /// 验证码是否有误
        /// </summary>
        public bool FillError
        {
            // Flag bound to the verification input's error state; nothing in this file sets it.
            get { return Mbj6WNQ9qt2; }
            set
            {
                Mbj6WNQ9qt2 = value;
                RaisePropertyChanged("FillError");
            }
        }
        /// <summary>
        /// 地址是否有误
        /// </summary>
        public bool AddressError
        {
            // Flag for the address error state, stored and notified the same way as FillError.
            get { return gPr6WTts4UF; }
            set
            {
                gPr6WTts4UF = value;
                RaisePropertyChanged("AddressError");
            }
        }
        /// <summary>
        /// 验证码错误提示信息
        /// </summary>
        public string VerificationFilePathErrorText
        {
            // The constructor initialises the backing field to an empty string, so no error text
            // shows at first.
            get { return nMv6W1Mo9Tm; }
            set
            {
                nMv6W1Mo9Tm = value;
                RaisePropertyChanged("VerificationFilePathErrorText");
            }
        }

        /// <summary>
        /// 验证文件类型
        /// </summary>
        public int SelectIndexVerificationType
        {
            // Selected index of the verification type choice, stored as a plain int with no range
            // check here.
            get { return q4w6WBjIfP7; }
            set
            {
                q4w6WBjIfP7 = value;
                RaisePropertyChanged("SelectIndexVerificationType");
            }
        }
        public int ShowRemianNum
        {
            // The constructor starts this at 300.
            get { return rQ36WgWHxJT; }
            set
            {
                rQ36WgWHxJT = value;
                RaisePropertyChanged("ShowRemianNum");
            }
        }
        public bool VerificationTextIsEnabled
        {
            // The constructor sets this to true, so the verification text input starts enabled.
            get { return RxU6WR8moq3; }
            set
            {
                RxU6WR8moq3 = value;
                RaisePropertyChanged("VerificationTextIsEnabled");
            }
        }

        /// <summary>
        /// 检测文本剩余Visibility
        /// </summary>
        public Visibility RemianNumVisibility
        {
            // Starts as Visibility.Collapsed from the constructor.
            get { return b3Z6WtJaDO8; }
            set
            {
                b3Z6WtJaDO8 = value;
                RaisePropertyChanged("RemianNumVisibility");
            }
        }

        /// <summary>
        /// 企业名称错误提示信息
        /// </summary>
        public string EnterpriseNameErrorText
        {
            // Error text for the enterprise name; like the other error texts, it only stores and
            // notifies.
            get { return O6Y6WdvM8IA; }
            set
            {
                O6Y6WdvM8IA = value;
                RaisePropertyChanged("EnterpriseNameErrorText");
            }
        }

        /// <summary>
        /// 社会信用码错误提示信息
        /// </summary>
        public string SocialCreditCodeErrorText
        {
            // Error text for the social credit code field.
            get { return mac6WOBPvJh; }
            set
            {
                mac6WOBPvJh = value;
                RaisePropertyChanged("SocialCreditCodeErrorText");
            }
        }

        /// <summary>
        /// 营业执照编码错误提示信息
        /// </summary>
        public string DutyParagraphErrorText
        {
            // Error text for the business licence code field.
            get { return xw26WGfbo0J; }
            set
            {
                xw26WGfbo0J = value;
                RaisePropertyChanged("DutyParagraphErrorText");
            }
        }

        /// <summary>
        /// 海关报关单位注册码错误提示信息
        /// </summary>
        public string CustomsCodeErrorText
        {
            // Error text for the customs registration code field.
            get { return bbQ6Wom5ViU; }
            set
            {
                bbQ6Wom5ViU = value;
                RaisePropertyChanged("CustomsCodeErrorText");
            }
        }

        public SolidColorBrush RadioButtonBorderColor
        {
            // The constructor starts this as a transparent brush, so no highlight border is
            // visible until a new brush is assigned.
            get { return M0L6WKVFWA5; }
            set
            {
                M0L6WKVFWA5 = value;
                RaisePropertyChanged("RadioButtonBorderColor");
            }
        }

        public string EnterpriseNameErrorTextDL
        {
            // Counterpart of EnterpriseNameErrorText for the fields that carry the DL suffix.
            get { return oOh6WsOwywv; }
            set
            {
                oOh6WsOwywv = value;
                RaisePropertyChanged("EnterpriseNameErrorTextDL");
            }
        }

        /// <summary>
        /// 社会信用码错误提示信息
        /// </summary>
        public string SocialCreditCodeErrorTextDL
        {
            // DL counterpart of SocialCreditCodeErrorText.
            get { return nQK6WmqLaxR; }
            set
            {
                nQK6WmqLaxR = value;
                RaisePropertyChanged("SocialCreditCodeErrorTextDL");
            }
        }

        /// <summary>
        /// 营业执照编码错误提示信息
        /// </summary>
        public string DutyParagraphErrorTextDL
        {
            // DL counterpart of DutyParagraphErrorText.
            get { return Tv06W73AOrj; }
            set
            {
                Tv06W73AOrj = value;
                RaisePropertyChanged("DutyParagraphErrorTextDL");
            }
        }

        /// <summary>
        /// 海关报关单位注册码错误提示信息
        /// </summary>
        public string CustomsCodeErrorTextDL
        {
            // DL counterpart of CustomsCodeErrorText.
            get { return xWb6W5QFrEe; }
            set
            {
                xWb6W5QFrEe = value;
                RaisePropertyChanged("CustomsCodeErrorTextDL");
            }
        }

        public SolidColorBrush RadioButtonBorderColorDL
        {
            // DL counterpart of RadioButtonBorderColor; it also starts transparent.
            get { return _radioButtonBorderColorDL; }
            set
            {
                _radioButtonBorderColorDL = value;
                RaisePropertyChanged("RadioButtonBorderColorDL");
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserCtrlNewRegisterVM()
        {
            // Helpers are created before any state is set, and InitUI runs only at the end, so it
            // sees fully initialised fields.
            xnO6nDUGUps = new PlatformProcessing();
            G4J6nETq7Jx = new IntelligentReportDataCheckLogic();
            A2J6nkQW100 = new PlatformDataLogic();
            bCS6nvnLcCJ = new EnterpriceBusiness();
            fTg6ngDtbmj = new DataOperationFunctions();
            Mmu6nRkbvWN = string.Empty;
            QNg6ntVrX9N = string.Empty;
            pEt6ndO4sTJ = Visibility.Collapsed;
            b1t6nOiE3E4 = Visibility.Collapsed;
            cYo6nGt41dy = true;
            rAw6noLiOyk = Visibility.Collapsed;
            y9a6nK0FZTL = Visibility.Collapsed;
            raX6nsl1Rt4 = Visibility.Hidden;
            que6nmnGcZx = Visibility.Collapsed;
            mqr6n7ud4ve = true;
            Mbm6n0UlDWX = string.Empty;
            lgA6netcXiL = new DLSeverRegistInfo();
            EAt6n3muyoB = string.Empty;
            PZm6nIbxCuf = true;
            KFo6nfKEm97 = string.Empty;
            v7c6nbsDqGR = string.Empty;
            XFb6nlWwjrt = string.Empty;
            XS56nrEECt5 = string.Empty;
            gxi6nuJdgx1 = string.Empty;
            COv6nhAns3l = new UserManageVM();
            hyy6nVlPVWR = new KhdaManageVM();
            HaL6n4JYQbn = Visibility.Collapsed;
            e5t6njJ20OL = new EnterpriseInfoEntity();
            Jhv6nnuAdWk = "";
            e936nCSqcK8 = true;
            WWT6nFGWHwK = string.Empty;
            YTr6nJewWDc = Visibility.Collapsed;
            WfS6W9nQqJL = Visibility.Hidden;
            ffh6WqHQskd = Visibility.Collapsed;
            // Assigned through the field, not the property, so no notification fires during
            // construction.
            _netState = Visibility.Collapsed;
            OPk6WMoZGiN = "正在将您的企业备案至申报平台";
            // ColorConverter.ConvertFromString returns an object, which is cast to Color. The
            // #AARRGGBB string has an FF alpha, so the brush is opaque.
            _defaultCircleColor = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFFF5D4C"));
            f1s6WaePGDQ = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF000000"));
            _circleColor = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFFF5D4C"));
            _circleColor3 = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFFF5D4C"));
            _circleColor4 = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFFF5D4C"));
            SYC6Wi8Y5e2 = new EnterpriseInfoEntity();
            YIU6WQGiK1V = string.Empty;
            nMv6W1Mo9Tm = string.Empty;
            // The constructor assigns 3 to this field.
            IyK6WkcC1cw = 3;
            rQ36WgWHxJT = 300;
            RxU6WR8moq3 = true;
            b3Z6WtJaDO8 = Visibility.Collapsed;
            // Colors.Transparent keeps the border invisible while its thickness is unchanged.
            M0L6WKVFWA5 = new SolidColorBrush(Colors.Transparent);
            _radioButtonBorderColorDL = new SolidColorBrush(Colors.Transparent);
            // Runs after every default above has been set.
            InitUI();
        }

        #region 事件
        /// <summary>
        /// 选择文件
        /// </summary>
        public ICommand SelectFileCommand
        {
            // A new RelayCommand is built on every get, so each binding read receives a separate
            // command object around the same handler.
            get { return new RelayCommand(SelectFile); }
        }
        /// <summary>
        /// 系统注册
        /// </summary>
        public ICommand ServerRegistCommand
        {
            get { return new RelayCommand(ServerRegist); }
        }

        /// <summary>
        /// 登录设置
        /// </summary>
        public ICommand LoginSettingCommand
        {
            get { return new RelayCommand(LoginSetting); }
        }

        public ICommand ReturnPreviousPageCommand
        {
            get { return new RelayCommand(ReturnPreviousPage); }
        }

        public ICommand UserManagerCommand
        {
            get { return new RelayCommand(UserManager); }
        }
        public ICommand KhdaToUserCommand
        {
            get { return new RelayCommand(KhdaToUser); }
        }
        public ICommand CompanyManagerCommand
        {
            get { return new RelayCommand(CompanyManager); }
        }

        #endregion

        #region 启动系统时启动wcf服务
        /// <summary>
        /// Takes an object and uses only its ToString result, so any value whose text is a port
        /// number works. A null port throws inside the try block and is reported as a failure.
        /// </summary>
        public static void OpenHost(object port)
        {
            try
            {
                // Clears the shared error message first, so the check after the try block reflects
                // only this attempt.
                GlobalSystemParam.ErrServersMessage = "";
                string URL = "http://localhost:" + port.ToString();
                // Hosts WCFImplementService at that base address; Open starts listening and throws
                // if the address cannot be used.
                ServiceHost selfHost = new ServiceHost(typeof(WCFImplementService), new Uri(URL));
                selfHost.Open();
                // Logged only after Open has returned without throwing.
                new PlatformProcessing().WriteLogServers("平台开始提供服务，并监听", port.ToString());
            }
            catch (Exception e)
            {
                GlobalErrMessage.ErrorLog(e, "创建WCF服务对象错误： ");
                // Setting this non-empty message is what triggers the dispatcher call below.
                GlobalSystemParam.ErrServersMessage = "正常服务失败！";
            }
            // The check sits outside the catch block, so it reads the shared message after the
            // attempt, whichever way the attempt ended.
            if (!string.IsNullOrEmpty(GlobalSystemParam.ErrServersMessage))
            {
                // BeginInvoke queues ShowServersErrorMessage on the UI thread's dispatcher without
                // waiting, so the caller returns at once. This needs Application.Current to exist.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowServersErrorMessage), new object[0]);
            }
        }
        #endregion

        /// <summary>
        /// 授权按钮
        /// </summary>
        public ICommand AuthenticationCommand
        {
            // Like the other commands, this builds a fresh RelayCommand around Authentication on
            // each read.
            get { return new RelayCommand(Authentication); }
        }

        /// <summary>
        /// 选择字典
        /// </summary>
        public ICommand SelectDictionaryCommand
        {
            // Wraps SelectDictionary.
            get { return new RelayCommand(SelectDictionary); }
        }

        /// <summary>
        /// 浏览验证文件按钮
        /// </summary>
        public ICommand BrowseTheValidationFileCommand
        {
            // Wraps BrowseTheValidationFile, whose result can be shown through
            // VerificationFilePath.
            get { return new RelayCommand(BrowseTheValidationFile); }
        }

        /// <summary>
        /// 修改验证方式
        /// </summary>
        public ICommand VerificationTypeChanged
        {
            // The property name differs from its handler: it invokes AuthenticationChanged.
            get { return new RelayCommand(AuthenticationChanged); }
        }

        /// <summary>
        /// 新用户批量注册
        /// </summary>
        public ICommand MultiUserRegisterCommand
        {
            // Wraps MultiUserRegister.
            get { return new RelayCommand(MultiUserRegister); }
        }

        public ICommand SecondPreviousPageCommand
        {
            // Wraps SecondPreviousPage, which is separate from the handler behind
            // ReturnPreviousPageCommand.
            get { return new RelayCommand(SecondPreviousPage); }
        }
    }
}
