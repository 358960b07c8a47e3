/*
 * Program entry point: if the global parameter check on the command-line arguments passes, it
 * builds and runs the WPF application; otherwise it shows a no-permission message naming the
 * system and exits.
 */
using System;
using MahApps.Metro.Controls;
namespace StartupLauncher
{
	internal class ApplicationLauncher
	{
		/// <summary>
		/// WPF requires the UI thread to be a single-threaded apartment.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			if (new MiroMex.CustomerDeclarationQuery().CheckGlobleParam(args))
			{
				TelriRix.App app = new TelriRix.App();
				app.InitializeComponent();
				app.Run();
				return;
			}
			// When IsYxtsVersion is set, the message names "welvevia" instead of the configured
			// SysName.
			if (ETRIMP_Common.GlobalSystemParam.IsYxtsVersion)
			{
				ETRIMP_Common.GlobalSystemParam.SysName = "welvevia";
			}
			ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Format("无权限使用{0}!", ETRIMP_Common.GlobalSystemParam.SysName), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
		}
	}
}
