/*
 * Holds the program's STA-thread entry point. Main checks the command-line arguments with
 * CheckGlobleParam. If the check fails, it shows a warning box naming the system and returns.
 * Otherwise it creates, initializes and runs the SyneTia WPF application. The constructor calls
 * TriggerStaticInit, which reaches StartupHelper.Initialize, before passing itself to
 * J74bKNbsraZDp3lFieN.
 */
using System;
using System.Runtime.CompilerServices;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using StringResources;
using App.Bootstrap;

namespace App.Launcher
{
    partial class Launcher2
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main(string[] args)
        {
            // Returning here, before SyneTia.App is created, means no window or message loop
            // starts when the arguments are rejected.
            if (!new CertificationCollectingQuery().CheckGlobleParam(args))
            {
                ETRIMP_MessageBoxWPF.Show(null, String.Format(StringResources.StringResources.Get(28134), GlobalSystemParam.SysName), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            SyneTia.App application = new SyneTia.App();
            application.InitializeComponent();
            application.Run();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Launcher2()
        {
            TriggerStaticInit();
            J74bKNbsraZDp3lFieN(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool OpaqueTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool OpaqueFalse()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void TriggerStaticInit()
        {
            StartupHelper.Initialize();
        }
    }
}
