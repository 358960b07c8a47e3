/*
 * Holds the display state of one ball in a process view: its color, its action string, an extra
 * message, a collection of step descriptions, and the visibility, content and command of several
 * buttons and a link. Each setter stores the value with no checks, then raises a change
 * notification through the inherited RaisePropertyChanged, passing the property's name as a
 * literal string. The constructor writes defaults straight into the backing fields, so setting up
 * a new ball raises no notifications. BtnOriCommand is the only command that creates a default for
 * itself.
 */
using ElraDor.Helper;
using System.Collections.ObjectModel;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    //小球实体类
     public partial class BallSpinEntity : ObservableObject
    {
        private string _BallAction;    //小球状态
        private string _BallColor;     //小球颜色
        private string _BallMessage;     //小球附加的消息(默认情况下，当BallAction为red时，显示红色的7W信息)

        /// <summary>
        /// Stays null until a caller assigns a collection, because the constructor never creates
        /// one.
        /// </summary>
        private ObservableCollection<BallInformationDataBase> _ItemsSource;  //流程描述

        /// <summary>
        /// 小球的颜色
        /// </summary>
        public string BallColor
        {
            // Every setter passes its property name as a literal string, so renaming a property
            // without changing that string would stop notifications for the new name.
            set
            {
                _BallColor = value;
                RaisePropertyChanged("BallColor");
            }
            get
            {
                return _BallColor;
            }
        }

       /// <summary>
       /// 小球状态（"red"：卡壳；"green"：正常闭环；"orange":感叹号）
       /// </summary>
        public string BallAction
        {
            get
            {
                return _BallAction;
            }
            // The setter accepts any string, so values outside the documented "red", "green" and
            // "orange" are stored as given.
            set
            {
                _BallAction = value;
                RaisePropertyChanged("BallAction");
            }
        }

        /// <summary>
        /// 小球附加消息(默认显示红色颜色的7W信息)
        /// </summary>
        public string BallMessage
        {
            set
            {
                _BallMessage = value;
                RaisePropertyChanged("BallMessage");
            }
            get { return _BallMessage; }
        }

        /// <summary>
        /// 流程填写描述
        /// </summary>
        public ObservableCollection<BallInformationDataBase> ItemsSource
        {
            get
            {
                return _ItemsSource;
            }
            set
            {
                _ItemsSource = value;
                RaisePropertyChanged("ItemsSource");
            }
        }

        /// <summary>
        /// The constructor never sets this field, so it keeps the enum default, Visibility.Visible
        /// (value 0), while the other two button visibilities start Collapsed.
        /// </summary>
        private Visibility _btnDetailsVisibility;   //详细信息按钮的显示与隐藏

        /// <summary>
        /// 确定是否显示流程详情按钮
        /// </summary>
        public Visibility BtnDetailsVisibility
        {
            get
            {
                return _btnDetailsVisibility;
            }
            set
            {
                _btnDetailsVisibility = value;
                RaisePropertyChanged("BtnDetailsVisibility");
            }
        }

        private Visibility _btnhlVisibility;

        /// <summary>
        /// 确定是否显示审核完成按钮
        /// </summary>
        public Visibility btnHlVisibility
        {
            get
            {
                return _btnhlVisibility;
            }
            set
            {
                _btnhlVisibility = value;
                // The notification uses the property's own spelling, "btnHlVisibility", with its
                // lowercase first letter, not the backing field's name.
                RaisePropertyChanged("btnHlVisibility");
            }
        }

        private Visibility _btnkbVisibility;

        /// <summary>
        /// 确定是否显示查看备案申请表按钮
        /// </summary>
        public Visibility btnCkbgdVisibility
        {
            get
            {
                return _btnkbVisibility;
            }
            set
            {
                _btnkbVisibility = value;
                // The backing field is named _btnkbVisibility, but the string raised must stay
                // "btnCkbgdVisibility", the property's name.
                RaisePropertyChanged("btnCkbgdVisibility");
            }
        }

        //单据查看按钮内容
        private object _btnOriContent;
        public object BtnOriContent
        {
            get
            {
                return _btnOriContent;
            }
            set
            {
                _btnOriContent = value;
                RaisePropertyChanged("BtnOriContent");
            }
        }

        //单据查看按钮命令
        private RelayCommand _btnOriCommand;
        public RelayCommand BtnOriCommand
        {
            get
            {
                // Lazily creates a command with an empty delegate on the first read, so this
                // getter hands back a new object instead of null; that creation raises no
                // notification.
                RelayCommand result = _btnOriCommand;
                if (result == null)
                {
                    result = (this._btnOriCommand = new RelayCommand(delegate
                    {
                    }));
                }
                return result;
            }
            set
            {
                // If null is assigned, the next read creates a fresh do-nothing command.
                _btnOriCommand = value;
                RaisePropertyChanged("BtnOriCommand");
            }
        }

        //结果链接 (a "查看" link under the ball)
        private Visibility _linkVisibility = Visibility.Collapsed;
        /// <summary>
        /// Its field starts Collapsed, so the link stays hidden until a caller sets it.
        /// </summary>
        public Visibility LinkVisibility
        {
            get { return _linkVisibility; }
            set { _linkVisibility = value; RaisePropertyChanged("LinkVisibility"); }
        }

        private string _linkText;
        public string LinkText
        {
            get { return _linkText; }
            set { _linkText = value; RaisePropertyChanged("LinkText"); }
        }

        //结果按钮 (shown under the ball when a check left rows to look at)
        private Visibility _buttonVisibility = Visibility.Collapsed;
        public Visibility ButtonVisibility
        {
            get { return _buttonVisibility; }
            set { _buttonVisibility = value; RaisePropertyChanged("ButtonVisibility"); }
        }

        private object _buttonContent;
        public object ButtonContent
        {
            get { return _buttonContent; }
            set { _buttonContent = value; RaisePropertyChanged("ButtonContent"); }
        }

        private RelayCommand _buttonCommand;
        public RelayCommand ButtonCommand
        {
            // Unlike BtnOriCommand, this getter creates no default, so it returns null until a
            // command is assigned.
            get { return _buttonCommand; }
            set { _buttonCommand = value; RaisePropertyChanged("ButtonCommand"); }
        }

        public BallSpinEntity()
        {
            // Assigning the fields directly, not through the setters, means these defaults raise
            // no PropertyChanged events.
            _BallColor = "Black";   //默认小球颜色
            _BallAction = "green";   //工作状态(默认情况下通过阀门流程，显示绿色闭环)
            _BallMessage = ""; //附加消息(默认清空附加到达时间)

            //隐藏按钮
            _btnhlVisibility = Visibility.Collapsed;
            _btnkbVisibility = Visibility.Collapsed;

            // The default content is a string, but the property is typed object, so a caller can
            // swap in other content.
            _btnOriContent = "单据查看";
        }
    }
}
