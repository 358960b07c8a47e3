/*
 * Checks the command-line arguments with SysLogic before starting the WPF App; if the check fails,
 * it asks the user to launch from the platform's main screen and exits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using DradaZo;
using ETRIMP_Common;
using NorsaRen;
using ElraDor.WPFWindow;

namespace Launcher
{
    internal class AppLauncher
    {
        /// <summary>
        /// WPF requires its UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (!new SysLogic().CheckGlobleParam(args))
            {
                ETRIMP_MessageBoxWPF.Show(null, "请从功能平台主界面启动" + GlobalSystemParam.SysName + "！", ETRIMP_MessageBoxCaption.正式消息, ETRIMP_MessageBoxIcon.信息, ETRIMP_MessageBoxButtons.确定);
                return;
            }

            App app = new App();
            // Must run before Run so the objects declared in App.xaml exist when the app starts.
            app.InitializeComponent(); //loads XAML 此代码会调用App.xaml中定义的对象  
            app.Run();
        }
    }
}
