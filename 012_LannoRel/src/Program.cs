/*
 * Starts the program. The WPF App runs only when InvoiceDataLogic.CheckGlobleParam accepts the
 * command-line arguments; otherwise a warning names the host system the program should be opened
 * from.
 */
using ETRIMP_Common;
using ElraDor.WPFWindow;
using SeldaLix;
using System;

namespace LannoRel
{
    class Program
    {
        /// <summary>
        /// WPF requires the main thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (new InvoiceDataLogic().CheckGlobleParam(args))
            {
                App app = new App();
                app.InitializeComponent();
                app.Run();
            }
            else
            {
                // The system name is replaced before it is formatted into the warning text.
                if (GlobalSystemParam.IsYxtsVersion)
                {
                    GlobalSystemParam.SysName = "悦享退税";
                }
                ETRIMP_MessageBoxWPF.Show(null, string.Format("非法操作！请在{0}中打开。", GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.警告);
            }
        }
    }
}
