using System;
using MahApps.Metro.Controls;
namespace StartupLauncher
{
	internal class ApplicationLauncher
	{
		[STAThread]
		private static void Main(string[] args)
		{
			// Only valid parameters start the application; otherwise just the no-permission
			// message is shown and Main returns.
			if (new MiroMex.CustomerDeclarationQuery().CheckGlobleParam(args))
			{
				TelriRix.App app = new TelriRix.App();
				app.InitializeComponent();
				app.Run();
				return;
			}
			// When IsYxtsVersion is set, the message names "welvevia" instead of the configured
			// SysName.
			if (BELMETRA_Common.GlobalSystemParam.IsYxtsVersion)
			{
				BELMETRA_Common.GlobalSystemParam.SysName = "welvevia";
			}
			ElraDor.WPFWindow.BELMETRA_MessageBoxWPF.Show(null, string.Format("无权限使用{0}!", BELMETRA_Common.GlobalSystemParam.SysName), ElraDor.WPFWindow.BELMETRA_MessageBoxCaption.Information, ElraDor.WPFWindow.BELMETRA_MessageBoxIcon.Information, ElraDor.WPFWindow.BELMETRA_MessageBoxButtons.OK);
		}
	}
}
