/*
 * Installs an application-wide handler for exceptions that escape the WPF dispatcher thread: it
 * shows an error message box with the exception text, writes the exception to the log, then marks
 * it handled.
 */
namespace NorsaRen {
    using System;
    using System.Windows;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        public App() {
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler((o, e) => {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null,
                "程序发生异常，将立即关闭。请将此提示信息上报给UFIDA技术人员。" + Environment.NewLine + "异常信息:" + e.Exception.Message,
                ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Error,
                ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning,
                ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);

                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e.Exception, "App.DispatcherUnhandledException");

                // Setting Handled stops WPF from ending the application because of this exception.
                e.Handled = true;
                });
        }
    }
}
