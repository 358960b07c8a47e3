/*
 * Hosts one reusable CefSharp browser window for a login flow, held by a singleton created when
 * the type is first used. InitCEF configures and starts CefSharp, then builds the window
 * off-screen so later logins can reuse it. Login stores the target URL, resets LoginResult and, if
 * the server check passes, shows the window modally; an existing window loads the new URL into its
 * browser. Closing is cancelled and turned into a hide, so the same window and browser live until
 * CEFShutdown disposes them. Window work is marshalled to the WPF dispatcher, and HideWindow lets
 * the shared LocalizationImp hide the window.
 */
using CefSharp;
using Entities;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using System;
using System.Windows;

namespace ElraDor.CEF
{
    /// <summary>
    /// CEF类
    /// </summary>
    public class CEFManger
    {
        public static readonly CEFManger Instance = new CEFManger();
        /// <summary>
        /// Shared with the CEFWindow this class creates; its CEFInfo.MainURL and LoginResult carry
        /// the login target and outcome between Login and the window.
        /// </summary>
        public LocalizationImpBase LocalizationImp;
        /// <summary>
        /// Set once by PreloadCEF or ShowCEF and afterwards only hidden and shown again, because
        /// closing is cancelled.
        /// </summary>
        private CEFWindow cefWindow;//CEF窗口
        #region 单例模式
        private CEFManger()
        {
            //初始化CEF窗口的实现类
            LocalizationImp = new LocalizationImpBase()
            {
                CEFInfo = new CEFInfoEntity()
                {
                    LoginURL = "http://test.portal.example/ceflogin.aspx",
                }
            };
            // HideWindow gives the window's implementation a way to hide the window without
            // referring to this class.
            LocalizationImp.HideWindow = HideCEF;
        }
        #endregion

        /// <summary>
        /// 隐藏CEF窗口
        /// </summary>
        private void HideCEF()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (cefWindow != null)
                    cefWindow.Hide();
            }));
        }
        /// <summary>
        /// 显示CEF窗口
        /// </summary>
        private void ShowCEF()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // On first use the window is created, sized to the work area and shown modally;
                // later uses move and resize the hidden window and load MainURL into its existing
                // browser.
                if (cefWindow == null)
                {
                    cefWindow = new CEFWindow(LocalizationImp);
                    cefWindow.Closing += CEFWindow_Closing;
                    cefWindow.Top = 0d;
                    cefWindow.Left = 0d;
                    cefWindow.Width = SystemParameters.WorkArea.Width;
                    cefWindow.Height = SystemParameters.WorkArea.Height;
                    cefWindow.Owner = System.Windows.Application.Current.MainWindow;
                    // ShowDialog blocks this dispatcher call, and with it Login, until the dialog
                    // ends.
                    cefWindow.ShowDialog();
                }
                else
                {
                    cefWindow.cef.Address = "";
                    cefWindow.cef.WebBrowser.Load(LocalizationImp.CEFInfo.MainURL);
                    cefWindow.Top = 0d;
                    cefWindow.Left = 0d;
                    cefWindow.Width = SystemParameters.WorkArea.Width;
                    cefWindow.Height = SystemParameters.WorkArea.Height;
                    cefWindow.Owner = System.Windows.Application.Current.MainWindow;
                    cefWindow.ShowDialog();
                }
            }));
        }
        /// <summary>
        /// CEF关闭事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private void CEFWindow_Closing(object d, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the window and its browser alive for the next login; it is hidden
            // instead, and only when visible.
            e.Cancel = true;
            if (cefWindow.IsVisible)
            {
                this.HideCEF();
            }
        }
        /// <summary>
        /// 登陆方法
        /// </summary>
        /// <param name="mainUrl">登陆的网站Url</param>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<bool, bool> Login(string mainUrl)
        {
            #region 首次登陆提示
            // The notice is shown while ReadedProtocol is false, and the flag is set only after
            // the message box call returns.
            if (!ReadedProtocol)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "主设备处于离线模式!只可以录入!查询或使用卡片等功能", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.OK, ETRIMP_MessageBoxButtons.OK);
                    ReadedProtocol = true;
                }));
            }
            #endregion

            // LoginResult is reset so a run where the window is never shown, such as a failed
            // server check, reports failure.
            LocalizationImp.CEFInfo.MainURL = mainUrl;
            LocalizationImp.LoginResult = false;
            // Dispatcher.Invoke is synchronous, and the Invoke calls nested in ShowCEF and
            // ShowServerUnreachableMessage run inline because they are already on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                /*服务器可用时显示CEF界面,否则提示*/
                if (ValidateServerHost())
                {
                    this.ShowCEF();
                }
                else
                {
                    this.ShowServerUnreachableMessage();
                }
            }));
            // The outcome is a single entry keyed by its own negation: a successful login gives
            // {false: true}, a failed or skipped one gives {true: false}.
            var x = new System.Collections.Generic.Dictionary<bool, bool>();
            x.Add(!LocalizationImp.LoginResult, LocalizationImp.LoginResult);
            return x;
        }
        public bool ReadedProtocol;/*是否已经读取内网外网进行提示*/

        /// <summary>
        /// 服务器无法连接提示
        /// </summary>
        private void ShowServerUnreachableMessage()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WinLowerRightMsg msgWindow = new WinLowerRightMsg(false);
                LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
                msgViewModel.Text = "服务器连接失败";
                msgViewModel.Title = "系统提示";
                msgViewModel.ExplainText = string.Format("无法连接服务器:{0}", LocalizationImp.CEFInfo.MainURL);
                msgViewModel.ShowState = ShowState.Warning;
                msgViewModel.IsEnableClick = false;
                msgViewModel.CopiableTextVisibility = Visibility.Visible;
                msgWindow.DataContext = msgViewModel;
                // Show rather than ShowDialog, so Login returns as soon as the notice appears.
                msgWindow.Show();
            }));
        }
        /// <summary>
        /// 验证服务器行为
        /// </summary>
        /// <returns></returns>
        private bool ValidateServerHost()
        {
            bool result = true;
            string host = default;
            // When this check returns true, the method returns true at once and no ping is made;
            // only otherwise is MainURL's host pinged.
            if (ETRIMP_Common.CommonFunctions.IsNetworkConnectionStatus())
            {
                return result;
            }
            host = (string)this.LocalizationImp.CEFInfo.MainURL;

            try
            {
                // Host keeps only the host name without any port; a MainURL that is null or not an
                // absolute URI throws here and the catch treats it as unreachable.
                host = (string)new Uri(host).Host;
                // A failed ping gives false, and so does any exception thrown while parsing or
                // pinging.
                result = (ETRIMP_Common.CommonFunctions.PingIpOrDomainName(host));
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// CEF关闭方法
        /// </summary>
        public void CEFShutdown()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Each link is checked because the window may never have been created or its
                // browser may not be initialized yet; passing false to CloseBrowser lets the page
                // run its unload handlers.
                if (cefWindow != null
                    && cefWindow.cef.WebBrowser != null
                    && cefWindow.cef.WebBrowser.IsBrowserInitialized
                    && cefWindow.cef.WebBrowser.GetBrowser() != null)
                {
                    cefWindow.cef.WebBrowser.GetBrowser().CloseBrowser(false);
                    cefWindow.cef.ChromiumHost.Dispose();
                }
            }));
            // This runs whatever the window's state; because InitCEF sets ShutdownOnExit to false,
            // this call is what shuts CefSharp down.
            CefSharp.Cef.Shutdown();
        }
        /// <summary>
        /// CEF初始化方法
        /// </summary>
        public void InitCEF()
        {
            var settings = new CefSettings();
            //更改UI语言
            settings.Locale = "zh-CN";
            //更改请求头语言
            settings.AcceptLanguageList = "zh-CN";

            //Windows Vista/7/8/8.1
            if (Environment.OSVersion.Version.Major == 6)
                settings.CefCommandLineArgs.Add("--disable-gpu-rasterization", "1");
            //Windows 10
            if (Environment.OSVersion.Version.Major == 10)
                settings.CefCommandLineArgs.Add("--disable-gpu-rasterization", "1");

            //使用无窗口的渲染
            settings.WindowlessRenderingEnabled = true;
            //自己禁用日志
            settings.LogSeverity = LogSeverity.Disable;

            //主应用程序退出时不自动关闭CefSharp,由CEFShutdown关闭
            CefSharpSettings.ShutdownOnExit = false;

            //强制执行高DPI支持."Cef.EnableHighDPISupport()"的方法必须在child的之前调用。
            //Process Cef.Initialize()执行方法
            Cef.EnableHighDPISupport();

            // The settings take effect only in this call, so all of them are set above it, and the
            // window is preloaded only after it.
            Cef.Initialize(settings);

            PreloadCEF();
        }
        /// <summary>
        /// 在屏幕外预加载CEF窗口
        /// </summary>
        private void PreloadCEF()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The early return keeps a second call from creating a second window.
                if (cefWindow != null)
                    return;
                cefWindow = new CEFWindow(LocalizationImp);
                cefWindow.cef.Address = "";
                cefWindow.Closing += CEFWindow_Closing;
                // The window is placed at -999,-999, then shown and hidden at once, so it and its
                // browser are created without being seen; ShowCEF later moves it to 0,0 at full
                // work-area size.
                cefWindow.Top = -999d;
                cefWindow.Left = -999d;
                cefWindow.Width = SystemParameters.WorkArea.Width - 1d;
                cefWindow.Height = SystemParameters.WorkArea.Height - 1d;
                cefWindow.Show();
                cefWindow.Hide();
            }));
        }
    }
}
