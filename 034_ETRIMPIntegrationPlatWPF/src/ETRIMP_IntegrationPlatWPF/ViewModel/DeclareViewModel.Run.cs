// The start of the declare page (the hub's DeclareCommand shows DeclareViewModel.instance), which no piece holds:
// its closures say what it does. 申报 checks the CA password first (PlatformProcessing.BizCheckCaPwd; on a failed
// check the CA password window is shown through CaPasswordCheck and the check runs again; a check that still fails
// stops with DeclareFailureNotice: the check stays in force whatever the window answered), then builds the
// declaration of the hub's period and batch off the UI thread through the quick declaration's own task steps
// (IntelligentReportDeclareViewModel's DeclareTaskState: summary list -> declaration data -> XML) and hands the result to DeclareContext's DeclareResultHandler,
// a failure to its DeclareErrorHandler. CA密码 runs CaPasswordPrompt (the password window) on its own. Its view is the
// first-commit UserCtrlDeclareData (declaration file, remote declaration, running mark, PDF tables, result table).
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DradaZo;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	internal partial class DeclareViewModel
	{
		/// <summary>申报</summary>
		public ICommand DeclareCommand { get { return new RelayCommand(Declare); } }

		/// <summary>CA密码: the CA password window on its own</summary>
		public ICommand CaPasswordCommand { get { return new RelayCommand(ChangeCaPassword); } }

		/// <summary>the folder of the declaration file the run wrote</summary>
		public ICommand OpenDeclareFileCommand
		{
			get
			{
				return new RelayCommand(() =>
				{
					string folder = File.Exists(Path) ? System.IO.Path.GetDirectoryName(Path) : Path;
					if (Directory.Exists(folder))
					{
						Process.Start(folder);
					}
				});
			}
		}

		/// <summary>the folder of the PDF tables the declaration produced</summary>
		public ICommand PdfPreviewCommand
		{
			get
			{
				return new RelayCommand(() =>
				{
					if (Directory.Exists(PdfDirectory))
					{
						Process.Start(PdfDirectory);
					}
				});
			}
		}

		private void ChangeCaPassword()
		{
			CaPasswordPrompt prompt = new CaPasswordPrompt();
			prompt.Run();
			ShowStatus(prompt.CaMessage);
		}

		private void Declare()
		{
			// a declaration is running
			if (DelareVisibility == Visibility.Visible)
			{
				return;
			}
			DeclareContext context = new DeclareContext();
			context.Owner = this;

			PlatformProcessing processing = new PlatformProcessing();
			string caMessage = string.Empty;
			if (!processing.BizCheckCaPwd(false, ref caMessage))
			{
				CaPasswordCheck check = new CaPasswordCheck();
				check.Context = context;
				check.Run();
				string checkMessage = caMessage;
				caMessage = string.Empty;
				if (!processing.BizCheckCaPwd(false, ref caMessage))
				{
					DeclareFailureNotice notice = new DeclareFailureNotice();
					notice.Owner = this;
					notice.Message = !string.IsNullOrEmpty(check.CaMessage) ? check.CaMessage : (!string.IsNullOrEmpty(caMessage) ? caMessage : checkMessage);
					notice.Run();
					return;
				}
			}
			string caPassword = new CryptFileAndEncodeSbFile().BizCheckCaPwd();
			string period = IntegrationPlatViewModel.instance.Sbym;
			string batch = IntegrationPlatViewModel.instance.Sbpc;
			string declarePath = Path ?? string.Empty;

			ResetDeclare();
			DelareVisibility = Visibility.Visible;
			Task.Factory.StartNew(() => context.Run(period, batch, declarePath, caPassword));
		}

		private sealed partial class DeclareContext
		{
			/// <summary>
			/// the declaration off the UI thread, through the quick declaration's task steps (DeclareTaskState, by
			/// IntelligentReportDeclareViewModel.DeclareForPage, which reports a step that found nothing); the built result or its
			/// failure is shown on the UI thread
			/// </summary>
			public void Run(string period, string batch, string declarePath, string caPassword)
			{
				try
				{
					RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel runner = new RDHmbVH6IIATiMqtSS.IntelligentReportDeclareViewModel();
					runner.Vsp3iwxRDK = Owner.DeclareCaption;
					Result = runner.DeclareForPage(period, batch, declarePath, caPassword);
					if (Result == null)
					{
						// the runner's OnDeclareStepFailed has reported the step and reset the hub: the page's own state follows
						Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							Owner.DelareVisibility = Visibility.Collapsed;
							Owner.ResetDeclare();
						}));
						return;
					}
					if (Result.Length < 6)
					{
						ShowError(string.Empty);
						return;
					}
					if ((bool)Result[0])
					{
						StringBuilder message = Result[1] as StringBuilder;
						ShowError(message == null ? string.Empty : message.ToString());
						return;
					}
					DeclareResultHandler handler = new DeclareResultHandler();
					handler.Context = this;
					handler.Argument = period;
					handler.FilePath = Result[3] ?? string.Empty;
					handler.ResultTable = Result[2];
					Application.Current.Dispatcher.Invoke(new Action(handler.Run));
				}
				catch (Exception ex)
				{
					CommonFunctions.WriteExceptionLog(ex, "DeclareViewModel.Declare");
					ShowError(ex.Message);
				}
			}

			private void ShowError(string message)
			{
				DeclareErrorHandler handler = new DeclareErrorHandler();
				handler.Context = this;
				handler.Message = message;
				Application.Current.Dispatcher.Invoke(new Action(handler.Run));
			}
		}
	}
}
