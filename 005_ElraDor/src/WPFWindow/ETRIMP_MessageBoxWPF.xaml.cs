/*
 * A themed modal message box: the four-argument constructor fills in the body text, title, icon
 * and buttons from enum values, and the static Show methods open it with ShowDialog and turn the
 * outcome into a nullable bool. Many enum spellings fold into a few title texts, four images or
 * none, and a few button layouts. The OK and Cancel handlers set DialogResult and close the
 * window. The extra Cancel of YesNoCancel records cancelChosen instead, which Show checks first so
 * that choice comes back as null. The error helpers build a message from an exception and, when
 * called off the UI thread, marshal the dialog onto the application dispatcher.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ElraDor.WPFWindow
{
    public partial class ETRIMP_MessageBoxWPF : MetroWindow
    {
        /// <summary>
        /// 错误信息
        /// </summary>
        public string WainingText { get; set; }

        /// <summary>
        /// YesNoCancel 的取消按钮被点击
        /// </summary>
        private bool cancelChosen;

        #region 构造函数
        /// <summary>
        /// The parameterless constructor only builds the XAML controls, so no button texts, icon or
        /// click handlers are set by code here.
        /// </summary>
        public ETRIMP_MessageBoxWPF()
        {

            InitializeComponent();
        }

        //主要业务逻辑的实现
        public ETRIMP_MessageBoxWPF(string msgText, ETRIMP_MessageBoxCaption caption, ETRIMP_MessageBoxIcon msgBoxIcon, ETRIMP_MessageBoxButtons msgBoxButtons)
        {
            // InitializeComponent must run first: LbContent, TitalText, PctIcon and the buttons
            // are created by it, and DisplayMessageBoxWPFWindow writes to all of them.
            InitializeComponent();
            // Runs once per window, which matters because the button setup below attaches handlers
            // with += and would stack them if repeated.
            DisplayMessageBoxWPFWindow(msgText, caption, msgBoxIcon, msgBoxButtons);
        }

        #endregion

        #region 内部方法
        /// <summary>
        /// 主要业务逻辑的实现
        /// </summary>
        /// <param name="msgText"></param>
        /// <param name="caption"></param>
        /// <param name="msgBoxIcon"></param>
        /// <param name="msgBoxButtons"></param>
        private void DisplayMessageBoxWPFWindow(string msgText, ETRIMP_MessageBoxCaption caption, ETRIMP_MessageBoxIcon msgBoxIcon, ETRIMP_MessageBoxButtons msgBoxButtons)
        {
            // The message text is placed as given; the caption, icon and button choices that
            // follow are independent of it.
            LbContent.Text = msgText;
            // These two captions set fixed texts of their own and never reach GetCaptionText.
            if (caption == ETRIMP_MessageBoxCaption.加签错误信息)
            {
                this.Title = "样例区一般工商业基础数据上报系统";
                TitalText.Text = "样例区一般工商业基础数据上报系统";
            }
            else if (caption == ETRIMP_MessageBoxCaption.警告提示)
            {
                TitalText.Text = "警告提示";
                this.Title = "警告提示";
                // Pointing LbContent1's DataContext at this window lets bindings inside it resolve
                // against this window's members, such as WainingText.
                LbContent1.DataContext = this;
                this.WainingText = "参考 用户名：USER_ID_1,密码：PASSWORD_1  USER_ID_2,密码：PASSWORD_2  USER_ID_3,密码：PASSWORD_3";
            }
            else
            {
                // Any other caption shows its caption text as both the window title and the header
                // text (a Chinese member's name is its text).
                this.Title = GetCaptionText(caption);
                TitalText.Text = GetCaptionText(caption);
            }
            // Icon and buttons don't depend on the caption, so any mix is allowed, for example an
            // Error caption with the Question icon and Yes/No buttons.
            InitIcon(msgBoxIcon);
            InitButtons(msgBoxButtons);
        }

        /// <summary>
        /// 标题文字
        /// </summary>
        /// <param name="caption"></param>
        /// <returns></returns>
        private static string GetCaptionText(ETRIMP_MessageBoxCaption caption)
        {
            // Several spellings collapse onto one display text. Tips and Query both give 提示. A
            // value not listed, such as 系统提示 from Show's default, reaches the default branch and
            // comes back as its own name.
            switch (caption)
            {
                case ETRIMP_MessageBoxCaption.Prompt:
                case ETRIMP_MessageBoxCaption.Tip:
                case ETRIMP_MessageBoxCaption.Tips:
                case ETRIMP_MessageBoxCaption.Hint:
                case ETRIMP_MessageBoxCaption.Notice:
                case ETRIMP_MessageBoxCaption.Query:
                case ETRIMP_MessageBoxCaption.RoadCondition:
                    return "提示";
                case ETRIMP_MessageBoxCaption.Information:
                case ETRIMP_MessageBoxCaption.Infomation:
                case ETRIMP_MessageBoxCaption.Info:
                case ETRIMP_MessageBoxCaption.Inform:
                case ETRIMP_MessageBoxCaption.Tip_Information:
                    return "提示信息";
                case ETRIMP_MessageBoxCaption.Warning:
                case ETRIMP_MessageBoxCaption._Warning:
                    return "警告";
                case ETRIMP_MessageBoxCaption.Error:
                case ETRIMP_MessageBoxCaption.ErrorMessage:
                case ETRIMP_MessageBoxCaption.ReportErrorWord:
                    return "错误";
                case ETRIMP_MessageBoxCaption.Message:
                case ETRIMP_MessageBoxCaption.Report:
                case ETRIMP_MessageBoxCaption.PrintPreview:
                    return "消息";
                case ETRIMP_MessageBoxCaption.Confirmation:
                case ETRIMP_MessageBoxCaption.ConfimationWord:
                case ETRIMP_MessageBoxCaption.Question:
                    return "确认";
                case ETRIMP_MessageBoxCaption.System:
                case ETRIMP_MessageBoxCaption.SystemTip:
                case ETRIMP_MessageBoxCaption.Caption:
                case ETRIMP_MessageBoxCaption.Default:
                case ETRIMP_MessageBoxCaption.Normal:
                case ETRIMP_MessageBoxCaption.Titles:
                case ETRIMP_MessageBoxCaption.Administrator:
                case ETRIMP_MessageBoxCaption.RENLEVIKPlatForm:
                case ETRIMP_MessageBoxCaption.APP_Name:
                    return "系统提示";
                // Empty and None leave both the window title and the header text blank.
                case ETRIMP_MessageBoxCaption.Empty:
                case ETRIMP_MessageBoxCaption.None:
                    return string.Empty;
                default:
                    return caption.ToString();
            }
        }

        /// <summary>
        /// 根据按钮类型初始化其控件
        /// </summary>
        /// <param name="msgBoxButtons"></param>
        private void InitButtons(ETRIMP_MessageBoxButtons msgBoxButtons)
        {
            // RetryCancel has no buttons of its own and reuses the OK/Cancel labels. The other
            // OK names (确定, Sure, Empty, X...) fall back to a single OK button.
            switch (msgBoxButtons)
            {
                // A single 确定 button that returns true; the Cancel button is hidden.
                case ETRIMP_MessageBoxButtons.OK:
                    InitOKButton();
                    break;
                case ETRIMP_MessageBoxButtons.YesNo:
                case ETRIMP_MessageBoxButtons.YesOrNo:
                case ETRIMP_MessageBoxButtons.Yes_No:
                case ETRIMP_MessageBoxButtons.yesNo:
                case ETRIMP_MessageBoxButtons.YesAndNo:
                case ETRIMP_MessageBoxButtons.是否:
                case ETRIMP_MessageBoxButtons.是或否:
                    InitYesNoButton();
                    break;
                case ETRIMP_MessageBoxButtons.YesNoCancel:
                    InitYesNoCancelButton();
                    break;
                // InitOkCancelButton sets BtnOk to 确定, so the 继续 label has to be written after it
                // or it would be overwritten.
                case ETRIMP_MessageBoxButtons.Continue_Cancel:
                    InitOkCancelButton();
                    BtnOk.Content = "继续";
                    break;
                case ETRIMP_MessageBoxButtons.RetryCancel:
                    InitOkCancelButton();
                    break;
                case ETRIMP_MessageBoxButtons.OKCancel:
                case ETRIMP_MessageBoxButtons.OkCancel:
                case ETRIMP_MessageBoxButtons.确定取消:
                case ETRIMP_MessageBoxButtons.SureOrCancel:
                case ETRIMP_MessageBoxButtons.AcceptAndCancel:
                    InitOkCancelButton();
                    break;
                default: InitOKButton();
                    break;
            }
        }

        //根据图标类型初始化其控件
        private void InitIcon(ETRIMP_MessageBoxIcon msgBoxIcon)
        {
            // Warning and Information share the same image. None and Empty show no image;
            // unknown values fall back to the OK image.
            switch (msgBoxIcon)
            {
                case ETRIMP_MessageBoxIcon.None:
                case ETRIMP_MessageBoxIcon.Empty:
                    // A null Source shows no picture at all.
                    PctIcon.Source = null;
                    break;
                case ETRIMP_MessageBoxIcon.Error:
                case ETRIMP_MessageBoxIcon.ERROR:
                case ETRIMP_MessageBoxIcon.错误:
                case ETRIMP_MessageBoxIcon.Stop:
                case ETRIMP_MessageBoxIcon.Hand:
                    // Each pack URI points at an image compiled into the ElraDor assembly under
                    // its Assets folder.
                    PctIcon.Source = new BitmapImage(new Uri("pack://application:,,,/ElraDor;component/Assets/error.png"));
                    break;
                case ETRIMP_MessageBoxIcon.OK:
                    PctIcon.Source = new BitmapImage(new Uri("pack://application:,,,/ElraDor;component/Assets/right.png"));
                    break;
                case ETRIMP_MessageBoxIcon.Warning:
                case ETRIMP_MessageBoxIcon.Warn:
                case ETRIMP_MessageBoxIcon.Warining:
                case ETRIMP_MessageBoxIcon.警告:
                case ETRIMP_MessageBoxIcon.警示:
                case ETRIMP_MessageBoxIcon.Exclamation:
                case ETRIMP_MessageBoxIcon.粗体感叹号:
                case ETRIMP_MessageBoxIcon.Attention:
                    PctIcon.Source = new BitmapImage(new Uri("pack://application:,,,/ElraDor;component/Assets/infor.png"));
                    break;
                case ETRIMP_MessageBoxIcon.Information:
                case ETRIMP_MessageBoxIcon.info:
                case ETRIMP_MessageBoxIcon.Info:
                case ETRIMP_MessageBoxIcon.INFO:
                case ETRIMP_MessageBoxIcon.Inform:
                case ETRIMP_MessageBoxIcon.信息:
                case ETRIMP_MessageBoxIcon.提示:
                case ETRIMP_MessageBoxIcon.提醒:
                case ETRIMP_MessageBoxIcon.Asterisk:
                case ETRIMP_MessageBoxIcon.Message:
                case ETRIMP_MessageBoxIcon.Hint:
                case ETRIMP_MessageBoxIcon.Prompt:
                case ETRIMP_MessageBoxIcon.Ordinary:
                    PctIcon.Source = new BitmapImage(new Uri("pack://application:,,,/ElraDor;component/Assets/infor.png"));
                    break;
                case ETRIMP_MessageBoxIcon.Question:
                case ETRIMP_MessageBoxIcon.询问:
                case ETRIMP_MessageBoxIcon.问号:
                case ETRIMP_MessageBoxIcon.提问图标:
                case ETRIMP_MessageBoxIcon.Help:
                case ETRIMP_MessageBoxIcon.infoYesNo:
                case ETRIMP_MessageBoxIcon.确定取消:
                    PctIcon.Source = new BitmapImage(new Uri("pack://application:,,,/ElraDor;component/Assets/question.png"));
                    break;
                default:
                    PctIcon.Source = new BitmapImage(new Uri("pack://application:,,,/ElraDor;component/Assets/right.png"));
                    break;
            }
        }

        #region InitButton
        /// <summary>
        /// 初始化OK按钮
        /// </summary>
        private void InitOKButton()
        {
            // Handlers are attached with +=, so each Init method expects to run only once per
            // window.
            BtnOk.Click += OkClick;
            BtnOk.Content = "确定";
            // Hidden rather than Collapsed, so the invisible Cancel button still reserves its
            // layout space.
            BtnCancel.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// 初始化YesNo按钮
        /// </summary>
        private void InitYesNoButton()
        {
            // 是 maps to DialogResult true and 否 to false through the shared OK and Cancel
            // handlers.
            BtnOk.Click += OkClick;
            BtnOk.Content = "是";
            BtnCancel.Visibility = System.Windows.Visibility.Visible;
            BtnCancel.Click += CancelClick;
            BtnCancel.Content = "否";
        }

        /// <summary>
        /// 初始化YesNoCancel按钮：取消时结果为空
        /// </summary>
        private void InitYesNoCancelButton()
        {
            // Starts from the Yes/No layout, so BtnOk and BtnCancel keep their 是 and 否 roles, and
            // then appends a third button.
            InitYesNoButton();
            // The new button copies BtnCancel's width, height and margin to match it. It is
            // appended to BtnOk's parent, which must be a Panel or the cast throws, and it lands
            // after the existing children.
            Button btnCancel3 = new Button { Width = BtnCancel.Width, Height = BtnCancel.Height, Margin = BtnCancel.Margin, Content = "取消" };
            // cancelChosen is set before Close, and DialogResult is left unset so it reads false.
            // Show then sees the flag and returns null instead.
            btnCancel3.Click += (sender, e) => { cancelChosen = true; this.Close(); };
            ((Panel)BtnOk.Parent).Children.Add(btnCancel3);
        }

        /// <summary>
        /// 重试取消按钮初始化
        /// </summary>
        private void InitOkCancelButton()
        {
            // Same wiring as Yes/No with OK and Cancel labels. Callers may overwrite BtnOk.Content
            // afterwards, as Continue_Cancel does.
            BtnOk.Click += OkClick;
            BtnCancel.Click += CancelClick;
            BtnOk.Content = "确定";
            BtnCancel.Visibility = System.Windows.Visibility.Visible;
            BtnCancel.Content = "取消";
        }
        #endregion

        #region 事件
        /// <summary>
        /// 点击确定按钮的时候执行的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkClick(object sender, EventArgs e)
        {
            // Setting DialogResult is only allowed on a window opened with ShowDialog, which every
            // Show overload does; true becomes Show's return value.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 点击取消按钮的时候执行的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelClick(object sender, EventArgs e)
        {
            // false becomes Show's return value, unless cancelChosen was set.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 当鼠标按下的时候使得当前窗口可以拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse while the button stays down, so the element
            // wired to this handler works as a title bar.
            this.DragMove();
        }

        /// <summary>
        /// 右上角 红叉关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult leaves it false, so the close button gives the
            // same result as Cancel.
            this.Close();
        }
        #endregion
        #endregion

        #region 外部调用方法
        /// <summary>
        /// 获取或者设置要在消息框中显示的按钮
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="msgText"></param>
        /// <param name="caption"></param>
        /// <param name="msgBoxIcon"></param>
        /// <param name="msgBoxButtons"></param>
        /// <returns></returns>
        public static bool? Show(MetroWindow owner = null, string msgText = "请输入提示信息", ETRIMP_MessageBoxCaption caption = ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon msgBoxIcon = ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons msgBoxButtons = ETRIMP_MessageBoxButtons.OK)
        {
            // With no owner the box centres on the screen; with one it centres on that window.
            // With all defaults, Show() displays 请输入提示信息 under the title 系统提示 (via the
            // GetCaptionText fallback), with the information image and one 确定 button.
            ETRIMP_MessageBoxWPF msgBoxWPFWindow = new ETRIMP_MessageBoxWPF(msgText, caption, msgBoxIcon, msgBoxButtons)
            {
                Owner = owner,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };
            // ShowDialog blocks the caller until the window closes, so the fields read below hold
            // the final choice.
            msgBoxWPFWindow.ShowDialog();
            // The result is read after ShowDialog returns: true for OK or Yes, false for Cancel,
            // No or the close button, and null for the Cancel of YesNoCancel.
            return msgBoxWPFWindow.cancelChosen ? null : msgBoxWPFWindow.DialogResult;
        }

        /// <summary>
        /// 显示异常信息（可在后台线程调用）
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="msgText"></param>
        /// <summary>
        /// A message alone (system caption, information icon, OK), as the platform's menu shows it.
        /// </summary>
        /// <summary>Shows the message without an owner window.</summary>
        public static bool? Show(string msgText, ETRIMP_MessageBoxCaption caption, ETRIMP_MessageBoxIcon msgBoxIcon = ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons msgBoxButtons = ETRIMP_MessageBoxButtons.OK)
        {
            // Forwards with a null owner, so this box is always centred on the screen.
            return Show(null, msgText, caption, msgBoxIcon, msgBoxButtons);
        }

        /// <summary>
        /// Calling Show(null, msgText) selects the owner overload. The other overload would need a
        /// caption enum as its second argument, so the string cannot match it. The remaining
        /// parameters take the defaults of the full overload.
        /// </summary>
        public static bool? Show(string msgText)
        {
            return Show(null, msgText);
        }

        public static void ShowException(Exception ex, string msgText)
        {
            // ex must not be null because its Message is read. With msgText 保存失败 and an exception
            // message 磁盘已满, the box shows those two texts on separate lines.
            ShowError(msgText + Environment.NewLine + ex.Message);
        }

        /// <summary>
        /// 显示带错误代码的异常信息（可在后台线程调用）
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="errorCode"></param>
        public static void ShowErrorMessage(Exception ex, string errorCode)
        {
            // The error code goes on the first line after the 错误代码： prefix, and the exception
            // message goes on the second; ex must not be null.
            ShowError("错误代码：" + errorCode + Environment.NewLine + ex.Message);
        }

        private static void ShowError(string msgText)
        {
            // Application.Current is null when no WPF Application exists; then there is no
            // dispatcher and the box is shown directly on the calling thread.
            var dispatcher = Application.Current != null ? Application.Current.Dispatcher : null;
            // CheckAccess is false on a thread other than the dispatcher's. Invoke then runs Show
            // on the UI thread and blocks the background caller until the box is dismissed. The
            // returned choice is discarded in both branches, and the caption 错误 reaches the
            // GetCaptionText fallback and is shown as its own name.
            if (dispatcher != null && !dispatcher.CheckAccess())
                dispatcher.Invoke(new Action(() => Show(null, msgText, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK)));
            else
                Show(null, msgText, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }
        #endregion


    }
}
