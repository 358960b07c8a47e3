/*
 * Sets up the WPF application: the constructor attaches a dispatcher handler for unhandled
 * exceptions, sets the declaration system type from a manufacturing/foreign-trade check, then runs
 * shared platform setup and a version check. The handler shows a message box, logs the exception
 * and marks it handled so the application keeps running.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using JalraVelBizLogic;
using ETRIMP_BusinessLogic;

namespace JalraVel
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 业务层跨平台公共业务
        /// </summary>
        static readonly PlatformProcessing platformProcessing = new PlatformProcessing();

        public App()
        {
            #region  全局异常处理
            // Attached before the other constructor steps, but exceptions thrown inside this
            // constructor happen before Run starts the dispatcher loop and do not reach this
            // handler.
            this.DispatcherUnhandledException +=
                new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            #endregion
            #region 检查加工、外贸企业标识
            TaxRefundRateLogic trrLogic = new TaxRefundRateLogic();
            var intResult = trrLogic.IsManufacturingOrForeignTrade("");
            string isSingleApp = (string)intResult;
            // Compared with message texts 2610 and 2618; any other result leaves
            // CurrentSBVersionType unchanged.
            if (isSingleApp == MessageHelper.GetMessageByCode(2610))
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.FTZ;
            }
            else if (isSingleApp == MessageHelper.GetMessageByCode(2618))
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.Manufacturing;
            }

            #endregion
            #region 检查基础库--->调用输入、输出检查，由于SetCommonSysinfo先执行，上面的Issingle服务及业务不能提取到上面
            PlatformProcessing.SetCommonSysinfo();
            platformProcessing.CmcodeVersionCheck();
            #endregion
        }

        /// <summary>
        /// 全局异常处理
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            //提示异常错误
            ETRIMP_MessageBoxWPF.Show(null, "系统捕获到未经处理的捕获异常！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Hint, ETRIMP_MessageBoxButtons.OK);
            //写入异常日志
            CommonFunctions.WriteExceptionLog(e.Exception, "JalraVel.App:捕获到系统未处理的异常！");
            // Setting Handled keeps WPF from shutting the application down after the dialog
            // closes.
            e.Handled = true;
        }
    }
}
