/*
 * Configures the WPF application at construction: it hooks dispatcher exception handling, sets the
 * declaration system type from a query flag, forces a yyyy-MM-dd short date and initialises system
 * info.
 */
using System;
using System.Windows;
using System.Threading;
using System.Globalization;

using ETRIMP_Common;
using System.Windows.Forms;
using MiroMex;
using System.Windows.Threading;
using ElraDor.WPFWindow;

namespace TelriRix
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public App()
        {
            // Hooked first so that later exceptions on the UI thread reach the handler below.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            {
                string flag = new CustomerDeclarationQuery().IsManufacturingOrForeignTrade("");
                // Any flag other than "1" or "0" leaves the current system type unchanged.
                if (flag == "1")
                {
                    GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.GeneralTrade;
                }
                else if (flag == "0")
                {
                    GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.Manufacturing;
                }

                // The current culture can be read-only, so a writable clone is installed before
                // the date pattern is changed.
                Thread.CurrentThread.CurrentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";

                CustomerDeclarationQuery inst = new CustomerDeclarationQuery();
                inst.InitSysInfo();
            }
        }

        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ETRIMP_MessageBoxWPF.Show(null, "系统异常!"+Environment.NewLine+"错误原因:" + e.Exception.Message , ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            CommonFunctions.WriteExceptionLog(e.Exception, "使用报关单系统发生异常，请截图将一下信息告知系统管理员或联系客服");
            // Marking the exception handled keeps the application running.
            e.Handled = true;
        }
    }
}
