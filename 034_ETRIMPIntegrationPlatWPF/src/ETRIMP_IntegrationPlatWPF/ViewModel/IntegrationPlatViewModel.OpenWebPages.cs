/*
 * Handles the main menu clicks and the declare-panel button. Each handler either opens a window,
 * switches Mainstate, or sets GlobalSystemParam.TheEnterpriseExportType and then calls
 * OpenEnterpriseExport. The risk-control window is built after a background task finishes, and the
 * _riskControlStarting flag blocks new requests until that task's continuation clears it. The
 * risk-control and foreign-trade windows are kept in fields and brought back to the front while
 * still loaded, rather than being built again. declarePack acts on the current CancelOrDeclare
 * text, and the cancel and draft paths save that text in _previousCancelOrDeclare before clearing
 * it.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor.Helper;
using CaldaNia;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        #region// 一、菜单 点击操作
        /// <summary>
        /// 打开网页
        /// </summary>
        private static void openWebPage()
        {
            OnlineService online = new OnlineService();

            // Setting the main window as Owner keeps the modal dialog tied to it, and ShowDialog
            // blocks this handler until the dialog closes.
            online.Owner = Window.GetWindow(App.Current.MainWindow);

            online.ShowDialog();
        }

        /// <summary>
        /// 更多服务
        /// </summary>
        private void more()
        {
            // Each visit builds a fresh EvenMoreViewModel, so no earlier state is kept.
            EvenMoreItemsSourece = new EvenMoreViewModel();
            Mainstate = MainState.More;
        }
        /// <summary>
        /// 商检系统
        /// </summary>
        private static void openSubmission()
        {
        }

        /// <summary>
        /// 商品备案系统
        /// </summary>
        private static void openProductRecord()
        {

        }

        /// <summary>
        /// 电子商务检验检疫系统
        /// </summary>
        private static void openTransaction()
        {

        }

        private static void openOFEDForm()
        {
        }

        /// <summary>
        /// 创新监管服务系统
        /// </summary>
        private static void openJguan()
        {
            // The URL comes from the application resources under the key "JGUAN". A missing key
            // gives null, which is passed on as is, and a resource that is not a string makes the
            // cast throw.
            string url = (string)App.Current.Resources["JGUAN"];

            instance.OpenApplication(url);
        }

        /// <summary>
        /// 国际贸易单一窗口系统
        /// </summary>
        private static void openForeignTrade()
        {
        }
        /// <summary>
        /// 本地监管业务系统
        /// </summary>
        private static void openSlocal()
        {

        }
        /// <summary>
        /// 海关监管业务系统
        /// </summary>
        private static void openHquarantine()
        {

        }
        /// <summary>
        /// 批次管理平台系统
        /// </summary>
        private static void openBath()
        {

        }

        private void knowledgeBase(ContentControl b)
        {
            // HYZX and YT users never reach OpenEnterpriseExport. For them, ProcessNum flips
            // instead: "1" becomes "2", and any other value, such as "2" or "", becomes "1".
            if (GlobalSystemParam.UserRight == CommonEnum.UserRights.HYZX || GlobalSystemParam.UserRight == CommonEnum.UserRights.YT)
            {
                ProcessNum = ProcessNum == "1" ? "2" : "1";

                return;
            }

            // Unlike openTProm and openxunyun, this path leaves TheEnterpriseExportType as it was
            // set by earlier actions.
            OpenEnterpriseExport();
        }

        /// <summary>
        /// 贸促管理系统
        /// </summary>
        private void openTProm(ContentControl b)
        {
            // The global export type is set before the call, so it already names this system when
            // OpenEnterpriseExport runs.
            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.PromotionSystem;
            OpenEnterpriseExport();
        }

        /// <summary>
        /// 鑫云易单一窗口系统
        /// </summary>
        private void openxunyun(ContentControl b)
        {
            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.GXYSystem;
            OpenEnterpriseExport();
        }

        #region 风控综合业务 线程操作
        /// <summary>
        /// 智讯通
        /// </summary>
        private void openzxt()
        {
            // Repeated clicks while a start is in progress are ignored, so only one risk-control
            // window is ever being built at a time.
            if (_riskControlStarting)
                return;

            _riskControlStarting = true;

            // IsLoaded is false once a window has been closed, so a closed window is replaced by a
            // new one instead of being activated.
            if (_riskControlWindow == null || !_riskControlWindow.IsLoaded)
            {
                if (System.Windows.Application.Current.MainWindow.WindowState == WindowState.Maximized)
                    System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;

                // openPackRiskControl runs on a pool thread. riskControlStarted runs after it even
                // if it faulted, because ContinueWith is given no options, and the flag stays set
                // until that continuation clears it.
                Task.Factory.StartNew(openPackRiskControl).ContinueWith(riskControlStarted);

                return;
            }

            // A maximized window keeps its size, while a minimized one is restored to Normal
            // before activation.
            if (_riskControlWindow.WindowState != WindowState.Maximized)
                _riskControlWindow.WindowState = WindowState.Normal;

            _riskControlWindow.Activate();

            // No task is started on this path, so the flag is cleared right away.
            _riskControlStarting = false;
        }

        /// <summary>
        /// 支持风控综合业务端的操作代码
        /// </summary>
        private void riskControlStarted(Task task)
        {
            // For CJ and HYZX users, the option is read from XML and checked on the UI thread, and
            // no window is opened on this branch.
            if (GlobalSystemParam.UserRight == CommonEnum.UserRights.CJ || GlobalSystemParam.UserRight == CommonEnum.UserRights.HYZX)
            {
                ElraDor.Model.OptionXmlCommon option = new ElraDor.Model.OptionXmlCommon();

                bool flag = OptionXmlHelper.LoadOption(option, "PLACEHOLDER_OPTION_FILE", "PLACEHOLDER_OPTION_NODE");

                // Dispatcher.Invoke is synchronous, so the continuation waits until CheckOption
                // finishes on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    flag = MainWindow.instance.CheckOption(option, GlobalSystemParam.ApplicationHubResult, GlobalSystemParam.OptionFlag, "智能查验");
                }), new object[0]);
            }
            else
            {
                // The window is created through the dispatcher because WPF windows must be built
                // on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(openRiskControlWindow), new object[0]);
            }

            // Clearing the flag here lets the next openzxt call start again.
            _riskControlStarting = false;
        }

        private static void openPackRiskControl()
        {
            ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RiskControlViewModel.Instence.AddEventOpenPackRiskContro();
        }
        /// <summary>
        /// 支持风控综合业务端的操作代码
        /// </summary>
        private void openRiskControlWindow()
        {
            // Storing the window in the field lets openzxt reuse it while it stays loaded.
            _riskControlWindow = new ETRIMP_IntegrationPlatWPF.RiskControl.View.RiskControl();
            ViewModel.ArtifactWindow(_riskControlWindow);
        }
        #endregion

        private void openFtsc()
        {
            // Follows the same reuse pattern as openzxt, but creates the window synchronously with
            // no guard flag.
            if(_foreignTradeServiceWindow == null || !_foreignTradeServiceWindow.IsLoaded)
            {
                if (System.Windows.Application.Current.MainWindow.WindowState == WindowState.Maximized)
                    System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;

                _foreignTradeServiceWindow = new ForeignTradeComprehensiveService.View.FTCSView();

                ViewModel.ArtifactWindow(_foreignTradeServiceWindow);

                return;
            }

            if (_foreignTradeServiceWindow.WindowState != WindowState.Maximized)
                _foreignTradeServiceWindow.WindowState = WindowState.Normal;

            _foreignTradeServiceWindow.Activate();
        }
        #endregion


        /// <summary>
        /// 申报
        /// </summary>
        private void declarePack()
        {
            // The caption values are checked in order and the first match returns, while any text
            // that matches none of them does nothing.
            if (CancelOrDeclare == "取消")
            {
                CancelAction();

                return;
            }

            if (CancelOrDeclare == "回退")
            {
                RetryAction();

                return;
            }

            if (CancelOrDeclare == "返回评级" || CancelOrDeclare == "风控小结" || CancelOrDeclare == "返回选择")
            {
                // QuarantineData is emptied before the summary opens, so the summary starts
                // without earlier entries.
                QuarantineData.Clear();
                OpenSummary();

                return;
            }

            // Changes the caption to the next value and clears the main window's tip text.
            if (CancelOrDeclare == "PLACEHOLDER_A")
            {
                CancelOrDeclare = "PLACEHOLDER_B";
                MainWindow.instance.SetTipText("");

                return;
            }

            if (CancelOrDeclare == "PLACEHOLDER_C")
            {
                // The dialog shares the single AuditingFeedbackViewModel instance. Its fields are
                // reset before showing so earlier feedback does not carry over, and it is given
                // the current tab index.
                ReadIn readIn = new ReadIn();
                readIn.Owner = Application.Current.MainWindow;
                readIn.DataContext = AuditingFeedbackViewModel.instance;

                AuditingFeedbackViewModel.instance.FeedbackContent = "";
                AuditingFeedbackViewModel.instance.IsSubmitted = false;
                AuditingFeedbackViewModel.instance.IsLoading = false;
                AuditingFeedbackViewModel.instance.IsEdited = false;
                AuditingFeedbackViewModel.instance.IndexOfFeedBack = TabSelectedIndex;

                readIn.ShowDialog();

                return;
            }

            if (CancelOrDeclare == "PLACEHOLDER_D")
            {
                // Clearing the caption and returning Mainstate to Default closes the declare
                // panel.
                CancelOrDeclare = "";
                Mainstate = MainState.Default;

                return;
            }

            if (CancelOrDeclare == "PLACEHOLDER_E")
            {
                // Which of the two targets is started depends on whether the file exists in the
                // application's base directory.
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PLACEHOLDER_F")))
                    Process.Start("PLACEHOLDER_G");
                else
                    Process.Start("PLACEHOLDER_H");
            }
        }

        /// <summary>
        /// 回退
        /// </summary>
        private void backToProduce()
        {       
            // The child view is pointed back at the produce view model before RetryAction runs.
            QuickDeclarationChild = ProduceAutotrophyViewModel.instance;
            RetryAction();
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        private void cancelDeclare()
        {
            #region// 编辑预览窗口中的取消功能
            // A preview exists only for the Default export type, so only that type closes it.
            if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.Default)
            {
                ProduceAutotrophyViewModel.instance.ClosePreview();
            }
            #endregion
            // The previous state is kept in _previousCancelOrDeclare before being cleared.
            _previousCancelOrDeclare = CancelOrDeclare;
            CancelOrDeclare = "";
            Mainstate = MainState.Default;

        }

        private void LookDraftForm()
        {
            try
            {
                if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.Default)
                {
                    ProduceAutotrophyViewModel.instance.ClosePreview();
                }

                _previousCancelOrDeclare = CancelOrDeclare;
                CancelOrDeclare = "";
                // Setting ProcessNum to "2" selects the second process, and the draft flyout then
                // opens only when the main window is not busy and the flyout is enabled.
                ProcessNum = "2";

                Mainstate = MainState.Default;

                if (!MainWindow.instance.IsBusy && MainWindow.instance.DraftFlyout.IsEnabled)
                    MainWindow.instance.DraftFlyout.IsOpen = true;
            }
            catch (Exception ex)
            {
                // Errors are logged with their message only and are not rethrown, so a failure
                // leaves whatever state was already changed.
                DataLogHelp.Error("SearchDraftForm出错" + ex.Message);
            }
        }

        private void openMonthly()
        {
            Mainstate = MainState.More;

            // Dispatcher.Invoke runs LoadMonthly synchronously on the UI thread, and when called
            // from that thread it runs at once.
            Application.Current.Dispatcher.Invoke(new Action(() => LoadMonthly()), new object[0]);
        }


        #region// 监管评分处理
        private void StartMonitoringScore()
        {
            // Scoring starts only when IsMarkScore is false, and then MarkScore is reset to 100
            // first. Otherwise the call does nothing.
            if (!IsMarkScore)
            {
                MarkScore = 100;
                StartCheckingBussinessScore();
            }
        }
        #endregion
    }
}
