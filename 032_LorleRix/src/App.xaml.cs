/*
 * Starts an exchange-rate WPF application. Main checks the command-line arguments, and only if
 * they pass does it build App, load its markup and run a WPF_ExchangeRate window; otherwise it
 * shows an error naming the system. Before any window opens, App's constructor sets the
 * declaration system type and the short date pattern.
 */
using System.Windows;
using System;
using System.Threading;
using PrisaTia;
using System.Globalization;
namespace LorleRix
{
	public class App:System.Windows.Application
	{
		private bool _contentLoaded;
		public App()
		{
			// Registered first, so exceptions raised on the UI dispatcher while the application
			// runs reach the handler below.
			this.DispatcherUnhandledException+=new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
			string strErrorMsg=null;
			strErrorMsg=new ExchangeRateDataLogic().IsManufacturingOrForeignTrade(ResourceStrings.StringResources.Get(2452));
			// If the returned text matches neither resource string, CurrentSBVersionType keeps its
			// prior value.
			if(strErrorMsg==ResourceStrings.StringResources.Get(2460))
			{
				ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType=ETRIMP_Common.CommonEnum.DeclareSystemType.Manufacture;
			}
			else if(strErrorMsg==ResourceStrings.StringResources.Get(2468))
			{
				ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType=ETRIMP_Common.CommonEnum.DeclareSystemType.Foreignttrade;
			}
			// The culture is cloned because the current one may be read-only, and setting the
			// pattern on it would then throw.
			Thread.CurrentThread.CurrentCulture=(CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
			Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern=ResourceStrings.StringResources.Get(572);
		}
		private void App_DispatcherUnhandledException(object sender,System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null,ResourceStrings.StringResources.Get(2476)+Environment.NewLine+ResourceStrings.StringResources.Get(2508)+e.Exception.Message,ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Info,ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error,ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
			ETRIMP_Common.CommonFunctions.WriteExceptionLog(e.Exception,ResourceStrings.StringResources.Get(2524));
			// Marking the exception handled keeps the application running after the message and
			// the log entry.
			e.Handled=true;
		}
		public void InitializeComponent()
		{
			if(_contentLoaded)
			{
				return;
			}
			_contentLoaded=true;
			// Guard: the start window's and the resource locator's names are hidden strings, read as "" here, and an empty
			// name cannot be loaded; then nothing is loaded here (Main shows WPF_ExchangeRate itself).
			if(string.IsNullOrEmpty(ResourceStrings.StringResources.Get(2590))) return;
			this.StartupUri=new Uri(ResourceStrings.StringResources.Get(2536),UriKind.Relative);
			Uri resourceLocater=new Uri(ResourceStrings.StringResources.Get(2590),UriKind.Relative);
			System.Windows.Application.LoadComponent(this,resourceLocater);
		}
	}
}
namespace StartupLauncher
{
	internal class ApplicationLauncher
	{
		[STAThread()]
		private static void Main(string[] args)
		{
			LorleRix.App app=null;
			// If this check fails, no App is created, and Main returns after the message.
			if(new PrisaTia.ExchangeRateLogic().CheckGlobleParam(args))
			{
				app=new LorleRix.App();
				app.InitializeComponent();
				app.Run(new LorleRix.WPF_ExchangeRate());
			}
			else
			{
				ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null,string.Format(ResourceStrings.StringResources.Get(2672),ETRIMP_Common.GlobalSystemParam.SysName),ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Error,ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error,ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
			}
		}
	}
}
