/*
 * Holds the state each step of the declare workflow needs, with a Run method that applies it to
 * the UI. Password checks show the Password dialog over the main window and keep a CA message.
 * Failure handlers show a message, clear the shared IntegrationPlatViewModel's success flag and
 * progress, and call FileDelareSet. The result handler fills in the PDF preview, the result table
 * and the YCSB panel from the declare result array. All fields must be set before Run is called.
 */
using System.Data;
using System.IO;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	internal partial class DeclareViewModel : ObservableObject
	{
		private sealed class CaPasswordPrompt
		{
			public string CaMessage;

			public void Run()
			{
				Password password = new Password();
				password.Owner = Application.Current.MainWindow;
				bool confirmed = password.ShowDialog().Value;
				if (confirmed)
				{
					// On confirm, the message comes from the dialog's CaPasswordViewModel, so the
					// DataContext must be of that type or the cast throws.
					CaMessage = ((CaPasswordViewModel)password.DataContext)._checkCaMsg;
				}
				else
				{
					// If the dialog is cancelled, a fixed protected string is stored instead, so
					// CaMessage is set on either path.
					CaMessage = (string)ProtectedStrings.Get(5310);
				}
			}
		}

		private sealed class DeclareFailureNotice
		{
			public string Message;

			public DeclareViewModel Owner;

			public void Run()
			{
				ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Message, default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
				// Clearing the flag and zeroing ProgressBarTag before FileDelareSet leaves the
				// platform showing no declare in progress.
				IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
				IntegrationPlatViewModel.instance.ProgressBarTag = 0d;
				Owner.DelareVisibility = Visibility.Collapsed;
				IntegrationPlatViewModel.instance.FileDelareSet();
			}
		}

		private sealed partial class DeclareContext
		{
			public object[] Result;

			public DeclareViewModel Owner;

			/// <summary>
			/// Unlike DeclareFailureNotice, this also calls ResetDeclare and restores the owner's
			/// DeclareCaption to CancelOrDeclare.
			/// </summary>
			private sealed class DeclareErrorHandler
			{
				public object Context;

				public object Message;

				public void Run()
				{
					DeclareContext context = (DeclareContext)Context;
					ETRIMP_MessageBoxWPF.Show((MetroWindow)null, (string)Message, default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
					IntegrationPlatViewModel.instance.IsDeclareDataSuccess = false;
					IntegrationPlatViewModel.instance.ProgressBarTag = 0d;
					context.Owner.DelareVisibility = Visibility.Collapsed;
					context.Owner.ResetDeclare();
					IntegrationPlatViewModel.instance.FileDelareSet();
					IntegrationPlatViewModel.instance.CancelOrDeclare = context.Owner.DeclareCaption;
				}
			}

			private sealed class DeclareResultHandler
			{
				public object Argument;

				public object Context;

				public object FilePath;

				public object ResultTable;

				public void Run()
				{
					DeclareContext context = (DeclareContext)Context;
					// Result[5] must hold a string path, and it is stored even when the preview
					// stays hidden.
					context.Owner.PdfDirectory = (string)context.Result[5];
					// The preview shows only if the global setting allows it and the directory
					// exists.
					if (GlobalSystemParam.PDF_IsShowPreview && Directory.Exists(context.Owner.PdfDirectory))
					{
						context.Owner.PdfPreviewVisibility = Visibility.Visible;
					}
					else
					{
						context.Owner.PdfPreviewVisibility = Visibility.Collapsed;
					}
					context.Owner.DelareVisibility = Visibility.Collapsed;
					context.Owner.Path = FilePath.ToString();
					context.Owner.LoadResultTable((DataTable)ResultTable);
					context.Owner.ShowStatus("");
					// YCSB visibility changes only in FiddlerReport mode, where Result[4] must be
					// a bool; in other modes it keeps its previous value.
					if (GlobalSystemParam.DeclarationWays == ETRIMP_Common.CommonEnum.DeclarationWays.FiddlerReport)
					{
						if ((bool)context.Result[4])
						{
							context.Owner.YCSBVisibility = Visibility.Visible;
						}
						else
						{
							context.Owner.YCSBVisibility = Visibility.Collapsed;
						}
					}
				}
			}
		}

		private sealed partial class CaPasswordCheck
		{
			public DeclareContext Context;

			public string CaMessage;

			public void Run()
			{
				Password password = new Password();
				password.Owner = Application.Current.MainWindow;
				bool confirmed = password.ShowDialog().Value;
				if (confirmed)
				{
					CaMessage = ((CaPasswordViewModel)GetDataContext(password))._checkCaMsg;
				}
				else
				{
					CaMessage = (string)ProtectedStrings.Get(5310);
				}
			}
		}
	}
}
