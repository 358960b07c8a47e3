/*
 * Entry point: validates command-line arguments, shows a hint naming the system and exits if they
 * fail, otherwise creates the App, loads its XAML and starts the message loop.
 */
using System;
using System.Windows;
using JalraVelBizLogic;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace Bootstrap
{
    /// <summary>
    /// 新程序启动标识类
    /// </summary>
    internal class Bootstrapper
    {
        /// <summary>
        /// 入口方法
        /// </summary>
        /// <param name="args">参数</param>
        [STAThread]
        private static void Main(string[] args)
        {
            //检查输入参数
            GlobalSettingLogic globleSetting = new GlobalSettingLogic();
            // Runs before App is created, so the App constructor's checks never run when the
            // arguments fail.
            if (!globleSetting.CheckGlobleParam(args))
            {
                ETRIMP_MessageBoxWPF.Show(null, string.Format(MessageHelper.GetMessageByCode(2790), GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.Hint, ETRIMP_MessageBoxIcon.Hint, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            JalraVel.App app = new JalraVel.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
