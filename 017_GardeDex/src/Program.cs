/*
 * Validates global parameters from the command-line arguments and only then creates and runs the
 * WPF App. If validation fails, it shows an error naming the configured system field and exits
 * without starting the UI.
 */
using System;
using ElraDor.WPFWindow;
using DradaZo;

namespace GardeDex
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            #region 初始化全局参数

            var isSuccess = new SysLogic().CheckGlobleParam(args);

            if (!isSuccess)
            {
                ETRIMP_MessageBoxWPF.Show(null, string.Format("系统字段\"{0}\"配置为空，请检查系统字段配置文件后重启程序！", ETRIMP_Common.GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            #endregion

            var app = new App();
            // InitializeComponent runs before Run so the definitions in App.xaml are applied
            // before the dispatcher loop starts.
            app.InitializeComponent();
            app.Run();
        }
    }
}
