/*
 * Entry point that checks the command-line arguments before building the WPF App. If the check
 * fails, no window opens and a prompt names the system to log in from again.
 */
using ETRIMP_Common;
using ElraDor.WPFWindow;
using TorvoNix;
using System;

namespace ETRIMP_DetailCollectingApp
{
    class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            ETRIMP_DetailCollectingApp.App app=null;
            BusinessDataBiz businessDataBiz = new BusinessDataBiz();
            if (businessDataBiz.CheckGlobleParam(args))
            {
                app = new ETRIMP_DetailCollectingApp.App();
                // Loads the App.xaml markup before Run starts the dispatcher loop, which blocks
                // until shutdown.
                app.InitializeComponent();
                app.Run();
            }
            else
            {
                // With IsYxtsVersion set, SysName is replaced by a fixed key before the message is
                // formatted.
                if (GlobalSystemParam.IsYxtsVersion)
                {
                    GlobalSystemParam.SysName = "SYSTEM_NAME";
                }
                ETRIMP_MessageBoxWPF.Show(null, string.Format("请从（{0}）系统重新登录进入", GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }
        }
    }
}
