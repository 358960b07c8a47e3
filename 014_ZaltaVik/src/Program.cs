/*
 * Starts the WPF application only if the declaration business logic accepts the command-line
 * arguments; otherwise it shows an information message containing the system name and exits
 * without creating the app.
 */
namespace ZaltaVik
{
    internal class Program
    {
        /// <summary>
        /// WPF requires the UI thread to be a single-threaded apartment.
        /// </summary>
        [System.STAThread]
        private static void Main(string[] args)
        {
            if (!new OnlineDeclarationAppAppBizLogic.DeclarationProgressBizLogic().CheckGlobleParam(args))
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Format(StringResources.HiddenStrings.Get(38990), ETRIMP_Common.GlobalSystemParam.SysName), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Yes);
                return;
            }

            ZaltaVik.App app = new ZaltaVik.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
