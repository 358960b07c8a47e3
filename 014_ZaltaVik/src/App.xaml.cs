/*
 * Starts the WPF application. The constructor hooks a handler for unhandled UI-thread exceptions
 * and picks the declaration system type. It then copies the encryption keys and area info into
 * GlobalSystemParam and sets a yyyy-MM-dd short date pattern on the current thread. Finally it
 * loads system info and a monitor rule table on a background task. The handler shows the exception
 * message, logs it and marks it handled.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_InterfaceClassLibraryLogic;
using OnlineDeclarationAppAppBizLogic;
using System.Windows.Interop;
using ElraDor;
using System.Data.SqlClient;
using System.Globalization;
using WelveLio;
using Entities;
using System.Threading;
using ElraDor.Helper;

namespace ZaltaVik
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Application.Current is already this instance here, because the base constructor sets
            // it; only exceptions raised on the dispatcher thread reach this handler.
            Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(MyApp_DispatcherUnhandledException);
            DeclarationProgressBizLogic declarationProgressBizLogic = new DeclarationProgressBizLogic();
            string text = declarationProgressBizLogic.IsManufacturingOrForeignTrade("");
            // Any other result, including null or an empty string, selects SHZY.
            if (text == "BJTB")
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.BJTB;
            }
            else
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.SHZY;
            }

            GlobalSystemParam.Three_DES_Crypt_Key = FrameworkInfomation.Three_DES_Crypt_Key;
            GlobalSystemParam.Three_DES_Crypt_Keys = FrameworkInfomation.Three_DES_Crypt_Keys;
            PlatformProcessing platformProcess = new PlatformProcessing();
            platformProcess.SetGloabalAreaInfo();
            // The current culture may be read-only, so a clone is changed and assigned instead.
            CultureInfo provider = (CultureInfo.CurrentCulture.Clone() as CultureInfo);
            provider.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = (CultureInfo)provider;

            IntelligentBussinessInformationCheckScore checkScore = new IntelligentBussinessInformationCheckScore();
            DeclarationProgressBizLogic sysInfoBizLogic = new DeclarationProgressBizLogic();

            // Runs on a thread pool thread, so an exception here does not reach the dispatcher
            // handler, and DTCmcodeInfo keeps its earlier value until the query returns.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                sysInfoBizLogic.InitSysInfo();
                GlobalSystemParam.DTCmcodeInfo = checkScore.Sel_DataSet("CorrelationManagementDB_App", "Proc_Cms_MonitorRule").Tables[0];
            });
        }
        //用来处理异常的函数，e.Handled = true;表明可以自己处理  
        private void MyApp_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ETRIMP_MessageBoxWPF.Show(null, "处理Application.Current.DispatcherUnhandledException时候出现错误" + Environment.NewLine + "错误信息:" + e.Exception.Message, ETRIMP_MessageBoxCaption.提示信息, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.确定);
            CommonFunctions.WriteExceptionLog(e.Exception, "序列化数据异常");
            // Setting Handled keeps the application running after the message instead of letting
            // the exception end it.
            e.Handled = true;
        }
    }
}
