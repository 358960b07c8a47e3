/*
 * Starts the WPF application only after a check of the command-line arguments passes; otherwise it
 * shows a warning naming the system and returns. The constructor runs the same static warm-up as
 * InitializeRuntime before the empty RuntimeHook.
 */
namespace SyneTia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    internal partial class Program
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Program()
        {
            InitializeRuntime();
            RuntimeHook(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        private static void Main(string[] e)
        {
            // CheckGlobleParam receives the raw arguments, and a false result ends startup before
            // any App object exists.
            if (!new SyneTiaBizLogic.CertificationCollectingQuery().CheckGlobleParam(e))
            {
                // SysName is replaced first when IsYxtsVersion is set, so the message below is
                // formatted with the replaced name.
                if (ETRIMP_Common.GlobalSystemParam.IsYxtsVersion)
                    ETRIMP_Common.GlobalSystemParam.SysName = StringResources.HiddenStrings.Get(12168);

                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(
                                                                               null,
                                                                               string.Format(StringResources.HiddenStrings.Get(12180), ETRIMP_Common.GlobalSystemParam.SysName),
                                                                               global::ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.错误,
                                                                               global::ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning,
                                                                               global::ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);
                return;
            }

            SyneTia.App App = new SyneTia.App();
            // The App's markup is loaded before Run, and Run blocks until the application shuts
            // down, so Main returns only after that.
            App.InitializeComponent();
            App.Run();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            Bootstrap.Bootstrapper.Warmup();
        }

        // Obfuscator runtime hook the constructor calls: a plain no-op stand-in.
        static void RuntimeHook(object o) { }
    }

}
