/*
 * Entry point that starts the WPF App only when BizLogic.CheckGlobleParam accepts the command-line
 * arguments. Otherwise it shows a warning box saying the operation is illegal and must be opened
 * inside the named system.
 */
using System;
using System.Windows;
using TalviFen;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace DalraRex
{
    class Program
    {
        /// <summary>
        /// WPF windows require the main thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            BizLogic biz = new BizLogic();
            if (biz.CheckGlobleParam(args))
            {
                App app = new App();
                app.InitializeComponent();
                app.Run();
            }
            else
            {
                // The system name is replaced before formatting, so the warning names the right
                // product.
                if (GlobalSystemParam.IsYxtsVersion)
                {
                    GlobalSystemParam.SysName = @"悦享退税";
                }
                ETRIMP_MessageBoxWPF.Show(null, string.Format("非法操作！请在{0}中打开。", GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.警告, ETRIMP_MessageBoxButtons.确定);
            }
        }
    }
}
