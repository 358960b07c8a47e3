/*
 * Opens the platform's side windows and outside programs for the main view model. Most handlers
 * build a window, give it a view model (new, or a shared static instance), make a window its owner
 * and block in ShowDialog until it closes. Update handlers pass an executable name to the shared
 * instance's OpenApplication. Two of them add a callback that ends the UpdateCenter process and
 * then refreshes a reminder or a version. Year-end settlement may need an outside data download
 * first, and whether that step is needed is kept in an option setting. The declaration launcher is
 * started from a folder read from an environment variable.
 */
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Linq;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Views;
using ETRIMP_IntegrationPlatWPF.Overdue;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using System.Diagnostics;
using System.IO;
using ETRIMP_ControlLibrary;
using ETRIMP_BusinessLogic;
using LogHelper = ElraDor.LogTools.LogHelper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        private static void ShowFeedback()
        {
            Feedback feedback = new Feedback();
            // Owner keeps the dialog above the main window, and ShowDialog blocks the caller until
            // the user closes it.
            feedback.Owner = Application.Current.MainWindow;
            feedback.DataContext = new FeedbackViewModel();
            feedback.ShowDialog();
        }
        private static void ShowCloudBackup()
        {
            // The window opens only when a company is logged in or the current user's role matches
            // the first entry of UserRoleMBAnyUser. Otherwise a message box is shown and the
            // method returns before anything is created.
            if (!GlobalSystemParam.IsAnyCompanyLogin && GlobalSystemParam.LoginUser?.Role_ID != GlobalSystemParam.UserRoleMBAnyUser[0].Role_ID)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("非企业用户无通知公告");
                return;
            }
            CloudBackup cloudBackup = new CloudBackup();
            cloudBackup.Owner = Application.Current.MainWindow;
            cloudBackup.DataContext = new CloudBackupViewModel();
            cloudBackup.ShowDialog();
        }
        private void ShowAuditFeedback()
        {
            // Nothing pops up here. The page appears inside the main window because the state
            // switches to More and the content source is replaced. The list is then loaded through
            // the shared AuditingFeedbackViewModel instance.
            Mainstate = MainState.More;

            EvenMoreItemsSourece = new AuditFeedBackViewModel();
            AuditingFeedbackViewModel.instance.Loadfeedback();
        }
        private static void ShowOverdue()
        {
            WinOverdue winOverdue = new WinOverdue();
            // The static instance is reused, so whatever state it holds carries over from one
            // opening of this window to the next.
            winOverdue.DataContext = ETRIMP_IntegrationPlatWPF.Overdue.ViewModel.OverdueViewModel.instance;
            winOverdue.Owner = Application.Current.MainWindow;
            winOverdue.ShowDialog();
        }
        private static void ShowNotifyMessage()
        {
            WinNotifyMsg WinNotifyMsg = new WinNotifyMsg();
            WinNotifyMsg.Owner = Application.Current.MainWindow;
            WinNotifyMsg.ShowDialog();
        }
        private static void ShowOnlineService()
        {
            OnlineService service = new OnlineService();
            // No Owner is set, so unlike its siblings this dialog is not tied to the main window.
            service.DataContext = OnlineServiceViewModel.instance;
            service.ShowDialog();
        }
        private static void ShowUserNotice()
        {
        }
        private static void ShowEnterpriseInfo()
        {
            EnterpriseInfo enterprise = new EnterpriseInfo();
            enterprise.DataContext = new EnterpriseInfoViewModel();
            enterprise.Owner = Application.Current.MainWindow;
            enterprise.ShowDialog();
        }
        private static void ShowContactUs()
        {
            ContactUs contactus = new ContactUs();
            contactus.Owner = Application.Current.MainWindow;
            contactus.ShowDialog();
        }
        private static void ShowEditionStatement()
        {
            EditionStatement editionstatement = new EditionStatement();
            editionstatement.Owner = Application.Current.MainWindow;
            editionstatement.ShowDialog();
        }
        private static void ShowAboutUs()
        {
            AboutUs aboutus = new AboutUs();
            aboutus.DataContext = AboutUsViewModel.instance;
            aboutus.Owner = Application.Current.MainWindow;
            aboutus.ShowDialog();
        }
        private static void ReservedAction1()
        {
        }
        private static void ReservedAction2()
        {
        }
        private static void ShowYearEndSettlement()
        {
            // There are two routes. Settlement opens at once when CAGJCompanyUsing is true or the
            // stored option reads false. Otherwise the outside data download dialog has to be
            // accepted first.
            if (ETRIMP_Common.GlobalSystemParam.CAGJCompanyUsing || !new ElraDor.Model.OptionXmlCommon().ReadBoolValue("OPTION_SECTION", "OPTION_KEY"))
            {
                YearEndSettlementView sw2 = new YearEndSettlementView();
                sw2.DataContext = YearEndSettlementViewModel.instance;
                // The visibility change is made on the shared instance, not on this window, so it
                // belongs to whatever that instance holds afterwards.
                if (ETRIMP_Common.GlobalSystemParam.CAGJCompanyUsing)
                {
                    ((YearEndSettlementViewModel)sw2.DataContext).WindowVisibility = Visibility.Collapsed;
                }
                // The owner is whichever open window is active. If none is active, FirstOrDefault
                // yields null and the dialog opens without an owner.
                sw2.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(iswindow => iswindow.IsActive);
                //显示窗口
                sw2.ShowDialog();
                return;
            }

            OutsideDataDownloadView outsidedataView = new OutsideDataDownloadView();
            outsidedataView.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(iswindow => iswindow.IsActive);

            // The download view creates its own view model. It is read back from DataContext so
            // that WindowVisibility can be forced to Visible before the dialog shows.
            OutsideDataDownloadViewModel outsidedatamodel = outsidedataView.DataContext as OutsideDataDownloadViewModel;
            outsidedatamodel.WindowVisibility = Visibility.Visible;

            //显示窗口
            bool? winret1 = outsidedataView.ShowDialog();
            // Only a DialogResult of true continues. Closing the dialog any other way gives false
            // or null and ends the method. On true, the option is written so the earlier
            // ReadBoolValue check can find it next time, and then settlement opens.
            if (winret1 == true)
            {
                new ElraDor.Model.OptionXmlCommon().WriteValue("OPTION_SECTION", "OPTION_KEY", "OPTION_VALUE");

                YearEndSettlementView sw3 = new YearEndSettlementView();
                sw3.DataContext = YearEndSettlementViewModel.instance;
                sw3.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(iswindow => iswindow.IsActive);
                //显示窗口
                sw3.ShowDialog();
            }
        }
        private void UpdateAllPackage()
        {
            const string ALL_FILE_NAME = "一体化企业端更新包.exe";
            // OpenApplication gets the package name and a callback. That callback asks KillProcess
            // to end UpdateCenter and gives it its own callback, which calls
            // UpdateOverdueBgdRemind.
            instance.OpenApplication(ALL_FILE_NAME, () =>
            {
                StartupHelper.KillProcess("UpdateCenter",() =>
                {
                    UpdateOverdueBgdRemind();
                });
            });
        }
        private static void OpenOnlineUpdate()
        {
            const string SELF_FILE_NAME = "OnlineUpdate.exe";
            // A null callback means nothing is asked to run after the program is opened.
            instance.OpenApplication(SELF_FILE_NAME,null);
        }
        private static void UpdateInspectionService()
        {
            const string SELF_FILE_NAME = "一体化报检窗口服务包60.exe";
            instance.OpenApplication(SELF_FILE_NAME, null);
        }
        private static void UpdateCommodityCode()
        {
            const string SELF_FILE_NAME = "一体化商品编码更新_191813.exe";
            instance.OpenApplication(SELF_FILE_NAME, null);
        }
        private static void ReservedAction3()
        {
        }
        private static void UpdateServerPackage()
        {
            const string SELF_FILE_NAME = "一体化服务端更新包7.exe";
            instance.OpenApplication(SELF_FILE_NAME, null);
        }
        private static void OpenServicePortal()
        {
            Process.Start("https://service.vendor.example/index.html");
        }
        private static void OpenHomePage()
        {
            Process.Start("https://www.vendor.example/");
        }
      
        private void UpdateCodeUpdater()
        {
            const string MUSTEXE_FILE_NAME = "更新编码器.exe";
            // This follows the same nesting as UpdateAllPackage, but the inner callback refreshes
            // through UpdateCmcodeVersion.
            instance.OpenApplication(MUSTEXE_FILE_NAME, () =>
            {
                StartupHelper.KillProcess("UpdateCenter", () =>
            {
                UpdateCmcodeVersion();
            });
            });
        }
        private static void OpenUpdatePackage()
        {
            const string SELF_FILE_NAME = "UNREADABLE_FILE_NAME";
            instance.OpenApplication(SELF_FILE_NAME, null);
        }
        private static void OpenSubsidyDownloader()
        {
            const string MUSTEXE_FILE_NAME = "一体化边民补贴下载器.exe";
            instance.OpenApplication(MUSTEXE_FILE_NAME, null);
        }
        private static void StartDeclarationSystem()
        {
            try
            {
                // In CAGJCompanyUsing mode, syncing declaration data is refused with a warning and
                // nothing is launched.
                if (GlobalSystemParam.CAGJCompanyUsing)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "关务电商平台以外管理的客户不支持申报数据同步！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The install folder comes from an environment variable keyed by the declaration
                // system name, with an empty string as the fallback.
                string filename = (string)EvnVarHelper.GetEnvironmentVariable<string>(LogIdEnvVars.Item, "", ETRIMP_Common.SysInformation.DeclarationSysName);
                StartInstance(ETRIMP_Common.SysInformation.DeclarationSysName);
                // Process.Start returns null when no new process is started, and that case is
                // reported as not installed. A missing file throws instead, which lands in the
                // catch below.
                if (Process.Start(Path.Combine(filename, "报关系统启动器.exe")) == null)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "未安装报关系统！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Every failure on this path is logged and then shown to the user as the same
                // not-installed warning.
                LogHelper.WriteLog(ex, "IntegrationPlatView > lab7_MouseDown");
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "未安装报关系统！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }
        private static void OpenAppendixUpdater()
        {
            const string MUSTEXE_FILE_NAME = "附录更新器.exe";
            instance.OpenApplication(MUSTEXE_FILE_NAME, null);
        }
    }
}
